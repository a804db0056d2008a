/*
 * Drives MoreGamePromotion, RewardCatch and VersionLowPrompt against a local HttpServer whose
 * Status and Body the tests set and whose Requests they read. Each recorded request is its request
 * line, a newline, then any body. Promotion resets the private static isFirst by reflection so
 * each test starts from the same state, then wires up the loading object and the hidden panel.
 * Outcomes reach Lua through Global fields.
 */
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WebTests : GameTest
{
    readonly HttpServer server = new HttpServer();

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    MoreGamePromotion Promotion()
    {
        // isFirst is static, so a value left by one test would carry into the next.
        typeof(MoreGamePromotion).GetField("isFirst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        MoreGamePromotion promotion = New("promotion").AddComponent<MoreGamePromotion>();
        promotion.m_loading = New();
        promotion.m_moreGamePanel = New();
        promotion.m_moreGamePanel.SetActive(false);
        promotion.m_moreGameClass = promotion.m_moreGamePanel.AddComponent<MoreGamePanel>();
        return promotion;
    }

    [Fact]
    public void FirstLaunchCountsTheStartAndAsksNothing()
    {
        MoreGamePromotion promotion = Promotion();
        Frames(30);
        // On a first launch the component destroys itself, checked through Unity's
        // destroyed-object test, after raising StartCount to 1 and sending no request.
        Assert.False(promotion);
        Assert.Empty(server.Requests);
        Assert.Equal(1, PlayerPrefs.GetInt("StartCount"));
    }

    [Fact]
    public void LaterLaunchShowsTheMoreGamesPanelUntilItCloses()
    {
        server.Body = "{\"notilistcnt\":2}";
        // Culture ja-JP shows up as country=jp in the query, and the identifier as id.
        SetCulture("ja-JP");
        Application.identifier = "com.test.fish";
        PlayerPrefs.SetInt("StartCount", 1);
        MoreGamePromotion promotion = Promotion();
        RunUntil(() => promotion.m_moreGamePanel.activeSelf);
        Assert.Equal("GET http://crosspromo.example/Notify/ExtNotify.aspx?os=aos&id=com.test.fish&country=jp&screen=col HTTP/1.1\n", Assert.Single(server.Requests));
        Assert.True(GameManager.isMoreGameNow);
        Assert.False(promotion.m_loading.activeSelf);
        // Time is paused first so the test can see Close set timeScale back to 1.
        Time.timeScale = 0f;
        promotion.m_moreGameClass.Close();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.isMoreGameNow);
        // The promotion outlives the close by at least 10 frames and is gone within 10 more.
        Frames(10);
        Assert.True(promotion);
        Frames(10);
        Assert.False(promotion);
    }

    [Theory]
    [InlineData(500)]
    [InlineData(0)]
    [InlineData(200)]
    public void PromotionGoesOnHttpErrorNoNetworkOrEscape(int status)
    {
        server.Status = status;
        server.Body = "{\"notilistcnt\":2}";
        PlayerPrefs.SetInt("StartCount", 1);
        // Status 0 means no network: with reachability NotReachable, no request is sent at all.
        if (status == 0)
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        MoreGamePromotion promotion = Promotion();
        if (status == 200)
        {
            RunUntil(() => promotion.m_moreGamePanel.activeSelf);
            // With a good answer the panel opens and Escape dismisses it.
            Host.PressKey(KeyCode.Escape);
        }
        RunUntil(() => !promotion);
        // One request for 500 and 200, none when offline.
        Assert.Equal(status == 0 ? 0 : 1, server.Requests.Count);
        Assert.False(GameManager.isMoreGameNow);
    }

    [Theory]
    [InlineData(200, "1", 1.0)]
    [InlineData(200, " 0 ", 0.0)]
    [InlineData(200, "-2", -2.0)]
    [InlineData(200, "abc", 0.0)]
    [InlineData(500, "1", null)]
    public void RewardCheckHandsTheAnswerToLua(int status, string answer, object expected)
    {
        // " 0 " shows surrounding spaces are accepted, text that is not a number gives 0, and a
        // 500 leaves rewardCatchResult nil.
        server.Status = status;
        server.Body = answer;
        New().AddComponent<RewardCatch>().StartToServer();
        RunUntil(() => server.Requests.Count == 1);
        // The request is recorded before the answer is handled, so the sleep and frames give the
        // result time to reach Lua.
        Thread.Sleep(300);
        Frames(3);
        Assert.Equal("POST http://rewards.example:33364/GameData/GameReward.aspx HTTP/1.1\nidx=" + SystemInfo.deviceUniqueIdentifier + "&gameid=YOUR_GAME_ID", server.Requests[0]);
        Assert.Equal(expected, Lua("return Global.rewardCatchResult")[0]);
    }

    [Theory]
    [InlineData("ko-KR", "알림", "현재 버전이 너무 낮습니다.")]
    [InlineData("ja-JP", "お知らせ", "The current version is too low")]
    [InlineData("es-ES", "Hint", "The current version is too low")]
    public void VersionLowPromptSpeaksTheLanguageAndLetsThePlayerChoose(string culture, string title, string content)
    {
        // Korean gets Korean texts, Japanese a Japanese title with English content, and other
        // cultures English for both; the buttons read OK and Cancel in every case.
        SetCulture(culture);
        GameObject go = New();
        VersionLowPrompt prompt = go.AddComponent<VersionLowPrompt>();
        Text[] texts = { prompt.m_title = New().AddComponent<Text>(), prompt.m_content = New().AddComponent<Text>(), prompt.m_sureText = New().AddComponent<Text>(), prompt.m_cancelText = New().AddComponent<Text>() };
        Frames();
        Assert.Equal(title, texts[0].text);
        Assert.StartsWith(content, texts[1].text);
        Assert.Equal("OK", texts[2].text);
        Assert.Equal("Cancel", texts[3].text);
        // Sure opens the store page; Cancel sets versionLowContinued in Lua and the object is gone
        // after a frame.
        prompt.SureBtnClick();
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.openedURL);
        prompt.CancelClick();
        Frames();
        Assert.Equal(true, Lua("return Global.versionLowContinued")[0]);
        Assert.False(go);
    }
}
