// Components the scenes may carry and no other script calls: their rules, each on a small object in the started game.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Creates a named GameObject; with a null parent it stays at the scene root. SetParent with
    /// false keeps the child's local position at zero, which the button test relies on.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Builds a ball outside the shooter: a 0.125-radius circle collider, a Sprite child,
    /// BezierBase, and two ray origins. NumOfRays matches the RayPoint array length. It then sets
    /// the heading and calls Moving, so the ball is already in flight when returned.
    /// </summary>
    static BaseBall Ball(float x, float y, Vector2 dir)
    {
        var go = Child("B", null);
        go.layer = 8;
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<CircleCollider2D>().radius = 0.125f;
        Child("Sprite", go).AddComponent<SpriteRenderer>();
        go.AddComponent<BezierBase>();
        var ball = go.AddComponent<BaseBall>();
        ball.MovingForce = 5;
        ball.RayPoint = new[] { Child("R0", go).transform, Child("R1", go).transform };
        ball.NumOfRays = 2;
        ball.SetDirectionVec2(dir);
        ball.Moving();
        return ball;
    }

    [Fact]
    public void BaseBall_BouncesOffABlockHitsItAndLandsOnTheFirstDropPoint()
    {
        using var play = new Play();
        // Opens level 1's preview, presses its start button and waits, so the map and its blocks
        // exist before any ball is made.
        play.Do("click \"1\"", "wait 1", "click UIBattle/PerviewPlane/Perview/BG/Button", "wait 0.5");
        // Picks the first ChunkCollider whose Pos_x is 4, the block the upward ball is expected to
        // strike.
        var block = GameController._instance.mapRoot._baseColliders.OfType<ChunkCollider>().First(b => b.Pos_x == 4);
        int points = block.Score;
        // Setting hasDropPoint to true lets the first ball that lands record the drop point and
        // clear the flag.
        mGameData.hasDropPoint = true;
        mGameData.BallNum = 5;
        var up = Ball(2f, 3f, Vector2.up);
        var down = Ball(1f, 1.5f, new Vector2(0, -1));
        play.Do("wait 3");
        // A single hit takes one point off the block's Score.
        Assert.Equal(points - 1, block.Score);
        Assert.True(up.BallDir.y < 0);
        Assert.False(mGameData.hasDropPoint);
        // The first landing records (1, 0.6) as the drop point. Both balls then rest at (1, 0.75),
        // so the second ball was sent to the first one's spot.
        Assert.True(new Vector2(1f, 0.6f) == mGameData.dropPoint);
        Assert.True(up.transform.position == new Vector3(1f, 0.75f, 0) && down.transform.position == up.transform.position);
        // Two balls landed, and BallNum goes from 5 to 3.
        Assert.Equal(3, mGameData.BallNum);

        // a level heading is tilted off the level
        var level = Ball(1f, 2.5f, new Vector2(1, 0));
        play.Do("wait 3.5");
        // A purely horizontal start ends with a positive y heading, so a level path does not
        // persist.
        Assert.True(level.BallDir.y > 0.001f);
    }

    [Fact]
    public void Effects_AutoHideAfterItsTimeEveryTimeAndAnimatorEffectHidesWhenDone()
    {
        using var play = new Play();
        var flash = Object.Instantiate(Resources.Load<GameObject>("Prefab/FlashEffect"));
        // FlashEffect is still visible at 0.4 s and hidden by 0.6 s. Re-activating it restarts the
        // timer, so it hides again.
        play.Do("wait 0.4");
        Assert.True(flash.activeSelf);
        play.Do("wait 0.2");
        Assert.False(flash.activeSelf);
        flash.SetActive(true);
        play.Do("wait 0.6");
        Assert.False(flash.activeSelf);
        var fx = Child("Fx", null);
        var anim = fx.AddComponent<Animator>();
        var hide = fx.AddComponent<Animator_Effect_hide>();
        // The "0" seen again after re-activation shows that Animator_Effect_hide replays the
        // animation on every enable, not only once.
        Assert.Equal("0", anim.playing);
        hide.OnAnimatonFinish();
        Assert.False(fx.activeSelf);
        anim.playing = "";
        fx.SetActive(true);
        Assert.Equal("0", anim.playing);
        // Disabling the hide component also deactivates its object.
        hide.enabled = false;
        Assert.False(fx.activeSelf);
    }

    [Fact]
    public void ButtonInteraction_PressesChildrenDownUpToTheLockAndBack()
    {
        using var play = new Play();
        var button = Child("Button", null);
        var kids = new[] { "Text", "Icon", "Lock", "Tail" }.Select(n => Child(n, button).transform).ToArray();
        var bi = button.AddComponent<ButtonInteraction>();
        play.Do("wait 0.1");
        bi.OnPointerDown(null);
        // Pressing shifts Text and Icon down by 7. The child named Lock and everything after it
        // stay at 0. Releasing returns all four children to zero.
        Assert.Equal("-7,-7,0,0", string.Join(",", kids.Select(k => k.localPosition.y)));
        bi.OnPointerUp(null);
        Assert.True(kids.All(k => k.localPosition == Vector3.zero));
    }

    [Fact]
    public void AnimatorHelper_PlayingModeFollowsTheSpeed()
    {
        using var play = new Play();
        var go = Child("A", null);
        var anim = go.AddComponent<Animator>();
        var helper = go.AddComponent<AnimatorHelper>();
        helper.manimationName = "Show";
        // The mode follows the animator speed: stopped before any play, forward after
        // AnimationPlay, back after AnimsToBeginStart, and stopped again after AnimatorStopALL.
        Assert.Equal(mAnimationStatue.Stop, helper.PlayingMode());
        helper.AnimationPlay();
        Assert.Equal(mAnimationStatue.PlayForward, helper.PlayingMode());
        Assert.Equal("Show", anim.playing);
        helper.AnimsToBeginStart("Hide");
        Assert.Equal(mAnimationStatue.PlayBack, helper.PlayingMode());
        helper.AnimatorStopALL();
        Assert.Equal(mAnimationStatue.Stop, helper.PlayingMode());
    }

    [Fact]
    public void LevelItem_StarsLockAndAClickOnlyWhenOpenStartsTheLevel()
    {
        using var play = new Play();
        var item = Child("Item", null);
        var bg = Child("BG", item);
        bg.AddComponent<Button>();
        Child("Lock", bg);
        Child("UnLock", bg).SetActive(false);
        var li = item.AddComponent<levelItem>();
        li.LevelID = 2;
        li.stars = new[] { Child("S0", item), Child("S1", item), Child("S2", item) };
        // The star counts come out of order, so each OnInit call must also hide stars left on by
        // the call before. For example, 1 after 3 gives "*--".
        foreach (var (id, shown) in new[] { (3, "***"), (1, "*--"), (2, "**-"), (0, "---") })
        {
            li.OnInit(id);
            Assert.Equal(shown, string.Concat(li.stars.Select(s => s.activeSelf ? "*" : "-")));
        }
        // A tap while the item is locked must leave currentLevel at 0.
        EventSystem.Tap(bg);
        Assert.False(li.IsUnLock());
        Assert.Equal(0, mGameData.currentLevel);
        li.OpenLock();
        Assert.True(li.IsUnLock());
        Assert.False(bg.transform.Find("Lock").gameObject.activeSelf);
        EventSystem.Tap(bg);
        // After OpenLock, a tap opens the preview plane for LevelID 2. That sets currentLevel and
        // oneStar and loads 10 balls into the shooter.
        Assert.Contains("PerviewPlane/Perview/BG/Text", play.Do("wait 1", "show"));
        Assert.Equal(2, mGameData.currentLevel);
        Assert.Equal(80, mGameData.oneStar);
        Assert.Equal(10, GameController._instance.mapRoot.shootGun.Balllist.Count);
    }

    [Fact]
    public void CollisionControllerTest_UpdateCollisionTypeSwitchesTheBlocksBothWays()
    {
        using var play = new Play();
        var ctrl = GameController._instance._CollisionController;
        // The first call runs on the controller's own square list, before the test replaces it.
        ctrl.UpdateCollisionType();
        var square = Resources.Load<GameObject>("Prefab/Square/Square");
        ctrl.AllSquare = new[] { Object.Instantiate(square), Object.Instantiate(square) };
        foreach (var s in ctrl.AllSquare) s.AddComponent<BoxCollider2D>().enabled = false;
        foreach (var type in new[] { CollisionControllerTest.CollisionType.NewType, CollisionControllerTest.CollisionType.OldType })
        {
            ctrl._CollisionType = type;
            ctrl.UpdateCollisionType();
            bool on = type == CollisionControllerTest.CollisionType.NewType;
            // The BoxCollider2D added above is component [1] when the prefab carries one
            // Collider2D. NewType enables it and sets usedByComposite on [0]; OldType turns both
            // off.
            Assert.All(ctrl.AllSquare, s => Assert.True(s.GetComponents<Collider2D>()[1].enabled == on && s.GetComponents<Collider2D>()[0].usedByComposite == on));
        }
    }
}
