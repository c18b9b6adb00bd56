/*
 * Drives one ball through a shot. SetDirectionVec2 stores the launch velocity and Moving hands it
 * to the now non-kinematic Rigidbody2D. Each collision sends the damage atk to what was hit
 * through SendMessage("OnRaycast"), by a route the global collision type picks, and ChangeVert
 * then nudges any velocity that runs nearly along an axis. The first ball to touch WallButtom
 * stores the shared drop point in mGameData, and Update pulls every ball that touched it to that
 * point, decrementing BallNum on arrival.
 */
using UnityEngine;
using System.Collections.Generic;

public class RigdiBall : MonoBehaviour
{

    public float MovingForce;

    /// <summary>
    /// ChangeVert rescales the ball to this speed after each nudge. OnSlowSpeed cuts it by 10%, and
    /// a scheduled job resets it to MovingForce one second later.
    /// </summary>
    float CurrentForce;

     [SerializeField]
    private Vector2 DirectionVec2;

    public Collider2D mcollider;
    private Collider2D totalCollider;
    [SerializeField]
    private bool goMoveing;
    [SerializeField]
    private bool move2placement;
    [SerializeField]
    private bool isDestory;
    public int ID;

    [HideInInspector]
    public SpriteRenderer sprite;

    private Color hightColor;
    private Color DefineColor;

    //碰撞使用临时变量
    private int atk = 1;
    private Vector3 RefPoint;

    public Vector2 BallDir
    {
        get { return DirectionVec2; }
    }

    public int Attack
    {
        get
        {
            return atk;
        }
        set
        {
            atk = value;
        }
    }

    public Transform[] RayPoint;

    private bool hasRefPoint;

    Rigidbody2D _rigidbody;
    public Rigidbody2D BallRigidbody
    {
        get
        {
            return _rigidbody;
        }
        set
        {
            _rigidbody = value;
        }
    }

    public bool IsHasDoubleBuff;
    [SerializeField]
    private bool isInHasCollider;
    BezierBase bezierBase;
    public BezierBase Bezier
    {
        get
        {
            return bezierBase;
        }
    }

    //原点坐标
    Vector3 Origin;
    public Vector3 BallOrigin
    {
        get
        {
            return Origin;
        }
    }

    public Collider2D _CircleCollider;
    public Collider2D _CircleTrigger;

    void Awake()
    {
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        bezierBase = GetComponent<BezierBase>();
        mcollider = GetComponent<Collider2D>();
        _rigidbody = GetComponent<Rigidbody2D>();
        DefineColor = sprite.color;
        hightColor = new Color(255 / 255f, 216 / 255f, 220 / 255f);
        totalCollider = mcollider;
        // This relies on component order: the first Collider2D is the solid circle that CheckHit
        // toggles, and the second is stored as the trigger.
        _CircleCollider = GetComponents<Collider2D>()[0];
        _CircleTrigger = GetComponents<Collider2D>()[1];
    }

    public bool GetIsDestory()
    {
        return isDestory;
    }
    /// <summary>
    /// The start velocity is DirectionVec2, so SetDirectionVec2 should run first, or the previously
    /// stored or serialized value is used.
    /// </summary>
    public void Moving()
    {
        isFirst = true;

        goMoveing = true;
        SetMove2placement(false);

        _rigidbody.isKinematic = false;

        totalCollider = mcollider;
        #region  "旧射线速度"
        _rigidbody.velocity = DirectionVec2;

        // Seeds lastVelocity so that a WallTop bounce before the next Update still has a direction
        // to reflect.
        lastVelocity = _rigidbody.velocity;
        hasRefPoint = true;
        #endregion
        mcollider.enabled = true;
    }

    private Vector2 lastVelocity = Vector2.zero;

    public void StopMoving()
    {
        goMoveing = false;
        SetMove2placement(false);
        mcollider.enabled = false;

        _rigidbody.velocity = Vector2.zero;
        isFirst = true;
        _rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Attack stays 1. The buff only enlarges the sprite from 0.22 to 0.33, tints it and sets the
    /// flag.
    /// </summary>
    public void DoubleBuff()
    {
        Attack = 1;
        sprite.transform.localScale = Vector3.one * 0.33f;
        sprite.color = hightColor;
        IsHasDoubleBuff = true;
    }

    public void RemoveDoubleBuff()
    {
        Attack = 1;
        sprite.transform.localScale = Vector3.one * 0.22f;
        sprite.color = DefineColor;
        IsHasDoubleBuff = false;
    }

    public void SetDirectionVec2(Vector2 value)
    {
        CurrentForce = MovingForce;
        DirectionVec2 = CurrentForce * value.normalized;
    }

    public void RangeMoveDirectionVec2(Vector2 value)
    {
        // A zero input becomes a random direction whose y is at least 0.1, so the ball always
        // leaves upward. Unlike SetDirectionVec2, this sets the velocity directly.
        if (value == Vector2.zero)
        {
            value = new Vector2(Random.Range(-1f, 1f), Random.Range(0.1f, 1f));
        }
        CurrentForce = MovingForce;
        _rigidbody.velocity = CurrentForce * value.normalized;

    }
    //球减速
    public void OnSlowSpeed()
    {
        // Example: a MovingForce of 10 gives 9. A second call within the second gives 8.1, and
        // then the first scheduled reset returns it to 10.
        CurrentForce *= 0.9f;
        GameController._instance.mLogicScheduler.Schedule(() => { CurrentForce = MovingForce; }, 1f, string.Empty);
    }

    public void SetMove2placement(bool value)
    {
        move2placement = value;
    }

    public void SetDestory()
    {
        isDestory = true;
    }

    void Update()
    {
        if (goMoveing && move2placement)
        {
            _rigidbody.velocity = Vector2.zero;
            _rigidbody.isKinematic = true;
            Vector2 v2 = transform.position;
            // The target y is fixed at 0.75, not dropPoint.y. A lerp factor of deltaTime*20 covers
            // about a third of the remaining gap per frame at 60 fps. Unity's approximate Vector3
            // equality lets the approach end, and clearing move2placement means BallNum drops only
            // once per ball.
            if (v2 != new Vector2(mGameData.dropPoint.x, 0.75f))
            {
                transform.position = Vector3.Lerp(transform.position, new Vector2(mGameData.dropPoint.x, 0.75f), Time.deltaTime * 20f);
                if (transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0))
                {
                    move2placement = false;
                    mGameData.BallNum--;
                    totalCollider = mcollider;
                }
            }
        }
        if (mGameData.OnBattle)
        {
            // lastVelocity is sampled only while shooting and outside a collision, so the WallTop
            // case in ChangeVert reflects the direction from before the impact.
            if (GameController._instance.mapRoot.shootGun.isShooting && !isCollision)
            {
                lastVelocity = _rigidbody.velocity;
            }
        }
    }

