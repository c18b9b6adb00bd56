/*
 * A chunk that ignores initialization, reset and ordinary hits. Its Awake does its own setup and
 * does not call the base Awake.
 */
using UnityEngine;

public class FixationChunkCollider : ChunkCollider
{
    public FixationChunkCollider() { }

    public override void Awake()
    {
        squareType = ColliderSquareType.fixation;
        mboxCollier = GetComponent<Collider2D>();
        isDestory = false;
    }

    public override void initChunk(int score)
    {
    }

    public override void ResetChunk()
    {
    }

    public override void OnRaycast(int atk)
    {
        // It is destroyed only when atk is 9999 and Score is at or below zero; then a boom is
        // created at its world position and its sprite and collider are turned off.
        if (atk == 9999 && Score <= 0)
        {
            GameController._instance.mapRoot.CreateBoom(this.transform.position);
            isDestory = true;
            mSprite.enabled = false;
            mboxCollier.enabled = false;
        }
    }
}
