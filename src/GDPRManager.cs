using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Sits on the GameObject named "GDPR". Records whether the device is in the EU/EEA, where
/// GdprBtnControl shows its button, and shows the consent panel on request.
/// </summary>
public class GDPRManager : MonoBehaviour
{
    public GameObject m_ConsentPanel;

    static readonly string[] EuCountries =
    {
        "at", "be", "bg", "hr", "cy", "cz", "dk", "ee", "fi", "fr", "de", "gr", "hu", "ie", "it",
        "lv", "lt", "lu", "mt", "nl", "pl", "pt", "ro", "sk", "si", "es", "se", "is", "li", "no"
    };

    void Awake()
    {
        bool europe = Array.IndexOf(EuCountries, DeviceLocale.GetCountryCode()) >= 0;
        ObscuredPrefs.SetBool("eucountry", europe);
    }

    public void CheckGDPR()
    {
        m_ConsentPanel.SetActive(true);
    }
}
