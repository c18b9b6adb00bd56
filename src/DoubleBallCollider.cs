/*
 * Split pickup. A ball without the double buff that enters it gets a random direction with
 * positive y and the buff, and a second buffed ball is spawned at its position. Because both balls
 * carry the buff, each ball splits here at most once. The sprite briefly shows doubleSpriteChange,
 * then returns to the sprite saved in Start.
 */
using UnityEngine;
using DG.Tweening;

public class DoubleBallCollider : PropBaseCollider
{
    public Sprite doubleSpriteChange;
    private Sprite resetSprite;

    public override void Awake()
    {
        base.Awake();
        InitProp(1);
    }

    private void Start()
    {
        resetSprite = mSprite.sprite;
    }

    public override void InitProp(int roundTime)
    {
        base.InitProp(roundTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        MineTrigger(other);
    }

    public override void MineTrigger(Collider2D other)
    {
        base.MineTrigger(other);
        RigdiBall ball = other.GetComponent<RigdiBall>();
        if (ball != null)
        {
            if (ball.IsHasDoubleBuff)
            {
                return;
            }

            // Motion is zeroed before the new direction is set.
            ball.RangeMoveDirectionVec2(Vector2.zero);
            ball.SetDirectionVec2(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.1f, 1f)));
            ball.DoubleBuff();

            mSprite.sprite = doubleSpriteChange;
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                mSprite.sprite = resetSprite;
            }, 0.01f);

            // The spawned ball is buffed too, so it cannot split again here.
            GameController._instance.mapRoot.shootGun.CreateABall2Pos(ball.transform.position, new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f))).DoubleBuff();
        }
    }

    public override void HideThisCollider()
    {
        base.HideThisCollider();
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
    }
}
