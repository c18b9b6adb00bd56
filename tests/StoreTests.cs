// Jobs 15 (shop), 16 (no ads / restore), 18 (SDK start) and the store and ad rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test builds its own Play, so the game starts again with seed 1 and an emptied save. Test
/// runs are not parallel, so static state such as mGameData, PlayerPrefs and the purchase and ad
/// flags is used by one test at a time.
/// </summary>
public class StoreTests
{
    /// <summary>
    /// Tapped after a level is opened ("click \"1\"", "wait 1") to leave the level preview and
    /// begin play.
    /// </summary>
    const string Ok = "click UIBattle/PerviewPlane/Perview/BG/Button";

    [Fact]
    public void Job15_ShopPacksUnpaidSkinsBoughtChosenAndUsed()
    {
        using var play = new Play();
        // Purchases are unpaid here, so buying Pack0 only prints the failure tip and the fresh
        // save keeps its 100 gems.
        var s = play.Do("click UIMain/BottonPlane/BG/Shop", "click UIShopPlane/Store/Pack0", "show");
        Assert.Contains("Store/Tip: Purchase failed", s);
        Assert.Equal(100, mGameData.CurrentGems);
        // the sign-in video doubles day 1 to 100 gems: 200, the price of a skin
        s = play.Do("click UIShopPlane/Close", "click UIMain/TopPlane/BG/LoginGifts", "click UIMain/SignInPlane/BG/VedioButton",
            "click UIAwardTip/Button", "click UIMain/SignInPlane/CloseButton", "click UIMain/BottonPlane/BG/BALL",
            "click UIShopPlane/Balls/Ball1", "show");
        // The first tap buys the skin for 200 gems, taking the count from 200 to 0, and leaves it
        // ready to select.
        Assert.Contains("[Orange  Select] Balls/Ball1", s);
        Assert.Contains("Gems: 0", s);
        // A second tap on an owned skin puts it in use.
        s = play.Do("click UIShopPlane/Balls/Ball1", "show");
        Assert.Contains("[Orange  In use] Balls/Ball1", s);
        play.Do("click UIShopPlane/Close", "click \"1\"", "wait 1", Ok);
        // The first ball in the new level's gun carries the Ball_1 sprite, so the chosen skin
        // reaches play.
        var ball = GameController._instance.mapRoot.shootGun.Balllist[0];
        Assert.Equal("Ball_1", ball.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite.name);
        // a prop without gems opens the store page with the gems held
        s = play.Do("click UIBattle/BottomPlane/BG/BottomProp/Prop/Earthquake", "show");
        Assert.Contains("[650] Store/Pack2", s);
        Assert.Contains("Gems: 0", s);
        // The store page lists packs only, not ball skins.
        Assert.DoesNotContain("Balls/Ball1", s);
    }

    [Fact]
    public void Job16_NoAdsUnpaidAndRestoreUnreachable()
    {
        using var play = new Play();
        var s = play.Do("click UIMain/TopPlane/BG/Setting", "click UIMain/SettingPlane/NOADSButton",
            "click UIMain/SettingPlane/Restore", "click UIMain/SettingPlane/Close", "click \"1\"", "wait 1", Ok,
            "click UIBattle/BottomPlane/NOADSButton");
        Assert.Contains("nothing to tap at UIMain/SettingPlane/Restore", s);
        // The NOADS taps in settings and in battle each reach the pay call and log one line.
        // Neither is paid, so NoAds stays 0.
        Assert.Equal(2, File.ReadAllLines(play.Log).Count(l => l == "Pay(18, Source10, 1)"));
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        // the hidden restore button's listener: Android has no restore, its callback never runs
        PanelManager.instance.uiMain.PurchserOut.onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
    }

