/*
 * Tests single MonoBehaviours by building GameObjects with New, advancing engine frames with
 * Frames, and checking state afterwards. Components that depend on language or region get their
 * culture from SetCulture before their first frame. Assert.True(go) and Assert.False(go) rely on
 * the engine's bool conversion, which is false once an object has been destroyed.
 */
using System.Collections.Generic;
using System.Threading;
using SlimFrameWork;
using UIHelper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : EngineTest
{
    [Fact]
    public void ButtonAnimLeavesOnlyNormalOnPointerExit()
    {
        GameObject go = New();
        Animator anim = go.AddComponent<Animator>();
        // All three other states start true, so the assertions show that exit clears each of them
        // rather than that they began false.
        foreach (string state in new[] { "Pressed", "Disabled", "Highlighted" })
        {
            anim.SetBool(state, true);
        }
        go.AddComponent<ButtonAnim>().OnPointerExit(new UnityEngine.EventSystems.PointerEventData());
        Assert.True(anim.GetBool("Normal"));
        Assert.False(anim.GetBool("Pressed") || anim.GetBool("Disabled") || anim.GetBool("Highlighted"));
    }

    [Fact]
    public void TouchEffectGoesTheFrameAfterItsParticlesStop()
    {
        GameObject go = New();
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        go.AddComponent<FHTouchEffect>();
        // The object is still alive after three frames while its particles play.
        Frames(3);
        Assert.True(go);
        particles.Stop();
        // One frame after the particles stop, the object is destroyed.
        Frames();
        Assert.False(go);
    }

    [Fact]
    public void LoadingScreensShowAosAndNetWorkFrameGoesAfterEightSeconds()
    {
        GameObject loading = New(), frame = New();
        LoadingControl control = loading.AddComponent<LoadingControl>();
        NetWorkFrame net = frame.AddComponent<NetWorkFrame>();
        // The same Aos and Ios objects are shared by both components. Aos starts hidden so that
        // the test can see it being activated.
        control._AosObj = net.Aos = New();
        control._IosObj = net.Ios = New();
        net.Aos.SetActive(false);
        // Each frame counts as one second, so eight frames make eight seconds. The frame object
        // survives those eight frames and is gone after the next one.
        Time.deltaTime = 1f;
        Frames(8);
        Assert.True(net.Aos.activeSelf);
        Assert.False(net.Ios.activeSelf);
        Assert.True(frame);
        Frames();
        Assert.False(frame);
    }

    [Fact]
    public void RestoreButtonHidesOnceOnly()
    {
        GameObject go = New();
        go.AddComponent<OnRestoreBtn>();
        // The first frame hides the button. After the test shows it again, another frame leaves it
        // visible, so the hide happens only once.
        Frames();
        Assert.False(go.activeSelf);
        go.SetActive(true);
        Frames();
        Assert.True(go.activeSelf);
    }

    /// <summary>
    /// With or = 1, particles sort one above the canvas (10 + 1 = 11). With or = 0, they sort at
    /// the canvas order (10). Covers get their own Canvas at the canvas order + 2 whatever or is.
    /// </summary>
    [Theory]
    [InlineData(1, 11)]
    [InlineData(0, 10)]
    public void ParticlesAndCoversSortAboveTheirCanvas(int or, int particleOrder)
    {
        GameObject go = New();
        Canvas canvas = go.AddComponent<Canvas>();
        canvas.sortingOrder = 10;
        canvas.sortingLayerName = "UI";
        ReSortParticleLayer sort = go.AddComponent<ReSortParticleLayer>();
        ParticleSystemRenderer particle = New().AddComponent<ParticleSystemRenderer>();
        GameObject cover = New();
        sort.or = or;
        sort.m_ParentCanvas = canvas;
        sort.m_ParticleList = new List<ParticleSystemRenderer> { particle };
        sort.m_CoverObjList = new List<GameObject> { cover };
        Frames();
        Assert.Equal(particleOrder, particle.sortingOrder);
        Assert.Equal("UI", particle.sortingLayerName);
        Canvas coverCanvas = cover.GetComponent<Canvas>();
        Assert.True(coverCanvas.overrideSorting);
        Assert.Equal(12, coverCanvas.sortingOrder);
        // Raising the canvas order to 20 moves the particles up by 10 and the cover to 22 on the
        // next frame, so the orders are applied again on later frames and not only once.
        canvas.sortingOrder = 20;
        Frames();
        Assert.Equal(particleOrder + 10, particle.sortingOrder);
        Assert.Equal(22, coverCanvas.sortingOrder);
    }

    [Fact]
    public void ScrollRectItemFindsItsRectTransform()
    {
        GameObject go = New();
        ScrollRectItem item = go.AddComponent<ScrollRectItem>();
        Assert.NotNull(item.rectTransform);
        // The item's rectTransform is the GameObject's own transform.
        Assert.Same(go.transform, item.rectTransform);
    }

    [Fact]
    public void AdTimesContentColoursTheMarkersOfTheProgress()
    {
        GameObject go = New();
        GameObject template = New("marker");
        // The template's blue colour lets the assertion tell uncoloured markers apart from yellow
        // ones.
        template.AddComponent<Image>().color = new Color(0f, 0f, 1f);
        AdTimesContent content = go.AddComponent<AdTimesContent>();
        content.m_Pre = template;
        Frames();
        // Progress 2 turns the markers at indices 0 to 2 yellow. The remaining two of the five
        // copies keep the template's blue, and the template itself is deactivated.
        content.SetProgress(2);
        Frames();
        Assert.Equal(5, go.transform.childCount);
        Assert.False(template.activeSelf);
        for (int i = 0; i < 5; i++)
        {
            Assert.True(go.transform.GetChild(i).gameObject.activeSelf);
            Assert.Equal(i < 3 ? Color.yellow : new Color(0f, 0f, 1f), go.transform.GetChild(i).GetComponent<Image>().color);
        }
    }

    [Fact]
    public void StopWatchTimesByIdAndWarnsForUnknownOnes()
    {
        CustomStopWatch.Start(7);
        Thread.Sleep(30);
        // Starting an id that is already running writes a console message containing the id.
        Assert.Contains("7", Capture(() => CustomStopWatch.Start(7)));
        CustomStopWatch.Stop(7);
        long elapsed = CustomStopWatch.Elapsed(7);
        // At least 30 ms have passed, so Elapsed is in milliseconds. The check after the extra
        // sleep shows that Stop freezes the value.
        Assert.InRange(elapsed, 30, 5000);
        Thread.Sleep(20);
        Assert.Equal(elapsed, CustomStopWatch.Elapsed(7));
        CustomStopWatch.Reset(7);
        Assert.Equal(0, CustomStopWatch.Elapsed(7));
        CustomStopWatch.Destory(7);
        // Id 7 has been destroyed and id 8 was never started. Elapsed returns 0 and each of the
        // four calls writes one "Warning:".
        string log = Capture(() =>
        {
            Assert.Equal(0, CustomStopWatch.Elapsed(7));
            CustomStopWatch.Stop(8);
            CustomStopWatch.Reset(8);
            CustomStopWatch.Destory(8);
        });
        Assert.Equal(4, log.Split("Warning:").Length - 1);
    }

    [Fact]
    public void DeviceCountryComesFromTheNetworkRegion()
    {
        SetCulture("ja-JP");
        // "ja-JP" gives the lowercase region "jp". The neutral culture "ja" has no region, so its
        // country code is empty.
        Assert.Equal("jp", DeviceLocale.GetCountry());
        SetCulture("ja");
        Assert.Equal("", DeviceLocale.GetCountryCode());
    }

    [Theory]
    [InlineData("de-DE", true)]
    [InlineData("en-US", false)]
    public void GdprButtonShowsInEuropeAndOpensTheConsentPanel(string culture, bool europe)
    {
        SetCulture(culture);
        GameObject gdpr = New("GDPR");
        GDPRManager manager = gdpr.AddComponent<GDPRManager>();
        manager.m_ConsentPanel = New();
        manager.m_ConsentPanel.SetActive(false);
        GameObject button = New();
        button.AddComponent<Button>();
        button.AddComponent<GdprBtnControl>();
        Frames();
        // The button is visible only for de-DE. A click opens the consent panel in either culture.
        Assert.Equal(europe, button.activeSelf);
        button.GetComponent<Button>().onClick.Invoke();
        Assert.True(manager.m_ConsentPanel.activeSelf);
    }

    [Theory]
    [InlineData("ja-JP", true)]
    [InlineData("ko-KR", false)]
    public void JapaneseViewsFollowTheLanguage(string culture, bool japanese)
    {
        SetCulture(culture);
        GameObject special = New(), onlyJapan = New(), notJapan = New();
        JaShowSpecial show = special.AddComponent<JaShowSpecial>();
        // The middle entry has no object, so the component must handle entries with a null m_go.
        show.m_List = new List<JaShowSpecial.GameObj>
        {
            new JaShowSpecial.GameObj { m_go = onlyJapan, m_isJapan = true },
            new JaShowSpecial.GameObj(),
            new JaShowSpecial.GameObj { m_go = notJapan }
        };
        Sprite original = new Sprite(), ja = new Sprite();
        GameObject imageObject = New();
        imageObject.AddComponent<Image>().sprite = original;
        imageObject.AddComponent<JaShowSpecialImage>().jaSprite = ja;
        Frames();
        Assert.Equal(japanese, onlyJapan.activeSelf);
        Assert.Equal(!japanese, notJapan.activeSelf);
        Image image = imageObject.GetComponent<Image>();
        Assert.Same(japanese ? ja : original, image.sprite);
        // After the culture switches, one frame swaps the sprite, so the image follows the current
        // language on later frames too.
        SetCulture(japanese ? "en-US" : "ja-JP");
        Frames();
        Assert.Same(japanese ? original : ja, image.sprite);
    }
}
