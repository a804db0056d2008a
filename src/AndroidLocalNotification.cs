using UnityEngine;

public class AndroidLocalNotification
{
    private static AndroidLocalNotification instance;

    public static AndroidLocalNotification Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AndroidLocalNotification();
            }
            return instance;
        }
    }

    /// <summary>
    /// Opens the store page of the app with this id.
    /// </summary>
    public void OpenPlayStore(string appId)
    {
        Application.OpenURL("market://details?id=" + appId);
    }
}
