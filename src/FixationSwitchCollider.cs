/*
 * Switchable locked block: while isClosed it ignores hits, and otherwise it acts as a
 * ChunkCollider. The Inspector value of isClosed is saved in Awake and restored by ResetChunk, and
 * CloseAction plays the animator state that matches it. The extra child sprite lSprite is hidden
 * and shown with the block and is switched off when its points run out.
 */
using UnityEngine;

public class FixationSwitchCollider : ChunkCollider
{
    public bool isClosed;
    bool totalClosed;
    Animator animator;
    SpriteRenderer lSprite;

    public override void Awake()
    {
        // Set before base.Awake so the Normal-only colour shading is skipped.
        squareType = ColliderSquareType.switchFixation;
        base.Awake();
        lSprite = mSprite.transform.Find("lSprite").GetComponent<SpriteRenderer>();
        animator = mSprite.GetComponent<Animator>();
        totalClosed = isClosed;
        CloseAction();
    }

    /// <summary>
    /// Only flips the flag; CloseAction must be called to update the animation.
    /// </summary>
    public void SetClose()
    {
        if (isClosed)
        {
            isClosed = false;
        }
        else
        {
            isClosed = true;
        }
    }
    public void Close()
    {
        animator.Play("closed_Back");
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
        squareType = ColliderSquareType.switchFixation;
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
        if (isClosed)
            return;
        base.OnRaycast(atk);
        // The base hit has brought the points to zero, so lSprite is hidden along with the block.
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