    void FixedUpdate()
    {

    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if(GameController._instance._CollisionController._CollisionType==CollisionControllerTest.CollisionType.NewType)
        {
            CheckHit(other);
        }
        if(other.collider.tag!="Prop")
        {
            isCollision = true;
        }
        if(isCollision)
        {
            isCollision = false;
        }
        ChangeVert(other);
    }

    void CheckHit(Collision2D _Other)
    {
        _CircleCollider.enabled = false;
        if (_Other.collider is CompositeCollider2D)
        {
            List<Collider2D> _List = new List<Collider2D>();
            Vector3 tempVect3 = Vector3.zero;
            foreach (ContactPoint2D temp in _Other.contacts)
            {
                // Each probe point is moved 0.005 against the contact normal, into the struck
                // composite. A 0.03-radius circle there collects colliders on layers 9 and 13.
                tempVect3.x = temp.point.x - 0.005f * temp.normal.x;
                tempVect3.y = temp.point.y - 0.005f * temp.normal.y;
                foreach (Collider2D hit in Physics2D.OverlapCircleAll(tempVect3, 0.03f, (1 << 9) + (1 << 13)))
                {
                    // Deduplicates, so a tile touched by several contacts receives OnRaycast only
                    // once.
                    if (!_List.Contains(hit))
                    {
                        _List.Add(hit);
                    }
                }
            }

            for (int i = 0; i < _List.Count; i++)
            {
                _List[i].gameObject.SendMessage("OnRaycast", atk);
            }
        }
        _CircleCollider.enabled = true;
    }
    private bool isFirst;

    bool isCollision;
    //碰撞后球的速度改变
    private void ChangeVert(Collision2D other)
    {
        //当小球在运动过程中
        if (goMoveing && !move2placement)
        {
            //如果碰撞到底部屏幕
            if (other.collider.name.Equals("WallButtom"))
            {
                //判断是否为第一个座位点
                if (mGameData.hasDropPoint)
                {
                    // Only the first ball to reach the bottom sets the drop point, because
                    // hasDropPoint is cleared here. Example: a contact at x 3.1 with the map at x
                    // 0 clamps to 2.6, and y is clamped to 0..1.
                    mGameData.dropPoint = new Vector2(Mathf.Clamp(other.contacts[0].point.x, 0, 2.6f + GameController._instance.mapRoot.transform.position.x), Mathf.Clamp(other.contacts[0].point.y, 0, 1));
                    mGameData.hasDropPoint = false;
                }
                //赋值为正在移动中
                move2placement = true;
            }
            else
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                // In the old collision mode, the struck object itself receives the damage message.
                if(GameController._instance._CollisionController._CollisionType==CollisionControllerTest.CollisionType.OldType)
                    other.collider.gameObject.SendMessage("OnRaycast", atk);
            }
        }

        //单个小球出现垂直出界
        if (_rigidbody.velocity.y > -0.1f)
        {
            // Runs when |vy| < 0.1, a near-horizontal path. Example: a velocity of (10, 0.05) off
            // a block becomes (10, -0.45), which rescales at CurrentForce 10 to about (9.99,
            // -0.45). Off WallButtom, 0.3 is added upward instead, and off WallTop the unit
            // reflection of lastVelocity is subtracted.
            if (_rigidbody.velocity.y < 0.1f)
            {
                if (other.collider.name.Equals("WallButtom"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 += Vector2.up * 0.3f;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }
                else if(other.collider.name.Equals("WallTop"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    Vector2 temp2D = Vector2.Reflect(lastVelocity.normalized, other.contacts[0].normal);
                    DirectionVec2 -= temp2D.normalized;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }
                else
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 -= Vector2.up * 0.5f;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }
            }
        }

        //单个小球出现水平出界
        if (_rigidbody.velocity.x > -0.1f)
        {
            if (_rigidbody.velocity.x < 0.1f)
            {
                // Runs when |vx| < 0.1. Vector2.left is (-1, 0), so subtracting it pushes right
                // off WallLeft and any other object, while WallRight pushes left. Example: (0.05,
                // 10) off WallLeft becomes (0.4, 10) before the rescale to CurrentForce.
                if (other.collider.name.Equals("WallLeft"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 -= Vector2.left * 0.35f;
                }
                else if(other.collider.name.Equals("WallRight"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 += Vector2.left * 0.35f;
                }
                else
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 -= Vector2.left * 0.35f;
                }
                _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
            }
        }
    }
}
