/*
 * Runs the aim-and-fire loop for the balls. While the pointer is held, Update raycasts from the
 * first ball toward the pointer against layer 12. It draws a two-segment guide: one line to the
 * hit point and one along the reflection. On release, UnPress sets isUpPress, and FixedUpdate then
 * launches the pooled balls one by one, about every 0.05 s, all in the last aimed direction.
 * Update watches the shared mGameData.BallNum counter; when it hits zero during a volley, Update
 * stops every ball, advances or ends the round for the current mode, adds balls earned mid-volley,
 * destroys temporary clones and refills the counters. InitBallList must run before battle starts,
 * since Update and FixedUpdate index Balllist[0].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShootGun : MonoBehaviour
{
    public GameObject BallPerfabs;
    Animator plusSpeedAnim;                         //加速动画
    #region 定义向量
    [SerializeField]
    Vector2 DirectionVec2;                          //方向向量
    [SerializeField]
    public bool isShooting;                        //游戏是否已开始


    /// <summary>
    /// FixedUpdate stops launching while this is true; UnPress clears it, and this class never sets
    /// it true.
    /// </summary>
    public bool isCollectBall;                      //子弹是否回收完毕
    public bool isUpPress;                          //是否开始射击
    Vector2  Origin;                                //射击点  
    #endregion

    #region 定义参数
    public bool isPressed;                          //是否按下
    bool isMoveCtrl;                                //是否有移动摇杆操作
    Vector2 mMoveCtrlPos;                           //移动摇杆角度
    /// <summary>
    /// Persistent pool of balls; the position of element 0 is the launch origin for aiming and for
    /// the guide line.
    /// </summary>
    public List<RigdiBall> Balllist;
    /// <summary>
    /// Temporary clones from CreateABall2Pos, all destroyed when the volley ends instead of joining
    /// the pool.
    /// </summary>
    private List<RigdiBall> BallDoublelist;
    private Transform balllistTran;
    public LineRenderer lineRenderer;
    public LineRenderer lineRenderer2;
    public GameObject hitPoint;
    /// <summary>
    /// Ball count copied from mGameData.BallNum at release and after each volley.
    /// </summary>
    public int ballNum;
    public bool canPlusSpeed;                       //是否可以加速
    Ray ray;

    public Sprite[] spriteBallSkin;

    #endregion
    #region 射向线角度偏移值
    [SerializeField]
    private int AdditionNum;                        //追加子弹数量

    #endregion
    #region 定义距离
    float LengthOfRay = 100f;                       //射线的长度
    float ballTime;                                 //子弹发射间隔时间
    /// <summary>
    /// Index of the next ball FixedUpdate will launch.
    /// </summary>
    int launchIndex;
    Ray CheckRay;
    float initBallNum = 60f;                        //初始子弹数量
    /// <summary>
    /// Seconds of volley before auto speed-up; only InitBallList sets it back to 8.
    /// </summary>
    public float timer = 8f;                        //计时
    /// <summary>
    /// 2 means the speed-up tip has not been shown; it is set to 0 after the trigger, and this
    /// class never sets it back to 2.
    /// </summary>
    public int times = 2;                           //动画播放次数
    /// <summary>
    /// Lowest y the guide's hit point may take; updated by the sideways raycast in Update and kept
    /// when that ray misses.
    /// </summary>
    float moveHeight = 1.08f;
    float time = 0.002f;
    #endregion

    #region GetSet
    public Vector2 sOrigin { get => Origin; set => Origin = value; }
    public bool IsMoveCtrl { get => isMoveCtrl; set => isMoveCtrl = value; }
    public Vector2 MoveCtrlPos { get => mMoveCtrlPos; set => mMoveCtrlPos = value; }
    #endregion

    void Awake()
    {
        lineRenderer.sortingOrder = -2;
        lineRenderer2.sortingOrder = -2;
        balllistTran = transform.Find("Balllist");
        plusSpeedAnim = transform.Find("PlusSpeed").GetComponent<Animator>();
        Balllist = new List<RigdiBall>();
        // Placeholder until InitBallList reads the real position from the first ball.
        Origin = new Vector3(0f, -4f);
        BallDoublelist = new List<RigdiBall>();

       
    }

    /// <summary>
    /// 初始化子弹库，这里是传进来的值，，先定60个子弹，数值最大是100
    /// </summary>
    /// <param name="initNum"></param>
	public void InitBallList(int initNum = 60)
    {
        // Pool size depends on the mode: LevelBattle takes the argument, H_Battle 100, C_Battle 1;
        // any other mode keeps the previous value, which starts at 60.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            initBallNum = initNum;
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            initBallNum = 100;
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            initBallNum = 1;
        }
        // Changes the sprite on the prefab itself, so every ball created afterwards, including
        // those added by AddBall, uses the current skin.
        BallPerfabs.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite = spriteBallSkin[mGameData.CurrentBallPerfabs];
        #region 初始化
        // Destroys the old pool and clones first, so calling this again does not leave stale balls
        // behind.
        for (int i = 0; i < Balllist.Count; i++)
        {
            Destroy(Balllist[i].gameObject);
        }
        Balllist.Clear();
        for (int i = 0; i < BallDoublelist.Count; i++)
        {
            Destroy(BallDoublelist[i].gameObject);
        }
        BallDoublelist.Clear();
        #endregion
        for (int i = 0; i < initBallNum; i++)             //添加60个子弹
        {
            // Each ball is parented to the Balllist child at local zero, so the whole pool starts
            // stacked at one point.
            RigdiBall BallClone = Instantiate(BallPerfabs, transform.position, Quaternion.identity).GetComponent<RigdiBall>();
            BallClone.transform.parent = balllistTran;
            BallClone.transform.localPosition = Vector3.zero;
            BallClone.transform.localScale = Vector3.one * 0.8f;
            Balllist.Add(BallClone);
        }
        canPlusSpeed = false;
        timer = 8f;
        AdditionNum = 0;
        ballNum = Balllist.Count;
        isShooting = false;
        isUpPress = false;
        launchIndex = 0;
        #region 重置
        mGameData.dropPoint = mGameData.Origin;
        // Needs at least one ball in the pool, because Origin and the count display come from
        // Balllist[0].
        Origin = Balllist[0].transform.position;
        PatternShow(Origin, Balllist.Count);
        #endregion
    }
    /// <summary>
    /// 产生一枚新的临时子弹
    /// </summary>
    /// <returns></returns>
	public RigdiBall CreateABall2Pos(Vector3 pos, Vector2 direction)
    {
        // The clone starts moving at once from pos in the given direction. Incrementing
        // mGameData.BallNum makes the end-of-volley check wait for it as well. Because it is kept
        // in BallDoublelist, it is destroyed when the volley ends.
        var newBall = Instantiate(BallPerfabs, pos, Quaternion.identity);
        newBall.transform.parent = balllistTran;
        newBall.transform.position = pos;
        newBall.transform.localScale = Vector3.one * 0.8f;
        var comp = newBall.GetComponent<RigdiBall>();
        comp.SetDirectionVec2(direction);
        comp.Moving();
        comp.SetMove2placement(false);
        BallDoublelist.Add(comp);
        mGameData.BallNum++;
        return comp;
    }

    /// <summary>
    /// 对子弹库数量进行追加
    /// </summary>
	public void AddBall2List()
    {
        // Only counts the ball; Update creates it with AddBall once the volley is over.
        AdditionNum++;
    }
    /// <summary>
    /// 新建子弹
    /// </summary>
	public void AddBall()
    {
        // The new ball is created stopped, then moved onto the first ball's position so it joins
        // the stack at the launch point.
        var newBall = Instantiate(BallPerfabs, mGameData.dropPoint, Quaternion.identity);
        newBall.transform.parent = balllistTran;
        newBall.transform.position = Balllist[0].transform.position;
        newBall.transform.localScale = Vector3.one * 0.8f;

        var comp = newBall.GetComponent<RigdiBall>();
        comp.StopMoving();
        comp.SetMove2placement(false);
        Balllist.Add(comp);
    }

    /// <summary>
    /// 复位
    /// </summary>
    public void ResetShoot()
    {
        // Stops the balls at indexes 0 to initBallNum-1 and marks isShooting, so Update's
        // end-of-volley branch runs once BallNum is zero.
        for (int i = 0; i < initBallNum; i++)    //60个子弹的past
        {
            RigdiBall itemBall = Balllist[i];
            itemBall.StopMoving();
            isShooting = true;
        }
    }

    #region OnEnable&OnDisable
    void OnEnable()
    {
        // Subscribes to the static input events on enable and unsubscribes on disable, so a
        // disabled shooter ignores input and leaves no handlers behind.
        InputManager.OnPress += Press;
        InputManager.OnUnPress += UnPress;
    }

    void OnDisable()
    {
        InputManager.OnPress -= Press;
        InputManager.OnUnPress -= UnPress;
    }
    #endregion

    void Update()
    {
        // All per-frame logic waits until the battle is active.
        if (!mGameData.OnBattle) return;
        if (isMoveCtrl)
        {
            if (!PanelManager.instance.uiBattle.isDragScroll)
            {
                PanelManager.instance.uiBattle.StartScrollButton();
            }
        }
        if (isPressed && !GameController._instance.mapRoot._IsDie)
        {
            // Refreshed every frame so aiming always starts from where the pool currently sits.
            this.Origin = Balllist[0].transform.position;
            Vector2 mousePos;
            if (!isMoveCtrl)
            {
                mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            }
            else
            {
                if (PanelManager.instance.uiBattle.isDragScroll)
                {
                    PanelManager.instance.uiBattle.UpdateScroll();
                    mousePos = mMoveCtrlPos;
                }
                else
                {
                    mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                    // In move-control mode, a touch at or above y 0.6 that is not dragging the
                    // scroll cancels aiming and clears the guide.
                    if (mousePos.y >= 0.6f)
                    {
                        isPressed = false;
                        ResetLineRender();
                        return;
                    }
                }
            }
            // Pointer outside the y band 0.6 to 7.6 cancels aiming; the lines are cleared here,
            // and the hit marker is hidden later by the not-pressed branch.
            if (mousePos.y > 7.6f || mousePos.y < 0.6f)
            {
                isPressed = false;
                lineRenderer.SetPosition(0, Vector2.zero);
                lineRenderer.SetPosition(1, Vector2.zero);
                lineRenderer2.SetPosition(0, Vector2.zero);
                lineRenderer2.SetPosition(1, Vector2.zero);
                return;
            }
            // Example: origin (0,-4) and pointer (3,0) give (3,4), which normalizes to (0.6,0.8).
            DirectionVec2 = mousePos + new Vector2(-Origin.x, -Origin.y);
            DirectionVec2 = DirectionVec2.normalized;         //求单位向量

            ray = new Ray(Origin, DirectionVec2);
            Vector2 hitPos;
            // Only colliders on layer 12 count; when nothing is hit, the returned point and normal
            // are zero vectors.
            var hitRay = Physics2D.Raycast(Origin, ray.direction, LengthOfRay, 1 << 12);
            hitPos = hitRay.point;
            //反射向量
            var mrefVector2 = Vector2.Reflect(ray.direction, hitRay.normal);

            // ray.direction has unit length, so the reflected guide segment is drawn 1.2 units
            // long.
            mrefVector2 = mrefVector2 * 1.2f;
            // Second, nearly flat ray (y 0.123) toward the side of the first hit; where it lands
            // sets the moveHeight floor.
            CheckRay = new Ray(Origin, new Vector2(hitRay.point.x<Origin.x?-1:1, 0.123f)); //斜射
            var hitRay2 = Physics2D.Raycast(Origin, CheckRay.direction, LengthOfRay, 1 << 12);
            //绘制射线
            Debug.DrawRay(Origin, CheckRay.direction, Color.red, 5);
            if (hitRay2.collider != null)
            {
                moveHeight = hitRay2.point.y;
            }
            //非丝滑射击,用向量反射赋值方向向量
            if (hitPos.y < moveHeight)
            {
                hitPos.y = moveHeight;
                if (!hitPoint.activeSelf)
                    hitPoint.SetActive(true);
                hitPoint.transform.position = hitPos;

                DirectionVec2 = (hitPos - Origin).normalized;

                lineRenderer.SetPosition(0, Balllist[0].transform.position);
                lineRenderer.SetPosition(1, hitPos);
                // A pointer x inside the narrow band 2.42 to 2.52 cancels aiming and clears the
                // guide.
                if (mousePos.x > 2.42f && mousePos.x < 2.52f)
                {
                    isPressed = false;
                    lineRenderer.SetPosition(0, Vector2.zero);
                    lineRenderer.SetPosition(1, Vector2.zero);
                    lineRenderer2.SetPosition(0, Vector2.zero);
                    lineRenderer2.SetPosition(1, Vector2.zero);
                    return;
                }
                // Reflects about the normal of the original hit, even though the drawn hit point
                // has been moved.
                var refVector = Vector2.Reflect(DirectionVec2, hitRay.normal);
                refVector = refVector * 1.2f;

                lineRenderer2.SetPosition(0, hitPos);
                lineRenderer2.SetPosition(1, refVector + hitPos);

                // When the raw hit lies too far below the floor for the pointer height, aiming is
                // cancelled; the lines are cleared 0.3 s later through the scheduler, so the guide
                // stays visible briefly.
                if (hitRay.point.y < moveHeight - mousePos.y - 0.2f || mousePos.y > 7.6f)
                {
                    isPressed = false;
                    GameController._instance.mLogicScheduler.Schedule(() =>
                    {
                        lineRenderer.SetPosition(0, Vector2.zero);
                        lineRenderer.SetPosition(1, Vector2.zero);
                        lineRenderer2.SetPosition(0, Vector2.zero);
                        lineRenderer2.SetPosition(1, Vector2.zero);
                    }, 0.3f);
                    return;
                }
            }
            else if (hitRay.collider != null)
            {
                if (!hitPoint.activeSelf)
                    hitPoint.SetActive(true);
                hitPoint.transform.position = hitPos;

                lineRenderer.SetPosition(0, Balllist[0].transform.position);
                lineRenderer.SetPosition(1, hitPos);

                lineRenderer2.SetPosition(0, hitPos);
                lineRenderer2.SetPosition(1, mrefVector2 + hitPos);

            }
        }
        else
        {
            if (hitPoint.activeSelf)
            {
                // Hides the hit marker only once the second line has been cleared to zero, which
                // also covers the delayed clear above.
                if (lineRenderer2.GetPosition(0).x == 0)
                {
                    hitPoint.SetActive(false);
                }
            }
            // End of volley: the shared counter has dropped to zero while shooting. All pool balls
            // are stopped and their double buffs removed before the mode-specific step.
            if (mGameData.BallNum <= 0 && isShooting)
            {
                isUpPress = false;
                for (int i = 0; i < Balllist.Count; i++)
                {
                    RigdiBall ball = Balllist[i];
                    ball.StopMoving();
                    ball.RemoveDoubleBuff();
                }
                if (mGameData.mGameModel == GameModel.LevelBattle)
                {
                    GameController._instance.mapRoot.Move2NextRound();
                }
                else if (mGameData.mGameModel == GameModel.H_Battle)
                {
                    GameController._instance.OpenUIH_BattleResult();
                    PanelManager.instance.uIH_BattleResult.ShowH_BattleGift();
                }
                else if (mGameData.mGameModel == GameModel.C_Battle)
                {
                    // C_Battle gains one extra ball every round, on top of any earned through
                    // AddBall2List.
                    GameController._instance.mapRoot.Move2NextRound();
                    AddBall();
                    PanelManager.instance.uILoopBattle.ShowBottmBar(1);
                }
                // Undoes the auto speed-up applied during the volley.
                Time.timeScale = 1;
                canPlusSpeed = false;
                timer = 8f;
                launchIndex = 0;
                #region 追加子弹库里的子弹
                for (int i = 0; i < AdditionNum; i++)
                {
                    AddBall();
                }
                #endregion
                #region 清空子弹库分身
                for (int i = 0; i < BallDoublelist.Count; i++)
                {
                    Destroy(BallDoublelist[i].gameObject);
                }
                BallDoublelist.Clear();
                #endregion
                #region 重置
                // The next volley launches from the drop point recorded in mGameData.
                Origin = mGameData.dropPoint;
                AdditionNum = 0;
                // Counter refilled to the new pool size, which includes the balls just added.
                mGameData.BallNum = Balllist.Count;
                ballNum = mGameData.BallNum;
                PatternShow(Origin, Balllist.Count);
                #endregion

            }
        }

        // True from release until the last ball has left. Each frame it marks the volley as
        // shooting, enables speed-up and switches the mode's bottom bar to state 2.
        if (isUpPress  && !GameController._instance.mapRoot._IsDie)
        {
            canPlusSpeed = true;
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                PanelManager.instance.uiBattle.ShowBottmBar(2);
            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                PanelManager.instance.uIH_Battle.ShowBottmBar(2);
            }
            else if(mGameData.mGameModel == GameModel.C_Battle)
            {
                PanelManager.instance.uILoopBattle.ShowBottmBar(2);
            }
            isShooting = true;
        }
        //自动加速
        if (mGameData.mGameModel == GameModel.LevelBattle || mGameData.mGameModel == GameModel.H_Battle)
        {
            if (canPlusSpeed)
            {
                timer -= Time.deltaTime;
                if (timer <= 0 || mGameData.BallNum <= 10)
                {
                    if (times == 2 && timer <= 0)
                    {
                        plusSpeedAnim.SetTrigger("tip");
                        times = 0;
                    }
                    Time.timeScale = 2;
                    if (mGameData.BallNum <= 5)
                    {
                        Time.timeScale = 3;
                    }
                }
            }
        }
        else if(mGameData.mGameModel == GameModel.C_Battle)
        {
            if (canPlusSpeed)
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    if (times == 2 && timer <= 0)
                    {
                        plusSpeedAnim.SetTrigger("tip");
                        times = 0;
                    }
                    Time.timeScale = 2;
                }
            }
        }

        // While balls are in flight and no drop point is flagged, shows how many have come back.
        // Example: pool 60, BallNum 45 shows 15 at the drop point.
        if (isShooting && !mGameData.hasDropPoint)
        {
            PatternShow(mGameData.dropPoint, Balllist.Count - mGameData.BallNum);
        }
    }
    private void FixedUpdate()
    {
        if (!mGameData.OnBattle) return;
        if ( isCollectBall) return;

        if (isUpPress && !GameController._instance.mapRoot._IsDie)
        {
            // Launches at most one ball per physics step, and only after more than 0.05 s has
            // built up; each ball is tagged with its pool index as ID.
            ballTime += Time.smoothDeltaTime;
            if (!isCollectBall && ballTime > 0.05f)
            {
                RigdiBall ball = Balllist[launchIndex];
                ball.ID = launchIndex;
                ball.SetDirectionVec2(DirectionVec2);
                ball.Moving();
                ball.SetMove2placement(false);
                ballTime = 0;
                launchIndex++;
            }
            // After the last ball leaves, firing stops and the index resets for the next volley.
            if (launchIndex == Balllist.Count)
            {
                isUpPress = false;
                launchIndex = 0;
            }
        }
    }

    /// <summary>
    /// 按下屏幕调用,设置为正常的锁定状态，不再分两个方式
    /// </summary>
    void Press(Vector3 posPress)
    {
        // Presses during a volley are ignored.
        if (isShooting) return;


        isPressed = true;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.HideNewPlayerTip();
        }
        return;

    }
    /// <summary>
    /// 抬起屏幕调用
    /// </summary>
    void UnPress()
    {
        // A release fires only after a valid press; an aim cancelled by Update has already cleared
        // isPressed.
        if (isShooting) return;
        if (!isPressed) return;
        isPressed = false;
        isCollectBall = false;
        lineRenderer.SetPosition(0, Vector2.zero);
        lineRenderer.SetPosition(1, Vector2.zero);
        lineRenderer2.SetPosition(0, Vector2.zero);
        lineRenderer2.SetPosition(1, Vector2.zero);
        isUpPress = true;
        // Update's in-flight count display runs only while this flag is false.
        mGameData.hasDropPoint = true;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.isFirst = false;
            // Shows ballNum as it was before the refresh below.
            PanelManager.instance.uiBattle.ShowBallCount(Origin, ballNum, false);
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.isFirst = false;
            PanelManager.instance.uIH_Battle.ShowBallCount(Origin, ballNum, false);
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.isFirst = false;
            PanelManager.instance.uILoopBattle.ShowBallCount(Origin, ballNum, false);
        }
        // The counter starts the volley equal to the pool size.
        mGameData.BallNum = Balllist.Count;
        ballNum = mGameData.BallNum;
    }

    /// <summary>
    /// 小球数量显示
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="num"></param>
    void PatternShow(Vector2 pos, int num)
    {
        // Sends the count to the current mode's panel; any other mode shows nothing.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.ShowBallCount(pos, num, true);
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.ShowBallCount(pos, num, true);
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ShowBallCount(pos, num, true);
        }
    }


    /// <summary>
    /// 激光粒子重置
    /// </summary>
    public void ResetLineRender()
    {
        // Unlike the inline clears in Update, this also hides the hit marker at once.
        lineRenderer.SetPosition(0, Vector2.zero);
        lineRenderer.SetPosition(1, Vector2.zero);
        lineRenderer2.SetPosition(0, Vector2.zero);
        lineRenderer2.SetPosition(1, Vector2.zero);
        hitPoint.SetActive(false);
    }
}
