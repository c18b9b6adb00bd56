// Jobs 2, 13, 14 and 17 (level grid, daily sign-in, settings, progress kept) and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Gift opens the sign-in panel, Sign signs in for today, Ok closes the award tip and Video
    /// asks for the doubling video.
    /// </summary>
    const string Gift = "click UIMain/TopPlane/BG/LoginGifts", Sign = "click UIMain/SignInPlane/BG/SignInButton",
        Ok = "click UIAwardTip/Button", Video = "click UIMain/SignInPlane/BG/VedioButton";

    /// <summary>
    /// Writes yesterday's date in the eight-digit yyyyMMdd form, so the next sign-in counts as a
    /// new day.
    /// </summary>
    static void Yesterday() { mGameData.SignInTimer = DateTime.Now.AddDays(-1).ToString("yyyyMMdd"); }

    [Fact]
    public void Job02_ScrollingTheGridRecyclesRowsUpToLevel50()
    {
        using var play = new Play();
        // At start only the top rows of the grid are built, so level 31 is not on screen.
        Assert.DoesNotContain("[31", play.Do("show"));
        // A long drag scrolls to the bottom of the grid.
        var end = play.Do("down 540 300", "move 540 1650", "up", "show");
        // The last two rows are 41 to 45 and 46 to 50, five to a row, each line indented by two
        // spaces.
        Assert.Contains("[41 locked] [42 locked] [43 locked] [44 locked] [45 locked]\n  [46 locked] [47 locked] [48 locked] [49 locked] [50 locked]\n", end);
        // Level 1 is no longer listed, because rows are reused as the grid scrolls rather than all
        // kept.
        Assert.DoesNotContain("[1]", end);
        var back = play.Do("down 540 1600", "move 540 300", "up", "show");
        Assert.Contains("  [1] [2 locked] [3 locked] [4 locked] [5 locked]\n  [6 locked]", back);
        Assert.DoesNotContain("[41", back);
    }

    [Fact]
    public void Job13_DailyGiftPaysTheDayAndTheVideoDoublesIt()
    {
        using var play = new Play();
        var signed = play.Do(Gift, Sign, "show");
        Assert.Contains("SignInPlane/BG/Day1/Check: Signed", signed);
        Assert.Contains("[Sign In] SignInPlane/BG/SignInButton (locked)", signed);
        // The first day pays 50 gems on top of the 100 a first run starts with.
        Assert.Equal(150, mGameData.CurrentGems);
        var doubled = play.Do(Ok, Video, "show");
        Assert.Contains("[Double] SignInPlane/BG/VedioButton (locked)", doubled);
        Assert.Contains("gems 200", doubled);
        // The doubled reward adds another 50, giving 200, but it does not count as a second
        // sign-in.
        Assert.Equal(1, mGameData.CurrentSignInTimes);
    }

    [Fact]
    public void Job14_SettingsSwitchMusicAndLanguageForEveryPanel()
    {
        using var play = new Play();
        Assert.Contains("[Music Off] SettingPlane/Music", play.Do("click UIMain/TopPlane/BG/Setting", "click UIMain/SettingPlane/Music", "show"));
        // Turning music off is recorded in SoundManager.isStop.
        Assert.True(SoundManager.Instance.isStop);
        var cn = play.Do("click UIMain/SettingPlane/Language", "click UIMain/LanguageSelect/CNButton", "show");
        Assert.Contains("[商店] BottonPlane/BG/Shop", cn);
        // Choosing CN also closes the settings plane.
        Assert.DoesNotContain("SettingPlane", cn);
        // The preview panel, opened only after the switch, shows its text in CN as well.
        Assert.Contains("PerviewPlane/Perview/BG/Text: 关卡预览", play.Do("click \"1\"", "wait 1", "show"));
        play.Do("quit");
        play.Restart();
        // The language survives a restart, so it was saved.
        Assert.Contains("[无尽模式] BottonPlane/BG/LOOP", play.Do("show"));
        Assert.Equal("CN", mGameData.language);
    }

    [Fact]
    public void Job17_ProgressComesBackAfterQuit()
    {
        using var play = new Play();
        // Day 1's sign-in and its doubling video, then two clicks on Ball1 in the shop.
        play.Do(Gift, Sign, Ok, Video, Ok, "click UIMain/SignInPlane/CloseButton", "click UIMain/BottonPlane/BG/BALL",
            "click UIShopPlane/Balls/Ball1", "click UIShopPlane/Balls/Ball1", "click UIShopPlane/Close");
        // Makes a second sign-in possible in the same run.
        Yesterday();
        play.Do(Gift, Sign, Ok, "click UIMain/SignInPlane/CloseButton", "click \"1\"", "wait 1", "click UIBattle/PerviewPlane/Perview/BG/Button");
        // Three shots at level 1 with six seconds each. The Home click that follows expects the
        // level to be won by then.
        foreach (var aim in new[] { "700 1200", "600 1200", "540 780" }) play.Do("down " + aim, "up", "wait 6");
        play.Do("click UISettlement/SuccessPlane/Home", "wait 1", "click UIMain/BottonPlane/BG/LOOP", "wait 1");
        // Shoots in endless mode, up to 100 times, until its result panel shows.
        for (int i = 0; i < 100 && !play.Do("show").Contains("== UILoopResult"); i++) play.Do("down 100 1000", "up", "wait 4");
        play.Do("click UILoopResult/Reborn/BG/RejectButton", "wait 1", "click UILoopResult/CloseButton", "wait 1", "click UIMain/TopPlane/BG/Setting", "click UIMain/SettingPlane/Language", "click UIMain/LanguageSelect/CNButton");
        // Values taken before quitting, to compare after the restart.
        int gems = mGameData.CurrentGems, best = mGameData.MaxScore;
        Assert.True(best > 0 && mGameData.TotalScore > 0);
        play.Do("quit");
        play.Restart();
        var menu = play.Do("show");
        Assert.Contains("TopPlane/BG/TotalStar/Text: " + mGameData.TotalScore, menu);
        Assert.Contains("[1 *", menu);
        Assert.Contains("TopPlane/BG/Used/Text: " + gems, menu);
        Assert.Contains("[小球] BottonPlane/BG/BALL", menu);
        // The second day's sign-in pays one prop 0, as the seven-day table in
        // SignIn_SevenDayCycleAndSameDayRefusal shows.
        Assert.Equal(1, mGameData.DBPropNums["0"]);
        Assert.True(mGameData.DBBallPerfabs["1"]);
        // Ball1 is both owned and selected.
        Assert.Equal(1, mGameData.CurrentBallPerfabs);
        Assert.Equal(2, mGameData.CurrentSignInTimes);
        Assert.Equal(best, mGameData.MaxScore);
        // After the restart a second sign-in on the same day is still locked.
        Assert.Contains("[签到] SignInPlane/BG/SignInButton (locked)", play.Do(Gift, "show"));
    }

    [Fact]
    public void DataManager_FirstRunDefaultsAndSaveLoadRoundTrip()
    {
        using var play = new Play();
        // First-run values: 100 gems, 17 ball entries with only "0" owned, five props at zero,
        // boom effect "0" owned and no sign-ins.
        Assert.True(mGameData.first);
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Equal(17, mGameData.DBBallPerfabs.Count);
        Assert.Equal(new[] { "0" }, mGameData.DBBallPerfabs.Where(b => b.Value).Select(b => b.Key));
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, mGameData.DBPropNums.Values);
        Assert.True(mGameData.DBBoomPerfabs["0"]);
        Assert.Equal("", mGameData.SignInTimer);
        Assert.Equal(0, mGameData.CurrentSignInTimes);
        Assert.Equal(0, mGameData.TotalScore);
        mGameData.CurrentBoomEffectPerfab = 2;
        mGameData.DBBoomPerfabs["2"] = true;
        // Adds 3 to prop 4.
        DataManager.AddPropNum(4, 3);
        mGameData.OpenGiftTimeDay = DateTime.Now.Day;
        mGameData.OpenGiftTimeHour = 6;
        mGameData.OpenGiftTimerMinute = 7;
        mGameData.isAward = true;
        mGameData.awardStarCount = 8;
        mGameData.currentLevel = 3;
        mGameData.successStars = 2;
        // With currentLevel 3 and successStars 2, level 3 is saved with 2 stars. After the restart
        // it shows at index 2 of _levelItems and as a total of 2.
        DataManager.SaveSuccessStars();
        DataManager.SavePlayerDataNormal();
        play.Do("quit");
        play.Restart();
        Assert.False(mGameData.first);
        Assert.Equal(2, mGameData.CurrentBoomEffectPerfab);
        // Only boom effect "2" was set, so "1" stays unowned.
        Assert.True(mGameData.DBBoomPerfabs["2"] && !mGameData.DBBoomPerfabs["1"]);
        Assert.Equal(3, mGameData.DBPropNums["4"]);
        Assert.Equal((DateTime.Now.Day, 6, 7, true, 8), (mGameData.OpenGiftTimeDay, mGameData.OpenGiftTimeHour, mGameData.OpenGiftTimerMinute, mGameData.isAward, mGameData.awardStarCount));
        Assert.Equal(2, mGameData.TotalScore);
        Assert.Equal(2, DataManager._levelItems[2].starCount);
    }

    [Fact]
    public void SignIn_SevenDayCycleAndSameDayRefusal()
    {
        using var play = new Play();
        var got = new System.Collections.Generic.List<string>();
        // Eight days in a row. Each entry records the gems and props 0 to 3 gained on that day.
        for (int day = 1; day <= 8; day++)
        {
            int gems = mGameData.CurrentGems, p0 = mGameData.DBPropNums["0"], p1 = mGameData.DBPropNums["1"], p2 = mGameData.DBPropNums["2"], p3 = mGameData.DBPropNums["3"];
            play.Do(Gift, Sign, Ok, "click UIMain/SignInPlane/CloseButton");
            got.Add(string.Join(",", mGameData.CurrentGems - gems, mGameData.DBPropNums["0"] - p0, mGameData.DBPropNums["1"] - p1, mGameData.DBPropNums["2"] - p2, mGameData.DBPropNums["3"] - p3));
            // A second sign-in on the same day does nothing.
            Assert.Contains("does not respond", play.Do(Gift, Sign));
            play.Do("click UIMain/SignInPlane/CloseButton");
            Yesterday();
        }
        // Day 7 pays 400 gems plus one prop 0 and one prop 2, and day 8 pays day 1's 50 again, so
        // the cycle is seven days long.
        Assert.Equal(new[] { "50,0,0,0,0", "0,1,0,0,0", "0,0,0,0,2", "250,0,0,0,0", "0,0,3,0,0", "350,0,0,0,0", "400,1,0,1,0", "50,0,0,0,0" }, got);
        // After eight days the count reads 1, so it starts over after day 7.
        Assert.Equal(1, mGameData.CurrentSignInTimes);
        play.Do(Gift);
        // A skipped video gives no doubling. The result is then set back to Finished for later
        // calls.
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Skipped;
        int before = mGameData.CurrentGems;
        play.Do(Video);
        Assert.Equal(before, mGameData.CurrentGems);
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
    }

    [Fact]
    public void DeviceUtil_SortsScreensByShapeAndHeight()
    {
        try
        {
            // Width, height and the expected type. 2048x1536 is 1536x2048 turned sideways, and
            // both give Screen_Large_Ipad.
            var cases = new[] { (1080, 1920, ResolutionType.Screen_Large), (750, 1334, ResolutionType.Screen_Small), (1536, 2048, ResolutionType.Screen_Large_Ipad),
                (768, 1024, ResolutionType.Screen_Large_IphoneX), (2048, 1536, ResolutionType.Screen_Large_Ipad) };
            foreach (var (w, h, type) in cases)
            {
                Screen.width = w;
                Screen.height = h;
                Assert.Equal(type, DeviceUtil.ScreenType());
                // Among these cases, UIResolutionType768 is true only for the iPad type.
                Assert.Equal(type == ResolutionType.Screen_Large_Ipad, DeviceUtil.UIResolutionType768());
            }
            // 2272x1280 and 750x1334 count as 1136X640-type screens, and 1024x1536 and 1536x2048
            // do not.
            foreach (var (w, h, small) in new[] { (2272, 1280, true), (1024, 1536, false), (1536, 2048, false), (750, 1334, true) })
            {
                Screen.width = w;
                Screen.height = h;
                Assert.Equal(small, DeviceUtil.UIResolutionType1136X640());
            }
        }
        finally
        {
            // Runs even when an assert fails, so later facts see the 1080x1920 size again.
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }
}
