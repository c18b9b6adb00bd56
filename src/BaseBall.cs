/*
 * Moves a ball each FixedUpdate along DirectionVec2, casting a fan of short 2D rays from the
 * RayPoint transforms to find what lies just ahead. When a ray hits anything except "WallButtom",
 * the heading is reflected off the surface and the hit object is sent an "OnRaycast" message
 * carrying the attack value. When a ray hits "WallButtom", the first ball down sets the shared
 * landing spot, mGameData.dropPoint. The ball then lerps to that spot and decrements
 * mGameData.BallNum when it arrives. totalCollider remembers the collider handled last, so the
 * same collider is not handled twice in a row.
 */
using UnityEngine;
using DG.Tweening;

public class BaseBall : MonoBehaviour
{

    public float MovingForce;
	private Vector3 StartPoint;
    private Vector3 Origin;
    private int i;
    private RaycastHit HitInfo;
    private float _LengthOfRay;
    public float DistanceBetweenRays;
    [SerializeField]
    private Vector2 DirectionVec2;
    private Ray ray;
    public CircleCollider2D mcollider;
    private BezierBase bezierBase;
    [SerializeField]
    private Collider2D totalCollider;
    [SerializeField]
    private bool goMoveing;
    [SerializeField]
    private bool move2placement;  //移动到放置点
    private bool isUsed;
    public int ID;
    private SpriteRenderer sprite;
    private Color hightColor;
    private Color DefineColor;
    /// <summary>
    /// Needs at least NumOfRays entries, because OnRaycasting indexes it from 0 to NumOfRays - 1.
    /// </summary>
    public Transform[] RayPoint;

    public Vector3 BallOrigin
    {
        get
        {
            return Origin;
        }
    }
    public float LengthOfRay
    {
        get
        {
            return _LengthOfRay;
        }
    }
    public Vector2 BallDir
    {
        get
        {
            return DirectionVec2;
        }
    }
    public BezierBase Bezier
    {
        get
        {
            return bezierBase;
        }
    }

    /// <summary>
    /// Offset from the ball to the last bounce point, added once on the next move step.
    /// </summary>
    private Vector3 RefPoint = Vector3.zero;
    private bool hasRefPoint;
    private bool MovingPosition;

    private int atk = 1;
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

    /// <summary>
    /// With 10 rays, DistanceBetweenRays is the collider's half-width divided by 9.
    /// </summary>
    public int NumOfRays = 10;

    public bool IsHasDoubleBuff;

    void Awake()
    {
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        bezierBase = GetComponent<BezierBase>();
        mcollider = GetComponent<CircleCollider2D>();
        // Rays reach 3.1 times the collider's vertical half-extent; for example, an extent of 0.1
        // gives rays 0.31 long.
        _LengthOfRay = 3.1f * mcollider.bounds.extents.y;
        totalCollider = mcollider;
        DistanceBetweenRays = mcollider.bounds.extents.x / (NumOfRays - 1);

        DefineColor = sprite.color;

        hightColor = new Color(1f,216f/255f,220f/255f);
    }

    void Start()
    {
    }

    public void Moving()
    {
        goMoveing = true;
        totalCollider = mcollider;
    }

    public void StopMoving()
    {
        goMoveing = false;
    }

    /// <summary>
    /// Scales the sprite from the base 0.22 up to 0.33 and tints it; Attack is set to 1, the same
    /// value RemoveDoubleBuff sets.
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

    /// <summary>
    /// Points the transform's up axis along value and reads the heading back; for example, (1,1)
    /// gives a z rotation of 315° and a heading of about (0.707, 0.707).
    /// </summary>
    public void SetDirectionVec2(Vector2 value)
    {
        Vector3 rot = Quaternion.FromToRotation(Vector3.up, value.normalized).eulerAngles;
        transform.localRotation = Quaternion.Euler(rot);
        DirectionVec2 = transform.TransformDirection(Vector3.up);
    }

    public void SetMove2placement(bool value)
    {
        move2placement = value;
    }

