// Jobs 7 (props in battle), 9 (slider aiming), 10 (day / night), 19 (block kinds) and the block rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    const string Prop = "click UIBattle/BottomPlane/BG/BottomProp/Prop/";

    // Opens the level (the levels before it won through the game's own save) and starts play.
    static Play Enter(int level)
    {
        var play = new Play();
        PlayerPrefs.SetString("JdataStar", "{" + string.Join(",", Enumerable.Range(1, level - 1).Select(i => "\"" + i + "\":{\"ID\":" + i + ",\"ScoreStar\":3}")) + "}");
        PlayerPrefs.Save();
        play.Restart();
        play.Do("click \"" + level + "\"", "wait 1", "click UIBattle/PerviewPlane/Perview/BG/Button", "wait 0.5");
        return play;
    }

    static MapRoot Map { get { return GameController._instance.mapRoot; } }

    static ChunkCollider Block(int x, int y)
    {
        return Map._baseColliders.OfType<ChunkCollider>().FirstOrDefault(b => b.Pos_x == x && b.Pos_y == y && !b.isDestory);
    }

    [Fact]
    public void Job07_PropsPaidFromCountOrGemsElseTheShop()
    {
        using var play = Enter(50);
        var s = play.Do(Prop + "Earthquake", "show");
        Assert.Contains("== UIShopPlane", s);
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Equal(32, Block(5, 7).Score);
        play.Do("click UIShopPlane/Close");
        mGameData.DBPropNums["0"] = 1;
        s = play.Do(Prop + "Earthquake", "wait 0.5", "show");
        Assert.Equal(2, Block(5, 7).Score);
        Assert.Null(Block(1, 7));
        Assert.Contains("[200] BottomPlane/BG/BottomProp/Prop/Earthquake", s);
        Assert.Equal(100, mGameData.CurrentGems);
        mGameData.CurrentGems = 1000;
        play.Do(Prop + "AddBall");
        Assert.Equal(70, Map.shootGun.Balllist.Count);
        Assert.Equal(800, mGameData.CurrentGems);
        // a row cleared from the owned count costs no gems
        mGameData.DBPropNums["2"] = 1;
        play.Do(Prop + "Destroy", "wait 0.5");
        Assert.Null(Block(5, 7));
        Assert.Equal(0, mGameData.DBPropNums["2"]);
        Assert.Equal(800, mGameData.CurrentGems);
        var block = Block(0, 8);
        play.Do(Prop + "Flash", "wait 0.5");
        Assert.Equal(9f, block.transform.localPosition.y);
        s = play.Do(Prop + "Fixation", "show");
        Assert.Equal(5, s.Split('\n').Count(l => l.Contains(",0 0 FixationSquare(Clone)")));
        Assert.Equal(400, mGameData.CurrentGems);
        // mid-volley the drop-down row button: the last owned one (the bar then shows its own price), 300 gems, then the shop
        mGameData.DBPropNums["2"] = 1;
        play.Do("down 300 1300", "up", "click UIBattle/BottomPlane/BG/DropDown/Destroy");
        Assert.Null(Block(0, 9));
        Assert.Equal(400, mGameData.CurrentGems);
        Assert.Contains("[200] BottomPlane/BG/BottomProp/Prop/Destroy", play.Do("wait 8", "show"));
        play.Do("down 300 1300", "up", "click UIBattle/BottomPlane/BG/DropDown/Destroy");
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Contains("== UIShopPlane", play.Do("click UIBattle/BottomPlane/BG/DropDown/Destroy", "show"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Job09_SliderAimsAndExitReturnsThePropBar()
    {
        using var play = Enter(1);
        var ui = PanelManager.instance.uiBattle;
        var gun = Map.shootGun;
        var s = play.Do("click UIBattle/BottomPlane/BG/BottomProp/MoveCtrlButton", "show");
        Assert.Contains("BottomPlane/BG/MovngCtrl/Slider = 2.4", s);
        Assert.DoesNotContain("[Aim]", s);
        play.Do("click UIBattle/BottomPlane/BG/MovngCtrl/MoveCtrlExitButton");
        Assert.Contains("[Aim] BottomPlane/BG/BottomProp/MoveCtrlButton", play.Do("show"));
        Assert.False(gun.IsMoveCtrl);
        play.Do("click UIBattle/BottomPlane/BG/BottomProp/MoveCtrlButton", "down 540 110", "move 800 110", "wait 0.1");
        float v = ui.scrollButton.value;
        Assert.True(ui.isDragScroll && v > 4f);
        Assert.Equal(new Vector2(v, 1.1f * ui.Curve.Evaluate(v)), gun.MoveCtrlPos);
        Assert.True(gun.lineRenderer.GetPosition(1).x > 4f);
        play.Do("move 200 110", "wait 0.1");
        Assert.True(ui.scrollButton.value < 1f && gun.lineRenderer.GetPosition(1).x < 1f);
        s = play.Do("up", "wait 0.3", "show");
        Assert.True(gun.isShooting && gun.Balllist[0].BallDir.x < 0);
        Assert.DoesNotContain("MovngCtrl", s);
    }

    [Fact]
    public void Job10_DayNightSwitchesColoursAndIsKept()
    {
        using var play = Enter(1);
        Assert.Equal(HexColor.HexToColor("546DA3FF"), Camera.main.backgroundColor);
        Assert.Contains("[Night] TopPlane/BG/DayOrNight", play.Do("click UIBattle/TopPlane/BG/DayOrNight", "show"));
        Assert.Equal(HexColor.HexToColor("3E5285FF"), Camera.main.backgroundColor);
        Assert.Equal(HexColor.HexToColor("F1E6B9FF"), Map.QueueObj.GetComponent<MeshRenderer>().material.color);
        play.Do("quit");
        play.Restart();
        var s = play.Do("click \"1\"", "wait 1", "show");
        Assert.Contains("[Night] TopPlane/BG/DayOrNight", s);
        Assert.Equal(HexColor.HexToColor("D6BFA8FF"), Map.levelText.color);
    }

    [Fact]
    public void Job19_BlockKindsInPlay()
    {
        using (var play = Enter(10))
        {
            var open = Block(3, 7) as SwitchChunkCollider;
            var shut = Block(0, 8) as SwitchChunkCollider;
            Assert.True(!open.isClosed && shut.isClosed);
            shut.OnRaycast(1);
            Assert.Equal(6, shut.Score);
            var s = play.Do("down 100 1100", "wait 0.1", "up", "wait 4", "show");
            Assert.True(open.isClosed && !shut.isClosed);
            Assert.Contains("3,6 4 SwitchSquare closed", s);
            Assert.Contains("0,7 6 SwitchSquare (1)\n", s);
        }
        using (var play = Enter(36))
        {
            var booms = Map._baseColliders.OfType<BoomSquareCollider>().ToList();
            var row = Map._baseColliders.OfType<ChunkCollider>().Where(b => b.Pos_y == 9).ToList();
            int points = row.Sum(b => b.Score);
            var bar = Map._baseColliders.OfType<BarCollider>().Single();
            bar.gameObject.SendMessage("OnTriggerEnter2D", Map.shootGun.Balllist[0]._CircleTrigger);
            Assert.Equal(points - row.Count, row.Sum(b => b.Score));
            Assert.Equal(23, Block(4, 10).Score);
            play.Do("down 475 700", "wait 0.1", "up");
            int most = 0;
            for (int i = 0; i < 90; i++)
            {
                Engine.Frame();
                most = System.Math.Max(most, Object.FindObjectsOfType<RigdiBall>().Length);
            }
            Assert.True(most > 46);
            var s = play.Do("wait 14", "show");
            Assert.Contains("balls 49,", s);
            Assert.True(booms.All(b => b.isDestory));
            for (int i = 0; i < 8 && !s.Contains("danger warning"); i++) s = play.Do("down 250 1500", "wait 0.1", "up", "wait 5", "show");
            Assert.Contains("3,7 0 FixationSquare", s);
            Assert.Contains("danger warning", s);
            mGameData.DBPropNums["0"] = 1;
            s = play.Do(Prop + "Earthquake", "wait 1", "show");
            Assert.Contains("Level cleared!", s);
            Assert.True(Map.diamondCount > 0);
            Assert.Equal(100 + Map.diamondCount, mGameData.CurrentGems);
        }
    }

    [Fact]
    public void ClearRowTakesTheLowestLiveRow()
    {
        using var play = Enter(6);
        Block(0, 7).OnRaycast(9999);
        mGameData.DBPropNums["2"] = 1;
        play.Do(Prop + "Destroy", "wait 0.5");
        Assert.Null(Block(10, 7));
        Assert.NotNull(Block(10, 8));
    }

    [Fact]
    public void BlockColourStepsClampOnlyFromThePoints()
    {
        using var play = Enter(1);
        var c = Block(4, 7);
        c.isDiamond = false;
        System.Func<float, Color> hue = h => new HSBColor(h / 359, 155f / 255, 207f / 255).ToColor();
        c.Score = 47;
        c.ColorInit();
        Assert.Equal(hue(332), c.mSprite.color);
        c.OnRaycast(10);
        play.Do("wait 0.1");
        Assert.Equal(hue(332), c.mSprite.color);
        c.OnRaycast(10);
        play.Do("wait 0.1");
        Assert.Equal(hue(337), c.mSprite.color);
        c.Score = 500;
        c.ColorInit();
        Assert.Equal(hue(277), c.mSprite.color);
        c.Color(100);
        Assert.Equal(hue(253), c.mSprite.color);
        c.isDiamond = true;
        c.ColorInit();
        Assert.Equal(hue(253), c.mSprite.color);
    }

    [Fact]
    public void BombHitsItsNeighboursInTurn()
    {
        using var play = Enter(6);
        var order = new[] { Block(5, 8), Block(4, 9), Block(6, 9), Block(6, 8), Block(4, 8), Block(3, 9), Block(7, 9) };
        var spared = new[] { Block(3, 8), Block(7, 8), Block(2, 9) };
        Block(5, 9).OnRaycast(4);
        var when = new Dictionary<ChunkCollider, int>();
        for (int f = 1; f <= 40; f++)
        {
            Engine.Frame();
            foreach (var b in order.Where(b => b.isDestory && !when.ContainsKey(b))) when[b] = f;
        }
        Assert.Equal(order, when.OrderBy(p => p.Value).Select(p => p.Key));
        Assert.Equal(order.Length, when.Values.Distinct().Count());
        Assert.True(when[order[0]] <= 4 && when[order[6]] >= 24);
        Assert.DoesNotContain(spared, b => b.isDestory);
    }

    [Fact]
    public void JudgeHoldsBlocksStackedOnFixedBlocks()
    {
        using var play = Enter(15);
        Assert.True(Block(2, 8).Judge());
        Assert.True(Block(2, 10).Judge());
        Assert.False(Block(0, 8).Judge());
        mGameData.currentLevelSquare.Remove("2_9");
        Assert.False(Block(2, 10).Judge());
        Block(2, 8).isDestory = true;
        Assert.False(Map._baseColliders.OfType<ChunkCollider>().First(b => b.Pos_x == 2 && b.Pos_y == 8).Judge());
        Map.DontMove = true;
        Assert.True(Block(0, 8).Judge());
    }
}
