/*
 * Editor helper, run from the context menu, that switches every block in AllSquare between
 * collision setups. NewType enables each block's second Collider2D and sets the first as used by a
 * composite collider; OldType does the reverse. The block classes read _CollisionType to decide
 * whether to touch that second collider.
 */
using UnityEngine;
using DG.Tweening;

public class CollisionControllerTest : MonoBehaviour
{
    public enum CollisionType
    {
        OldType, NewType
    }

    public CollisionType _CollisionType;
    public GameObject[] AllSquare;

    [ContextMenu("UpdateCollisionType")]
    public void UpdateCollisionType()
    {
        if (AllSquare.Length > 0 && AllSquare != null)
        {
            for (int i = 0; i < AllSquare.Length; i++)
            {
                if (_CollisionType == CollisionType.OldType)
                {
                    AllSquare[i].GetComponents<Collider2D>()[1].enabled = false;
                    AllSquare[i].GetComponents<Collider2D>()[0].usedByComposite = false;

                }
                else
                {
                    AllSquare[i].GetComponents<Collider2D>()[1].enabled = true;
                    AllSquare[i].GetComponents<Collider2D>()[0].usedByComposite = true;
                }
            }
        }
    }
}
