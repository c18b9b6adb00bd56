/*
 * Lightning bar prop: when a collider on layer 8 enters its trigger, the bar turns on its effect
 * child. It then deals 1 damage to every live square block in its row (with Direction set, the bar
 * is rotated 90 degrees) or in its column (without it). Damage goes through each block's
 * OnRaycast, so the block's own checks still apply.
 */
using UnityEngine;
using DG.Tweening;

public class BarCollider : PropBaseCollider
{
    public bool Direction;
    GameObject effects_shandian;
    private Collider2D _CurrentOther;
    public override void Awake()
    {
        base.Awake();
        InitProp(1);
        if (Direction)
            transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        effects_shandian = transform.Find("effects_shandian").gameObject;
    }

    public override void InitProp(int roundTime)
    {
        base.InitProp(roundTime);
    }

    public override void OnRaycast(int atk) { }

    void OnTriggerEnter2D(Collider2D other)
    {
        MineTrigger(other);
    }

    public override void MineTrigger(Collider2D other)
    {
        base.MineTrigger(other);
        // The last collider that triggered the bar is remembered, so the same collider entering
        // again does nothing until a different one has fired the bar.
        if (_CurrentOther == other)
            return;
        _CurrentOther = other;
        if (other.gameObject.layer == 9) { }
        else if (other.gameObject.layer == 8)
        {

            CreateLaser();
            hiteOnSquare();
        }
    }

    private void hiteOnSquare()
    {
        for (int i = 0; i < GameController._instance.mapRoot.BaseColliders.Count; i++)
        {
            if (GameController._instance.mapRoot.BaseColliders[i].colliderType == ColliderType.Chunk && GameController._instance.mapRoot.BaseColliders[i].gameObject.activeSelf && !GameController._instance.mapRoot.BaseColliders[i].isDestory)
            {
                    // This sound plays once for every live square checked, whether or not that
                    // square lies in the bar's line.
                    SoundManager.Instance.PlayFlashAudio();
                if (Direction)
                {
                    // Row match uses a 0.1 tolerance on local y. For example, a bar at y 3.0 hits
                    // blocks whose y is anywhere from 2.9 to 3.1.
                    if (this.transform.localPosition.y <= GameController._instance.mapRoot.BaseColliders[i].transform.localPosition.y + 0.1f)
                        if (this.transform.localPosition.y >= GameController._instance.mapRoot.BaseColliders[i].transform.localPosition.y - 0.1f)
                        {
                            GameController._instance.mapRoot.BaseColliders[i].OnRaycast(1);
                        }
                }
                else
                {
                    // Column match compares world x exactly.
                    if (transform.position.x == GameController._instance.mapRoot.BaseColliders[i].transform.position.x)
                    {
                        GameController._instance.mapRoot.BaseColliders[i].OnRaycast(1);
                    }
                }
            }
        }
    }

    void CreateLaser()
    {

        effects_shandian.SetActive(true);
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
