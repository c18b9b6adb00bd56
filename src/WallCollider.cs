/*
 * A wall collider that tags its type in Awake and ignores hits.
 */
using UnityEngine;

public class WallCollider : BaseCollider {
    public WallCollider() {}

    void Awake()
    {
        colliderType = ColliderType.Wall;
    }

    public override void OnRaycast(int atk){

    }
}
