/*
 * Holds one message: the component that sent it, its name and an optional payload. The payload
 * stays null when the two-argument constructor is used.
 */
using UnityEngine;
using System;

public class Notification
{
    public UnityEngine.Component sender;
    public String name;
    public object data;

    public Notification(UnityEngine.Component aSender, String aName)
    {
        this.sender = aSender;
        this.name = aName;
        data = null;
    }

    public Notification (UnityEngine.Component aSender, String aName, System.Object aData)
    {
		this.sender = aSender;
		this.name = aName;
		this.data = aData;
	}
}