    void FixedUpdate()
    {
        if (goMoveing)
        {
            if (!move2placement)
            {
                // A step that hits something only turns the ball, without moving it.
                if (!OnRaycasting())
                {
                    if (hasRefPoint)
                    {
                        hasRefPoint = false;
                        // After a bounce, the ball moves one step along its new heading plus the
                        // offset to the contact point.
                        transform.localPosition += transform.up * MovingForce * Time.smoothDeltaTime + RefPoint;
                    }
                    else
                    {
                        // Lerp from p toward p + up·F by t equals p + up·F·t; for example, a force
                        // of 10 and a delta of 0.02 move the ball 0.2 units.
                        transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + transform.up * MovingForce, Time.smoothDeltaTime);
                    }
                    // Keeps the ball inside x from -0.3 to 5.3 and y from 0 to 8, with z set to 0.
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.3f, 5.3f), Mathf.Clamp(transform.position.y, 0, 8), 0);
                }
            }
            else
            {
                Vector2 newPos = transform.position;
                if (newPos != new Vector2(mGameData.dropPoint.x, 0.75f))
                {
                    // Each step covers 20·deltaTime of the remaining distance; for example, a
                    // delta of 0.02 closes 40% of the gap.
                    transform.position = Vector3.Lerp(transform.position, new Vector2(mGameData.dropPoint.x, 0.75f), Time.deltaTime * 20f);
                    // Unity compares vectors approximately, so this fires once the ball is close;
                    // after that the outer check fails, and BallNum is decremented only once.
                    if (transform.position == new Vector3(mGameData.dropPoint.x,0.75f,0f))
                    {
                        mGameData.BallNum--;
                        totalCollider = mcollider;
                    }
                }
            }
        }
    }

    private void LateUpdate()
    {
    }


    // Update is called once per frame
    void Update()
    {
    }

    private bool OnRaycasting()
    {
        if (!goMoveing)
            return false;
        for (i = 0; i < NumOfRays; i++)
        {
            Origin = RayPoint[i].position;
            ray = new Ray(Origin, DirectionVec2);

            Debug.DrawRay(Origin, DirectionVec2, Color.blue);
            // The layer mask argument limits which layers these rays can hit.
            RaycastHit2D hit = Physics2D.Raycast(Origin, ray.direction, LengthOfRay, 5632);
            // While nothing is tracked, the ray at index 1 acts here; hits on the other rays are
            // handled below, as for any collider not handled last.
            if (hit.collider != null && totalCollider.Equals(mcollider) && i == 1)
            {
				if(i==1){
                    totalCollider = hit.collider;
					if (hit.collider.name.Equals ("WallButtom")) {
                        if (mGameData.hasDropPoint)
                        {
                            // Clamps x to between 0 and 2.6 plus the map root's x, and y to
                            // between 0 and 1; clearing hasDropPoint means only the first ball to
                            // land sets the spot.
                            mGameData.dropPoint = new Vector2(Mathf.Clamp(hit.point.x, 0, 2.6f + GameController._instance.mapRoot.transform.position.x), Mathf.Clamp(hit.point.y, 0, 1f));
                            mGameData.hasDropPoint = false;
                        }

                        move2placement = true; //移动回落点
					} else {
                        // Reflects the vector from the ray origin to the hit point about the
                        // surface normal; for example, (1,-1) off the normal (0,1) becomes (1,1).
                        Vector2 inDir = hit.point - new Vector2(Origin.x, Origin.y);
                        Vector2 outDir = Vector2.Reflect(inDir, hit.normal);

                        Vector3 rot = Quaternion.FromToRotation(Vector3.up, outDir.normalized).eulerAngles;
                        transform.localRotation = Quaternion.Euler(rot);
                        DirectionVec2 = transform.TransformDirection(Vector3.up);
                        // Calls OnRaycast on the hit object's components, passing the current
                        // attack value.
                        hit.collider.gameObject.SendMessage("OnRaycast", atk);
                        RefPoint = new Vector3(hit.point.x, hit.point.y, 0) - transform.position;
                        hasRefPoint = true;
						
					}
                    Debug.DrawRay(hit.point, hit.normal, Color.yellow);

                    return true;
				}
            }
            else if (hit.collider != null && !hit.collider.Equals(totalCollider))
            {
                totalCollider = hit.collider;
                if (hit.collider.name.Equals("WallButtom"))
                {
                    if (mGameData.hasDropPoint)
                    {
                        mGameData.dropPoint = new Vector2(Mathf.Clamp(hit.point.x, 0, 2.6f + GameController._instance.mapRoot.transform.position.x), Mathf.Clamp(hit.point.y, 0, 1f));
                        mGameData.hasDropPoint = false;
                    }

                    move2placement = true;
                }
                else
                {
                    Vector2 inDir = hit.point - new Vector2(Origin.x, Origin.y);
                    Vector2 outDir = Vector2.Reflect(inDir, hit.normal);

                    Vector3 rot = Quaternion.FromToRotation(Vector3.up, outDir.normalized).eulerAngles;
                    transform.localRotation = Quaternion.Euler(rot);
                    DirectionVec2 = transform.TransformDirection(Vector3.up);

                    hit.collider.gameObject.SendMessage("OnRaycast", atk);
                    // An exact straight-up or straight-left heading is tilted by taking 0.2° off
                    // the z Euler angle, and the heading is then read back again.
                    if (DirectionVec2 == Vector2.up || DirectionVec2 == Vector2.left)
                    {
                        transform.localRotation = Quaternion.Euler(rot - new Vector3(0,0,0.2f));
                        DirectionVec2 = transform.TransformDirection(Vector3.up);
                    }
                    else
                    {
                        Debug.DrawRay(hit.point, hit.normal, Color.yellow);
                    }
                }
                return true;
            }
        }
        // No ray hit anything, so FixedUpdate moves the ball forward.
        return false;
    }
}
