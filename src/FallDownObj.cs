/*
 * Drops the object to a local Y with a one-second bounce tween, then deactivates it.
 */
using UnityEngine;
using DG.Tweening;
using Ease = DG.Tweening.Ease;

public class FallDownObj : MonoBehaviour
{
    public void Emite(float End_y)
    {
        transform.DOLocalMoveY(End_y, 1f, false).OnComplete(()=>{
            this.gameObject.SetActive(false);
        }).SetEase(Ease.OutBounce);
    }
}
