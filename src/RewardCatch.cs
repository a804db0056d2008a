/*
 * Posts the device id and a game id to a reward service, then hands the numeric reply to
 * RewardCatchResult through Util.CallMethod. StartToServer builds the form and runs SendPost as a
 * coroutine, which waits for the request before parsing the reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SlimFrameWork;

public class RewardCatch : MonoBehaviour
{
    string service_url = "http://rewards.example:33364/GameData/GameReward.aspx";

    void Start()
    {
    }
    
    public void StartToServer()
    {
        WWWForm form = new WWWForm();
        form.AddField("idx", PlatConst.GetDeviceIdLast);
        form.AddField("gameid", "YOUR_GAME_ID");
        StartCoroutine(SendPost(service_url, form));
    }



    IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        WWW postData = new WWW(_url, _wForm);
        yield return postData;

        // On a transport error nothing is forwarded; only a log line is written.
        if (postData.error != null)
        {
            Debug.LogError("error===" + postData.error);
        }
        else
        {
            Debug.LogError("normal===" + postData.text);

            string paramBack = postData.text.Trim();

            int result = 0;
            // An empty or non-numeric reply leaves result at 0, so "ok" yields 0.
            int.TryParse(paramBack, out result);

            //-2，-1，0
            if (result <= 0)
            {
                Debug.LogError("没有要处理的申诉===" + postData.text);
                Util.CallMethod("Global", "RewardCatchResult", result);
            }
            else//1
            {
                Debug.LogError("处理成功===" + postData.text);
                Util.CallMethod("Global", "RewardCatchResult", result);
            }
        }
    }

    

    // Update is called once per frame
    void Update()
    {

    }
}
