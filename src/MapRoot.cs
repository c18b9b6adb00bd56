/*
 * Runs the block field of one ball-shooting battle. Blocks are kept as BaseCollider entries in
 * _baseColliders: they are loaded from levelBuilder when a level starts, or generated one row at a
 * time in C_Battle mode. Move2NextRound closes each round: it steps blocks down one row, flags
 * danger, checks for a loss and for victory, and tints the blocks by score. Prop actions such as
 * earthquake, lightning, push-up, clearing a row and adding balls work on the same list. Objects
 * they spawn go into _tempPropBaseList, and DeleteTempPropObj destroys that list as a group.
 * Follow-up steps run later through GameController._instance.mLogicScheduler, and several of them
 * return early once mGameData.OnBattle is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class MapRoot : MonoBehaviour
{
    /// <summary>
    /// Set back to true at the start of Move2NextRound and of GameVictory, then cleared as soon as
    /// any chunk that is not destroyed and not of the fixation type remains.
    /// </summary>
    private bool isVictory = true;
    private Animator dangerousAnim;
    private Sprite diamondSprite;
    /// <summary>
    /// Source of the level's blocks: _LevelTran for initlevel, _tiles and TileLevelParent for loop
    /// mode, and layerParent for the composite-collider setup in OnBattle.
    /// </summary>
    public GracesGames._2DTileMapLevelEditor.Scripts.LevelBuilder.LevelBuilder levelBuilder;//关卡图块

    /// <summary>
    /// 砖块父标记
    /// </summary>
    [SerializeField]
    public Transform _tileLevelTran;

    /// <summary>
    /// Resolved in Awake from the child named "ShootGun". Round and recall code resets its timer
    /// and flags directly.
    /// </summary>
    [HideInInspector]
    public ShootGun shootGun;

    /// <summary>
    /// Filled in OnBattle, and only in the NewType collision mode.
    /// </summary>
    public CheckCompositeCollider _CheckCompositeCollider;
    /// <summary>
    /// Set by RecyclingBall to the drop point's x measured from this object's world x, with y
    /// forced to 0.
    /// </summary>
    public Vector2 tempDropPoint;
    private bool _InRound = false;
    private bool isDangerous = false;
    /// <summary>
    /// When true, the collider being handled in Move2NextRound is not stepped down. For colliders
    /// that are neither props nor chunks, the value left by the previous element applies.
    /// </summary>
    private bool isCanMove = false;
    /// <summary>
    /// When true, Move2NextRound skips the downward step and the y ≤ 1.1 death flag. It is
    /// recomputed only while isJudge is set, and Move2NextRound clears it after its checks.
    /// </summary>
    public bool DontMove = false;
    /// <summary>
    /// Makes the next Move2NextRound test whether any collider sits at Pos_y ≤ 1.1 and set DontMove
    /// from that. The flag is then cleared, so the test happens once per request.
    /// </summary>
    public bool isJudge;

    /// <summary>
    /// 清理地板
    /// </summary>
    private bool CanCleanAlayerOfChunk;

    /// <summary>
    /// Returns the same list object as _baseColliders, so a caller that changes it changes the live
    /// field.
    /// </summary>
    public System.Collections.Generic.List<BaseCollider> BaseColliders
    {
        get
        {
            return _baseColliders;
        }
    }

    /// <summary>
    /// Master list of every block and prop on the field. Cleared blocks are marked isDestory and
    /// hidden instead of being removed, so each loop over it has to check that flag. It is emptied
    /// only by initlevel and initLoopModel.
    /// </summary>
    public System.Collections.Generic.List<BaseCollider> _baseColliders;

    /// <summary>
    /// Created empty in Awake and passed to CheckCompositeCollider.CheckChunkLiftState in OnBattle.
    /// </summary>
    public System.Collections.Generic.List<ChunkCollider> _LiftChunk;

    /// <summary>
    /// Owns every temporary object spawned during a round. DeleteTempPropObj destroys them at the
    /// end of Move2NextRound, on reset and on returning home.
    /// </summary>
    private List<GameObject> _tempPropBaseList;

    /// <summary>
    /// Scaled-down copy of the level. ShowPreview builds it on the first call and then only toggles
    /// it, until DesPreview destroys it.
    /// </summary>
    public GameObject preview;
    private GameObject fixationObj;
    public GameObject flashEffect;

    /// <summary>
    /// Starts at 1. While it is above 0, a loss in level mode opens the revive panel instead of the
    /// fail panel.
    /// </summary>
    private int countReborn = 1;
    public int CountReborn
    {
        set
        {
            countReborn = value;
        }
        get
        {
            return countReborn;
        }
    }

    /// <summary>
    /// Chunks that stood at local y ≤ 2.1 when a round stepped. Update prunes those whose Score has
    /// reached 0, and the warning animation plays while the list is not empty.
    /// </summary>
    List<GameObject> dangerousSquare = new List<GameObject>();//危险方块

    public int diamondCount = 0;//钻石个数
    /// <summary>
    /// Target number of diamonds for ShowDiamond, capped to the number of eligible squares.
    /// </summary>
    private int diamond = 0;
    /// <summary>
    /// Sum of the loop durability weights. It is the exclusive upper bound of the durability roll
    /// in Show.
    /// </summary>
    private int maxNum;
    private float tmerrrr = 2f;
    private float offset = 0.009f;
    /// <summary>
    /// Chunks that are squares and not yet diamonds, counted fresh on each ShowDiamond call.
    /// </summary>
    private int diamondCandidates = 0;//能变成钻石的方块个数

    public bool _IsDie;
    public TextMesh levelText;

    /// <summary>
    /// Normal and AddBallNorMal chunks that are live and below row 13. It is rebuilt after every
    /// layout change and reordered in place by ChangeColor.
    /// </summary>
    private List<ChunkCollider> chunkList = new List<ChunkCollider>();
    /// <summary>
    /// Grid cells with no live collider, collected by Onlightning. OnRandomPropObj removes each
    /// cell as it uses it.
    /// </summary>
    private List<Vector2> v2Pos = new List<Vector2>();

    /// <summary>
    /// Layer parent used by the NewType collision mode. OnBattle gives it a kinematic, gravity-free
    /// Rigidbody2D plus a CompositeCollider2D the first time only.
    /// </summary>
    private GameObject _LayerParent;
    private Rigidbody2D layerParentRB2D;
    private CompositeCollider2D layerCC2D;

    public GameObject QueueObj;

    /// <summary>
    /// Its children are matched by name in Awake to fill WallTop, WallLeft, WallRight and
    /// WallButtom.
    /// </summary>
    public GameObject WallCollider;
    [HideInInspector]
    public Transform WallTop;
    [HideInInspector]
    public Transform WallLeft;
    [HideInInspector]
    public Transform WallRight;
    [HideInInspector]
    public Transform WallButtom;

    /// <summary>
    /// Its children named "Top", "Left" and "Right" are picked up in Awake.
    /// </summary>
    public GameObject InWall;
    [HideInInspector]
    public Transform InWallTop;
    [HideInInspector]
    public Transform InWallLeft;
    [HideInInspector]
    public Transform InWallRight;

    //修墙体的pos
    public void SetWallPos(Vector2 TopPos = default(Vector2), Vector2 LeftPos = default(Vector2), Vector2 RightPos = default(Vector2))
    {

        // Vector2.zero stands for "leave this wall where it is". A wall therefore cannot be moved
        // to exactly (0,0) through this method. In the zero branch only the local parameter
        // changes, not the wall.
        if (TopPos == Vector2.zero)
        {
            TopPos = WallTop.localPosition;
        }
        else
        {
            WallTop.localPosition = TopPos;
        }

        if (LeftPos == Vector2.zero)
        {
            LeftPos = WallLeft.localPosition;
        }
        else
        {
            WallLeft.localPosition = LeftPos;
        }
        if (RightPos == Vector2.zero)
        {
            RightPos = WallRight.localPosition;
        }
        else
        {
            WallRight.localPosition = RightPos;
        }
    }
    //修内黄墙体的pos
    public void SetInWallPos(Vector2 TopPos = default(Vector2), Vector2 LeftPos = default(Vector2), Vector2 RightPos = default(Vector2))
    {

        // Same zero-means-unchanged rule as SetWallPos, applied to the inner walls found under
        // InWall.
        if (TopPos == Vector2.zero)
        {
            TopPos = InWallTop.localPosition;
        }
        else
        {
            InWallTop.localPosition = TopPos;
        }

        if (LeftPos == Vector2.zero)
        {
            LeftPos = InWallLeft.localPosition;
        }
        else
        {
            InWallLeft.localPosition = LeftPos;
        }
        if (RightPos == Vector2.zero)
        {
            RightPos = InWallRight.localPosition;
        }
        else
        {
            InWallRight.localPosition = RightPos;
        }
    }

    /// <summary>
    /// Loaded once in Awake and cloned by the two fall-effect methods.
    /// </summary>
    private GameObject ballFallDownEffect;
    private GameObject GemFallDownEffect;

    /// <summary>
    /// Must run before Start and before any battle call, because it resolves shootGun,
    /// dangerousAnim and levelText by fixed child paths. If a path is missing, Find returns null
    /// and the GetComponent call on it fails.
    /// </summary>
    private void Awake()
    {

        ballFallDownEffect = Resources.Load<GameObject>("Prefab/AddBallFallEffect");
        GemFallDownEffect = Resources.Load<GameObject>("Prefab/GemFallEffect");
        _tempPropBaseList = new List<GameObject>();
        _baseColliders = new List<BaseCollider>();
        _LiftChunk = new List<ChunkCollider>();

        shootGun = this.transform.Find("ShootGun").GetComponent<ShootGun>();
        dangerousAnim = this.transform.Find("Dangerous").GetComponent<Animator>();
        levelText = this.transform.Find("Quad/Level").GetComponent<TextMesh>();

        // The same index i also walks InWall's children. InWall children at indices at or beyond
        // WallCollider's child count are therefore never examined.
        for (int i = 0; i < WallCollider.transform.childCount; i++)
        {
            switch (WallCollider.transform.GetChild(i).name)
            {

                case "WallTop":
                    WallTop = WallCollider.transform.GetChild(i);
                    break;
                case "WallLeft":
                    WallLeft = WallCollider.transform.GetChild(i);
                    break;
                case "WallRight":
                    WallRight = WallCollider.transform.GetChild(i);
                    break;
                case "WallButtom":
                    WallButtom = WallCollider.transform.GetChild(i);
                    break;
            }
            if (i < InWall.transform.childCount)
            {
                switch (InWall.transform.GetChild(i).name)
                {

                    case "Top":
                        InWallTop = InWall.transform.GetChild(i);
                        break;
                    case "Left":
                        InWallLeft = InWall.transform.GetChild(i);
                        break;
                    case "Right":
                        InWallRight = InWall.transform.GetChild(i);
                        break;
                }

            }
        }
    }

    /// <summary>
    /// The bomb effect prefab path depends on mGameData.CurrentBallPerfabs; a value of 2, for
    /// example, loads "prefab/Effect/boom_2". Pooled explosions are collected under a new root
    /// object named "BoomEffect".
    /// </summary>
    private void Start()
    {
        fixationObj = Resources.Load<GameObject>("Prefab/Square/FixationSquare");
        diamondSprite = Resources.Load<Sprite>("Prefab/Textures/DiamondSquare");
        boomEffectPrefab = Resources.Load<GameObject>("prefab/Effect/boom_" + mGameData.CurrentBallPerfabs);
        boomEffectParent = new GameObject("BoomEffect");
        dangerousAnim.enabled = false;

        // Loop mode uses _tiles as its prefab list and parent as the spawn parent. The parent is
        // placed at (0,0.9) with scale 0.5, so blocks attached with worldPositionStays false take
        // grid coordinates as local positions.
        _tiles = levelBuilder._tiles;
        parent = levelBuilder.TileLevelParent.transform;
        parent.transform.position = new Vector3(0, 0.9f, 0);
        parent.transform.localScale = Vector3.one * 0.5f;
    }

    private void Update()
    {
        // While isBack is true nothing runs, and the animation keeps its current state.
        if (dangerousSquare.Count > 0 && !PanelManager.instance.uiSettlement.isBack)
        {
            dangerousAnim.gameObject.SetActive(true);
            dangerousAnim.enabled = true;
            for (int i = 0; i < dangerousSquare.Count; i++)
            {
                ChunkCollider chunkcollider = dangerousSquare[i].GetComponent<ChunkCollider>();
                if (chunkcollider.Score <= 0)
                {
                    // Removing shifts later entries down one place, and the i-- keeps the element
                    // that moved into slot i from being skipped.
                    dangerousSquare.Remove(dangerousSquare[i]);
                    i--;
                }
                PanelManager.instance.uiSettlement.isBack = false;
            }
        }
        else if (dangerousSquare.Count <= 0 && dangerousAnim.enabled == true)
        {
            HideAnim();
        }
    }
    /// <summary>
    /// 隐藏危险警告动画
    /// </summary>
    public void HideAnim()
    {
        // Clearing dangerousSquare also re-arms the warning sound, because Move2NextRound plays it
        // only when the list is empty before a chunk is added.
        isDangerous = false;
        dangerousAnim.enabled = false;
        dangerousAnim.gameObject.SetActive(false);
        dangerousSquare.Clear();
       
    }

    /// <summary>
    /// 初始化关卡开始砖块数据，管理快速索引
    /// </summary>
    private void initlevel()
    {
        // Rebuilds all per-level indexes from levelBuilder._LevelTran. Grid coordinates are
        // truncated to int, and each block is registered in currentLevelSquare under the key
        // "x_y"; a block at (3,7), for example, is stored as "3_7".
        _baseColliders.Clear();
        chunkList.Clear();
        mGameData.currentLevelSquare.Clear();
        for (int i = 0; i < levelBuilder._LevelTran.Count; i++)
        {
            _baseColliders.Add(levelBuilder._LevelTran[i].GetComponent<BaseCollider>());
        }
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            _baseColliders[i].SetingLocalPosition((int)_baseColliders[i].transform.localPosition.x, (int)_baseColliders[i].transform.localPosition.y);
            mGameData.currentLevelSquare.Add(_baseColliders[i].Pos_x + "_" + _baseColliders[i].Pos_y, _baseColliders[i].transform);
            // Rows 0 to 12 are visible and rows 13 and up stay hidden until rounds step them down.
            // A block at y 12.0 is shown and one at 13.0 is hidden.
            if (_baseColliders[i].transform.localPosition.y < 13 && !_baseColliders[i].isDestory)
            {
                _baseColliders[i].ShowThisCollider();
                if (_baseColliders[i].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                    if (chunkCollider.SquareType == ColliderSquareType.Normal|| chunkCollider.SquareType == ColliderSquareType.AddBallNorMal)
                    {
                        chunkList.Add(chunkCollider);
                    }
                    // ishasFixation is only ever set to true here. OnBattle resets it before
                    // calling initlevel.
                    if (chunkCollider.SquareType == ColliderSquareType.fixation || chunkCollider.SquareType == ColliderSquareType.TextFixation || chunkCollider.SquareType == ColliderSquareType.switchFixation)
                    {
                        ishasFixation = true;
                    }
                }
            }
            else
            {
                _baseColliders[i].HideThisCollider();
            }
        }

        // Runs only after chunkList has been refilled above, because ChangeColor reads that list.
        ChangeColor();

    }
    /// <summary>
    /// 随机产生2～3个钻石
    /// </summary>
    public void ShowDiamond()
    {       
        // Random.Range with int arguments excludes the upper bound, so this picks 2 or 3.
        diamond = UnityEngine.Random.Range(2, 4);
        diamondCandidates = 0;
        for (int i = 0; i < _baseColliders.Count; i++)
        {            
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkBase = (_baseColliders[i] as ChunkCollider);                
                if (chunkBase.isSquare && !chunkBase.isDiamond)
                {
                    diamondCandidates++;                    
                }
            }
        }
        
        // With a single eligible square, for example, diamond drops from 2 or 3 to 1. When there
        // are none, nothing is converted.
        if (diamondCandidates != 0 && diamondCandidates < diamond)
        {           
            diamond = diamondCandidates;           
        }
        if (diamondCandidates != 0)
        {
            // Draws random indices until enough squares are converted. Entries that are not
            // chunks, already diamonds or not squares are simply redrawn. A converted square
            // becomes isDiamond, so it is never picked twice.
            for (int i = 0; i < diamond;)
            {
                int index = UnityEngine.Random.Range(0, _baseColliders.Count);
                if (_baseColliders[index].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunkBase = (_baseColliders[index] as ChunkCollider);
                    if (chunkBase.isSquare && !chunkBase.isDiamond)
                    {
                        _baseColliders[index].mSprite.sprite = diamondSprite;

                        _baseColliders[index].mSprite.color = Color.white;
                        chunkBase.isDiamond = true;//判断当前是不是钻石
                        i++;
                    }                    
                }
                else
                {
                    index = UnityEngine.Random.Range(0, _baseColliders.Count);
                }
            }
        }
    }

    /// <summary>
    /// 弹出预览，附带一个callback
    /// </summary>
    /// <param name="callback"></param>
    public void ShowPreview(CommonWorkFlow.Callback callback, Vector2 point)
    {
        // On later calls the existing preview is only re-enabled. The layout below runs only when
        // it is first built.
        if (preview != null)//可以看到预览
        {
            preview.SetActive(true);            
        }
        else//不能看到预览
        {            
            // Moves the source tile root to (0,0.9) before cloning it. The copy is then attached
            // under point111 at a quarter of its scale.
            _tileLevelTran = levelBuilder.oooo.transform;
            _tileLevelTran.transform.position = new Vector3(0, 0.9f, 0);
            preview = Instantiate(_tileLevelTran.gameObject, new Vector3(0.8f, 0.5f, 0), Quaternion.identity);
            
            preview.transform.localScale = Vector3.one * 0.25f;
            preview.transform.parent = point111.transform;
            preview.transform.localPosition = Vector2.zero;
            SpriteRenderer[] spriteRenderer = preview.GetComponentsInChildren<SpriteRenderer>();
            BaseCollider[] baseCollider = preview.GetComponentsInChildren<BaseCollider>();
            
            // Shifts every copied block so that the first collider lands at local y 29. The
            // remaining offsets are kept.
            Length = baseCollider[0].transform.localPosition.y - 29;
            
            for (int i = 0; i < spriteRenderer.Length; i++)
            {
                spriteRenderer[i].sortingOrder = 20;
                spriteRenderer[i].gameObject.transform.localScale = Vector3.one * 1.1f;
            }
            for (int i = 0; i < baseCollider.Length; i++)
            {
                // Hides the "Sprite/lSprite" child of switch squares in the copy only.
                if (baseCollider[i].name.Equals("SwitchSquare (1)")||baseCollider[i].name.Equals("SwitchSquare"))
                {
                    baseCollider[i].transform.Find("Sprite/lSprite").gameObject.SetActive(false);
                }
                baseCollider[i].transform.localPosition = new Vector2(baseCollider[i].transform.localPosition.x, baseCollider[i].transform.localPosition.y - Length);
                baseCollider[i].ShowThisCollider();
            }
            // Number of rows spanned from the first collider to the last. The second shift then
            // centres that span on y 17. For example, with the first block at 29 and the last at
            // 20, maxHangshu is 10 and Length is 29 - (17 + 4.5) = 7.5, which moves the rows to
            // 21.5 and 12.5.
            maxHangshu = baseCollider[0].transform.localPosition.y - baseCollider[baseCollider.Length - 1].transform.localPosition.y + 1;
            Length = 29 - (17 + (maxHangshu - 1) / 2);
            for (int i = 0; i < baseCollider.Length; i++)
            {
                baseCollider[i].transform.localPosition = new Vector2(baseCollider[i].transform.localPosition.x, baseCollider[i].transform.localPosition.y - Length);
            }
            // The panel height grows by 50 per row. The 10-row example gives ChangeUI(24, 944).
            PanelManager.instance.uiBattle.ChangePreview(24, maxHangshu * 50 + 444);
        }

        if (callback != null)
        {
            // The callback fires 0.5 s later, whether the preview was just built or only re-shown.
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                callback();
            }, 0.5f);
        }
    }

    /// <summary>
    /// 隐藏预览
    /// </summary>
    public void HidePreview()
    {
        if (preview != null)
        {
            preview.SetActive(false);
        }
    }

    /// <summary>
    /// Nulls the field so the next ShowPreview builds a fresh copy.
    /// </summary>
    public void DesPreview()
    {
        if (preview != null)
        {         
            Destroy(preview);
            preview = null;
        }
    }

    /// <summary>
    /// Appends without clearing first. Calling it while the list is already filled duplicates
    /// entries, and a child without a BaseCollider adds null.
    /// </summary>
    public void ResetSquare()
    {
        for (int i = 0; i < levelBuilder.TileLevelParent.transform.childCount; i++)
        {
            _baseColliders.Add(levelBuilder.TileLevelParent.transform.GetChild(i).GetComponent<BaseCollider>());
        }
    }

    /// <summary>
    /// Entry point for a level battle: clears ishasFixation, rebuilds the indexes through
    /// initlevel, and in the NewType collision mode prepares the layer parent's physics.
    /// </summary>
    public void OnBattle()
    {
        GameController._instance.mapRoot.ishasFixation = false;
        initlevel();       
        if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
        {
            _LayerParent = GameController._instance.mapRoot.levelBuilder.layerParent;
            // The rigidbody check makes the Rigidbody2D and CompositeCollider2D setup a one-time
            // step. The CheckCompositeCollider below is added on each call.
            if (_LayerParent.GetComponent<Rigidbody2D>() == null)
            {
                layerParentRB2D = _LayerParent.AddComponent<Rigidbody2D>();
                layerParentRB2D.bodyType = RigidbodyType2D.Kinematic;
                layerParentRB2D.mass = 1;
                layerParentRB2D.angularDrag = 0;
                layerParentRB2D.gravityScale = 0;
                layerCC2D = _LayerParent.AddComponent<CompositeCollider2D>();
            }
            GameController._instance.mapRoot._CheckCompositeCollider = _LayerParent.AddComponent<CheckCompositeCollider>();
            GameController._instance.mapRoot._CheckCompositeCollider.CheckChunkLiftState(GameController._instance.mapRoot._LiftChunk);
        }
    }

    private Transform newObject;
    private List<Transform> _tiles;

    private void TimedAcceleration()
    {
    }

    /// <summary>
    /// 注移到下一轮之前播放表演动作
    /// </summary>
    public bool isFinish = true;


    /// <summary>
    /// Ends a round. It resets the gun and round state, moves blocks down one row with a 0.25 s
    /// tween, and records danger and victory. Three scheduled follow-ups come after: the fixation
    /// index rebuild at 0.5 s, the loss check at 0.7 s, and the visibility and colour refresh at
    /// 0.3 s. isFinish stays false until that refresh completes.
    /// </summary>
    public void Move2NextRound()
    {
        isFinish = false;
        Time.timeScale = 1;
        shootGun.times = 2;
        shootGun.canPlusSpeed = false;
        shootGun.timer = 8;
        shootGun.isShooting = false;
        shootGun.isCollectBall = false;
        chunkList.Clear();
        isVictory = true;
        mGameData.gainScore = 0;
        // Scans in list order and stops at the first collider at Pos_y ≤ 1.1. For rows 5, 3, 1,
        // the third entry sets DontMove to true.
        if (isJudge)
        {
            for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].Pos_y > 1.1f)
            {
                DontMove = false;
            }
            else
            {
                DontMove = true;
                break;
            }
        }
            isJudge = false;
        }

        
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Prop)
            {
                PropBaseCollider propBaseCollider = _baseColliders[i] as PropBaseCollider;
                // A prop that has been used and is on its last round, LiveRound of 1, is hidden
                // before the step.
                if (propBaseCollider.LiveRound - 1 == 0 && propBaseCollider.HasUsed)
                {
                    propBaseCollider.HideThisCollider();
                }
                isCanMove = propBaseCollider.Judge();


            }
            else if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                if (!chunkCollider.isDestory)
                {
                    // Switch chunks are put back into their closed state at every round change.
                    if (chunkCollider.SquareType == ColliderSquareType.AddBallNorMal)
                    {
                        SwitchChunkCollider switchChunkCollider = chunkCollider as SwitchChunkCollider;

                        switchChunkCollider.SetClose();
                        switchChunkCollider.CloseAction();

                    }

                }
                if (!chunkCollider.isDestory)
                {
                    if (chunkCollider.SquareType == ColliderSquareType.switchFixation)
                    {
 FixationSwitchCollider switchChunkCollider = chunkCollider as FixationSwitchCollider;
                        switchChunkCollider.SetClose();
                        switchChunkCollider.CloseAction();
                    }
                }

                // With fixation blocks present, each ordinary chunk's Judge decides whether it
                // moves, and fixation types never move. Without them every chunk moves.
                if (ishasFixation)
                {

                    if (chunkCollider.SquareType != ColliderSquareType.fixation && chunkCollider.SquareType != ColliderSquareType.TextFixation && chunkCollider.SquareType != ColliderSquareType.switchFixation)
                    {
                        isCanMove = chunkCollider.Judge();
                    }
                    else
                    {
                        isCanMove = true;
                    }
                }
                else
                {
                    isCanMove = false;
                }



                // Reads the position from before this round's step, because the tween starts
                // further down. The warning sound plays only for the first chunk added to an empty
                // list.
                if (chunkCollider.transform.localPosition.y <= 2.1 && !chunkCollider.isDestory)//表示危险
                {
                    if (dangerousSquare.Count <= 0)
                    {
                        SoundManager.Instance.PlayWarningAudio();
                    }
                    dangerousSquare.Add(chunkCollider.gameObject);
                    isDangerous = true;
                }
                else
                {
                    isDangerous = false;
                }

                // TextFixation and switchFixation chunks still count as remaining, so only live
                // plain fixation chunks are ignored for victory.
                if (!chunkCollider.isDestory && chunkCollider.SquareType != ColliderSquareType.fixation)
                {
                    isVictory = false;
                }

                if (chunkCollider.transform.localPosition.y <= 1.1 && chunkCollider.isActiveAndEnabled && !chunkCollider.isDestory && !DontMove)
                {
                    _IsDie = true;
                }


            }
            // Pos_y changes at once, while the transform reaches its new row only after the 0.25 s
            // bounce tween.
            if (!DontMove && !isCanMove)
            {
                _baseColliders[i].Pos_y--;
                _baseColliders[i].transform.DOLocalMove(new Vector3(_baseColliders[i].transform.localPosition.x, _baseColliders[i].transform.localPosition.y - 1, 0), 0.25f).SetEase(Ease.OutBounce);
            }
        }
        // Waits 0.5 s, which is past the 0.25 s tween, then re-registers live blocks under their
        // new "x_y" keys in level mode.
        if (ishasFixation)
        {
            mGameData.currentLevelSquare.Clear();
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                for (int p = 0; p < _baseColliders.Count; p++)
                {
                    if (mGameData.mGameModel == GameModel.LevelBattle)
                    {
                        if (!_baseColliders[p].isDestory)
                        {
                            mGameData.currentLevelSquare.Add(_baseColliders[p].Pos_x + "_" + _baseColliders[p].Pos_y, _baseColliders[p].transform);
                        }
                    }
                }
            }, 0.5f);
        }
        // After 0.7 s, the first live, active chunk found at local y ≤ 0.1 ends the battle. In
        // level mode the revive panel opens while CountReborn is above 0, otherwise the fail
        // panel; in C_Battle mode the loop-result revive panel opens. The break keeps the panels
        // from opening more than once.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                if (_baseColliders[i].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                    if (chunkCollider.transform.localPosition.y <= 0.1 && chunkCollider.isActiveAndEnabled && !chunkCollider.isDestory && !DontMove)
                    {
                        mGameData.OnBattle = false;
                        if (mGameData.mGameModel == GameModel.LevelBattle)
                        {
                            GameController._instance.OpenUISettlement();
                            //判断能不能复活;
                            if (CountReborn > 0)
                            {
                                PanelManager.instance.uiSettlement.ShowRebornPanel();
                            }
                            else
                            {
                                PanelManager.instance.uiSettlement.isReborn = false;
                                PanelManager.instance.uiSettlement.ShowFailPlane();
                            }
                        }
                        else if (mGameData.mGameModel == GameModel.C_Battle)
                        {
                            GameController._instance.OpenUILoopResult();
                            PanelManager.instance.uILoopResult.ShowRebornPanel();
                        }
                        break;
                    }
                }
            }
        }, 0.7f);
        DontMove = false;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.ShowBottmBar(1);
            // Victory is taken from this round's pass, so the success panel opens right away when
            // no qualifying chunk was left.
            if (isVictory)
            {
                Debug.LogError("游戏胜利");
                mGameData.OnBattle = false;
                dangerousAnim.gameObject.SetActive(false);
                GameController._instance.OpenUISettlement();
                PanelManager.instance.uiSettlement.ShowSuccessPlane();
            }
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ShowBottmBar(1);
            // In loop mode each round adds a freshly generated row at y 12.
            CreateLoopPatternBlock();
        }
        // Runs after the 0.25 s tween. Pos_y ≤ 12 decides visibility, chunkList is refilled and
        // recoloured, and isFinish is set. If the battle has already ended, it returns early and
        // isFinish stays false.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (!mGameData.OnBattle)
            {
                return;
            }
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                if (_baseColliders[i].Pos_y <= 12 && !_baseColliders[i].isDestory)
                {
                    _baseColliders[i].ShowThisCollider();
                }
                else
                {
                    _baseColliders[i].HideThisCollider();
                }
                if (_baseColliders[i].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                    if (chunkCollider.SquareType == ColliderSquareType.Normal|| chunkCollider.SquareType == ColliderSquareType.AddBallNorMal)
                    {
                        if (!chunkCollider.isDestory)
                        {
                            if (chunkCollider.Pos_y < 13)
                            {
                                chunkList.Add(chunkCollider);
                            }
                        }
                    }
                }
            }
            ChangeColor();
            isFinish = true;
        }, 0.3f);

        DeleteTempPropObj();
    }

    /// <summary>
    /// Orders chunkList by Score, lowest first. The top-score chunk and any chunks tied with it
    /// form max, and all others form other. Each chunk in other gets floor(Score/20)*5; a score of
    /// 47, for example, gives (47-7)/20*5 = 10. Chunks in max get their own value only when every
    /// chunk is tied; otherwise they get 80 minus twice the highest value in other, clamped to
    /// 0..79.
    /// </summary>
    private void ChangeColor()
    {
        ChunkCollider tempChunk;
        System.Collections.Generic.List<ChunkCollider> max = new System.Collections.Generic.List<ChunkCollider>();
        System.Collections.Generic.List<ChunkCollider> other = new System.Collections.Generic.List<ChunkCollider>();
        for (int i = 0; i < chunkList.Count; i++)
        {
            for (int j = i + 1; j < chunkList.Count; j++)
            {
                if (chunkList[j].Score <= chunkList[i].Score)
                {
                    tempChunk = chunkList[i];
                    chunkList[i] = chunkList[j];
                    chunkList[j] = tempChunk;
                }
            }
        }
        if (chunkList.Count > 0)
        {
            max.Add(chunkList[chunkList.Count - 1]);
            for (int i = 0; i < chunkList.Count - 1; i++)
            {
                if (chunkList[chunkList.Count - 1].Score == chunkList[i].Score)
                {
                    max.Add(chunkList[i]);
                }
                else
                {
                    other.Add(chunkList[i]);
                }
            }
        }

        float getScoreTotal = 20;
        float getHPerRange = 0;
        for (int i = 0; i < other.Count; i++)
        {
            getHPerRange = (other[i].Score - other[i].Score % getScoreTotal) / getScoreTotal * 5;
           
            other[i].Color(getHPerRange);
        }
        if (other.Count <= 0)
        {
            for (int i = 0; i < max.Count; i++)
            {
                getHPerRange = (max[i].Score - max[i].Score % getScoreTotal) / getScoreTotal * 5;
                max[i].Color(getHPerRange);
            }
        }
        else
        {
            for (int i = 0; i < max.Count; i++)
            {
                // getHPerRange still holds the value of the last entry in other, which has the
                // highest score below the maximum. If that value is 10, the max chunks get 60. If
                // it is 50 (a score of 200), 80-100 is clamped to 0.
                max[i].Color(Mathf.Clamp(80 - getHPerRange * 2, 0, 79));
            }
        }
    }

    /// <summary>
    /// Recomputes victory from scratch. It returns while any live non-fixation chunk remains. A
    /// cleared field with CurrentScore ≤ 0 is turned into a failure that opens the fail panel.
    /// </summary>
    public void GameVictory()
    {
        isVictory = true;

        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                if (!chunkCollider.isDestory && chunkCollider.SquareType != ColliderSquareType.fixation)
                {
                    isVictory = false;
                }
            }
        }

        if (!isVictory)
        {
            return;
        }
        if (mGameData.CurrentScore <= 0)
        {            
            isVictory = false;           
            mGameData.OnBattle = false;            
            GameController._instance.mapRoot.HideAnim();
            GameController._instance.OpenUISettlement();
            PanelManager.instance.uiSettlement.ShowFailPlane();
            return;
        }

    }
    /// <summary>
    /// 双击退，清理场景数据
    /// </summary>
    public void ResetMapObj()
    {

        // Restores the field for a retry. Balls are recalled, and every collider is shown again
        // and reset. Props are set back to 1 through InitProp and chunks go through ResetChunk, so
        // isDestory entries come back. The ball list is rebuilt to initballNum.
        RecyclingBall();
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            _baseColliders[i].ShowThisCollider();
            if (_baseColliders[i].colliderType == ColliderType.Prop)
            {
                PropBaseCollider propBase = (_baseColliders[i] as PropBaseCollider);                
                propBase.InitProp(1);

            }
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkBase = (_baseColliders[i] as ChunkCollider);                
                chunkBase.ResetChunk();
            }
        }        
        shootGun.InitBallList(mGameData.initballNum);

        DeleteTempPropObj();
    }

    /// <summary>
    /// Destroys the block GameObjects, but _baseColliders keeps the destroyed references until the
    /// next initlevel or initLoopModel clears it. It then refreshes and saves the level-select data
    /// and switches the mode to UILevel.
    /// </summary>
    public void GoLevelHome()
    {
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            GameObject.Destroy(_baseColliders[i].gameObject);
        }
        shootGun.InitBallList(mGameData.initballNum);
        PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.LoadUserData();
        DataManager.LoadLevelStarInfo();
        PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.UpdateLevelItem(PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value._CurrentRow);
        
        HideAnim();
        DeleteTempPropObj();
        PanelManager.instance.uiMain.UpdateTotalStar();
        PanelManager.instance.uiMain.ShowSignPanel();
        DataManager.SavePlayerDataNormal();
        mGameData.mGameModel = GameModel.UILevel;
    }

    /// <summary>
    ///回收小球
    /// </summary>
    public void RecyclingBall()
    {
        // isCollectBall makes repeated calls do nothing until Move2NextRound clears it again.
        if (shootGun.isCollectBall == true)
        {
            return;
        }
        shootGun.isCollectBall = true;
        isFinish = false;
        shootGun.canPlusSpeed = false;
        tempDropPoint = new Vector2(mGameData.dropPoint.x - GameController._instance.mapRoot.transform.position.x, 0);
        for (int i = 0; i < shootGun.Balllist.Count; i++)
        {
            RigdiBall rgd = shootGun.Balllist[i];
            rgd.StopMoving();
            
            rgd.SetMove2placement(true);//回收小球更改状态  
            // The first two Collider2D components of each ball are turned off so returning balls
            // no longer collide.
            rgd.GetComponents<Collider2D>()[0].enabled=false;
            rgd.GetComponents<Collider2D>()[1].enabled = false;
                                        
                // Flight time grows with distance, for example 5.0 → 0.5 s, 4.0 → 0.4 s, 3.0 → 0.3
                // s and 2.0 → 0.2 s.
                float length = Vector2.Distance(tempDropPoint, rgd.transform.position);
                float time = 0;//时间不能大于当前回到落点的时间，否则转不回来
                if (length > 4.5f)
                {
                    time = 0.5f;
                }
                else if (length > 3.5f)
                {
                    time = 0.4f;
                }
                else if (length > 2.8f)
                {
                    time = 0.3f;
                }
                else
                {
                    time = 0.2f;
                }
                // Before the first landing (dropPoint equals Origin), the target uses dropPoint's
                // raw x rather than the offset tempDropPoint.
                if (mGameData.dropPoint != mGameData.Origin)
                {
                    rgd.Bezier.InitEmit(rgd.transform.position, tempDropPoint, null, time);
                }
                else
                {
                    rgd.Bezier.InitEmit(rgd.transform.position, new Vector2(mGameData.dropPoint.x, 0), null, time);
                }
        }

        // 0.6 s is longer than the longest 0.5 s flight, so the count display updates after every
        // ball has arrived. On a first landing the display is anchored at the first ball, which
        // requires Balllist to be non-empty.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (!mGameData.OnBattle)
            {
                return;
            }
            if (mGameData.dropPoint != mGameData.Origin)//上次的位置点不是原点
            {
                if (mGameData.mGameModel == GameModel.LevelBattle)
                {
                    PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, shootGun.Balllist.Count, true);
                }
                else if (mGameData.mGameModel == GameModel.H_Battle)
                {
                    PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, shootGun.Balllist.Count, true);
                }
                else if (mGameData.mGameModel == GameModel.C_Battle)
                {
                    PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, shootGun.Balllist.Count,true);
                }
            }
            else
            {
                if (mGameData.mGameModel == GameModel.LevelBattle)
                {
                    PanelManager.instance.uiBattle.isFirst = true;
                    PanelManager.instance.uiBattle.ShowBallCount(shootGun.Balllist[0].transform.position, shootGun.ballNum, true);
                }
                else if (mGameData.mGameModel == GameModel.H_Battle)
                {
                    PanelManager.instance.uIH_Battle.isFirst = true;
                    PanelManager.instance.uIH_Battle.ShowBallCount(shootGun.Balllist[0].transform.position, shootGun.ballNum, true);
                }
                else if (mGameData.mGameModel == GameModel.C_Battle)
                {
                    PanelManager.instance.uILoopBattle.isFirst = true;
                    PanelManager.instance.uILoopBattle.ShowBallCount(shootGun.Balllist[0].transform.position, shootGun.ballNum, true);
                }
            }
            mGameData.BallNum = 0;
            mGameData.hasDropPoint = true;
        }, 0.6f);
    }

    /// <summary>
    /// Finds live chunks around boomPos by exact float comparison of local positions, so it matches
    /// only when positions sit on whole grid values. Up to 12 cells are hit: indices 0-3 are the
    /// orthogonal neighbours, 4-7 the diagonals and 8-11 the cells two steps away in a straight
    /// line.
    /// </summary>
    public void CaculateBoom(Vector2 boomPos)
    {
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk && !_baseColliders[i].isDestory)
            {
                if (_baseColliders[i].transform.localPosition.x == boomPos.x)
                {
                    if (_baseColliders[i].transform.localPosition.y == boomPos.y + 1)
                    {
                        BoomAction(0, _baseColliders[i]);
                    }
                    else if (_baseColliders[i].transform.localPosition.y == boomPos.y - 1)
                    {
                        BoomAction(1, _baseColliders[i]);
                    }
                    else if(_baseColliders[i].transform.localPosition.y == boomPos.y + 2)
                    {
                        BoomAction(8, _baseColliders[i]);
                    }
                    else if (_baseColliders[i].transform.localPosition.y == boomPos.y - 2)
                    {
                        BoomAction(9, _baseColliders[i]);
                    }
                }
                if (_baseColliders[i].transform.localPosition.y == boomPos.y)
                {
                    if (_baseColliders[i].transform.localPosition.x == boomPos.x - 1)
                    {
                        BoomAction(2, _baseColliders[i]);
                    }
                    else if (_baseColliders[i].transform.localPosition.x == boomPos.x + 1)
                    {
                        BoomAction(3, _baseColliders[i]);
                    }
                    else if (_baseColliders[i].transform.localPosition.x == boomPos.x - 2)
                    {
                        BoomAction(10, _baseColliders[i]);
                    }
                    else if (_baseColliders[i].transform.localPosition.x == boomPos.x + 2)
                    {
                        BoomAction(11, _baseColliders[i]);
                    }
                }
                if (_baseColliders[i].transform.localPosition.y == boomPos.y + 1)
                {
                    if (_baseColliders[i].transform.localPosition.x == boomPos.x + 1)
                    {
                        BoomAction(4, _baseColliders[i]);
                    }
                }
                if (_baseColliders[i].transform.localPosition.y == boomPos.y - 1)
                {
                    if (_baseColliders[i].transform.localPosition.x == boomPos.x + 1)
                    {
                        BoomAction(5, _baseColliders[i]);
                    }
                }
                if (_baseColliders[i].transform.localPosition.y == boomPos.y + 1)
                {
                    if (_baseColliders[i].transform.localPosition.x == boomPos.x - 1)
                    {
                        BoomAction(6, _baseColliders[i]);
                    }
                }
                if (_baseColliders[i].transform.localPosition.y == boomPos.y - 1)
                {
                    if (_baseColliders[i].transform.localPosition.x == boomPos.x - 1)
                    {
                        BoomAction(7, _baseColliders[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The index staggers the hits by 0.04 s each, so index 11 lands 0.44 s later. OnRaycast(9999)
    /// is applied only while the battle is still running.
    /// </summary>
    private void BoomAction(int index, BaseCollider collider)
    {
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (mGameData.OnBattle)
            {
                collider.OnRaycast(9999);
            }
        }, 0.04f * index);
    }

    /// <summary>
    /// Clears the target row of live chunks, places a flash over it, and then lets GameResult check
    /// for victory.
    /// </summary>
    public void CleanAlayerOfChunk()
    {
        if (!mGameData.OnBattle)
        {
            return;
        }

        int minPos = 0;//当前列中最低的砖块y值
        HideAnim();
        if (mGameData.mGameModel == GameModel.C_Battle)
        {
            // Compares neighbouring list entries while walking backwards. minPos ends as the Pos_y
            // from the lowest index i whose chunk is not above chunk i-1, and it stays 0 if no
            // such pair exists.
            for (int i = _baseColliders.Count - 1; i >= 1; i--)
            {
                if (_baseColliders[i].colliderType == ColliderType.Chunk && !_baseColliders[i].isDestory && _baseColliders[i - 1].colliderType == ColliderType.Chunk && !_baseColliders[i - 1].isDestory)
                {
                    if (_baseColliders[i].Pos_y <= _baseColliders[i - 1].Pos_y)
                    {
                        minPos = _baseColliders[i].Pos_y;
                    }
                }
            }
        }
        else
        {
            // Starts at 13 and keeps the smallest Pos_y among live chunks. For live rows 5, 3 and
            // 8 the result is 3, and it stays 13 when none are live.
            minPos = 13;
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                if (_baseColliders[i].colliderType == ColliderType.Chunk && !_baseColliders[i].isDestory)
                {
                    if (minPos >= _baseColliders[i].Pos_y)
                    {
                        minPos = _baseColliders[i].Pos_y;
                    }
                    if (i + 1 < _baseColliders.Count && _baseColliders[i + 1].colliderType == ColliderType.Chunk && !_baseColliders[i + 1].isDestory)
                    {
                        if (minPos >= _baseColliders[i + 1].Pos_y)
                        {
                            minPos = _baseColliders[i + 1].Pos_y;
                        }
                    }
                }
            }
        }

        // A row of 12 or higher, including the 13 left when there are no live chunks, ends the
        // action without clearing anything.
        if (minPos > 11)
        {
            return;
        }
        //销毁一行
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk && _baseColliders[i].Pos_y == minPos && !_baseColliders[i].isDestory)
            {
                _baseColliders[i].isDestory = true;
                _baseColliders[i].HideThisCollider();
            }
        }
        GameObject flash = Instantiate(flashEffect, new Vector2(0, minPos), Quaternion.identity);
        flash.transform.parent = _tileLevelTran;
        flash.transform.localScale = new Vector2(6f, 3f);
        flash.transform.localPosition = new Vector2(0, minPos);
        _tempPropBaseList.Add(flash);
        GameResult();
    }

    /// <summary>
    /// 增加一个回合小球
    /// </summary>
    public void AddSmallBallInRound(int count = 10)
    {
        // count defaults to 10, but a pending currentPlusCount overrides it. The pending count is
        // cancelled, and the video buttons enabled again, once the award level has a non-zero
        // ScoreStar or after awardBallCount has reached 4. The call that cancels it still adds its
        // balls.
        if (!mGameData.OnBattle)
        {
            return;
        }
        if (mGameData.currentPlusCount > 0)
        {
            count = mGameData.currentPlusCount;
            // awardBallLevel is 1-based, hence the -1 when it indexes _levelItems.
            if (mGameData.DBJdata.GetJsonObject(DataManager._levelItems[mGameData.awardBallLevel - 1]._LevelID.ToString()).GetInt("ScoreStar") != 0)//已经三星通关
            {
                mGameData.currentPlusCount = 0;
                PanelManager.instance._UISetting.vedioButton.interactable = true;
                PanelManager.instance._UISetting.vedioImage.color = Color.white;
                PanelManager.instance.uiSettlement._successVedioButton.interactable = true;
                PanelManager.instance.uiSettlement._failVedioButton.interactable = true;
            }
            else
            {
                if (mGameData.awardBallCount < 4)
                {
                    mGameData.awardBallCount++;
                }
                else
                {
                    mGameData.currentPlusCount = 0;
                    PanelManager.instance._UISetting.vedioButton.interactable = true;
                    PanelManager.instance._UISetting.vedioImage.color = Color.white;
                    PanelManager.instance.uiSettlement._successVedioButton.interactable = true;
                    PanelManager.instance.uiSettlement._failVedioButton.interactable = true;
                }
            }
        }

        // Balls are added one at a time, and the mode's ball-count display is refreshed after each
        // addition.
        for (int i = 0; i < count; i++)
        {
            shootGun.AddBall();
            shootGun.ballNum = shootGun.Balllist.Count;
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true);
            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true);
            }
            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true);
            }
        }
    }

    /// <summary>
    /// Every live chunk below row 13 takes 30 damage through OnRaycast and gets a pooled explosion
    /// at its world position. GameResult then runs before the camera shakes.
    /// </summary>
    public void OnEarthquake()
    {
        if (!mGameData.OnBattle)
        {
            return;
        }
        HideAnim();
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkBase = (_baseColliders[i] as ChunkCollider);
                if (chunkBase.transform.localPosition.y < 13 && !chunkBase.isDestory)
                {
                    chunkBase.OnRaycast(30);
                    CreateBoom(chunkBase.transform.position);
                }
            }
        }

        GameResult();

        Camera.main.GetComponent<ShakeCamera>().shake(1);
    }

    /// <summary>
    /// Collects the empty cells of columns 0-10 and rows 1-11, 121 cells in all, where no live
    /// collider sits. It then places up to three lightning props, and does nothing when the grid is
    /// full.
    /// </summary>
    public void Onlightning()
    {
        if (!mGameData.OnBattle)
        {
            return;
        }
        v2Pos.Clear();

        for (int i = 0; i < 11; i++)//x
        {
            for (int j = 1; j < 12; j++)//y
            {
                //检测是否在BaseColliders
                bool IsInUsing = false;
                for (int k = 0; k < _baseColliders.Count; k++)
                {
                    if (_baseColliders[k].Pos_x == i && _baseColliders[k].Pos_y == j&& !_baseColliders[k].isDestory)
                    {
                        IsInUsing = true;
                    }
                }
                if (!IsInUsing)
                {
                    v2Pos.Add(new Vector2(i, j));
                }

            }
        }
        if (v2Pos.Count <= 0)
        {
            return;
        }

        OnRandomPropObj();
        OnRandomPropObj();
        OnRandomPropObj();
    }

    /// <summary>
    /// 创建一个横向或者纵向闪电道具
    /// </summary>
    private void OnRandomPropObj()
    {
        if (v2Pos.Count <= 0)
        {
            return;
        }
        // p is 0 or 1 and picks barColliders[p], so the array needs at least two prefabs. Removing
        // the used cell keeps two props from sharing a cell.
        int n = UnityEngine.Random.Range(0, v2Pos.Count);
        int p = UnityEngine.Random.Range(0, 2);
        GameObject go = Instantiate(barColliders[p], Vector2.zero, Quaternion.identity);
        go.transform.SetParent(_tileLevelTran,true);
        go.transform.localPosition = v2Pos[n];
        go.transform.localScale = Vector3.one*0.5f;
        v2Pos.RemoveAt(n);
        _tempPropBaseList.Add(go);
    }

    //闪电道具
    public GameObject[] barColliders;

    /// <summary>
    /// 删除临时生成的道具对象
    /// </summary>
    public void DeleteTempPropObj()
    {
        // Destroys every tracked temporary object and then empties the list, so each object is
        // destroyed only once through this method.
        for (int i = 0; i < _tempPropBaseList.Count; i++)
        {
            GameObject.Destroy(_tempPropBaseList[i].gameObject);
        }
        _tempPropBaseList.Clear();
    }

    /// <summary>
    /// Cleared when a push-up starts and set back to true only by that push-up's scheduled refresh.
    /// </summary>
    public bool pushOk = true;
    public void OnPushingUp(CommonWorkFlow.Callback callback = null)
    {
        if (!mGameData.OnBattle)
        {
            return;
        }
        pushOk = false;
        chunkList.Clear();
        HideAnim();
        // The push is skipped when the last list entry already sits at local y 12. Otherwise every
        // collider, live or not, moves up one row.
        if (_baseColliders[_baseColliders.Count - 1].transform.localPosition.y != 12)
        {
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                _baseColliders[i].Pos_y += 1;
                _baseColliders[i].transform.DOLocalMove(new Vector3(_baseColliders[i].transform.localPosition.x, _baseColliders[i].transform.localPosition.y + 1, 0), 0.25f).SetEase(Ease.OutBounce);
            }
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                if (!mGameData.OnBattle)
                {
                    return;
                }

                // Runs 0.3 s later, after the tween. Rows below 13 are shown again, chunkList is
                // rebuilt and the blocks are recoloured.
                for (int i = 0; i < _baseColliders.Count; i++)
                {
                    if (_baseColliders[i].transform.localPosition.y < 13 && !_baseColliders[i].isDestory)
                    {
                        _baseColliders[i].ShowThisCollider();
                    }
                    else
                    {
                        _baseColliders[i].HideThisCollider();
                    }
                    if (_baseColliders[i].colliderType == ColliderType.Chunk)
                    {
                        ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                        if (chunkCollider.SquareType == ColliderSquareType.Normal || chunkCollider.SquareType == ColliderSquareType.AddBallNorMal)
                        {
                            if (!chunkCollider.isDestory)
                            {
                                if (chunkCollider.transform.localPosition.y < 13)
                                {
                                    chunkList.Add(chunkCollider);
                                }
                            }
                        }
                    }
                }
                ChangeColor();
                pushOk = true;
            }, 0.3f);
        }
    }

    /// <summary>
    /// 创建一个多出出来的道具空格子
    /// </summary>
    public void CreateSingleSquare()
    {
        if (!mGameData.OnBattle)
        {
            return;
        }

        // Chooses the side away from the last drop point. An x below 2.5 places the squares at
        // columns 6-10, above 2.5 at columns 0-4. On the first drop, or exactly at 2.5, the side
        // is chosen at random.
        if (mGameData.dropPoint == mGameData.Origin)
        {
            int side = UnityEngine.Random.Range(0, 2);
            if (side == 0)
            {
                CreateSingle(0);
            }
            else
            {
                CreateSingle(6);
            }
        }
        else if (mGameData.dropPoint.x < 2.5f)//偏左
        {
            CreateSingle(6);
        }
        else if (mGameData.dropPoint.x > 2.5f)//偏右
        {
            CreateSingle(0);
        }
        else
        {
            int side = UnityEngine.Random.Range(0, 2);
            if (side == 0)
            {
                CreateSingle(0);
            }
            else
            {
                CreateSingle(6);
            }
        }

    }


    /// <summary>
    /// Spawns five fixation squares on row 0 covering columns x to x+4 and tracks them as
    /// temporary, so they are removed at the end of the round.
    /// </summary>
    private void CreateSingle(float x)
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(fixationObj, transform.position, Quaternion.identity);
            go.transform.parent = _tileLevelTran;
            go.transform.localPosition = new Vector2((i + x), 0);
            go.transform.localScale = Vector3.one * 0.75f;
            _tempPropBaseList.Add(go);
        }
    }

    /// <summary>
    /// The effect is placed under _tileLevelTran at the given local position and starts its
    /// emission at once. It is tracked as temporary.
    /// </summary>
    public void AddBallFallDownEffectFunc(Vector3 localPos)
    {
        GameObject effect = GameObject.Instantiate(ballFallDownEffect);
        effect.transform.parent = _tileLevelTran;
        effect.transform.localPosition = localPos;
        effect.transform.localScale = Vector3.one;
        effect.SetActive(true);
        effect.GetComponent<FallDownObj>().Emite(0);
        _tempPropBaseList.Add(effect);

    }
    public void GemFallDownEffectFunc(Vector3 localPos)
    {
        GameObject effect = GameObject.Instantiate(GemFallDownEffect);
        effect.transform.parent = _tileLevelTran;
        effect.transform.localPosition = localPos;
        effect.transform.localScale = Vector3.one;
        effect.SetActive(true);
        effect.GetComponent<FallDownObj>().Emite(0);
        _tempPropBaseList.Add(effect);
    }

    /// <summary>
    /// Clears every live chunk below local y 3, that is rows 0-2, and covers those rows with three
    /// flash strips. GameResult then checks for victory.
    /// </summary>
    public void ContinueToDestroy()
    {
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                if (_baseColliders[i].transform.localPosition.y < 3 && !_baseColliders[i].isDestory)
                {
                    _baseColliders[i].isDestory = true;
                    _baseColliders[i].HideThisCollider();
                }
            }
        }
        isDangerous = true;
        GameObject temp = null;

        for (int i = 0; i < 3; i++)
        {
            temp = Instantiate(flashEffect, new Vector2(0, i), Quaternion.identity);
            temp.transform.parent = _tileLevelTran;
            temp.transform.localScale = new Vector2(6f, 3f);
            temp.transform.localPosition = new Vector2(0, i);
            _tempPropBaseList.Add(temp);
        }

        GameResult();
    }

    /// <summary>
    /// True when a fixation-type chunk was visible at level start. It changes both the movement
    /// rule and the currentLevelSquare rebuild in Move2NextRound.
    /// </summary>
    public bool ishasFixation;

    #region Loopbattle
    /// <summary>
    /// Vertical shift applied to the preview blocks in ShowPreview, where maxHangshu holds the
    /// preview's row span.
    /// </summary>
    private float Length;
    private float height;
    private float maxHeight;
    private float firstSquarePos;
    private float maxHangshu;

    public Transform point111;
    public GameObject child;
    #endregion

    /// <summary>
    /// Sum of all loopBattleDic weights and the exclusive upper bound of the pattern roll in Show.
    /// </summary>
    private int totalNum;
    private Transform parent;

     /// <summary>
     /// Starts loop mode from an empty list, resets the round counter and generates the first row.
     /// </summary>
     public void initLoopModel()
    {
        _baseColliders.Clear();
        CurrenNum = 0;
        totalNum = 0;
        CreateLoopPatternBlock();
    }


    /// <summary>
    /// Number of loop rows generated so far. Block scores scale with it.
    /// </summary>
    public int CurrenNum=0;
    /// <summary>
    /// 初始化循环模式方块
    /// </summary>
    public void CreateLoopPatternBlock()
    {
        // Reads every entry "Loop_0" to "Loop_{n-1}" by key, so the table keys must run without
        // gaps. Both weight totals are recomputed before each row, and one cell is generated for
        // each of the 11 columns.
        CurrenNum++;
        totalNum = 0;
        for (int i = 0; i < mGameData.loopBattleDic.Count; i++)
        {
            totalNum += mGameData.loopBattleDic["Loop_" + i].weight;
        }
        maxNum = 0;
        foreach (int weight in mGameData.loopDurabilityDic.Values)
        {
            maxNum += weight;
        }
        for (int i = 0; i < 11; i++)
        {
            Show(i);
        }

        
    }

    /// <summary>
    /// Picks the first entry whose running weight reaches the roll. With weights 5, 3 and 2, rolls
    /// 0-5 pick entry 0, 6-8 entry 1 and 9 entry 2, so a zero-weight first entry still wins a roll
    /// of 0. Entry h spawns _tiles[h-1], so only entry 0 may be the empty type.
    /// </summary>
    private void Show(int i )
    {
        int wight = 0;
        int outPut = UnityEngine.Random.Range(0, totalNum);
        for (int h = 0; h < mGameData.loopBattleDic.Count; h++)
        {
            wight += mGameData.loopBattleDic["Loop_" + h].weight;
            if (wight >= outPut)//保证最小值也进入表格
            {
                switch (mGameData.loopBattleDic["Loop_" + h].ID)
                {
                    case "空":
                        break;
                    case "正方形":
                    case "三角形1":
                    case "三角形2":
                    case "三角形3":
                    case "三角形4":
                    case "启闭开":
                    case "启闭关":
                    case "炸弹砖块":
                        // For CurrenNum 10, a high-durability roll gives a score of 13-20 and any
                        // other roll gives 7-12. Float Random.Range includes both bounds.
                        int odd_durability = UnityEngine.Random.Range(0, maxNum);
                        int score=0;
                        if (odd_durability <= mGameData.loopDurabilityDic["高耐久"])//生成高分值
                        {
                            score = (int)(CurrenNum * UnityEngine.Random.Range(1.3f, 2f));
                        }
                        else
                        {
                            score = (int)(CurrenNum * UnityEngine.Random.Range(0.7f, 1.2f));
                        }
                        // Spawned at (i,12) and then attached with worldPositionStays false, so
                        // (i,12) becomes its local grid cell under parent, the top visible row.
                        GameObject block = Instantiate(_tiles[h - 1].gameObject, new Vector3(i, 12, 0), _tiles[h - 1].transform.rotation);
                        block.GetComponent<ChunkCollider>().initChunk(score);
                        block.name = _tiles[h - 1].name;
                        block.transform.SetParent(parent, false);
                        BaseCollider baseCollider = block.GetComponent<BaseCollider>();
                        baseCollider.SetingLocalPosition((int)baseCollider.transform.localPosition.x, (int)baseCollider.transform.localPosition.y);
                        _baseColliders.Add(baseCollider);
                        break;
                    case "+1道具":
                    case "X2道具":
                    case "横向闪电":
                    case "纵向闪电":
                        GameObject go = Instantiate(_tiles[h - 1].gameObject, new Vector3(i, 12, 0), _tiles[h - 1].transform.rotation);
                        // Props are shrunk to 90% and start with InitProp(1). IDs that match no
                        // case leave the cell empty.
                        go.transform.localScale *= 0.9f;
                        go.GetComponent<PropBaseCollider>().InitProp(1);
                        go.name = _tiles[h - 1].name;
                        go.transform.SetParent(parent, false);
                        BaseCollider baseCollidergo = go.GetComponent<BaseCollider>();
                        baseCollidergo.SetingLocalPosition((int)baseCollidergo.transform.localPosition.x, (int)baseCollidergo.transform.localPosition.y);
                        _baseColliders.Add(baseCollidergo);
                        break;                   
                }
                return;
            }
        }
    }

    /// <summary>
    /// Acts in level mode only. When GameVictory finds the field cleared with a positive score,
    /// Move2NextRound runs and opens the success panel.
    /// </summary>
    private void GameResult()
    {
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            GameVictory();
            if (isVictory)
            {
                Move2NextRound();
            }
        }
    }

    private static Dictionary<string, int> _loopDataDic;
    #region 循环模式炸弹
    /// <summary>
    /// Reuses a queued explosion when one is available and otherwise creates one. Either way the
    /// instance goes back into the queue 2 s later. Many blasts within 2 s grow the pool: an
    /// earthquake over 15 chunks with an empty queue creates 15 instances.
    /// </summary>
    public void CreateBoom(Vector3 pos)
    {
        GameObject boomffect;
        if (boomStack.Count > 0)
        {
            boomffect = boomStack.Dequeue();
            boomffect.SetActive(true);
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                boomStack.Enqueue(boomffect);
            }, 2);
            boomffect.transform.position = pos;
        }
        else
        {
            boomffect = Instantiate(boomEffectPrefab, pos, Quaternion.identity);
            boomffect.transform.SetParent(boomEffectParent.transform);
            boomffect.SetActive(true);
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                boomStack.Enqueue(boomffect);
            }, 2);
        }
    }
    /// <summary>
    /// FIFO pool of explosion instances. It is filled only by the delayed re-queue in CreateBoom.
    /// </summary>
    public Queue<GameObject> boomStack = new Queue<GameObject>();
    private GameObject boomEffectPrefab;
    private GameObject boomEffectParent;
    #endregion
}
