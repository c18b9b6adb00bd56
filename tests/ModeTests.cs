// Jobs 11 (100-ball challenge) and 12 (endless mode), and the rules they rest on: the challenge's gift
// tiers and gift timer, the endless mode's rows made by the weight tables.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ModeTests
{
    /// <summary>
    /// Lets reflection find instance methods whatever their access, as needed for
    /// JudgeGiftTypeByScore.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong path throws here rather than
    /// returning false. activeInHierarchy is false when any parent is inactive.
    /// </summary>
    static bool Active(BaseView view, string path) { return view.transform.Find(path).gameObject.activeInHierarchy; }

    [Fact]
    public void Job11_ChallengeVolleyGivesTheGiftOfItsScore()
    {
        using var play = new Play();
        var s = play.Do("click UIMain/BottonPlane/BG/H_BALL", "wait 1", "show");
        Assert.Contains("== UIH_Battle", s);
        // The challenge starts with 100 balls, none in flight.
        Assert.Contains("balls 100, flying 0", s);
        Assert.Equal(GameModel.H_Battle, mGameData.mGameModel);
        Assert.NotEmpty(GameController._instance.mapRoot.BaseColliders);

        // 25 seconds lets the single volley end and its result panel open.
        s = play.Do("click UIH_Battle/PerviewPlane/Button", "wait 0.5", "down 700 1200", "up", "wait 25", "show");
        Assert.Contains("== UIH_BattleResult", s);
        Assert.Contains("Result/CurretScore: " + mGameData.CurrentScore, s);
        // 800 is the lowest gift tier, so the volley must earn a gift, raise the gems above the
        // start 100 and set isAward.
        Assert.True(mGameData.CurrentScore >= 800, "score " + mGameData.CurrentScore);
        Assert.True(mGameData.isAward);
        Assert.True(mGameData.CurrentGems > 100);
        Assert.Matches("Gifts/Gift[0-4]/Text: [1-9]", s);
        // The gift timer is shown as hh:mm:ss.
        Assert.Matches("Gift/Time: [0-9]{2}:[0-9]{2}:[0-9]{2}", s);
        Assert.Equal(1f, Time.timeScale);

        s = play.Do("click UIH_BattleResult/Result/Button", "wait 1", "show");
        Assert.DoesNotContain("== UIH_BattleResult", s);
        // Playing again resets the score to 0, reloads 100 balls and builds a new board.
        Assert.Contains("TitleScore: 0", s);
        Assert.Contains("balls 100, flying 0", s);
        Assert.NotEmpty(GameController._instance.mapRoot.BaseColliders);

        s = play.Do("click UIH_Battle/PerviewPlane/Button", "wait 0.5", "down 500 1200", "up", "wait 25",
            "click UIH_BattleResult/CloseButton", "wait 1", "show");
        Assert.StartsWith("== UIMain", s);
        // Closing the result panel returns to the main menu and sets the mode back to UILevel.
        Assert.Equal(GameModel.UILevel, mGameData.mGameModel);
    }

    [Fact]
    public void Job12_EndlessRowsBallsReviveAndBestScore()
    {
        using var play = new Play();
        var map = GameController._instance.mapRoot;
        var result = PanelManager.instance.uILoopResult;
        var s = play.Do("click UIMain/BottonPlane/BG/LOOP", "wait 1", "show");
        Assert.Contains("== UILoopBattle", s);
        Assert.Contains("balls 1, flying 0", s);
        // The first endless row is listed at row 12.
        Assert.Contains(",12 ", s);
        // one volley, then frames until its round ends (a new row) or the revive offer shows
        Action<string> shoot = aim =>
        {
            // CurrenNum counts rounds; the volley must raise it by exactly 1 within 30 seconds.
            int round = map.CurrenNum;
            play.Do("down " + aim, "up", "wait 3");
            for (int t = 0; t < 30 && map.CurrenNum == round; t++) play.Do("wait 1");
            Assert.Equal(round + 1, map.CurrenNum);
            // The gun should hold at least as many balls as the new round number.
            Assert.True(map.shootGun.ballNum >= round + 1);
            play.Do("wait 1");
        };
        while (!Active(result, "Reborn") && map.CurrenNum < 30) shoot("1000 1000");
        Assert.Contains("Continue?", play.Do("show"));
        // At the offer, a live block stands below local y 0.5.
        Assert.Contains(map.BaseColliders, c => c is ChunkCollider && !c.isDestory && c.transform.localPosition.y < 0.5f);

        play.Do("click UILoopResult/Reborn/BG/ContinueButton", "wait 1");
        Assert.True(mGameData.OnBattle);
        Assert.False(Active(result, "Reborn"));
        // Continuing removes every live block below y 3 and resumes the battle.
        Assert.DoesNotContain(map.BaseColliders, c => c is ChunkCollider && !c.isDestory && c.transform.localPosition.y < 3);

        while (!Active(result, "Reborn") && map.CurrenNum < 40) shoot("540 1200");
        // With the second offer left unanswered, six seconds later the result panel shows.
        s = play.Do("wait 6", "show");
        Assert.Contains("Result/CurretScore: " + mGameData.CurrentScore, s);
        Assert.Contains("Result/MaxScore: " + mGameData.CurrentScore, s);
        Assert.True(mGameData.CurrentScore > 0);
        // As the first endless game, its score is also the best score.
        Assert.Equal(mGameData.CurrentScore, mGameData.MaxScore);
        int best = mGameData.MaxScore;

        Assert.StartsWith("== UIMain", play.Do("click UILoopResult/CloseButton", "wait 1", "show"));
        // the challenge after this game over can be aimed
        s = play.Do("click UIMain/BottonPlane/BG/H_BALL", "wait 1", "click UIH_Battle/PerviewPlane/Button", "wait 0.5", "down 700 1200", "up", "wait 0.5", "show");
        // After an endless game over, the challenge still takes aim and puts balls in the air.
        Assert.Matches("balls 100, flying [1-9]", s);
        play.Do("quit");
        play.Restart();
        s = play.Do("click UIMain/BottonPlane/BG/LOOP", "wait 1", "show");
        // The best score is shown on the endless screen after a restart, while the round score
        // starts at 0.
        Assert.Contains("StarScorll/Trophy/Text: " + best, s);
        Assert.Contains("TitleScore: 0", s);
    }

    [Fact]
    public void ChallengeGiftTiersPayGemsAndPropsOncePerAward()
    {
        using var play = new Play();
        play.Do("click UIMain/BottonPlane/BG/H_BALL", "wait 1");
        var panel = PanelManager.instance.uIH_BattleResult;
        var judge = typeof(UIH_BattleResult).GetMethod("JudgeGiftTypeByScore", Any);
        // Set to 0 before the tiers are checked against exact gem changes.
        GameController._instance.mapRoot.diamondCount = 0;
        // score, gems, then props 0..2 (config/Reward), then the counts the panel shows
        int[][] tiers =
        {
            new[] { 799, 0, 0, 0, 0 }, new[] { 800, 20, 0, 0, 0, 20 }, new[] { 3000, 50, 0, 0, 0, 50 },
            new[] { 8000, 80, 1, 0, 0, 80, 1 }, new[] { 12000, 120, 0, 2, 0, 120, 2 }, new[] { 15000, 200, 2, 0, 2, 200, 2, 2 },
        };
        foreach (var t in tiers)
        {
            // Cleared before each tier, because a call while isAward is true pays nothing, as the
            // end of this fact shows.
            mGameData.isAward = false;
            mGameData.CurrentScore = t[0];
            int gems = mGameData.CurrentGems;
            int[] props = { mGameData.DBPropNums["0"], mGameData.DBPropNums["1"], mGameData.DBPropNums["2"] };
            // Calls the private gift judgment directly with the score set above.
            judge.Invoke(panel, null);
            Assert.Equal(gems + t[1], mGameData.CurrentGems);
            for (int i = 0; i < 3; i++) Assert.Equal(props[i] + t[2 + i], mGameData.DBPropNums[i.ToString()]);
            // Only scores of 800 or more give an award; 799 leaves it false.
            Assert.Equal(t[0] >= 800, mGameData.isAward);
            play.Do("wait 1");
            // Only gift items whose parent is active are read. For 15000 the panel shows 200, 2
            // and 2, so zero rewards are hidden.
            Assert.Equal(t.Skip(5), panel.giftItems.Where(g => g.transform.parent.gameObject.activeSelf).Select(g => int.Parse(g.text)));
        }
        Assert.Matches("Gift/Time: 23:59:59|Gift/Time: [0-9]{2}:[0-9]{2}", play.Do("show"));

        // isAward is still true from the last tier, so a second judgment pays nothing and shows
        // giftType[5].
        int before = mGameData.CurrentGems;
        judge.Invoke(panel, null);
        Assert.Equal(before, mGameData.CurrentGems);
        Assert.True(panel.giftType[5].activeSelf);
    }

    [Fact]
    public void ChallengeGiftTimerCountsDownAndEnds()
    {
        using var play = new Play();
        play.Do("click UIMain/BottonPlane/BG/H_BALL", "wait 1");
        var ui = PanelManager.instance.uIH_Battle;
        Action init = () =>
        {
            mGameData.isAward = true;
            // Today's date with seconds pushed 59 ahead. InitTime then sets the remaining time.
            mGameData.OpenGiftTimeDay = DateTime.Now.Day;
            mGameData.OpenGiftTimerSecond = DateTime.Now.Second + 59;
            ui.InitTime();
        };
        init();
        Assert.True(mGameData.isAward);
        // The remaining time is 29 minus the hour and 59 minus the minute; at 10:20 that is 19
        // hours and 39 minutes.
        Assert.Equal(29 - DateTime.Now.Hour, mGameData.remainHour);
        Assert.Equal(59 - DateTime.Now.Minute, mGameData.remainMinute);

        // From 1 hour and 0 minutes, two seconds are enough to roll over to 0 hours and 59
        // minutes.
        mGameData.remainHour = 1;
        mGameData.remainMinute = 0;
        play.Do("wait 2");
        Assert.Equal(0, mGameData.remainHour);
        Assert.Equal(59, mGameData.remainMinute);
        Assert.True(mGameData.isAward);
        Assert.StartsWith("00:59:5", ui.timeText.text);

        init();
        // At 0 hours and 0 minutes, the seconds run out within 2.5 seconds, which ends the award
        // and hides the timer.
        mGameData.remainHour = 0;
        mGameData.remainMinute = 0;
        play.Do("wait 2.5");
        Assert.False(mGameData.isAward);
        Assert.False(ui.timeText.gameObject.activeSelf);
        Assert.Equal(32, mGameData.OpenGiftTimeDay);

        mGameData.isAward = true;
        // An award stored for a day other than today is dropped by InitTime.
        mGameData.OpenGiftTimeDay = DateTime.Now.Day + 5;
        ui.InitTime();
        Assert.False(mGameData.isAward);
    }

    [Fact]
    public void LoopFlashPushesUpOnlyWhenTheTopRowIsFreePaidFromCountOrGems()
    {
        using var play = new Play();
        play.Do("click UIMain/BottonPlane/BG/LOOP", "wait 1");
        var map = GameController._instance.mapRoot;
        const string flash = "click UILoopBattle/BottomPlane/BG/BottomProp/Prop/Flash";
        // One Flash prop is in stock.
        mGameData.DBPropNums["3"] = 1;
        play.Do(flash, "wait 0.5");   // the new row stands at the top: nothing moves, nothing is spent
        Assert.Equal(1, mGameData.DBPropNums["3"]);
        foreach (var kind in mGameData.loopBattleDic.Values) kind.weight = 0;
        // Only Loop_0 has weight, and that kind makes no blocks, so the next row stays empty.
        mGameData.loopBattleDic["Loop_0"].weight = 1;   // the next row is empty
        map.Move2NextRound();
        play.Do("wait 1");
        // The last collider is the newest row's block, which the round moved from 12 to 11.
        var top = map.BaseColliders[map.BaseColliders.Count - 1];
        Assert.Equal(11f, top.transform.localPosition.y);
        // With no Flash prop left, the push is paid from the first run's 100 gems, which go to 0,
        // and the block goes back to 12.
        mGameData.DBPropNums["3"] = 0;
        play.Do(flash, "wait 1");
        Assert.Equal(12f, top.transform.localPosition.y);
        Assert.Equal(0, mGameData.CurrentGems);
    }

    [Fact]
    public void LoopRowKindsComeFromTheWeightTableAndPointsFromTheRound()
    {
        using var play = new Play();
        play.Do("click UIMain/BottonPlane/BG/LOOP", "wait 1");
        var map = GameController._instance.mapRoot;
        // Kind k is the name made by weight entry Loop_k. Loop_0 has no name because it makes no
        // blocks.
        string[] kinds = { null, "Square", "Triangle1", "Triangle2", "Triangle3", "Triangle4", "SwitchSquare",
            "SwitchSquare (1)", "BoomSquare", "AddBall", "DoubleBall", "HorizontalBar", "VerticalBar" };
        Assert.Equal(kinds.Length, mGameData.loopBattleDic.Count);
        for (int h = 0; h < kinds.Length; h++)
        {
            // Only kind h has weight, so every cell of the row gets that kind.
            for (int k = 0; k < kinds.Length; k++) mGameData.loopBattleDic["Loop_" + k].weight = k == h ? 1000000 : 0;
            // A round number of 49 gives points from 35 to 100, which is 0.7 to 2 times 50, so
            // points are based on CurrenNum + 1.
            map.CurrenNum = 49;
            int count = map.BaseColliders.Count;
            map.CreateLoopPatternBlock();
            var row = map.BaseColliders.Skip(count).ToList();
            // A row is 11 blocks at x 0 to 10 and local y 12, or none for Loop_0.
            Assert.Equal(h == 0 ? 0 : 11, row.Count);
            for (int x = 0; x < row.Count; x++)
            {
                Assert.Equal(kinds[h], row[x].name);
                Assert.Equal(new Vector3(x, 12, 0), row[x].transform.localPosition);
                if (row[x] is ChunkCollider chunk) Assert.InRange(chunk.Score, 35, 100);
            }
        }
        // points from the round: high durability (1.3-2 times the round) by its weight in config/LoopDurability, else low (0.7-1.2)
        mGameData.loopBattleDic["Loop_12"].weight = 0;
        mGameData.loopBattleDic["Loop_1"].weight = 1000000;
        int n = map.BaseColliders.Count, high = 0;
        for (int r = 0; r < 40; r++)
        {
            // 99 gives a base of 100, so points are 70 to 120 or 130 to 200.
            map.CurrenNum = 99;
            map.CreateLoopPatternBlock();
        }
        foreach (ChunkCollider c in map.BaseColliders.Skip(n))
        {
            // No block falls between the two bands, so each one is either high or low.
            Assert.True(c.Score >= 130 || c.Score >= 70 && c.Score <= 120, "points " + c.Score);
            if (c.Score >= 130) high++;
        }
        // 40 rows of 11 blocks give 440. The bounds leave room for the random draw around the
        // expected number of high blocks.
        Assert.InRange(high, 60, 130);   // about 21% of 440
    }
}
