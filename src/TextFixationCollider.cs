/*
 * A chunk of type TextFixation that relies on ChunkCollider for hits, resets, showing and hiding.
 */
using UnityEngine;

public class TextFixationCollider : ChunkCollider
{
    public TextFixationCollider() { }

    public override void Awake()
    {
        // It runs the base setup first, then sets its own type and collider reference, so these
        // values take precedence.
        base.Awake();
        squareType = ColliderSquareType.TextFixation;
        mboxCollier = GetComponent<Collider2D>();
        isDestory = false;
    }

    public override void initChunk(int score)
    {
        base.initChunk(score);
        // The type is set again after base.initChunk so that TextFixation holds after
        // initialization.
        squareType = ColliderSquareType.TextFixation;
    }
    public override void ResetChunk()
    {
        base.ResetChunk();
    }

    public override void OnRaycast(int atk)
    {

        base.OnRaycast(atk);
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
