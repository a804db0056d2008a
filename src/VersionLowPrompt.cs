/*
 * Shows a localized prompt saying the installed version is too old. Start fills the title and body
 * from per-language tables keyed by the lowercased LanguageCode values, then looks them up with
 * the code returned by Localization.LTLocalization.GetLanguage. The two public click handlers
 * either open the store listing or tell GameManager to continue with the old version and remove
 * the prompt.
 */
using System.Collections.Generic;
using SlimFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class VersionLowPrompt : MonoBehaviour
{
    public Text m_title;
    public Text m_content;
    public Text m_sureText;
    public Text m_cancelText;


    void Start()
    {
        //初始化界面
        Dictionary<string, string> titleDict = new Dictionary<string, string>();
        titleDict.Add(LanguageCode.LANGUAGE_KOREA.ToLower(), "알림");//韩
        titleDict.Add(LanguageCode.LANGUAGE_ENGLISH.ToLower(), "Hint");//英
        titleDict.Add(LanguageCode.LANGUAGE_JAPANESE.ToLower(), "お知らせ");
        titleDict.Add(LanguageCode.LANGUAGE_TAIWAN.ToLower(), "提示");
        titleDict.Add(LanguageCode.LANGUAGE_CHINESE.ToLower(), "提示");
        titleDict.Add(LanguageCode.LANGUAGE_FRENCH.ToLower(), "Notification");
        titleDict.Add(LanguageCode.LANGUAGE_GERMAN.ToLower(), "Benachrichtigung");
        titleDict.Add(LanguageCode.LANGUAGE_INDONESIA.ToLower(), "Pemberitahuan");
        titleDict.Add(LanguageCode.LANGUAGE_THAILAND.ToLower(), "ประกาศ");//泰

        m_title.text = titleDict[Localization.LTLocalization.GetLanguage()];

        // Several languages reuse the English body text. The same lowercase key rule as the title
        // applies.
        Dictionary<string, string> contentDict = new Dictionary<string, string>();
        contentDict.Add(LanguageCode.LANGUAGE_KOREA.ToLower(), "현재 버전이 너무 낮습니다. 저장소로 이동하여 최신 버전을 다운로드하십시오.");//韩
        contentDict.Add(LanguageCode.LANGUAGE_ENGLISH.ToLower(), "The current version is too low, please go to the store to download the latest version");//英
        contentDict.Add(LanguageCode.LANGUAGE_JAPANESE.ToLower(), "The current version is too low, please go to the store to download the latest version");
        contentDict.Add(LanguageCode.LANGUAGE_TAIWAN.ToLower(), "當前版本過低，請前去商店下載最新版本");
        contentDict.Add(LanguageCode.LANGUAGE_CHINESE.ToLower(), "当前版本过低，请前去商店下载最新版本");
        contentDict.Add(LanguageCode.LANGUAGE_FRENCH.ToLower(), "The current version is too low, please go to the store to download the latest version");
        contentDict.Add(LanguageCode.LANGUAGE_GERMAN.ToLower(), "The current version is too low, please go to the store to download the latest version");
        contentDict.Add(LanguageCode.LANGUAGE_INDONESIA.ToLower(), "The current version is too low, please go to the store to download the latest version");
        contentDict.Add(LanguageCode.LANGUAGE_THAILAND.ToLower(), "The current version is too low, please go to the store to download the latest version");//泰


        m_content.text = contentDict[Localization.LTLocalization.GetLanguage()];

        // Button labels stay in English for every language.
        m_sureText.text = "OK";
        m_cancelText.text = "Cancel";


    }

    public void SureBtnClick()
    {
        // Opens the app's Google Play store listing so the player can update.
        string url = "https://play.google.com/store/apps/details?id=com.velrovo.fishingchampionship";
        Application.OpenURL(url);

    }

    public void CancelClick()
    {
        // The manager is fetched by its registered name. VersionLowContinue lets the game proceed
        // on the old version before the prompt destroys itself.
        GameManager mgr = AppFacade.Instance.GetManager<GameManager>("GameManager");
        mgr.VersionLowContinue();
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Uppercase codes that Start lowercases into dictionary keys, so "KR" becomes "kr".
    /// </summary>
    private struct LanguageCode
    {
        public const string LANGUAGE_KOREA = "KR";
        public const string LANGUAGE_ENGLISH = "EN";
        public const string LANGUAGE_JAPANESE = "JA";
        public const string LANGUAGE_TAIWAN = "TW";
        public const string LANGUAGE_CHINESE = "CN";
        public const string LANGUAGE_FRENCH = "FR";
        public const string LANGUAGE_GERMAN = "DE";
        public const string LANGUAGE_INDONESIA = "ID";
        public const string LANGUAGE_THAILAND = "TH";
    }

}