    [Fact]
    public void Job18_SdkStartAndAnalyticsEvents()
    {
        using var play = new Play();
        // Player.Start alone starts the ad SDK, before any command runs.
        Assert.True(Advertisement.isInitialized);
        play.Do("click UIMain/BottonPlane/BG/H_BALL", "wait 1", "click UIH_Battle/PerviewPlane/Button", "wait 1", "down 700 1200", "up",
            "wait 25", "click UIH_BattleResult/CloseButton", "wait 1", "click UIMain/SignInPlane/CloseButton", "click \"1\"", "wait 1", Ok);
        // Seven shots with seven-second waits end level 1 in failure, which logs FailLevel.
        for (int i = 0; i < 7; i++) play.Do("down 900 1500", "up", "wait 7");
        var s = play.Do("click UISettlement/Reborn/BG/RejectButton", "wait 1", "click UISettlement/NOADSButton", "click UISettlement/FailPlane/ReStart",
            "click UISettlement/dialog/BG/Sure", "wait 1", Ok, "down 10 330", "up", "wait 9", "click UISettlement/SuccessPlane/NextLevel");
        // An empty result means none of these commands printed anything, such as a missed tap.
        Assert.Equal("", s);
        // The log order is checked exactly. The unpaid NOADS tap on the settlement screen appears
        // as a Pay line between the failure and the replay event.
        Assert.Equal(new[] { "StartWithAppKeyAndChannelId(local-umeng-appkey, local)", "SetLogEnabled(False)", "Event(100ball_3000)",
            "StartLevel(Level-1)", "FailLevel(Level-1)", "Pay(18, Source10, 1)", "Event(Replay_1)", "FinishLevel(Level-1)", "StartLevel(Level-2)" },
            File.ReadAllLines(play.Log));
    }

    [Fact]
    public void Store_UnpaidAnswerReachesNoAdsAndPaidGrants()
    {
        using var play = new Play();
        play.Do("click UIMain/TopPlane/BG/LoginGifts", "click UIMain/SignInPlane/NOADSButton", "click UIMain/SignInPlane/CloseButton");
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        try
        {
            // TestPaid is static, so it is reset in finally, or later tests would get paid
            // answers.
            UnityPurchasing.TestPaid = true;
            var s = play.Do("click UIMain/BottonPlane/BG/Shop", "click UIShopPlane/Store/Pack0", "click UIShopPlane/Store/Pack2", "show");
            // The 850 gems are checked both in memory and in the save data, so the grant is stored
            // and not only shown.
            Assert.Equal(850, mGameData.CurrentGems);
            Assert.Contains("Gems: 850", s);
            Assert.DoesNotContain("Purchase failed", s);
            Assert.Equal(850, mGameData.DBPlayerData.GetInt("CurrentGems"));
            play.Do("click UIShopPlane/Close", "click UIMain/TopPlane/BG/Setting", "click UIMain/SettingPlane/NOADSButton");
        }
        finally { UnityPurchasing.TestPaid = false; }
        // This is checked after the reset: the NOADS tap in settings set the flag while TestPaid
        // was on.
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
    }

    [Fact]
    public void AdShow_EachResultReachesItsBranchThenContinues()
    {
        using var play = new Play();
        var calls = new List<string>();
        try
        {
            // NextResult picks the result of the next ShowAd. It is put back to Finished
            // afterwards for other tests.
            foreach (var r in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
            {
                Advertisement.NextResult = r;
                AdShow.ShowAd(() => calls.Add("finished"), () => calls.Add("skipped"), () => calls.Add("failed"), () => calls.Add("then"));
            }
            // Each result runs only its own callback and then the continuation, in call order.
            Assert.Equal(new[] { "finished", "then", "skipped", "then", "failed", "then" }, calls);
        }
        finally { Advertisement.NextResult = ShowResult.Finished; }
    }

    [Fact]
    public void RewardVideo_OtherNetworkPaysOnlyWhenUnityAdsIsNotReady()
    {
        using var play = new Play();
        // Unity Ads not ready (its stand-in forgets Initialize): the activity's rewarded video answers instead
        typeof(Advertisement).GetMethod("ResetState", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
        play.Do("click UIMain/TopPlane/BG/LoginGifts", "click UIMain/SignInPlane/BG/VedioButton");
        // The sign-in video still pays out and doubles the day 1 reward, from 100 to 200 gems.
        Assert.Equal(200, mGameData.CurrentGems);
        Advertisement.Initialize("0", false);
        int reported = 0;
        // Once Unity Ads is initialized, ShowRewardVedio never calls the callback here, so the
        // other network pays nothing.
        UnityAdsAndAdmob._ins.ShowRewardVedio(state => reported++);
        Assert.Equal(0, reported);
    }
}
