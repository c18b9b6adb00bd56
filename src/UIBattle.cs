/*
 * Runs the battle-scene HUD of a ball-shooting game. It looks up its child widgets in Awake and
 * Start, wires button listeners, and passes player actions on to GameController's mapRoot and
 * shoot gun. A level starts with ShowPreview, which schedules the map preview and turns on the OK
 * button only once the preview callback runs. OnPreviewOKButtonClick then resumes battle,
 * refreshes prop counts and shows the tutorial for early levels. Prop buttons spend a stored prop
 * when one is left, otherwise charge gems, and open the shop when gems are short. Pause paths set
 * Time.timeScale to 0 and mGameData.OnBattle to false, resume paths undo both, and the
 * "DarkOrLight" preference picks one of two colour palettes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;
using DG.Tweening;
using UnityEngine.Purchasing;

/// <summary>
/// 在游戏战斗场景UI
/// </summary>
public class UIBattle : BaseView
{

    #region UI成员变量定义 Transform
    //按钮等转换器
    //Text等
    private Text ballCountText;         //球数量
    private Button propButton;          //道具按钮
    private Button stopButton;          //右上停止按钮
    private Button propClseButton;      //道具界面关闭按钮
    private Button collectBallButton;   //回收小球按钮
    private Button earthquakeButton;    //地震道具
    private Button addBallButton;       //小球+10道具按钮
    private Button destroyButton;       //消除一行道具按钮
    private Button flashButton;         //快速推进按钮
    private Button fixationButton;      //固定正方形按钮
    private Button previewOKButton;     //OK按钮
    private Button NOADSButton;         //弹出广告按钮
    private Button dayOrNight;          //日夜切换按钮
    private Button dropDownButton;      //下掉消除按钮
    private Button moveCtrlButton;      //瞄准方式按钮
    private Button moveCtrlExitButton;  //退出滑动条结算按钮
    /// <summary>
    /// Public so other scripts can read it; Start finds it under BottomPlane/BG/MovngCtrl/Slider,
    /// and StartScrollButton rebuilds its range around the gun origin.
    /// </summary>
    [HideInInspector]
    public Slider scrollButton;        //滑动瞄准的滑动条
    private ShootGun mShootGun;
    /// <summary>
    /// True between DownScrollButton and ExitScrollButton; Update also clears it when a shot starts
    /// while slider aiming is open.
    /// </summary>
    public bool isDragScroll = false;   //是否正在拖动瞄准滑动条
    /// <summary>
    /// Stays null until ReStarScroll looks it up, so ReStarScroll must run before ShowStarScroll.
    /// </summary>
    private Slider battleScoreSlider;   //成绩评价滑动条
    //Image等
    private Image earthquakeImage;
    private Image addBallImage;
    private Image destroyImage;
    private Image dontdestroyImage;
    private Image flashImage;
    private Image fixationImage;

    private Image propLevelImage;   //道具介绍图片
    private Image propChineseImage;
    /// <summary>
    /// Assigned only in ShowPreview, so HideNewPlayerTip and the tutorial branch of
    /// OnPreviewOKButtonClick need ShowPreview to have run first.
    /// </summary>
    private Animator newPlayerTip;  //新手引导的图片组
    private Image newPlayerTipImage;//新手引导
    private Text newPlyaerTipText;  //新手引导的文字
    private Text currentScore;      //战斗场景的分数

    private Text earthquakeText;    //地震道具的数量
    private Text addBallText;       //小球+10道具的数量
    private Text destroyText;       //消除一行道具的数量
    private Text flashText;         //快速推进道具的数量
    private Text fixationText;      //固定正方形道具的数量

    /// <summary>
    /// 需要切换文字的按钮
    /// </summary>
    public Text[] needChangeLanguage;

    private GameObject propPanel;   //道具信息界面
    private GameObject previewPanel;//预览瞄准界面
    public GameObject movngCtrl;    //滑动条瞄准
    private GameObject dropDown;    //下掉色块界面
    private GameObject bottomProp;  //道具界面

    /// <summary>
    /// Indexed directly as 0, 1 and 2 by Jugde and ReStarScroll, so it needs at least three
    /// entries.
    /// </summary>
    public GameObject[] stars;      //游戏结束后的成绩评价 
    private Sprite originSprite;    //游戏结束后的成绩评价的图片
    /// <summary>
    /// Set to true by the preview OK button; while true, ShowBallCount puts the count at a fixed
    /// spot instead of following the passed position.
    /// </summary>
    public bool isFirst;            //是否为第一次游戏

    /// <summary>
    /// Its localPosition is handed to mapRoot.ShowPreview as the preview anchor.
    /// </summary>
    private Transform point;        //预览是点的父物体
    /// <summary>
    /// Serialized, so the Inspector value applies until StartScrollButton replaces it with a
    /// three-key arc.
    /// </summary>
    public AnimationCurve Curve;    //滑动条瞄准时的弧线
    #endregion

    #region 部分背景定义
    /// <summary>
    /// 上面board
    /// </summary>
    private Image TopBg;
    /// <summary>
    /// 下面board
    /// </summary>
    private Image BomBg;

    /// <summary>
    /// 太阳
    /// </summary>
    private GameObject dayImage;

    /// <summary>
    /// 月亮
    /// </summary>
    private GameObject nightImage;

    private RectTransform previewBG;//预览界面的背景

    /// <summary>
    /// 黑色新手引导按钮
    /// </summary>
    private Sprite newPlayerTipSprite;
    /// <summary>
    /// 白色新手引导按钮
    /// </summary>
    private Sprite originNewPlayerSprite;
    #endregion

    public bool scrollValueCheang;
    /// <summary>
    /// The level builder's layer parent, cached when the new collision type is active so that
    /// Remove can strip the physics components added to it.
    /// </summary>
    private GameObject _LayerParent;
    private Rigidbody2D layerParentRB2D;
    private CompositeCollider2D layerCC2D;
    /// <summary>
    /// Evaluated once when the component is created; ChangePreview reads it to decide the preview
    /// background's vertical position.
    /// </summary>
    private ResolutionType type = DeviceUtil.ScreenType();

    #region 白天黑夜模式切换
    /// <summary>
    /// 白色与黑色
    /// </summary>
    private void ChangeDarkOrLight()
    {
        // GetInt returns 0 for a missing key, so the first run uses this palette; any non-zero
        // value falls through to the other branch.
        if (PlayerPrefs.GetInt("DarkOrLight") == 0)
        {
            // Top and bottom boards, the queue mesh, the camera background and the texts are all
            // recoloured together, so the two branches must set the same targets to avoid a mixed
            // palette.
            TopBg.color = HexColor.HexToColor("3F5688FF");
            BomBg.color = HexColor.HexToColor("3F5688FF");
            GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
            Camera.main.backgroundColor = HexColor.HexToColor("546DA3FF");
            nightImage.SetActive(false);
            dayImage.SetActive(true);
            newPlayerTipImage.sprite = originNewPlayerSprite;


            newPlyaerTipText.color = HexColor.HexToColor("FFFFFFFF");
            ballCountText.color = HexColor.HexToColor("FFFFFFFF");
            currentScore.color = HexColor.HexToColor("7FA4F0FF");
            GameController._instance.mapRoot.levelText.color = HexColor.HexToColor("36587DFF");
            // Writes the value that was just read, which stores the default 0 explicitly when the
            // key did not exist.
            PlayerPrefs.SetInt("DarkOrLight", 0);
        }
        else
        {
            // Any non-zero stored value selects this palette, and the SetInt at the end normalises
            // it to 1.
            TopBg.color = HexColor.HexToColor("3E5285FF");
            BomBg.color = HexColor.HexToColor("3E5285FF");
            newPlayerTipImage.sprite = newPlayerTipSprite;
            GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("F1E6B9FF");
            Camera.main.backgroundColor = HexColor.HexToColor("3E5285FF");
            nightImage.SetActive(true);
            dayImage.SetActive(false);

            newPlyaerTipText.color = HexColor.HexToColor("0C2E48FF");
            ballCountText.color = HexColor.HexToColor("0C2E48FF");
            currentScore.color = HexColor.HexToColor("FFFFFFFF");
            GameController._instance.mapRoot.levelText.color = HexColor.HexToColor("D6BFA8FF");
            // Normalising to 1 keeps the 0/1 toggle in OnChangeDayOrNight working after an
            // unexpected stored value.
            PlayerPrefs.SetInt("DarkOrLight", 1);
        }
    }
    #endregion

    #region 基本方法
    /// <summary>
    /// Looks up the widgets that ChangeDarkOrLight and ShowPreview need, so those can run before
    /// Start has finished.
    /// </summary>
    void Awake()
    {
        Transform topPlane = transform.Find("TopPlane");
        Transform bottomPlane = transform.Find("BottomPlane");
        ResolutionType resolutionType = DeviceUtil.ScreenType();
        // Moves the top and bottom planes only when the screen type matches and the pixel size is
        // exactly 1125 by 2436; another screen of the same type keeps the layout from the scene.
        if (resolutionType == ResolutionType.Screen_Large_IphoneX && Screen.width == 1125 && Screen.height == 2436)
        {
            topPlane.position = new Vector2(0, -1160f);
            bottomPlane.position = new Vector2(0, 279f);
        }
        // For this screen type only the top plane is moved.
        if (resolutionType == ResolutionType.Screen_Large_Ipad)
        {
            topPlane.position = new Vector2(0, -995f);
        }
        // Both tutorial sprites are loaded up front, so ChangeDarkOrLight can swap them without a
        // load on each call.
        newPlayerTipSprite = Resources.Load<Sprite>("Prefab/Textures/NewPlayerGuidelight 1");
        originNewPlayerSprite = Resources.Load<Sprite>("Prefab/Textures/NewPlayerGuide 1");
        newPlayerTipImage = transform.Find("NewPlayerTip").GetComponent<Image>();
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();
        newPlyaerTipText = newPlayerTipImage.transform.Find("Text").GetComponent<Text>();
        currentScore = transform.Find("TopPlane/BG/TitleScore").GetComponent<Text>();
        TopBg = transform.Find("TopPlane/Image").GetComponent<Image>();
        BomBg = transform.Find("BottomPlane/Image").GetComponent<Image>();
        previewOKButton = transform.Find("PerviewPlane/Perview/BG/Button").GetComponent<Button>();
        dayOrNight = transform.Find("TopPlane/BG/DayOrNight").GetComponent<Button>();
        dayImage = dayOrNight.transform.Find("Sun").gameObject;
        nightImage = dayOrNight.transform.Find("Night").gameObject;
        point = transform.Find("PerviewPlane/point");
        previewBG = transform.Find("PerviewPlane/Perview/BG").GetComponent<RectTransform>();
    }

    /// <summary>
    /// Runs after every Awake, so GameController's mapRoot and its shoot gun are read here rather
    /// than in Awake.
    /// </summary>
    void Start()
    {
        // Cached once; every slider-aiming method and Update dereference it.
        mShootGun = GameController._instance.mapRoot.shootGun;
        propButton = transform.Find("TopPlane/BG/prop").GetComponent<Button>();
        stopButton = transform.Find("TopPlane/BG/Stop").GetComponent<Button>();
        propPanel = transform.Find("PropInfor").gameObject;
        propClseButton = transform.Find("PropInfor/Close").GetComponent<Button>();
        movngCtrl = transform.Find("BottomPlane/BG/MovngCtrl").gameObject;
        dropDown = transform.Find("BottomPlane/BG/DropDown").gameObject;
        bottomProp = transform.Find("BottomPlane/BG/BottomProp").gameObject;

        earthquakeText = bottomProp.transform.Find("Prop/Earthquake/Count").GetComponent<Text>();
        addBallText = bottomProp.transform.Find("Prop/AddBall/Count").GetComponent<Text>();
        destroyText = bottomProp.transform.Find("Prop/Destroy/Count").GetComponent<Text>();
        flashText = bottomProp.transform.Find("Prop/Flash/Count").GetComponent<Text>();
        fixationText = bottomProp.transform.Find("Prop/Fixation/Count").GetComponent<Text>();

        earthquakeImage = bottomProp.transform.Find("Prop/Earthquake/Diamond").GetComponent<Image>();
        addBallImage = bottomProp.transform.Find("Prop/AddBall/Diamond").GetComponent<Image>();
        destroyImage = bottomProp.transform.Find("Prop/Destroy/Diamond").GetComponent<Image>();
        dontdestroyImage = bottomProp.transform.Find("Prop/Destroy/Forbid").GetComponent<Image>();
        flashImage = bottomProp.transform.Find("Prop/Flash/Diamond").GetComponent<Image>();
        fixationImage = bottomProp.transform.Find("Prop/Fixation/Diamond").GetComponent<Image>();

        earthquakeButton = bottomProp.transform.Find("Prop/Earthquake").GetComponent<Button>();
        addBallButton = bottomProp.transform.Find("Prop/AddBall").GetComponent<Button>();
        destroyButton = bottomProp.transform.Find("Prop/Destroy").GetComponent<Button>();
        flashButton = bottomProp.transform.Find("Prop/Flash").GetComponent<Button>();
        fixationButton = bottomProp.transform.Find("Prop/Fixation").GetComponent<Button>();
        collectBallButton = transform.Find("BottomPlane/BG/DropDown/Image").GetComponent<Button>();
        NOADSButton = transform.Find("BottomPlane/NOADSButton").GetComponent<Button>();
        dropDownButton = dropDown.transform.Find("Destroy").GetComponent<Button>();
        moveCtrlButton = bottomProp.transform.Find("MoveCtrlButton").GetComponent<Button>();
        moveCtrlExitButton = transform.Find("BottomPlane/BG/MovngCtrl/MoveCtrlExitButton").GetComponent<Button>();
        scrollButton = movngCtrl.transform.Find("Slider").GetComponent<Slider>();
        originSprite = Resources.Load<Sprite>("Prefab/Textures/4_Gift");
        // Needs bottomProp and dropDown, both assigned just above; starts with the prop bar shown
        // and the drop-down bar hidden.
        ShowBottmBar(1);
        propButton.onClick.AddListener(OnPropButtonClick);
        stopButton.onClick.AddListener(OnStopButtonClick);
        propClseButton.onClick.AddListener(OnPropCloseButtonClick);
        collectBallButton.onClick.AddListener(OnCollectBallButton);
        earthquakeButton.onClick.AddListener(OnEarthquakeButtonClick);
        addBallButton.onClick.AddListener(OnAddBallButtonClick);
        destroyButton.onClick.AddListener(OnDestroyButtonClick);
        flashButton.onClick.AddListener(OnFlashButtonClick);
        fixationButton.onClick.AddListener(OnFixationButtonClick);
        moveCtrlButton.onClick.AddListener(OnMoveCtrlButtonCilck);
        // Leaving slider aiming brings the prop bar back and hands aiming back to the gun's normal
        // control.
        moveCtrlExitButton.onClick.AddListener(() =>
                {
                    movngCtrl.SetActive(false);
                    bottomProp.SetActive(true);
                    mShootGun.IsMoveCtrl = false;
                });
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
        dayOrNight.onClick.AddListener(OnChangeDayOrNight);
        dropDownButton.onClick.AddListener(OnDropDownButtonClick);
        // Touch is limited to one finger for the whole app, not only for this view.
        Input.multiTouchEnabled = false;


    }

    /// <summary>
    /// Refreshes the star display every frame, then closes slider aiming as soon as the gun starts
    /// shooting.
    /// </summary>
    void Update()
    {
        Jugde();
        // Turning IsMoveCtrl off and clearing isDragScroll together keeps the gun and this view
        // from disagreeing about the aiming mode during a shot.
        if (mShootGun.isShooting && movngCtrl.activeSelf == true)
        {
            mShootGun.IsMoveCtrl = false;
            movngCtrl.SetActive(false);
            isDragScroll = false;
        }

    }

    /// <summary>
    /// 更新滑动条的位置
    /// </summary>
    public void UpdateScroll()
    {
        // Maps the slider value to an aim point: x is the value itself and y is 1.1 times the
        // curve. With the arc from StartScrollButton, y is 2.2 at the centre and 1.1 at either
        // end.
        mShootGun.MoveCtrlPos = new Vector2(scrollButton.value, 1.1f * Curve.Evaluate(scrollButton.value));
    }

    /// <summary>
    /// 事件开始
    /// </summary>
    public void DownScrollButton()
    {
        // Sets the flag only; the aim point itself is pushed by UpdateScroll.
        isDragScroll = true;
    }

    /// <summary>
    /// 事件结束
    /// </summary>
    public void ExitScrollButton()
    {
        // Ending the drag also clears the gun's aim line through ResetLineRender.
        isDragScroll = false;
        mShootGun.ResetLineRender();
    }

    /// <summary>
    /// Recentres the slider on the gun's origin, spanning 3 units to each side, and rebuilds the
    /// arc curve to match that range.
    /// </summary>
    public void StartScrollButton()
    {
        // Skips the rebuild when the value is already centred and the minimum already matches the
        // origin. Example: sOrigin.x 0.5 gives min -2.5, max 3.5 and value 0.5, so a second call
        // with the same origin changes nothing.
        if (scrollButton.value != (scrollButton.minValue + scrollButton.maxValue) / 2 || scrollButton.minValue != mShootGun.sOrigin.x - 3f)
            {
                scrollButton.minValue = mShootGun.sOrigin.x - 3f;
                scrollButton.maxValue = mShootGun.sOrigin.x + 3f;
                scrollButton.value = (scrollButton.minValue + scrollButton.maxValue) / 2;
                // The keys give height 1 at both ends and 2 at the centre, which UpdateScroll
                // scales by 1.1.
                Curve = new AnimationCurve();
                Curve.AddKey(scrollButton.minValue, 1f);
                Curve.AddKey(scrollButton.value, 2f);
                Curve.AddKey(scrollButton.maxValue, 1f);
            }
    }

    /// <summary>
    /// 去除滑动条瞄准广告
    /// </summary>
    private void OnNOADSButtonClick()
    {
        // Passes the click straight to the ad helper; this view does no other work for it.
        UnityAdsAndAdmob.NoAdsForPanel();
    }

    /// <summary>
    /// 改变日夜模式
    /// </summary>
    private void OnChangeDayOrNight()
    {
        // Flips the stored 0/1 value before applying it, so each click switches between the two
        // palettes.
        if (PlayerPrefs.GetInt("DarkOrLight") == 0)
        {
            PlayerPrefs.SetInt("DarkOrLight", 1);
        }
        else
        {
            PlayerPrefs.SetInt("DarkOrLight", 0);
        }
        // The palette is applied after the write because ChangeDarkOrLight reads the preference
        // again.
        ChangeDarkOrLight();
    }

    /// <summary>
    /// 使用下掉一行道具
    /// </summary>
    private void OnDropDownButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Uses prop slot "2", the same slot as OnDestroyButtonClick, and also calls
        // CleanAlayerOfChunk.
        if (mGameData.DBPropNums["2"] != 0)
        {
            // The count is read again after this call, so the label shows whatever count the call
            // leaves.
            DataManager.CaculatingPropNum(2, 1);
            GameController._instance.mapRoot.CleanAlayerOfChunk();
            if (mGameData.DBPropNums["2"] == 0)
            {
                destroyImage.gameObject.SetActive(true);
                // Once the stock reaches zero, the diamond icon appears and the label shows 200.
                destroyText.text = 200.ToString();
            }
            else
            {
                destroyText.text = mGameData.DBPropNums["2"].ToString();
            }
        }
        else
        {
            // This path charges 300 gems. When gems are short it pauses the game before opening
            // the shop, unlike the other prop buttons, which open the shop without pausing.
            if (mGameData.CurrentGems >= 300)
            {
                mGameData.CurrentGems -= 300;
                GameController._instance.mapRoot.CleanAlayerOfChunk();
            }
            else
            {
                // OnBattle false and timeScale 0 together stop the battle, so resuming needs both
                // restored.
                mGameData.OnBattle = false;
                Time.timeScale = 0;
                GameController._instance.OpenUIShop();
            }
        }
    }

    /// <summary>
    /// 评分的判断
    /// </summary>
    private void Jugde()
    {
        // Only level battles show stars; in any other mode the stars are left as they are.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            // Below one star, every star is hidden. This check stands apart from the if / else-if
            // chain below.
            if (mGameData.CurrentScore < mGameData.oneStar)
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(false);
                }
            }
            // Each band plays the star sound only when its highest star is still off, so the sound
            // fires once when the score enters the band, not every frame.
            if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
            {
                // Example: with thresholds 100, 200 and 300, a score of 150 lands here; the sound
                // plays once, star 0 turns on, and later frames skip this because star 0 is
                // already active.
                if (!stars[0].activeSelf)
                {
                    SoundManager.Instance.PlayStarAudio();
                    stars[2].SetActive(false);
                    stars[1].SetActive(false);
                    stars[0].SetActive(true);
                }
            }
            else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
            {
                // Keys on stars[1], so reaching two stars plays the sound once even if star 0 was
                // already on.
                if (!stars[1].activeSelf)
                {
                    SoundManager.Instance.PlayStarAudio();
                    stars[0].SetActive(true);
                    stars[1].SetActive(true);
                    stars[2].SetActive(false);
                }
            }
            else if (mGameData.CurrentScore >= mGameData.threeStar)
            {
                // At or above the top threshold all stars turn on once; a score that later drops
                // would be handled by the lower bands.
                if (!stars[2].activeSelf)
                {
                    SoundManager.Instance.PlayStarAudio();
                    for (int i = 0; i < stars.Length; i++)
                    {
                        stars[i].SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 评分滑动条显示
    /// </summary>
    public void ShowStarScroll()
    {
        // Fills the slider as the share of the three-star score, for example 150 of 300 gives 0.5;
        // threeStar is expected to be above zero.
        battleScoreSlider.value = (float)mGameData.CurrentScore / mGameData.threeStar;
    }

    /// <summary>
    /// 评分滑动条复位
    /// </summary>
    public void ReStarScroll()
    {
        // Looked up here rather than in Awake or Start, so this method must run before
        // ShowStarScroll.
        battleScoreSlider = transform.Find("TopPlane/BG/StarScorll/Image/FillImage").GetComponent<Slider>();
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].transform.parent.gameObject.SetActive(true);
            switch (i)
            {
                case 0:
                    // The first star always sits at x 184.3, whatever the one-star threshold is.
                    stars[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(184.3f, -136f);
                    break;
                case 1:
                    // Places the star along a 333-unit track in proportion to its threshold.
                    // Example: twoStar 200 and threeStar 300 gives 200/300 × 333 + 184.3 = 406.3.
                    stars[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)mGameData.twoStar / mGameData.threeStar * 333f + 184.3f, -136f);
                    break;
                case 2:
                    stars[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)mGameData.threeStar / mGameData.threeStar * 333f + 184.3f, -136f);
                    break;
            }
        }
        // Resets the fill for the new level.
        battleScoreSlider.value = 0;
    }

    /// <summary>
    /// 屏幕上球的数量显示
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="count"></param>
    /// <param name="isShow"></param>
    public void ShowBallCount(Vector2 pos, int count, bool isShow)
    {
        // Looked up again on every call, and hidden first so the text never shows stale values.
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();
        ballCountText.gameObject.SetActive(false);
        if (isShow)
        {
            // While isFirst is set, the passed position is replaced by (0, -4), so the text always
            // lands at (2.5, 1.13).
            if (isFirst)
            {
                pos = new Vector2(0f, -4f);
                ballCountText.transform.position = new Vector2(pos.x + 2.5f, pos.y + 5.13f);
            }
            else
            {
                // Otherwise the count sits 0.4 units above the given position.
                ballCountText.transform.position = new Vector2(pos.x, pos.y + 0.4f);
            }
            ballCountText.gameObject.SetActive(true);
            ballCountText.text = count.ToString();
        }
        else
        {
            ballCountText.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// 滑动条显示
    /// </summary>
    public void OnMoveCtrlButtonCilck()
    {
        // Recentres the slider before showing it, so the aim starts at the gun's current origin.
        StartScrollButton();
        movngCtrl.SetActive(true);
        bottomProp.SetActive(false);
        // Switches the gun into slider aiming; Update or the exit button turn this off again.
        mShootGun.IsMoveCtrl = true;
    }

    /// <summary>
    /// 分数显示
    /// </summary>
    public void ShowScore()
    {
        // Shows the current score as a plain integer, read again at each call.
        currentScore.text = mGameData.CurrentScore.ToString();
    }

    /// <summary>
    /// 分数初始化
    /// </summary>
    public void ReSetScore()
    {
        // Sets the label only; the score value in mGameData is not changed.
        currentScore.text = "0";
    }
    #endregion

    #region 预览界面
    /// <summary>
    /// 过关后的界面
    /// </summary>
    public void ShowPreview()
    {
        // Applies the stored palette at the start of each level, which also covers the first level
        // after launch.
        ChangeDarkOrLight();
        // Undoes any pause left by the shop, settings or prop panel before the preview runs.
        UnityEngine.Time.timeScale = 1;
        // isFinish gates the prop and stop buttons and pushOk gates the flash prop, so both are
        // open during the preview.
        GameController._instance.mapRoot.pushOk = true;
        GameController._instance.mapRoot.isFinish = true;
        GameController._instance.mapRoot.diamondCount = 0;
        PanelManager.instance.uiSettlement.isBack = false;
        GameController._instance.mapRoot.levelText.text = "Lv." + mGameData.currentLevel;
        previewPanel = transform.Find("PerviewPlane").gameObject;
        newPlayerTip = transform.Find("NewPlayerTip").GetComponent<Animator>();
        newPlyaerTipText = newPlayerTip.transform.Find("Text").GetComponent<Text>();
        previewPanel.SetActive(true);
        GameController._instance.mapRoot.shootGun.isCollectBall = false;
        // Clears listeners from earlier previews so the OK button is handled once, and disables it
        // until the preview callback adds the listener again.
        previewOKButton.onClick.RemoveAllListeners();
        // Deferred by 0.01 through the logic scheduler. The map shows the preview at point's
        // position and calls back when done.
        GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    GameController._instance.mapRoot.ShowPreview(() =>
                                                                 {
                                                                     mGameData.mGameModel = GameModel.LevelBattle;
                                                                     // The physics setup below happens only for the new
                                                                     // collision type.
                                                                     if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
                                                                     {
                                                                         _LayerParent = GameController._instance.mapRoot.levelBuilder.layerParent;
                                                                         // Adds a kinematic, gravity-free Rigidbody2D and a
                                                                         // CompositeCollider2D only when the layer parent has
                                                                         // none, so repeated previews do not stack them.
                                                                         if (_LayerParent.GetComponent<Rigidbody2D>() == null)
                                                                         {
                                                                             layerParentRB2D = _LayerParent.AddComponent<Rigidbody2D>();
                                                                             layerParentRB2D.bodyType = RigidbodyType2D.Kinematic;
                                                                             layerParentRB2D.mass = 1.0f;
                                                                             layerParentRB2D.angularDrag = 0.0f;
                                                                             layerParentRB2D.gravityScale = 0.0f;
                                                                             layerCC2D = _LayerParent.AddComponent<CompositeCollider2D>();
                                                                         }
                                                                         // Unlike the physics pair, a CheckCompositeCollider
                                                                         // is added on every preview; Remove destroys it.
                                                                         GameController._instance.mapRoot._CheckCompositeCollider = _LayerParent.AddComponent<CheckCompositeCollider>();
                                                                         GameController._instance.mapRoot._CheckCompositeCollider.CheckChunkLiftState(GameController._instance.mapRoot._LiftChunk);
                                                                     }
                                                                     // Added only after the preview callback runs, so OK
                                                                     // cannot start battle during the preview.
                                                                     previewOKButton.onClick.AddListener(OnPreviewOKButtonClick);
                                                                 }, point.localPosition);
                }, 0.01f, string.Empty);

    }

    /// <summary>
    /// 移除
    /// </summary>
    public void Remove()
    {
        // Drops the cached references first; the components themselves are destroyed below.
        this.layerParentRB2D = null;
        this.layerCC2D = null;
        GameController._instance.mapRoot._CheckCompositeCollider = null;
        // Without a cached layer parent, nothing added by the preview callback is removed. Unity's
        // Destroy takes effect at the end of the frame.
        if (_LayerParent != null)
        {
            Destroy(_LayerParent.GetComponent<CompositeCollider2D>());
            Destroy(_LayerParent.GetComponent<Rigidbody2D>());
            Destroy(_LayerParent.GetComponent<CheckCompositeCollider>());
        }
    }

    /// <summary>
    /// 预览界面的变换
    /// </summary>
    /// <param name="y"></param>
    /// <param name="h"></param>
    public void ChangePreview(float y, float h)
    {

        // On the screen type Screen_Large_Ipad the y argument is ignored and the background is
        // centred at 0.
        if (type == ResolutionType.Screen_Large_Ipad)
        {
            previewBG.localPosition = new Vector2(previewBG.transform.localPosition.x, 0f);
        }
        else
        {
            previewBG.localPosition = new Vector2(previewBG.transform.localPosition.x, y);
        }
        // Width and height are both scaled by uiMain.width. Example: width 1.2 and h 500 give a
        // size of (752.4, 600).
        previewBG.sizeDelta = new Vector2(627f * PanelManager.instance.uiMain.width, h * PanelManager.instance.uiMain.width);
    }

    /// <summary>
    /// 隐藏新手引导的提示
    /// </summary>
    public void HideNewPlayerTip()
    {
        // Throws if ShowPreview has not yet assigned newPlayerTip.
        newPlayerTip.gameObject.SetActive(false);
    }
    #endregion

    #region 下方道具的变换条

    /// <summary>
    /// 下方变换条
    /// </summary>
    /// <param name="index"></param>
    public void ShowBottmBar(int index)
    {
        // Index 1 shows the prop bar and index 2 the drop-down bar; any other value changes
        // nothing.
        if (index == 1)
        {
            bottomProp.SetActive(true);
            bottomProp.transform.DOLocalMove(Vector2.zero, 0.6f);
            dropDown.SetActive(false);
            // The hidden bar is still tweened to y -220, so when it is shown again it slides back
            // from there.
            dropDown.transform.DOLocalMove(new Vector2(0f, -220f), 0.6f);
        }
        else if (index == 2)
        {
            // Mirror of the branch above; the drop-down bar slides to y 5 over 0.6 seconds.
            bottomProp.SetActive(false);
            bottomProp.transform.DOLocalMove(new Vector2(0f, -220f), 0.6f);
            dropDown.SetActive(true);
            dropDown.transform.DOLocalMove(new Vector2(0f, 5f), 0.6f);
        }
    }
    #endregion

    #region 右上三个按钮
    /// <summary>
    /// 右上道具按钮的点击事件
    /// </summary>
    private void OnPropButtonClick()
    {
        // Ignored while balls are being collected.
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
        {
            return;
        }
        // Works only when mapRoot.isFinish is true; opening the panel pauses time and battle until
        // OnPropCloseButtonClick.
        if (GameController._instance.mapRoot.isFinish)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            Time.timeScale = 0;
            mGameData.OnBattle = false;
            propPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 右上停止按钮的点击事件
    /// </summary>
    private void OnStopButtonClick()
    {
        // Same guards as the prop button: ignored while balls are collected, and it acts only when
        // mapRoot.isFinish is true.
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
        {
            return;
        }
        if (GameController._instance.mapRoot.isFinish)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            mGameData.OnBattle = false;
            // Opens the settings and settlement views, then closes the current panel, before
            // pausing time.
            GameController._instance.OpenUISetting();
            GameController._instance.OpenUISettlement();
            GameController._instance.pm.CloseCurrentPanel();
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// 道具面板关闭按钮点击事件
    /// </summary>
    private void OnPropCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Counterpart of OnPropButtonClick: restores time scale and the battle flag.
        Time.timeScale = 1;
        propPanel.SetActive(false);
        mGameData.OnBattle = true;
    }
    #endregion

    #region 6个道具按钮
    /// <summary>
    /// 回收所有球
    /// </summary>
    private void OnCollectBallButton()
    {
        SoundManager.Instance.PlayRecoverAudio();
        // No prop count or gem check: recalling balls is free.
        GameController._instance.mapRoot.RecyclingBall();
    }

    /// <summary>
    /// 地震
    /// </summary>
    private void OnEarthquakeButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        // The four prop buttons below share one pattern: spend a stored prop first, otherwise 200
        // gems, otherwise open the shop.
        if (mGameData.DBPropNums["0"] != 0)//如果装备中还有道具
        {
            DataManager.CaculatingPropNum(0, 1);//装备的道具数量减少
            GameController._instance.mapRoot.OnEarthquake();//调用使用道具函数
            if (mGameData.DBPropNums["0"] == 0)//道具减少后为0
            {
                earthquakeImage.gameObject.SetActive(true);
                // A stock of zero shows the gem price, 200, with the diamond icon, matching the
                // gem cost charged by the branch below.
                earthquakeText.text = 200.ToString();
            }
            else//道具减少后还有
            {
                earthquakeText.text = mGameData.DBPropNums["0"].ToString();
            }
        }
        else
        {
            // Gem purchases use the effect at once and do not change the stored prop count or its
            // label.
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.OnEarthquake();
            }
            else
            {
                // Opens the shop without pausing time or clearing OnBattle, unlike
                // OnDropDownButtonClick.
                GameController._instance.OpenUIShop();
            }
        }
    }

    /// <summary>
    /// 增加小球
    /// </summary>
    private void OnAddBallButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (mGameData.DBPropNums["1"] != 0)
        {
            DataManager.CaculatingPropNum(1, 1);
            // Either path adds 10 balls to the current round.
            GameController._instance.mapRoot.AddSmallBallInRound(10);
            if (mGameData.DBPropNums["1"] == 0)
            {
                addBallImage.gameObject.SetActive(true);
                addBallText.text = 200.ToString();
            }
            else
            {
                addBallText.text = mGameData.DBPropNums["1"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.AddSmallBallInRound(10);
            }
            else
            {
                GameController._instance.OpenUIShop();
            }
        }
    }

    /// <summary>
    /// 消除一行
    /// </summary>
    private void OnDestroyButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        // Shares slot "2" with OnDropDownButtonClick but charges 200 gems instead of 300.
        if (mGameData.DBPropNums["2"] != 0)
        {
            DataManager.CaculatingPropNum(2, 1);
            GameController._instance.mapRoot.CleanAlayerOfChunk();
            if (mGameData.DBPropNums["2"] == 0)
            {
                destroyImage.gameObject.SetActive(true);
                destroyText.text = 200.ToString();
            }
            else
            {
                destroyText.text = mGameData.DBPropNums["2"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.CleanAlayerOfChunk();
            }
            else
            {
                GameController._instance.OpenUIShop();
            }
        }
    }

    /// <summary>
    /// 快速推进
    /// </summary>
    private void OnFlashButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        // The sound plays even when the push is refused; nothing is charged unless a push happens.
        if (GameController._instance.mapRoot.pushOk)
        {
            List<BaseCollider> tempColliders = new List<BaseCollider>();
            // Gathers colliders below y 13 that are not destroyed and are not props.
            for (int i = 0; i < GameController._instance.mapRoot._baseColliders.Count; i++)
            {
                if (GameController._instance.mapRoot._baseColliders[i].transform.localPosition.y < 13f &&
                    !GameController._instance.mapRoot._baseColliders[i].isDestory
                    && GameController._instance.mapRoot._baseColliders[i].colliderType != ColliderType.Prop)
                {
                    tempColliders.Add(GameController._instance.mapRoot._baseColliders[i]);
                }
            }
            // Checks the last collected entry in list order, not the lowest one. Example: entries
            // at 12.5 then 10.8 pass because 10.8 ≤ 11; with no matching entries nothing happens.
            if (tempColliders.Count > 0 && tempColliders[tempColliders.Count - 1].transform.localPosition.y <= 11f)
            {
                if (mGameData.DBPropNums["3"] != 0)
                {
                    DataManager.CaculatingPropNum(3, 1);
                    // Passes null to OnPushingUp on both paths.
                    GameController._instance.mapRoot.OnPushingUp(null);
                    if (mGameData.DBPropNums["3"] == 0)
                    {
                        flashImage.gameObject.SetActive(true);
                        flashText.text = 200.ToString();
                    }
                    else
                    {
                        flashText.text = mGameData.DBPropNums["3"].ToString();
                    }
                }
                else
                {
                    if (mGameData.CurrentGems >= 200)
                    {
                        mGameData.CurrentGems -= 200;
                        GameController._instance.mapRoot.OnPushingUp(null);
                    }
                    else
                    {
                        GameController._instance.OpenUIShop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 固定正方形(有概率生成彩球)
    /// </summary>
    private void OnFixationButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (mGameData.DBPropNums["4"] != 0)
        {
            DataManager.CaculatingPropNum(4, 1);
            GameController._instance.mapRoot.CreateSingleSquare();
            // isJudge is set after the square is created, on both the prop and the gem path.
            GameController._instance.mapRoot.isJudge = true;
            if (mGameData.DBPropNums["4"] == 0)
            {
                fixationImage.gameObject.SetActive(true);
                fixationText.text = 200.ToString();
            }
            else
            {
                fixationText.text = mGameData.DBPropNums["4"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.CreateSingleSquare();
                GameController._instance.mapRoot.isJudge = true;
            }
            else
            {
                GameController._instance.OpenUIShop();
            }
        }
    }

    /// <summary>
    /// 刷新道具数量显示
    /// </summary>
    private void ShowPropCount()
    {
        // Rebuilds all five prop slots, "0" to "4": a non-zero count shows the number and hides
        // the diamond; zero shows the diamond with 200.
        if (mGameData.DBPropNums["0"] != 0)
        {
            earthquakeImage.gameObject.SetActive(false);
            earthquakeText.text = mGameData.DBPropNums["0"].ToString();
        }
        else
        {
            earthquakeImage.gameObject.SetActive(true);
            earthquakeText.text = 200.ToString();
        }
        if (mGameData.DBPropNums["1"] != 0)
        {
            addBallImage.gameObject.SetActive(false);
            addBallText.text = mGameData.DBPropNums["1"].ToString();
        }
        else
        {
            addBallImage.gameObject.SetActive(true);
            addBallText.text = 200.ToString();
        }
        if (mGameData.DBPropNums["2"] != 0)
        {
            destroyImage.gameObject.SetActive(false);
            destroyText.text = mGameData.DBPropNums["2"].ToString();
        }
        else
        {
            destroyImage.gameObject.SetActive(true);
            destroyText.text = 200.ToString();
        }
        if (mGameData.DBPropNums["3"] != 0)
        {
            flashImage.gameObject.SetActive(false);
            flashText.text = mGameData.DBPropNums["3"].ToString();
        }
        else
        {
            flashImage.gameObject.SetActive(true);
            flashText.text = 200.ToString();
        }
        if (mGameData.DBPropNums["4"] != 0)
        {
            fixationImage.gameObject.SetActive(false);
            fixationText.text = mGameData.DBPropNums["4"].ToString();
        }
        else
        {
            fixationImage.gameObject.SetActive(true);
            fixationText.text = 200.ToString();
        }
    }
    #endregion

    /// <summary>
    /// 预览界面OK按钮点击事件
    /// </summary>
    private void OnPreviewOKButtonClick()
    {
        // Ends the preview and starts play: hides the preview panel, sets the battle flag, shows
        // the prop bar and refreshes counts.
        SoundManager.Instance.PlaySoundAudio("Click");
        // From here on, ShowBallCount uses its fixed position.
        isFirst = true;
        previewPanel.SetActive(false);
        mGameData.OnBattle = true;
        ShowBottmBar(1);
        ShowPropCount();
        // Bonus balls apply only on the level they were awarded for; on any other level the
        // pending count is cleared instead.
        if (mGameData.currentPlusCount > 0)
        {
            if (mGameData.awardLevel == mGameData.currentLevel)
            {
                GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
            }
            else
            {
                mGameData.currentPlusCount = 0;
            }
        }
        // Levels 1, 2 and 8 each play their own tip animation and text, placed at a different x.
        if (mGameData.currentLevel == 1)
        {
            //滑动提示、
            newPlayerTipImage.color = Color.white;
            newPlayerTip.gameObject.SetActive(true);
            newPlayerTip.Play("NewPlayerTip");
            // The text is moved by hand because each animation points at a different part of the
            // screen.
            newPlyaerTipText.transform.localPosition = new Vector2(18f, -166f);
            newPlyaerTipText.text = mGameData.currentLanguageDic["SlideTip"];
        }
        else if (mGameData.currentLevel == 2)
        {
            //瞄准提示
            newPlayerTipImage.color = Color.white;
            newPlayerTip.gameObject.SetActive(true);
            newPlayerTip.Play("NextNewPlayerTip");
            newPlyaerTipText.transform.localPosition = new Vector2(110f, -166f);
            newPlyaerTipText.text = mGameData.currentLanguageDic["AimTip"];
        }
        else if (mGameData.currentLevel == 8)
        {

            //道具提示
            newPlayerTipImage.color = Color.white;
            newPlayerTip.gameObject.SetActive(true);
            newPlayerTip.Play("LastNewPlayerTip");
            newPlyaerTipText.transform.localPosition = new Vector2(-93f, -166f);
            newPlyaerTipText.text = mGameData.currentLanguageDic["PropTip"];
        }
        // Hides the preview last, after battle state and tips are in place.
        GameController._instance.mapRoot.HidePreview();//隐藏预览模式
    }

    /// <summary>
    /// 切换多语言
    /// </summary>
    public void ChangeLanguage()
    {
        // Needs at least four entries in needChangeLanguage and these four keys in the current
        // language dictionary.
        needChangeLanguage[0].text = mGameData.currentLanguageDic["Preview"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["PreviewOK"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["Prop"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["Recover"];
        propLevelImage = transform.Find("PropInfor/BG/Content/Image").GetComponent<Image>();
        propChineseImage = transform.Find("PropInfor/BG/Content/ChineseImage").GetComponent<Image>();
        // A missing "language" key reads as empty, so it gets the non-Chinese image.
        if (!PlayerPrefs.GetString("language").Equals("CN"))
        {
            propChineseImage.gameObject.SetActive(false);
            propLevelImage.gameObject.SetActive(true);
        }
        else
        {
            propChineseImage.gameObject.SetActive(true);
            propLevelImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls this with false when the app comes back to the foreground.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Acts only if a battle was running when the app paused.
        if (mGameData.OnBattle)//游戏正在战斗
        {
            if (!pauseStatus)
            {
                // Pauses and opens the settlement view as if Stop were pressed. Its guards can
                // make it return early, but the ad below still runs.
                OnStopButtonClick();
                // Shows a Unity ad when GameController.RangeInt(0, 10, 0.7f) returns 0, and an
                // AdMob ad otherwise.
                if (GameController._instance.RangeInt(0, 10, 0.7f) == 0)
                {
                    UnityAdsAndAdmob.ShowUnityAdClose(null, null, null, null);
                }
                else
                {
                    UnityAdsAndAdmob._ins.ShowAdmob();
                }
                Debug.Log("POPADS");
            }
        }
    }
}
