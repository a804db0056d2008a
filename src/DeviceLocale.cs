/*
 * Reports the device's country code on Android by reading the network country ISO from the
 * activity's phone system service. It also declares native locale functions bound through the
 * statically linked "__Internal" library, and defines Country and Language enums with Android and
 * iOS locale prefix constants. GetCountry simply returns the string produced by GetCountryCode.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class DeviceLocale
{
    public enum Country { KR, US, JP, CN, TW, TH, Unknow }
    public enum Language { KO, EN, JA, CN, TW, TH, Unknow }

    const string    AndroidLocaleKr = "ko";
    const string    AndroidLocaleJp = "ja";
    const string    AndroidLocaleUs = "en";
    const string    AndroidLocaleTw = "zh";
    const string    AndroidLocaleTh = "th";

    const string    iOSLocaleKo     = "ko";
    const string    iOSLocaleJa     = "ja";
    const string    iOSLocaleEn     = "en";
    const string    iOSLocaleZhHans = "zh-Hans";
    const string    iOSLocaleZhHant = "zh-Hant";
    const string    iOSLocaleTh = "th";

    [DllImport ("__Internal")]
    public static extern string UnityLocale_GetISOLanguage();

    [DllImport ("__Internal")]
    public static extern string UnityLocale_GetSimISOCountry();

    [DllImport ("__Internal")]
    public static extern string UnityLocale_GetISOCountry();

    public static string GetCountry ()
    {
        return GetCountryCode ().ToString ();
    }

    /// <summary>
    /// Starts from "kr" and replaces it with the network country ISO. The later steps overwrite
    /// that value only when cc is non-empty, and osDeep lets the OS code stand in for an empty cc.
    /// </summary>
    public static string GetCountryCode (bool osDeep = false)
    {
        string country = "kr";
        string cc = string.Empty;
        string ccInOS = string.Empty;
        Debug.Log(string.Format(@"===1111=========================Country Code in OS = {0}", ccInOS));
        // TelephonyManager has no public constructor; it is the activity's "phone" system service.
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject obj = activity.Call<AndroidJavaObject>("getSystemService", "phone");
        // The network country ISO can be an empty string when the device is not registered on a
        // network, and that empty value is what gets returned.
        country = obj.Call<string>("getNetworkCountryIso");

        Debug.Log (string.Format (@"Country Code in SIM card = {0}", cc));
        Debug.Log (string.Format (@"Country Code in OS = {0}", ccInOS));

        // When osDeep is set, an empty SIM code falls back to the OS code.
        if (string.IsNullOrEmpty (cc) && osDeep)
        {
            cc = ccInOS;
        }

        if (!string.IsNullOrEmpty(cc))
        {
            try
            {
                country = cc;
            }
            catch
            {
                country = "error";
            }
        }

        Debug.Log("Country Code : " + country);
        return country;
    }
}
