/*
 * Shared base for board objects. It holds the grid cell (Pos_x/Pos_y) plus a starting cell it can
 * be restored to, and lazily finds the child sprite and colliders. It also switches those parts
 * off and on in hide/show. Subclasses override OnRaycast to take hits and extend hide/show with
 * their own parts. Judge inspects what lies below the object with a downward raycast and the grid
 * in mGameData.currentLevelSquare.
 */
using UnityEngine;

public enum ColliderType
{
    Chunk,
    Point,
    Prop,
    Wall,
    PropComposite
}

public class BaseCollider : MonoBehaviour
{

    #region [Private Varible]
    [SerializeField]
    private int pos_x;
    [SerializeField]
    private int pos_y;
    /// <summary>
    /// Starting cell, written by SetingLocalPosition and restored by ReSetingLocalPosition.
    /// </summary>
    [SerializeField]
    private int Totalpos_x;
    [SerializeField]
    private int Totalpos_y;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    public Collider2D boxTriggerCollider;
    private Collider2D boxCollier;
    #endregion

    #region [PublicVarible]
    public int Pos_x
    {
        get
        {
            return pos_x;
        }

        set
        {
            pos_x = value;
        }
    }

    public int Pos_y
    {
        get
        {
            return pos_y;
        }

        set
        {
            pos_y = value;
        }
    }

    public int TotalPos_x
    {
        get
        {
            return Totalpos_x;
        }

        set
        {
            Totalpos_x = value;
        }
    }

    public int TotalPos_y
    {
        get
        {
            return Totalpos_y;
        }

        set
        {
            Totalpos_y = value;
        }
    }

    public SpriteRenderer mSprite
    {
        get
        {
            if (spriteRenderer == null)
                spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
            return spriteRenderer;
        }

        set
        {
            if (spriteRenderer == null)
                spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
            spriteRenderer = value;
        }
    }

    /// <summary>
    /// Falls back to the first Collider2D, the same one mboxCollier finds, unless
    /// ChunkCollider.Awake assigns the second.
    /// </summary>
    public Collider2D mboxTriggerCollider
    {
        get
        {
            if (boxTriggerCollider == null)
            {
                boxTriggerCollider = GetComponent<Collider2D>();
            }

            return boxTriggerCollider;
        }

        set
        {
            boxTriggerCollider = value;
        }
    }
    
    public Collider2D mboxCollier
    {
        get
        {
            if (boxCollier == null)
            {
                boxCollier = GetComponent<Collider2D>();
            }

            return boxCollier;
        }

        set
        {
            boxCollier = value;
        }
    }
    #endregion

    public bool isDestory;

    public ColliderType colliderType;

    /// <summary>
    /// Sets the current and starting cell together.
    /// </summary>
    public void SetingLocalPosition(int local_X, int local_y)
    {
        pos_x = local_X;
        Totalpos_x = local_X;
        pos_y = local_y;
        Totalpos_y = local_y;
    }

    public void ReSetingLocalPosition()
    {
        pos_x = Totalpos_x;
        pos_y = Totalpos_y;
        transform.localPosition = new Vector3(pos_x, pos_y, transform.localPosition.z);
    }

    /// <summary>
    /// Objects that take hits override this; the base only logs for Chunk-type objects (the blocks).
    /// </summary>
    public virtual void OnRaycast(int atk)
    {
        if (colliderType == ColliderType.Chunk)
        {
            Debug.LogError("Work");
        }
    }

    /// <summary>
    /// Returns true when the map is flagged DontMove. It also returns true when a Fixation-tagged
    /// object above local y 1.1 lies below this one and either sits within 1.1 of it or is reached
    /// without an empty grid cell. An empty cell on the way returns false, as does finding nothing
    /// or being destroyed.
    /// </summary>
    public bool Judge()
    {
        Ray downRay = new Ray(transform.position, -Vector2.up);
        // The ray points straight down for 10 units and sees only layers 10 and 13.
        RaycastHit2D hit2d = Physics2D.Raycast(transform.position, downRay.direction, 10, 1 << 10 | 1 << 13);

        if (!GameController._instance.mapRoot.DontMove)
        {
            if (!isDestory && hit2d.collider != null)
            {
                if (hit2d.collider.transform.localPosition.y > 1.1f && hit2d.collider.transform.tag == "Fixation")
                {
                    if (this.gameObject.transform.localPosition.y - hit2d.collider.transform.localPosition.y >= 1.1)
                    {
                        float m = this.gameObject.transform.localPosition.y - hit2d.collider.transform.localPosition.y;
                        // Walks the cells below. For example, with this object at y 5 and the hit
                        // at y 2, m is 3 and keys at y 4 and y 3 are checked. A missing key
                        // returns false, and a Fixation tag returns true early.
                        for (int i = 0; i < m - 1; i++)
                        {
                            if (!mGameData.currentLevelSquare.ContainsKey(this.pos_x + "_" + (this.pos_y - (i + 1))))
                            {
                                return false;
                            }
                            if (mGameData.currentLevelSquare[this.pos_x + "_" + (this.pos_y - (i + 1))].gameObject.tag == "Fixation")
                            {
                                return true;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        else
        {
            return true;
        }
        return false;
    }

    public virtual void HideThisCollider()
    {
        mboxCollier.enabled = false;
        // The trigger collider is toggled only under NewType collision.
        if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
            mboxTriggerCollider.enabled = false;
        mSprite.enabled = false;
    }

    public virtual void ShowThisCollider()
    {
        mboxCollier.enabled = true;
        if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
            mboxTriggerCollider.enabled = true;
        mSprite.enabled = true;
    }
}
