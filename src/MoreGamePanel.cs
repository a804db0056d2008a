using System;
using UnityEngine;

/// <summary>
/// The more-games panel. Its close button calls Close, which runs eventClose.
/// </summary>
public class MoreGamePanel : MonoBehaviour
{
    public Action eventClose;

    public void Close()
    {
        if (eventClose != null)
        {
            eventClose();
        }
    }
}
