/*
 * A chunk that explodes. It defers hit handling to ChunkCollider, and once Score drops to zero or
 * below, it asks the map root to compute a blast.
 */
using UnityEngine;

public class BoomSquareCollider : ChunkCollider
{
    public BoomSquareCollider() { }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnRaycast(int atk)
    {
        base.OnRaycast(atk);
        // Score is read after the base has applied the hit, so the hit that empties it is the one
        // that triggers the blast.
        if (Score <= 0)
        {
            ExpChunk();
        }
    }

    public override void initChunk(int score)
    {
        base.initChunk(score);
        squareType = ColliderSquareType.Boom;
    }
    public override void ResetChunk()
    {
        base.ResetChunk();
    }

    private void ExpChunk()
    {
        // The blast uses localPosition, which is relative to the parent transform, not world
        // space.
        GameController._instance.mapRoot.CaculateBoom(transform.localPosition);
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
