/*
 * Tests for playing levels from start to finish, built by Host.BuildLevel on a fresh scene.
 * StartLevel sets the chosen level and clears the play count and bad-rating flag, so the rating
 * checks start from a known state. The tests then advance the game with Run and Host.Shoot and
 * read the results from the finish panel, the saved data, the HUD and the ad bridge's record of
 * shown ads. As the checks show, enemies first appear between 1.9 and 2.1 s and come in waves.
 */
using System.Linq;
using System.Reflection;
using AppAdvisory.VSRATE;
using com.eldario.infa;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    static GameController StartLevel(int level)
    {
        GameConst.GetInstance().currentMapLevel = level;
        LoadingOnces.Instance.playTimes = 0;
        LoadingOnces.Instance.isRatedUsBad = false;
        return Host.BuildLevel();
    }

    static GameObject[] Enemies() { return GameObject.FindGameObjectsWithTag("Enemy"); }
    /// <summary>
    /// An enemy counts as alive only while its Health.hp is above zero. Dead enemies keep their
    /// tag.
    /// </summary>
    static int Alive() { return Enemies().Count(e => e.GetComponent<Health>().hp > 0); }
    static string Shown(GameController game, string text) { return GameUtility.FindDeepChild<Text>(game.rt_Finish.gameObject, text).text; }

    static void KillAll(int wave)
    {
        // Host.Shoot keeps returning true while there is something to shoot. After each shot the
        // number of living enemies must stay within the given wave size.
        while (Host.Shoot(1f))
            Assert.True(Alive() <= wave);
    }

    [Fact]
    public void KillingEveryWaveWinsTheLevel()
    {
        var game = StartLevel(1);
        Run(1.9f);
        Assert.Empty(Enemies());
        Run(0.2f);
        var spawns = GameObject.FindGameObjectsWithTag("spwan").Select(s => s.transform.position).ToList();
        // Level 1 allows at most two living enemies at once. After all are killed, all five bodies
        // must sit on "spwan" points, with no more than two on any one point.
        KillAll(2);
        Assert.Equal(5, Enemies().Length);
        Assert.All(Enemies(), e => Assert.Contains(e.transform.position, spawns));
        Assert.True(Enemies().GroupBy(e => e.transform.position).All(g => g.Count() <= 2));
        Assert.Equal("0/5", vp_GlobalEventReturn<string>.Send("GetEnemyInfo"));

        // The finish panel is still hidden 2 s after the last kill and must show by 2.2 s.
        Run(2f);
        Assert.False(game.rt_Finish.gameObject.activeSelf);
        Run(0.2f);
        Assert.Equal("Success", Shown(game, "Text_Result"));
        // The level is expected to report a play time of "00:02", a reward of 1500 and the shown
        // ad "intervalfinish", and to move both the current and the saved City level to 2.
        Assert.Equal("00:02", Shown(game, "Text_Time"));
        Assert.Equal("1500", Shown(game, "Text_Reward"));
        Assert.Equal(2, GameConst.GetInstance().currentMapLevel);
        Assert.Equal(2, ArchiveData.GetInstance().GetMapLevel("City"));
        Assert.Contains("start_play_map_City_1", PlayFabManager.instance.events);
        Assert.Contains("end_play_map_City_1", PlayFabManager.instance.events);
        Assert.Equal("intervalfinish", u2jgame.shown.Last());

        // The reward is expected to reach PlayerPrefs only once the game object is deactivated.
        game.gameObject.SetActive(false);
        Assert.Equal(1500, PlayerPrefs.GetInt("Money"));
    }

    [Theory]
    [InlineData(1, 5, 2f, 2)]
    [InlineData(2, 7, 4f, 2)]
    [InlineData(9, 8, 18f, 2)]
    [InlineData(10, 15, 28f, 3)]
    public void LevelSetsEnemyCountHealthAndWave(int level, int count, float health, int wave)
    {
        // At 2.1 s the first wave is out. The enemy text must read "<count>/<count>", and each
        // enemy must have the health listed for the level, for example 5 enemies with 2 hp on
        // level 1 and 15 enemies with 28 hp on level 10.
        StartLevel(level);
        Run(2.1f);
        Assert.Equal(count + "/" + count, vp_GlobalEventReturn<string>.Send("GetEnemyInfo"));
        Assert.Equal(wave, Enemies().Length);
        Assert.All(Enemies(), e => Assert.Equal(health, e.GetComponent<Health>().hp));
    }

    [Theory]
    [InlineData(GameConfig.eachMapLevelCount, GameConfig.eachMapLevelCount, GameConfig.eachMapLevelCount)]
    [InlineData(3, 4, 12)]
    public void WinningAdvancesWithinTheMapAndOnlyRaisesTheSavedLevel(int level, int next, int saved)
    {
        // Saved level 12 is above both cases. Winning level 3 moves play on to 4 but must not
        // lower the saved 12. Winning the map's last level keeps the current level where it is.
        ArchiveData.GetInstance().SetMapLevel("City", 12);
        StartLevel(level);
        Run(2.1f);
        KillAll(3);
        Run(2.3f);
        Assert.Equal(next, GameConst.GetInstance().currentMapLevel);
        Assert.Equal(saved, ArchiveData.GetInstance().GetMapLevel("City"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimeOutOrDeathLosesTheLevel(bool playerDies)
    {
        var game = StartLevel(1);
        // With a 3 s limit, a player set dead must fail the level by 2.3 s, and a living player
        // must fail it by 5.5 s. Either way the current level stays 1.
        game.totalGameTime = 3;
        Host.player.Dead.Active = playerDies;
        Run(playerDies ? 2.3f : 5.5f);
        Assert.Equal("Failed", Shown(game, "Text_Result"));
        Assert.Equal(1, GameConst.GetInstance().currentMapLevel);
    }

    [Fact]
    public void PauseEventStopsTheClockAndShowsThePanel()
    {
        var game = StartLevel(1);
        Run(1f);
        // The same PAUSE event switches pause on here and off again below.
        LeanTween.dispatchEvent((int)EventType.PAUSE);
        Assert.True(vp_TimeUtility.Paused);
        Assert.True(game.rt_Pause.gameObject.activeSelf);
        int left = game.GetTimeLeft();
        // While paused, the time left must not change and no enemies may spawn, even after 5 s.
        Run(5f);
        Assert.Equal(left, game.GetTimeLeft());
        Assert.Empty(Enemies());

        LeanTween.dispatchEvent((int)EventType.PAUSE);
        Assert.False(vp_TimeUtility.Paused);
        Assert.False(game.rt_Pause.gameObject.activeSelf);
        Run(2f);
        Assert.True(game.GetTimeLeft() < left);
    }

    [Fact]
    public void DoubleButtonDoublesTheRewardAfterTheVideo()
    {
        var game = StartLevel(1);
        Run(2.1f);
        KillAll(2);
        Run(2.3f);
        // Pressing Double after the video is expected to show and save twice the 1500 base reward.
        Click(game.rt_Finish.gameObject, "Button_Double");
        Assert.Equal("3000", Shown(game, "Text_Reward"));
        Assert.True(game.rt_Finish.GetComponent<UIFinish>().isDoubleReward);
        game.gameObject.SetActive(false);
        Assert.Equal(3000, PlayerPrefs.GetInt("Money"));
    }

    [Theory]
    [InlineData(3, false, 0, 1)]
    [InlineData(2, false, 0, 0)]
    [InlineData(3, true, 0, 0)]
    [InlineData(3, false, 1, 0)]
    public void RatingPromptComesOnEveryFourthPlay(int played, bool ratedBadly, int fiveStars, int prompts)
    {
        // Only the case with 3 earlier plays, no bad rating and no five-star flag expects a
        // prompt, that is, on the fourth play. The prompt must not come within 2.2 s of dying,
        // only by 4.3 s.
        StartLevel(1);
        LoadingOnces.Instance.playTimes = played;
        LoadingOnces.Instance.isRatedUsBad = ratedBadly;
        PlayerPrefs.SetInt("IsRateUsFiveStars", fiveStars);
        int before = RateUsManager.shownCount;
        Host.player.Dead.Active = true;
        Run(2.2f);
        Assert.Equal(before, RateUsManager.shownCount);
        Run(2.1f);
        Assert.Equal(before + prompts, RateUsManager.shownCount);
    }

    [Fact]
    public void HudShowsTheLevelStateAndWarnsOnLowTime()
    {
        var game = StartLevel(3);
        game.totalGameTime = 16;
        var hud = Host.hud;
        // The warning tween lives in a private field, so it is read through reflection.
        var warning = typeof(SimpleHUD).GetField("timeWarningEvent", BindingFlags.NonPublic | BindingFlags.Instance);
        Run(0.1f);
        // The HUD is expected to show the enemies, health, clip over reserve ammo, clock and
        // level, in that order.
        Assert.Equal(new[] { "8/8", "100", "30/90", "00:16", "3" }, new[] { hud.enemyText.text, hud.hpText.text, hud.clipText.text, hud.clockText.text, hud.lvText.text });
        Assert.Null(warning.GetValue(hud));

        // Negative health must show as "0", and weapon index 0 as "0/0".
        Host.player.Health.Value = -3;
        Host.player.CurrentWeaponIndex.Value = 0;
        Run(2.1f);
        Assert.Equal(new[] { "0", "0/0", "00:14" }, new[] { hud.hpText.text, hud.clipText.text, hud.clockText.text });
        // At 14 s left the default threshold already starts the warning. The next frame must keep
        // the same tween and not start a new one.
        var tween = warning.GetValue(hud);
        Assert.NotNull(tween);
        Run(0.1f);
        Assert.Same(tween, warning.GetValue(hud));
        // Lowering the threshold to 10 s must clear the warning.
        hud.timeWarnThreshold = 10;
        Run(0.1f);
        Assert.Null(warning.GetValue(hud));
    }

    [Fact]
    public void HudPanelsShowAndHide()
    {
        StartLevel(1);
        Run(0.1f);
        var hud = Host.hud.gameObject;
        GameObject part(string name) { return GameUtility.FindDeepChild<Transform>(hud, name).gameObject; }

        Host.hud.ShowHurtImage();
        // The hurt image must still show at 0.5 s and be gone by 0.7 s.
        Run(0.5f);
        Assert.True(part("Image_HurtSelf").activeSelf);
        Run(0.2f);
        Assert.False(part("Image_HurtSelf").activeSelf);

        Host.hud.HeadShootEvent();
        Run(2f);
        // A second headshot restarts the display. The panel is still up 2 s after it and gone 0.6
        // s later.
        Host.hud.HeadShootEvent();
        Run(2f);
        Assert.True(part("HeadShoot").activeSelf);
        Run(0.6f);
        Assert.False(part("HeadShoot").activeSelf);

        Assert.False(part("Setting").activeSelf);
        Click(hud, "Button_Set");
        Assert.True(part("Setting").activeSelf);

        // The first click comes before any GameManager exists, and the test expects it not to
        // throw. The second click must open the shop window.
        Click(hud, "Button_GameShop");
        var shop = new GameObject("Shop");
        shop.SetActive(false);
        new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>().shopWindow = shop;
        Click(hud, "Button_GameShop");
        Assert.True(shop.activeSelf);
    }
}
