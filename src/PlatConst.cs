using UnityEngine;

public class PlatConst
{
    /// <summary>
    /// The device's id.
    /// </summary>
    public static string GetDeviceIdLast
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }
}
