/*
 * Drives the in-battle HUD for loop mode. Awake and Start cache UI elements by hierarchy path and
 * wire the button listeners. ShowPreview starts a round by resetting time scale, mode and star
 * target, then refreshes the prop bar after a 0.1 s scheduled delay. Pausing works through
 * Time.timeScale and mGameData.OnBattle, which the prop panel, the stop button and the app-pause
 * handler all change together. Each of the five prop buttons spends one stocked item from
 * mGameData.DBPropNums or, at zero stock, a fixed gem price, and each count label and diamond icon
 * is kept in step with that stock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILoopBattle : BaseView
{
    Button propButton;

    Button stopButton;
    Button propClseButton;
    Button collectBallButton;
    Button earthquakeButton;
    Button addBallButton;
    Button destroyButton;
    Button flashButton;
    Button fixationButton ;
    Button NOADSButton;
    [HideInInspector]
    public Slider scrollButton;
    Slider battleScoreSlider;
    Image earthquakeImage;
    Image addBallImage;
    Image destroyImage;
    Image flashImage;
    Image fixationImage;
    Image propLevelImage;

    Text currentScore;
    Text maxScore;
    Text earthquakeText;
    Text addBallText;
    Text destroyText;
    Text flashText;
    Text fixationText;
    Text ballCountText;
    Text recoverText;
    GameObject propPanel;

    GameObject movngCtrl;
    GameObject dropDown;
    GameObject bottomProp;
    Sprite originSprite;
    /// <summary>
    /// Set true by ShowPreview's delayed callback and never cleared in this class; while true,
    /// ShowBallCount ignores the position it is given and uses a fixed spot.
    /// </summary>
    public bool isFirst;

    Image TopBg;
    Image BomBg;
    void Awake()
    {
        // Looked up in Awake rather than Start, so ChangeLanguage can fill it even if it runs
        // before Start.
        recoverText = transform.Find("BottomPlane/BG/DropDown/Image/Count").GetComponent<Text>();

        ResolutionType type = DeviceUtil.ScreenType();
        // On this screen type the top and bottom planes are moved to fixed heights; position is
        // world space, not local.
        if (type == ResolutionType.Screen_Large_IphoneX)
        {
            Transform topPlane = transform.Find("TopPlane");
            Transform bottomPlane = transform.Find("BottomPlane");
            topPlane.position = Vector3.up * -1163;
            bottomPlane.position = Vector3.up * 280;
        }
        TopBg = transform.Find("TopPlane/Image").GetComponent<Image>();
        BomBg = transform.Find("BottomPlane/Image").GetComponent<Image>();
    }

    void Start()
    {
        //上部
        propButton = transform.Find("TopPlane/BG/prop").GetComponent<Button>();
        stopButton = transform.Find("TopPlane/BG/Stop").GetComponent<Button>();

        propPanel = transform.Find("PropInfor").gameObject;
        propLevelImage = propPanel.transform.Find("BG/Content/Image").GetComponent<Image>();
        propClseButton = transform.Find("PropInfor/Close").GetComponent<Button>();

        currentScore = transform.Find("TopPlane/BG/TitleScore").GetComponent<Text>();
        maxScore = transform.Find("TopPlane/BG/StarScorll/Trophy/Text").GetComponent<Text>();

        //底部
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
        flashImage = bottomProp.transform.Find("Prop/Flash/Diamond").GetComponent<Image>();
        fixationImage = bottomProp.transform.Find("Prop/Fixation/Diamond").GetComponent<Image>();

        earthquakeButton = bottomProp.transform.Find("Prop/Earthquake").GetComponent<Button>();
        addBallButton = bottomProp.transform.Find("Prop/AddBall").GetComponent<Button>();
        destroyButton = bottomProp.transform.Find("Prop/Destroy").GetComponent<Button>();
        flashButton = bottomProp.transform.Find("Prop/Flash").GetComponent<Button>();
        fixationButton = bottomProp.transform.Find("Prop/Fixation").GetComponent<Button>();
        collectBallButton = transform.Find("BottomPlane/BG/DropDown/Image").GetComponent<Button>();
        NOADSButton = transform.Find("BottomPlane/NOADSButton").GetComponent<Button>();

        scrollButton = movngCtrl.transform.Find("Slider").GetComponent<Slider>();
        originSprite = Resources.Load<Sprite>("Prefab/Textures/4_Gift");

        // Start with the prop bar raised and the ball-collect bar hidden.
        ShowBottmBar(1);

        // Listeners are added only here, and Start runs once per object, so handlers never stack.
        propButton.onClick.AddListener(OnPropButtonClick);
        stopButton.onClick.AddListener(OnStopButtonClick);
        propClseButton.onClick.AddListener(OnPropCloseButtonClick);
        collectBallButton.onClick.AddListener(OnCollectBallButton);
        earthquakeButton.onClick.AddListener(OnEarthquakeButtonClick);
        addBallButton.onClick.AddListener(OnAddBallButtonClick);
        destroyButton.onClick.AddListener(OnDestroyButtonClick);
        flashButton.onClick.AddListener(OnFlashButtonClick);
        fixationButton.onClick.AddListener(OnFixationButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
    }

    void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }

    public void ShowStarScroll()
    {
        // The float cast avoids integer division: a score of 500 against a threeStar of 2000 gives
        // 0.25 rather than 0. battleScoreSlider is assigned only in ReStarScroll, so that method
        // must run first. A threeStar of 0 gives infinity or NaN rather than an exception.
        battleScoreSlider.value = (float)mGameData.CurrentScore / mGameData.threeStar;
    }

    public void ReStarScroll()
    {
        // This is the only place battleScoreSlider is looked up.
        battleScoreSlider = transform.Find("TopPlane/BG/StarScorll/Image/FillImage").GetComponent<Slider>();
        battleScoreSlider.value = 0;
    }

    public void ShowBallCount(Vector2 pos, int count, bool isShow)
    {
        // The text is looked up again on every call and hidden first, so it ends up visible only
        // when isShow is true.
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();
        ballCountText.gameObject.SetActive(false);
        if (isShow)
        {
            // On the first shot the given position is replaced by (0, -4), which puts the text at
            // (2.5, 1.13); later calls place it 0.4 units above pos.
            if (isFirst == true)
            {
                pos = new Vector2(0, -4);
                ballCountText.transform.position = new Vector2(pos.x + 2.5f, pos.y + 5.13f);
            }
            else
            {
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

    //关卡模式和街机模式的显示分数
    public void ShowScore()
    {
        currentScore.text = mGameData.CurrentScore.ToString();
    }

    //街机模式的隐藏分数
    public void ReSetScore()
    {
        // Only the label is reset; mGameData.CurrentScore is left unchanged.
        currentScore.text = "0";
    }

    //点击开始
    public void ShowPreview()
    {
        // Undoes the timeScale 0 that the prop panel and the stop button leave behind.
        Time.timeScale = 1;
        GameController._instance.mapRoot.pushOk = true;
        mGameData.mGameModel = GameModel.C_Battle;
        // The star slider measures progress against the best score so far, so matching the record
        // fills it to 1.
        mGameData.threeStar = mGameData.MaxScore;
        PanelManager.instance.uiSettlement.isBack = false;
        // Clearing isCollectBall re-enables the stop and prop-close buttons, which return early
        // while it is set.
        GameController._instance.mapRoot.shootGun.isCollectBall = false;
        mGameData.OnBattle = true;
        // The max-score label, the bottom bar and the prop counts are refreshed 0.1 s later
        // through the logic scheduler rather than at once.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            isFirst = true;
            maxScore.text = mGameData.MaxScore.ToString();
            ShowBottmBar(1);
            ShowPropCount();
        }, 0.1f, string.Empty);
    }

    public void ShowBottmBar(int index)
    {
        // Index 1 shows the prop bar and hides the collect bar, 2 does the reverse, and any other
        // value does nothing. The hidden bar is deactivated and sent to (0, -220), and the shown
        // bar tweens back to the origin over 0.6 s.
        if (index == 1)
        {
            //道具栏的出现
            bottomProp.SetActive(true);
            bottomProp.transform.DOLocalMove(Vector2.zero, 0.6f);
            //收球栏的隐藏
            dropDown.SetActive(false);
            dropDown.transform.DOLocalMove(new Vector2(0, -220), 0.6f);
        }
        else if (index == 2)
        {
            //道具栏的隐藏
            bottomProp.SetActive(false);
            bottomProp.transform.DOLocalMove(new Vector2(0, -220), 0.6f);
            //收球栏的出现
            dropDown.SetActive(true);
            dropDown.transform.DOLocalMove(Vector2.zero, 0.6f);
        }
    }

    void OnPropButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        // Pauses play; OnPropCloseButtonClick restores timeScale and OnBattle.
        Time.timeScale = 0;
        mGameData.OnBattle = false;
        propPanel.SetActive(true);
        // The level image is switched on only in level mode, and it is not switched off here.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            propLevelImage.gameObject.SetActive(true);
        }
    }

    void OnStopButtonClick()
    {
        // Ignored while balls are being collected, and that includes calls from
        // OnApplicationPause.
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
        {
            return;
        }

        SoundManager.Instance.PlaySoundAudio("Click");

        mGameData.OnBattle = false;
        // Opens the settings and settlement panels, closes the current panel, and freezes time
        // last.
        GameController._instance.OpenUISetting();
        GameController._instance.OpenUISettlement();
        GameController._instance.pm.CloseCurrentPanel();
        Time.timeScale = 0;
    }

    void OnPropCloseButtonClick()
    {
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
        {
            return;
        }

        SoundManager.Instance.PlaySoundAudio("Click");

        Time.timeScale = 1;
        propPanel.SetActive(false);
        mGameData.OnBattle = true;
    }

    void OnCollectBallButton()
    {
        //音效
        SoundManager.Instance.PlayRecoverAudio();

        GameController._instance.mapRoot.RecyclingBall();
    }

    void OnEarthquakeButtonClick()
    {
        //音效
        SoundManager.Instance.PlayPorpitemAudio();

        // All five prop handlers follow this pattern: spend one stocked item if there is any, else
        // pay the gem price, else open the shop. After spending, DBPropNums is read again, so the
        // label shows whatever CaculatingPropNum left. At zero the label switches to the diamond
        // icon and the price; for example, a stock of 1 drops to 0 and the label becomes 200.
        if (mGameData.DBPropNums["0"] != 0)
        {
            DataManager.CaculatingPropNum(0, 1);
            GameController._instance.mapRoot.OnEarthquake();

            if (mGameData.DBPropNums["0"] == 0)
            {
                earthquakeImage.gameObject.SetActive(true);
                earthquakeText.text = "200";
            }
            else
            {
                earthquakeText.text = mGameData.DBPropNums["0"].ToString();
            }
        }
        else if (mGameData.CurrentGems >= 200)
        {
            mGameData.CurrentGems -= 200;
            GameController._instance.mapRoot.OnEarthquake();
        }
        else
        { 
            GameController._instance.OpenUIShop();
        }
    }

    void OnAddBallButtonClick()
    {
        //音效
        SoundManager.Instance.PlayPorpitemAudio();

        // Same pattern for key "1": one item or 100 gems adds 10 small balls to this round.
        if (mGameData.DBPropNums["1"] != 0)
        {
            DataManager.CaculatingPropNum(1, 1);
            GameController._instance.mapRoot.AddSmallBallInRound(10);

            if (mGameData.DBPropNums["1"] == 0)
            {
                addBallImage.gameObject.SetActive(true);
                addBallText.text = "100";
            }
            else
            {
                addBallText.text = mGameData.DBPropNums["1"].ToString();
            }
        }
        else if (mGameData.CurrentGems >= 100)
        {
            mGameData.CurrentGems -= 100;
            GameController._instance.mapRoot.AddSmallBallInRound(10);
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    void OnDestroyButtonClick()
    {
        //音效
        SoundManager.Instance.PlayPorpitemAudio();

        // Same pattern for key "2", priced at 150 gems.
        if (mGameData.DBPropNums["2"] != 0)
        {
            DataManager.CaculatingPropNum(2, 1);
            GameController._instance.mapRoot.CleanAlayerOfChunk();
            if (mGameData.DBPropNums["2"] == 0)
            {
                destroyImage.gameObject.SetActive(true);
                destroyText.text = "150";
            }
            else
            {
                destroyText.text = mGameData.DBPropNums["2"].ToString();
            }
        }
        else if (mGameData.CurrentGems >= 150)
        {
            mGameData.CurrentGems -= 150;
            GameController._instance.mapRoot.CleanAlayerOfChunk();
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    void OnFlashButtonClick()
    {
        //音效
        SoundManager.Instance.PlayPorpitemAudio();

        // Acts only when pushing is allowed and the last base collider is neither destroyed nor at
        // local y 12; otherwise only the sound plays. Indexing Count - 1 requires BaseColliders to
        // be non-empty.
        if (GameController._instance.mapRoot.pushOk && !GameController._instance.mapRoot.BaseColliders[GameController._instance.mapRoot.BaseColliders.Count - 1].isDestory)
        {
            if (GameController._instance.mapRoot.BaseColliders[GameController._instance.mapRoot.BaseColliders.Count - 1].transform.localPosition.y != 12)
            {
                if (mGameData.DBPropNums["3"] != 0)
                {
                    DataManager.CaculatingPropNum(3, 1);
                    GameController._instance.mapRoot.OnPushingUp(null);

                    if (mGameData.DBPropNums["3"] == 0)
                    {
                        flashImage.gameObject.SetActive(true);
                        flashText.text = "100";
                    }
                    else
                    {
                        flashText.text = mGameData.DBPropNums["3"].ToString();
                    }
                }
                else if (mGameData.CurrentGems >= 100)
                {
                    mGameData.CurrentGems -= 100;
                    GameController._instance.mapRoot.OnPushingUp(null);
                }
                else
                {
                    GameController._instance.OpenUIShop();
                }
            }
        }
    }

    void OnFixationButtonClick()
    {
        //音效
        SoundManager.Instance.PlayPorpitemAudio();

        // Same pattern for key "4", priced at 150 gems.
        if (mGameData.DBPropNums["4"] != 0)
        {
            DataManager.CaculatingPropNum(4, 1);
            GameController._instance.mapRoot.CreateSingleSquare();
            if (mGameData.DBPropNums["4"] == 0)
            {
                fixationImage.gameObject.SetActive(true);
                fixationText.text = "150";
            }
            else
            {
                fixationText.text = mGameData.DBPropNums["4"].ToString();
            }
        }
        else if (mGameData.CurrentGems >= 150)
        {
            mGameData.CurrentGems -= 150;
            GameController._instance.mapRoot.CreateSingleSquare();
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    private void ShowPropCount()
    {
        // Uses the same rule as the click handlers for each prop: a nonzero stock shows its count
        // and hides the diamond, while zero shows the diamond and the gem price (200, 100, 150,
        // 100 and 150 for keys 0 to 4).
        if (mGameData.DBPropNums["0"] != 0)
        {
            earthquakeImage.gameObject.SetActive(false);
            earthquakeText.text = mGameData.DBPropNums["0"].ToString();
        }
        else
        {
            earthquakeImage.gameObject.SetActive(true);
            earthquakeText.text = "200";
        }

        if (mGameData.DBPropNums["1"] != 0)
        {
            addBallImage.gameObject.SetActive(false);
            addBallText.text = mGameData.DBPropNums["1"].ToString();
        }
        else
        {
            addBallImage.gameObject.SetActive(true);
            addBallText.text = "100";
        }

        if (mGameData.DBPropNums["2"] != 0)
        {
            destroyImage.gameObject.SetActive(false);
            destroyText.text = mGameData.DBPropNums["2"].ToString();
        }
        else
        {
            destroyImage.gameObject.SetActive(true);
            destroyText.text = "150";
        }

        if (mGameData.DBPropNums["3"] != 0)
        {
            flashImage.gameObject.SetActive(false);
            flashText.text = mGameData.DBPropNums["3"].ToString();
        }
        else
        {
            flashImage.gameObject.SetActive(true);
            flashText.text = "100";
        }

        if (mGameData.DBPropNums["4"] != 0)
        {
            fixationImage.gameObject.SetActive(false);
            fixationText.text = mGameData.DBPropNums["4"].ToString();
        }
        else
        {
            fixationImage.gameObject.SetActive(true);
            fixationText.text = "150";
        }
    }

    public void ChangeLanguage()
    {
        // Requires the "Recover" key in the current language table.
        recoverText.text = mGameData.currentLanguageDic["Recover"];
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // Sending the app to the background mid-battle runs the stop flow, which pauses play and
        // opens the settlement panel; resuming alone does nothing.
        if (mGameData.OnBattle && pauseStatus)
        {
            OnStopButtonClick();
        }
    }
}
