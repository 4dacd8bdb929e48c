/*
 * Tests for the menu UI and for MyAdsManager's path through the u2jgame bridge. Panels are built
 * inactive and switched on only after their scripts and fields are set, so the scripts start with
 * everything wired. The ad tests check what the bridge's static records hold, that is the loaded
 * types, the shown arguments and the banner flag, and what MyAdsManager reports back through its
 * callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.eldario.infa;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Records OnWindowEnter, so tests can check that a window pushed from a Resources prefab was
    /// entered.
    /// </summary>
    class Window : UIBaseWindow
    {
        public bool entered;
        public override void OnWindowEnter() { entered = true; }
    }

    static GameObject Panel(string name, params string[] buttons)
    {
        var panel = new GameObject(name);
        // The panel stays inactive so child buttons and components can be added before it
        // activates.
        panel.SetActive(false);
        foreach (var button in buttons)
            Host.Child(panel, button, typeof(Button));
        return panel;
    }

    [Fact]
    public void StartScreenPushesWindowsRatesAndPlaysMusic()
    {
        var controller = new GameObject("UIMain", typeof(UIMainController));
        new GameObject("AudioManager", typeof(AudioManager));
        Resources.Add("UI/MapChoosePlane", new GameObject("MapChoosePlane", typeof(Window)));
        Resources.Add("UI/MoreGame", new GameObject("MoreGame", typeof(Window)));
        var music = new AudioClip();
        Resources.Add("Music/Music_InGame", music);
        var start = Panel("Start", "ButtonPlay", "ButtonMore", "ButtonRate");
        start.AddComponent<StartPlane>();
        start.SetActive(true);
        Assert.Same(music, AudioManager.instance.musicSource.clip);
        Assert.True(AudioManager.instance.musicSource.isPlaying);

        // Play and More must each create their window under the UIMain controller, in click order,
        // and call OnWindowEnter on it.
        Click(start, "ButtonPlay");
        Click(start, "ButtonMore");
        var windows = controller.GetComponentsInChildren<Window>();
        Assert.Equal(new[] { "MapChoosePlane", "MoreGame" }, windows.Select(w => w.name));
        Assert.All(windows, w => Assert.True(w.entered));

        Click(start, "ButtonRate");
        Assert.Equal(GameConfig.RateGameAndroidUrl, Application.openedURL);
    }

    [Fact]
    public void TipShowsUnderTheHelpRootAndGoesAway()
    {
        var spawner = new GameObject("Spawner");
        Tips tip()
        {
            var go = Panel("Tip");
            go.transform.SetParent(spawner.transform);
            go.transform.localScale = Vector3.one * 2;
            Host.Child(go, "Text_Content", typeof(Text));
            var tips = go.AddComponent<Tips>();
            go.SetActive(true);
            return tips;
        }
        var controller = new GameObject("UIMain", typeof(UIMainController));
        // While a UIMainController exists, a new tip must move under its help root with its scale
        // reset to one.
        var root = controller.GetComponent<UIMainController>().uiRootHelp = new GameObject("HelpRoot");

        var shown = tip();
        Assert.Same(root.transform, shown.transform.parent);
        Near(Vector3.one, shown.transform.localScale);
        shown.ShowTips("Saved");
        Assert.Equal("Saved", shown.GetComponentsInChildren<Text>()[0].text);
        // The tip must still exist at 1.9 s and be destroyed by 2.1 s.
        Run(1.9f);
        Assert.True(shown);
        Run(0.2f);
        Assert.False(shown);

        // With no controller left, a tip keeps its own parent and its scale of 2.
        UnityEngine.Object.Destroy(controller);
        var local = tip();
        Assert.Same(spawner.transform, local.transform.parent);
        Near(Vector3.one * 2, local.transform.localScale);
    }

    [Fact]
    public void TryWeaponVideoGivesTheWeaponOnce()
    {
        var finish = Panel("Finish", "Button_Double");
        finish.AddComponent<UIFinish>();
        finish.SetActive(true);
        var panel = Panel("TryWeapon", "Watch");
        var plane = panel.AddComponent<TryWeaponPlane>();
        plane._weaponIcon = Host.Child(panel, "Icon", typeof(Image)).GetComponent<Image>();
        plane._weaponName = plane._congratulations = plane._grenadeNumTxt = Host.Child(panel, "Name", typeof(Text)).GetComponent<Text>();
        plane._watchAdsBtn = panel.GetComponentsInChildren<Button>(true)[0];
        panel.SetActive(true);
        WeaponItem weapon(string name) { return new WeaponItem { name = name, type = new vp_ItemType { DisplayName = name, Icon = new Texture2D(64, 32) } }; }
        bool[] shown() { return new[] { plane._weaponIcon.gameObject.activeSelf, plane._watchAdsBtn.gameObject.activeSelf }; }

        // The grenade count starts at 3. Two clicks must add the reward only once, bringing it to
        // 8 and not 13.
        ArchiveData.GetInstance().SetGrenadeNum(3);
        plane.SetTryWeaponIndex(weapon("Grenade"));
        Assert.Equal("Grenade", plane._weaponName.text);
        Assert.Equal(new[] { false, true }, shown());
        plane._watchAdsBtn.onClick.Invoke();
        plane._watchAdsBtn.onClick.Invoke();
        Assert.True(UIFinish.instance.isHasReward);
        Assert.Equal("Grenade", PlayerPrefs.GetString("TryWeaponName"));
        Assert.Equal(new[] { true, false }, shown());
        Assert.Equal(8, ArchiveData.GetInstance().GetGrenadeNum());

        // When the second argument is true, the icon shows and the watch button is hidden from the
        // start. A click still saves the weapon name but adds no grenades.
        plane.SetTryWeaponIndex(weapon("Rifle"), true);
        Assert.Equal(new[] { true, false }, shown());
        plane._watchAdsBtn.onClick.Invoke();
        Assert.Equal("Rifle", PlayerPrefs.GetString("TryWeaponName"));
        Assert.Equal(8, ArchiveData.GetInstance().GetGrenadeNum());
    }

    [Fact]
    public void AdIsRequestedWhenMissingAndShownWhenLoaded()
    {
        var ads = MyAdsManager.Instance;
        var results = new List<string>();
        Action<eMyAdsTypes, bool> record = (type, done) => results.Add(type + " " + done);

        ads.SetCallback(record);
        // Nothing is loaded yet, so the callback is expected to report failure at once, and the
        // video is requested so that it becomes available.
        ads.ShowAds(eMyAdsTypes.VIDEO, "first");
        Assert.Equal(new[] { "VIDEO False" }, results);
        Assert.True(ads.IsAdsAvailable(eMyAdsTypes.VIDEO, "first"));

        ads.SetCallback(record);
        ads.ShowAds(eMyAdsTypes.VIDEO, "second");
        // The bridge already answers showAds by sending OnAdsCompleted. This second completion
        // must not add another result.
        ads.OnAdsCompleted(((int)eMyAdsTypes.VIDEO).ToString());
        Assert.Equal(new[] { "VIDEO False", "VIDEO True" }, results);
        Assert.Equal("second", u2jgame.shown.Last());

        ads.SetCallback(record);
        // A non-numeric type and a rejection are expected to record nothing. Only "1" adds one
        // more "VIDEO True".
        ads.OnAdsCompleted("video");
        ads.OnAdsRejected("2");
        ads.OnAdsCompleted("1");
        Assert.Equal("VIDEO True", results.Last());
        Assert.Equal(3, results.Count);
    }

    [Fact]
    public void BannerIsHiddenAndToastShownThroughTheBridge()
    {
        var ads = MyAdsManager.Instance;
        u2jgame.loaded.Add((int)eMyAdsTypes.BANNER);
        ads.ShowAds(eMyAdsTypes.BANNER, "banner");
        Assert.True(u2jgame.bannerVisible);
        ads.HideAds(eMyAdsTypes.BANNER);
        Assert.False(u2jgame.bannerVisible);

        var console = Console.Out;
        var output = new StringWriter();
        // The test captures console output and expects the bridge's toast log line to appear
        // there.
        Console.SetOut(output);
        ads.ShowToast("Saved");
        Console.SetOut(console);
        Assert.Contains("Toast: Saved", output.ToString());
    }

    [Fact]
    public void InterstitialsKeepTheirGaps()
    {
        var ads = MyAdsManager.Instance;
        u2jgame.loaded.Add((int)eMyAdsTypes.INTERSTITIAL);
        int shown = u2jgame.shown.Count;
        // Time keeps moving while the game is paused. The first button interstitial shows after 16
        // s. A second one 14 s later is refused, and it is allowed once 15.1 s have passed.
        vp_TimeUtility.Paused = true;
        Run(16f);
        ads.ShowButtonInterstitial();
        u2jgame.loaded.Add((int)eMyAdsTypes.INTERSTITIAL);
        Run(14f);
        ads.ShowButtonInterstitial();
        Assert.Equal(new[] { "intervalpannel" }, u2jgame.shown.Skip(shown));
        Run(1.1f);
        ads.ShowButtonInterstitial();
        Assert.Equal(new[] { "intervalpannel", "intervalpannel" }, u2jgame.shown.Skip(shown));

        vp_TimeUtility.Paused = false;
        u2jgame.loaded.Add((int)eMyAdsTypes.INTERSTITIAL);
        // After unpausing, no timed ad may show within 149.8 s, and a "splashtiming" ad must show
        // by 150.1 s.
        Run(149.8f);
        Assert.Equal(2, u2jgame.shown.Count - shown);
        Run(0.3f);
        Assert.Equal("splashtiming", u2jgame.shown.Last());
    }

    [Fact]
    public void TranslateReplacesKnownEnglishTexts()
    {
        var text = new GameObject("Text", typeof(Text)).GetComponent<Text>();
        text.text = "You Got 1000Coins";
        MyAdsManager.Instance.Translate(text);
        Assert.Equal("恭喜获得1000金币", text.text);
        // A text that is not in the known list must be left unchanged.
        text.text = "Play";
        MyAdsManager.Instance.Translate(text);
        Assert.Equal("Play", text.text);
    }
}
