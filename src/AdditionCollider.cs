/*
 * Pickup prop: on first trigger contact while unused, it hides its sprite, adds one ball to the
 * shooter's list, plays a sound and spawns a falling-ball effect at its position. InitProp shows
 * the sprite again.
 */
using UnityEngine;
public class AdditionCollider : PropBaseCollider
{
    public override void Awake()
    {
        base.Awake();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only an unused prop reacts. The HasUsed flag comes from the base class.
        if (!HasUsed)
        {
            MineTrigger(other);
        }

    }

    public override void InitProp(int roundTime)
    {
        base.InitProp(roundTime);
        _LiveRound = roundTime;
        mSprite.enabled = true;
    }

    public override void MineTrigger(Collider2D other)
    {
        base.MineTrigger(other);

        GameController._instance.mapRoot.shootGun.AddBall2List();

        SoundManager.Instance.PlayAddBallAudio();
        mSprite.enabled = false;

        GameController._instance.mapRoot.AddBallFallDownEffectFunc(new Vector3(Pos_x, Pos_y, 0));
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
