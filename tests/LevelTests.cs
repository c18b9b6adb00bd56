// Jobs 3 (play a level), 4 (win), 5 (lose), 6 (pause), 8 (recall) and their rules: stars by thresholds,
// the score chain, the round's danger, death and victory branches, the end of a volley.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Each fact builds its own Play, drives it with command strings ("click path", "down x y", "move x
/// y", "up", "wait seconds", "show") and then checks the screen text alongside the static state in
/// mGameData and GameController._instance.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Read through GameController._instance on every access, so after play.Restart these getters
    /// give the map and gun of the running controller.
    /// </summary>
    static MapRoot Map { get { return GameController._instance.mapRoot; } }
    static ShootGun Gun { get { return GameController._instance.mapRoot.shootGun; } }
    /// <summary>
    /// Shared click paths: OK closes the level preview, which Open needs before the battle takes
    /// input; Yes confirms the settlement dialog that restart and home ask for; Revive is the
    /// continue button of the revive offer.
    /// </summary>
    const string OK = "click UIBattle/PerviewPlane/Perview/BG/Button", Pause = "click UIBattle/TopPlane/BG/Stop",
        Yes = "click UISettlement/dialog/BG/Sure", Revive = "click UISettlement/Reborn/BG/ContinueButton";

    // A save where every level before the given one is won with one star, then the start again.
    static void Reach(Play play, int level)
    {
        // Builds the star table as JSON text with keys "1" to "50"; for level 8, entries 1 to 7
        // get ScoreStar 1 and entries 8 to 50 get 0, so level 8 becomes the next open level.
        var stars = string.Join(",", Enumerable.Range(1, 50).Select(i => "\"" + i + "\":{\"ID\":" + i + ",\"ScoreStar\":" + (i < level ? 1 : 0) + "}"));
        // The table goes in as a string value under JdataStar, so it is escaped inside the outer
        // JSON. Writing the whole prefs file drops any other saved value.
        File.WriteAllText(play.Prefs, JsonSerializer.Serialize(new Dictionary<string, string> { { "JdataStar", "{" + stars + "}" } }));
        // The game reads the prefs file on start, so the written save takes effect only after this
        // restart.
        play.Restart();
    }

    static string Open(Play play, int level)
    {
        // Clicks the level button by its quoted label, waits out the preview's opening, closes the
        // preview with OK and returns the screen.
        return play.Do("click \"" + level + "\"", "wait 1", OK, "show");
    }

    // Aims and releases (unless the volley is under way), then runs frames until it is over.
    static string Volley(Play play, string aim = null)
    {
        // The aim is an "x y" screen point. The short wait lets the release start the volley
        // before Gun.isShooting is read.
        if (aim != null) play.Do("down " + aim, "up", "wait 0.2");
        // At most 60 half-second waits, so 30 seconds of game time, and it stops as soon as the
        // gun reports no volley.
        for (int i = 0; i < 60 && Gun.isShooting; i++) play.Do("wait 0.5");
        // One more frame batch lets the end of the volley (balls gathered, rows moved) show before
        // the screen is read.
        return play.Do("wait 0.5", "show");
    }

    // Rounds that end without a hit: the game's own end of a volley, the blocks one row down each.
    static string Rounds(Play play, int n)
    {
        // Calls the game's own end of round directly, and the 0.8 second wait lets the one-row
        // move finish before the next call.
        for (int i = 0; i < n; i++) { Map.Move2NextRound(); play.Do("wait 0.8"); }
        return play.Do("show");
    }

    static ChunkCollider[] Live()
    {
        // Only point blocks that are not yet destroyed; other collider kinds such as
        // AdditionCollider are left out.
        return Map.BaseColliders.OfType<ChunkCollider>().Where(c => !c.isDestory).ToArray();
    }

    static void ClearVisible()
    {
        // Hits every live block at row 12 or lower, except fixation squares, with 9999. That is
        // far above any block's points, so each one is killed; rows above 12 are left for a later
        // round.
        foreach (var c in Live().Where(c => c.Pos_y <= 12 && c.SquareType != ColliderSquareType.fixation)) c.OnRaycast(9999);
    }

    static int Lit(GameObject[] stars) { return stars.Count(s => s.activeSelf); }

    static void AtLanding(float x)
    {
        // Every ball in the gun's list must lie within 0.01 of (x, 0.75, 0).
        Assert.All(Gun.Balllist, b => Assert.True((b.transform.position - new Vector3(x, 0.75f, 0)).magnitude < 0.01f));
    }

    [Fact]
    public void Job03_VolleyTakesPointsOffAndTheRoundMovesDown()
    {
        using var play = new Play();
        var s = Open(play, 1);
        // The start screen lists level 1's middle block, the 3-point square of the 1 2 3 2 1 row,
        // at column 5 and row 7.
        Assert.Contains("5,7 3 Square", s);
        // Total points left on the board before the shot; any hit lowers it.
        var points = Map.BaseColliders.OfType<ChunkCollider>().Sum(c => c.Score);
        // 0.4 seconds is long enough for balls to be in the air and short enough that the volley
        // is not over.
        s = play.Do("down 700 1200", "up", "wait 0.4", "show");
        Assert.Matches("flying [1-9]", s);
        Assert.True(Map.BaseColliders.OfType<ChunkCollider>().Sum(c => c.Score) < points);
        Assert.Contains("TitleScore: " + mGameData.CurrentScore, s);
        // The fill image already reads 0.1 or more after the first hits of the volley.
        Assert.Matches("FillImage = 0\\.[1-9]", s);

        s = Volley(play);
        // Level 1's 10 balls are all back and none is flying.
        Assert.Contains("balls 10, flying 0", s);
        AtLanding(mGameData.dropPoint.x);
        Assert.NotEmpty(Live());
        // The surviving blocks of row 7 now stand one row lower, at local y 6.
        Assert.All(Live(), c => Assert.Equal(6f, c.transform.localPosition.y, 2));
    }

    [Fact]
    public void Job04_WinShowsStarsSavesThemAndNextPlaysTheNextLevel()
    {
        using var play = new Play();
        Open(play, 1);
        // Taken before the win so that its star objects can be counted once the panel is shown.
        var result = PanelManager.instance.uiSettlement;
        // Volleys go on while the battle runs, up to eight of them: the first aimed at 700 1200
        // and the rest at 445 922.
        for (int i = 0; i < 8 && mGameData.OnBattle; i++) Volley(play, i == 0 ? "700 1200" : "445 922");
        var s = play.Do("wait 2", "show");
        Assert.Contains("SuccessPlane/LevelTitle: Level cleared!", s);
        // Level 1's thresholds: 150 or more gives 3 stars, 100 or more gives 2, and any other win
        // gives 1; a score of 120 expects 2.
        int score = mGameData.CurrentScore, stars = score >= 150 ? 3 : score >= 100 ? 2 : 1;
        Assert.Equal(stars, mGameData.successStars);
        Assert.Equal(stars, Lit(result.star));
        Assert.Equal(stars, mGameData.DBJdata.GetJsonObject("1").GetInt("ScoreStar"));

        // the video's +5 balls go to the next level
        s = play.Do("click UISettlement/SuccessPlane/ViedioPBall", "click UIAwardTip/Button", "click UISettlement/SuccessPlane/NextLevel", "wait 1", "show");
        Assert.DoesNotContain("== UISettlement", s);
        Assert.Equal(2, mGameData.currentLevel);
        // Level 2's layout, with a 3-point square at column 4 and row 8, is the one on screen.
        Assert.Contains("4,8 3 Square", s);
        Assert.Contains("in battle", play.Do(OK, "show"));
        Assert.Equal(mGameData.initballNum + 5, Gun.Balllist.Count);

        // Quit and Restart reload everything from the prefs file, which shows that the stars were
        // saved.
        play.Do("quit");
        play.Restart();
        s = play.Do("show");
        // Level 1's label has one "*" per star, level 2 is open and level 3 is locked; with 2
        // stars this reads "[1 * *] [2] [3 locked]".
        Assert.Contains("[1 " + string.Join(" ", Enumerable.Repeat("*", stars)) + "] [2] [3 locked]", s);
        // Only level 1 has stars, so the total equals its count.
        Assert.Contains("TotalStar/Text: " + stars, s);
    }

    [Fact]
    public void Job05_LoseOffersReviveThenTheFailPanelRestartAndHome()
    {
        using var play = new Play();
        // Opens level 8, with levels 1 to 7 won at one star each.
        Reach(play, 8);
        Open(play, 8);
        // Seven rounds without a hit are enough for level 8's blocks to reach the bottom and bring
        // up the revive offer.
        var s = Rounds(play, 7);
        Assert.Contains("Reborn/BG/Title: Continue?", s);
        // The battle stops while the offer is open.
        Assert.False(mGameData.OnBattle);

        // Sets the outcome of the next video shown.
        Advertisement.NextResult = ShowResult.Skipped;   // no video seen, no revive
        s = play.Do(Revive, "wait 0.5", "show");
        // Put back so that the next click counts as a watched video.
        Advertisement.NextResult = ShowResult.Finished;
        Assert.Contains("Continue?", s);
        s = play.Do(Revive, "wait 1", "show");
        Assert.DoesNotContain("== UISettlement", s);
        // The revive pushes the blocks back so that the lowest one stands at row 3, and one volley
        // then brings it to row 2.
        Assert.Equal(3, Live().Min(c => c.Pos_y));
        Volley(play, "540 1300");
        Assert.Equal(2, Live().Min(c => c.Pos_y));
        Assert.True(mGameData.OnBattle);

        // a restart from the pause panel is a new try with its own revive
        play.Do(Pause, "wait 0.5", "click UISetting/BtnReStart", "wait 0.5", Yes, "wait 1", OK);
        // The restarted try loses again after seven empty rounds and is offered a revive again.
        s = Rounds(play, 7);
        Assert.Contains("Reborn/BG/Title: Continue?", s);
        Assert.Contains("FailPlane/LevelTitle: Level failed", play.Do("click UISettlement/Reborn/BG/RejectButton", "wait 0.5", "show"));

        // the video's +5 balls go to the restarted level
        s = play.Do("click UISettlement/FailPlane/ViedioPBall", "click UIAwardTip/Button", "click UISettlement/FailPlane/ReStart", "wait 0.5", Yes, "wait 1", "show");
        // The restart shows level 8's start layout again, with a 5-point square at column 0 and
        // row 10.
        Assert.Contains("0,10 5 Square", s);
        play.Do(OK);
        Assert.Equal(mGameData.initballNum + 5, Gun.Balllist.Count);
        s = Rounds(play, 7);
        Assert.Contains("Continue?", s);
        // Nothing is clicked for 11 seconds, so the offer runs out by itself and the fail panel
        // follows.
        Assert.Contains("FailPlane/LevelTitle: Level failed", play.Do("wait 11", "show"));   // the offer runs out
        Assert.StartsWith("== UIMain", play.Do("click UISettlement/FailPlane/Home", "wait 0.5", Yes, "wait 1", "show"));
    }

    [Fact]
    public void Job06_PausePanelContinueRestartHomeAndVideo()
    {
        using var play = new Play();
        // Level 50 is reached with levels 1 to 49 won at one star each.
        Reach(play, 50);   // the last level: the video's level look-up must stay in range
        Open(play, 50);
        var s = play.Do(Pause, "wait 0.5", "show");
        Assert.Contains("Title: Paused", s);
        // The pause panel stops game time, and continue sets it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(mGameData.OnBattle);
        s = play.Do("click UISetting/BtnContinue", "wait 0.5", "show");
        Assert.DoesNotContain("== UISetting", s);
        Assert.Contains("in battle", s);
        Assert.Equal(1f, Time.timeScale);

        // The pause panel's video shows a reward of 5 balls and records it in currentPlusCount.
        Assert.Contains("Item1/Text: 5", play.Do(Pause, "click UISetting/ViedioPBall", "wait 0.5", "show"));
        Assert.Equal(5, mGameData.currentPlusCount);
        play.Do("click UIAwardTip/Button", "click UISetting/BtnContinue", "wait 0.5");
        // The +5 is applied when the level continues. The restart check further down shows that
        // the same count carries into a restarted try.
        Assert.Equal(65, Gun.Balllist.Count);

        Assert.Contains("Restart this level?", play.Do(Pause, "click UISetting/BtnReStart", "wait 0.5", "show"));
        // Cancel on the confirm dialog goes back to the paused panel and does not restart.
        Assert.Contains("Title: Paused", play.Do("click UISettlement/dialog/BG/Cancel", "wait 0.5", "show"));
        s = play.Do("click UISetting/BtnReStart", "wait 0.5", Yes, "wait 1", OK, "wait 0.5", "show");
        Assert.Contains("balls 65, flying 0", s);

        Assert.Contains("Back to the main menu?", play.Do(Pause, "click UISetting/BtnGoHome", "wait 0.5", "show"));
        Assert.StartsWith("== UIMain", play.Do(Yes, "wait 1", "show"));
    }

    [Fact]
    public void Job08_RecallBringsTheBallsToTheLandingPointAndEndsTheRound()
    {
        using var play = new Play();
        Open(play, 1);
        var s = play.Do("down 700 1200", "up", "wait 0.5", "show");
        // The recall button appears only while balls are flying.
        Assert.Contains("[Recall] BottomPlane/BG/DropDown/Image", s);
        Assert.Matches("flying [1-9]", s);
        // Kept before the recall so the balls can be checked against it afterwards.
        float landing = mGameData.dropPoint.x;
        s = play.Do("click UIBattle/BottomPlane/BG/DropDown/Image", "wait 1", "show");
        AtLanding(landing);
        Assert.DoesNotContain("[Recall]", s);
        // The recall ends the round as a volley would, so the row moves from 7 to 6.
        Assert.All(Live(), c => Assert.Equal(6, c.Pos_y));
        // The recall gives no ball and loses none.
        Assert.Equal(10, mGameData.BallNum);
        Volley(play, "445 922");
        // The next normal volley moves the blocks one more row, to 5.
        Assert.All(Live(), c => Assert.Equal(5, c.Pos_y));
    }

    [Fact]
    public void Stars_LightAndAreJudgedByTheLevelsThresholds()
    {
        using var play = new Play();
        Reach(play, 50);
        Open(play, 50);
        var stars = PanelManager.instance.uiBattle.stars;
        // Level 50's thresholds are 480, 1180 and 1890. Each pair is a score and the stars
        // expected lit, and the final 0 checks that lit stars go out again.
        foreach (var (score, lit) in new[] { (479, 0), (480, 1), (1179, 1), (1180, 2), (1889, 2), (1890, 3), (0, 0) })
        {
            mGameData.CurrentScore = score;
            // One short wait lets the battle panel redraw its stars from CurrentScore.
            play.Do("wait 0.1");
            Assert.Equal(lit, Lit(stars));
        }
        // the last level's win: its row 13 comes down first
        ClearVisible();
        // The one round brings row 13 down to row 12, where the second ClearVisible reaches it.
        Rounds(play, 1);
        ClearVisible();
        // Exactly the second threshold, so the win should give 2 stars.
        mGameData.CurrentScore = 1180;
        // Ending the round with no block left is the win.
        Map.Move2NextRound();
        var s = play.Do("wait 2", "show");
        Assert.Contains("Level cleared!", s);
        Assert.Equal(2, mGameData.successStars);
        Assert.Equal(2, Lit(PanelManager.instance.uiSettlement.star));
        Assert.Equal(2, mGameData.DBJdata.GetJsonObject("50").GetInt("ScoreStar"));
        // NextLevel after the last level leads back to the main menu.
        s = play.Do("click UISettlement/SuccessPlane/NextLevel", "wait 1", "show");
        Assert.StartsWith("== UIMain", s);
        // 49 levels at one star from Reach plus 2 for level 50 give 51.
        Assert.Contains("TotalStar/Text: 51", s);
    }

    [Fact]
    public void ScoreChain_EachKillOfAVolleyPaysTenMoreThanTheLast()
    {
        using var play = new Play();
        Open(play, 1);
        var c = Live().OrderBy(b => b.Pos_x).ToArray();   // points 1 2 3 2 1
        // A hit of 1 on the 3-point block leaves 2 and pays nothing, because the block is not
        // killed.
        c[2].OnRaycast(1);
        Assert.Equal("2", c[2].UIText.text);
        Assert.Equal(0, mGameData.CurrentScore);
        // The first kill of the volley pays 10. Killing the 2-point block with 5 pays 20, for 30
        // in all, and a hit on the already-killed block adds nothing.
        c[0].OnRaycast(1);
        c[1].OnRaycast(5);
        c[0].OnRaycast(1);   // already out
        Assert.Equal(30, mGameData.CurrentScore);
        // The third kill pays 30, so the total becomes 60.
        c[4].OnRaycast(1);
        Assert.False(c[0].mSprite.enabled);
        Assert.Contains("TitleScore: 60", play.Do("show"));
        // The end of a round starts the chain over, so the next kill pays 10 again: 60 + 10 = 70.
        Rounds(play, 1);
        c[3].OnRaycast(2);
        Assert.Equal(70, mGameData.CurrentScore);
    }

    [Fact]
    public void Round_DangerDeathAndVictoryBranches()
    {
        using (var play = new Play())
        {
            Open(play, 1);
            // Five empty rounds give no warning.
            Assert.DoesNotContain("danger warning", Rounds(play, 5));
            // The sixth round gives the warning but no loss, and the seventh sets _IsDie.
            var s = Rounds(play, 1);   // a block at row 2 when the round ends
            Assert.Contains("danger warning", s);
            Assert.False(Map._IsDie);
            Map.Move2NextRound();
            Assert.True(Map._IsDie);
            s = play.Do("wait 0.8", "show");
            Assert.Contains("Continue?", s);
            // the ad clears the rows; a board cleared without a point is still lost
            s = play.Do(Revive, "wait 1", "show");
            Assert.Contains("FailPlane/LevelTitle: Level failed", s);
            // The revive removed every block, yet the level is still lost.
            Assert.Empty(Live());
            // no revive left: the fail panel at once
            play.Do("click UISettlement/FailPlane/ReStart", "wait 0.5", Yes, "wait 1", OK);
            // A revive count of 0 leaves no revive, so the next loss goes straight to the fail
            // panel.
            Map.CountReborn = 0;
            s = Rounds(play, 7);
            Assert.Contains("FailPlane/LevelTitle: Level failed", s);
            Assert.DoesNotContain("Continue?", s);
            // The log has exactly one FailLevel line for each of the two losses, however many
            // blocks reached the bottom.
            Assert.Equal(2, File.ReadAllLines(play.Log).Count(l => l == "FailLevel(Level-1)"));   // once a loss, not once a block
        }
        using (var play = new Play())
        {
            Reach(play, 15);
            Open(play, 15);
            // Fixation squares are never hit here, yet ending the round wins the level and they
            // stay on screen.
            ClearVisible();   // all but the fixed squares
            Map.Move2NextRound();
            var s = play.Do("wait 2", "show");
            Assert.Contains("Level cleared!", s);
            Assert.Contains("FixationSquare", s);
        }
    }

    [Fact]
    public void VolleyEnd_AddsEarnedBallsAndDestroysSplitClones()
    {
        using (var play = new Play())
        {
            Open(play, 1);
            play.Do("down 700 1200", "up", "wait 0.3");
            // Adds an extra ball at (1, 3) flying up and to the right. It should be gone once the
            // volley ends.
            var clone = Gun.CreateABall2Pos(new Vector3(1f, 3f, 0), new Vector2(0.3f, 1f));
            Gun.Balllist[0].DoubleBuff();
            // Two calls add two balls, so the 10 balls become 12 at the end of the volley.
            Gun.AddBall2List();
            Gun.AddBall2List();
            var s = Volley(play);
            // Unity's overloaded == compares equal to null for a destroyed object, so this checks
            // that the clone was destroyed.
            Assert.True(clone == null);
            Assert.Contains("balls 12, flying 0", s);
            Assert.Equal(12, mGameData.BallNum);
            AtLanding(mGameData.dropPoint.x);
            // Buffs given during the volley do not outlast it.
            Assert.DoesNotContain(Gun.Balllist, b => b.IsHasDoubleBuff);
        }
        using (var play = new Play())
        {
            // Endless mode starts with a single ball.
            play.Do("click UIMain/BottonPlane/BG/LOOP", "wait 1");
            Assert.Single(Gun.Balllist);
            Volley(play, "540 1300");
            int earned = Map.BaseColliders.OfType<AdditionCollider>().Count(a => a.HasUsed);
            // Expected count after the volley: the start ball, one more, and one for each
            // AdditionCollider marked HasUsed.
            Assert.Equal(2 + earned, Gun.Balllist.Count);
        }
    }
}
