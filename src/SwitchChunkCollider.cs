/*
 * A chunk that can be switched open or closed. While closed, it ignores ordinary hits, and an
 * animation on the sprite shows the state.
 */
using UnityEngine;

public class SwitchChunkCollider : ChunkCollider
{
    public bool isClosed;

    private bool totalClosed;

    private Animator animator;

    private SpriteRenderer lSprite;

    public SwitchChunkCollider() { }

    public override void Awake()
    {
        // The type is set before base.Awake and again after base.initChunk, so it holds after
        // both.
        squareType = ColliderSquareType.AddBallNorMal;
        base.Awake();
        // It expects a child named "lSprite" under mSprite and an Animator on mSprite.
        lSprite = mSprite.transform.Find("lSprite").GetComponent<SpriteRenderer>();
        animator = mSprite.GetComponent<Animator>();
        // Keeps the inspector value of isClosed so that ResetChunk can restore it.
        totalClosed = isClosed;
        CloseAction();
    }

    /// <summary>
    /// This only flips the flag; the animation changes when CloseAction is called.
    /// </summary>
    public void SetClose()
    {
        if (isClosed)
            isClosed = false;
        else
            isClosed = true;
    }

    public void CloseAction()
    {
        if (isClosed)
            animator.Play("closed_Forward");
        else
            animator.Play("closed_Back");
    }

    public override void initChunk(int score)
    {
        base.initChunk(score);
        squareType = ColliderSquareType.AddBallNorMal;
    }

    public override void ResetChunk()
    {
        base.ResetChunk();
        isClosed = totalClosed;
        CloseAction();
        lSprite.enabled = true;
    }

    public override void OnRaycast(int atk)
    {
        // An attack of 9999 bypasses the closed state. For example, with isClosed true, atk 1
        // returns with no damage, while atk 9999 is applied and hides lSprite.
        if (atk == 9999)
        {
            base.OnRaycast(atk);
            lSprite.enabled = false;
            return;
        }
        if (isClosed)
            return;
        base.OnRaycast(atk);
        // lSprite is hidden only once the base hit brings Score to zero or below.
        if (Score <= 0)
        {
            lSprite.enabled = false;
        }
    }

    public override void HideThisCollider()
    {
        base.HideThisCollider();
        lSprite.enabled = false;
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
        lSprite.enabled = true;
    }
}
