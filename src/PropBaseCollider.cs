/*
 * Base for prop colliders, tracking a used flag and a round count.
 */
using UnityEngine;

public class PropBaseCollider : BaseCollider
{
    [SerializeField]
    protected bool _HasUsed = false;

    //持续时间
    protected int _LiveRound = 0;

    public PropBaseCollider() { }

    /// <summary>
    /// 是否被使用
    /// </summary>
    public bool HasUsed
    {
        get { return _HasUsed; }
        set { _HasUsed = value; }
    }

    public int LiveRound
    {
        get { return _LiveRound; }
    }

    public virtual void Awake()
    {
        colliderType = ColliderType.Prop;
        _LiveRound = 0;
        _HasUsed = false;
    }

    /// <summary>
    /// Re-arms a prop for reuse: it stores the round count, clears the used and destroyed flags,
    /// re-enables the collider and sprite, and then shows it.
    /// </summary>
    public virtual void InitProp(int roundTime)
    {
        _LiveRound = roundTime;
        _HasUsed = false;
        mboxCollier.enabled = true;
        // The trigger collider is re-enabled only under the NewType collision mode; otherwise it
        // keeps whatever state it had.
        if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
        {
            mboxTriggerCollider.enabled = true;
        }
        mSprite.enabled = true;
        isDestory = false;
        ShowThisCollider();

    }

    /// <summary>
    /// Marks the prop used and destroyed, and ignores the collider it is given.
    /// </summary>
    public virtual void MineTrigger(Collider2D other)
    {
        _HasUsed = true;
        isDestory = true;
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
