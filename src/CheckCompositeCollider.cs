/*
 * Holds a snapshot of chunk colliders supplied by a caller, and each call replaces the previous
 * contents.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckCompositeCollider : MonoBehaviour {

    [HideInInspector]
    public List<ChunkCollider> _LiftChunkList = new List<ChunkCollider>();

    public CheckCompositeCollider() { }

    public void CheckChunkLiftState(List<ChunkCollider> liftList)
    {
        // Clearing first keeps repeated calls from piling up duplicates, and the list is copied,
        // so later edits to liftList don't affect it.
        _LiftChunkList.Clear();
        _LiftChunkList.AddRange(liftList);
    }
}
