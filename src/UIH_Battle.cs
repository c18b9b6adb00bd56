/*
 * Runs the battle screen's HUD: score, star progress, ball-count label, the five prop buttons, the
 * preview panel, pause and the timed gift countdown. Awake and Start find child widgets by path
 * and wire click handlers, so public methods called from outside work only after those lookups,
 * and some (ShowStarScroll, OnPreviewOKButtonClick) also need ShowH_BattleGift or ShowPreview
 * first. Game state lives in the shared mGameData (score, gems, prop counts, mode, award timer),
 * and gameplay effects go through GameController._instance.mapRoot. Pausing is done by setting
 * Time.timeScale to 0 and clearing mGameData.OnBattle, and each resume path sets both back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;


public class UIH_Battle : BaseView
{
    //----------------------------------UI-----------------------
    private Text ballCountText;


    private Button propButton, stopButton, propClseButton, collectBallButton, earthquakeButton, addBallButton, destroyButton,
       flashButton, fixationButton, previewOKButton, NOADSButton, vedioButton;

    /// <summary>
    /// Assigned in Start from the MovngCtrl child, so it stays null until Start has run.
    /// </summary>
    [HideInInspector]
    public Slider scrollButton;
    /// <summary>
    /// Assigned only in ShowH_BattleGift; ShowStarScroll reads it and needs that call first.
    /// </summary>
    private Slider battleScoreSlider;

    private Image earthquakeImage, addBallImage, destroyImage, flashImage, fixationImage, propHBallImage;

    private Animator newPlayerTip;

    private Text currentScore;//当前分数

    private Text earthquakeText, addBallText, destroyText, flashText, fixationText;

    /// <summary>
    /// Shown only while the award countdown runs; Update writes it as HH:MM:SS every frame while
    /// mGameData.isAward is true.
    /// </summary>
    public Text timeText;

    private Text previewText, propText;

    //--------------------------------GameObject------------------
    private GameObject propPanel, previewPanel, movngCtrl, dropDown, bottomProp;

    //----------------------------UI背景

    public Image gifts;

    //--------------------------------List--------------------

    private GameObject h_BallPreview;

    //--------------------------------------Sprite------------
    private Sprite H_BallOpenedGift, originSprite;

    public Sprite addBallSprite;
    /// <summary>
    /// Set true by OnPreviewOKButtonClick; while true, ShowBallCount ignores the passed position
    /// and uses a fixed spot.
    /// </summary>
    public bool isFirst;

    private Image TopBg, BomBg;

    /// <summary>
    /// Unscaled seconds elapsed in the current countdown minute, reset to 0 each time it passes 60.
    /// </summary>
    private float Timer;
    private int hour;
    //-----------------------------------
    private void Awake()
    {

        // These two texts are found in Awake rather than Start so ChangeLanguage can fill them
        // even if it runs before Start.
        previewText = transform.Find("PerviewPlane/Perview/BG/Text").GetComponent<Text>();
        propText = transform.Find("PropInfor/BG/Text").GetComponent<Text>();

        // On this screen class the top and bottom planes get fixed world positions; assigning
        // Vector3.up times a number also sets x and z to 0.
        if (DeviceUtil.ScreenType() == ResolutionType.Screen_Large_IphoneX)
        {
            Transform topPlane = transform.Find("TopPlane");
            Transform botomPlane = transform.Find("BottomPlane");
            topPlane.position = Vector3.up * -1163f;
            botomPlane.position = Vector3.up * 280f;
        }


        TopBg = transform.Find("TopPlane/Image").GetComponent<Image>();
        BomBg = transform.Find("BottomPlane/Image").GetComponent<Image>();
    }

    private void Start()
    {
        propButton = transform.Find("TopPlane/BG/prop").GetComponent<Button>();
        stopButton = transform.Find("TopPlane/BG/Stop").GetComponent<Button>();
        propPanel = transform.Find("PropInfor").gameObject;
        propHBallImage = propPanel.transform.Find("BG/Content/H_BallImage").GetComponent<Image>();
        propClseButton = transform.Find("PropInfor/Close").GetComponent<Button>();

        currentScore = transform.Find("TopPlane/BG/TitleScore").GetComponent<Text>();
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

        scrollButton = movngCtrl.transform.Find("Slider").GetComponent<Slider>();

        previewOKButton = transform.Find("PerviewPlane/Button").GetComponent<Button>();

        NOADSButton = transform.Find("BottomPlane/NOADSButton").GetComponent<Button>();

        // Both gift sprites must be loaded before ShowOpenedGift runs below, since it assigns one
        // of them to gifts.
        H_BallOpenedGift = Resources.Load<Sprite>("Prefab/Textures/DisableGift");
        originSprite = Resources.Load<Sprite>("Prefab/Textures/4_Gift");

        vedioButton = transform.Find("PerviewPlane/ViedioPBall").GetComponent<Button>();

        ShowOpenedGift();

        // Needs bottomProp and dropDown found above; index 1 shows the prop bar and hides the
        // collect-ball drop-down.
        ShowBottmBar(1);

        InitTime();

        propButton.onClick.AddListener(OnPropButtonClick);
        stopButton.onClick.AddListener(OnStopButtonClick);
        propClseButton.onClick.AddListener(OnPropCloseButtonClick);
        collectBallButton.onClick.AddListener(OnCollectBallButton);
        earthquakeButton.onClick.AddListener(OnEarthquakeButtonClick);
        addBallButton.onClick.AddListener(OnAddBallButtonClick);
        destroyButton.onClick.AddListener(OnDestroyButtonClick);
        flashButton.onClick.AddListener(OnFlashButtonClick);
        fixationButton.onClick.AddListener(OnFixationButtonClick);
        previewOKButton.onClick.AddListener(OnPreviewOKButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
        vedioButton.onClick.AddListener(OnVedioButtonClick);
    }

    //看视频+3
    private void OnVedioButtonClick()
    {
        // Reward path: adds 3 to currentPlusCount, which OnPreviewOKButtonClick later passes to
        // AddSmallBallInRound, and shows an award tip holding one sprite with count 3.
        UnityAdsAndAdmob.ShowUnityAd(() =>
        {
            mGameData.currentPlusCount += 3;
            Sprite[] sprites = new Sprite[] { addBallSprite };
            int[] counts = new int[] { 3 };
            GameController._instance.OpenUIAwardTip(1, sprites, counts);
        }, null, () => { }, null);

        UnityAdsAndAdmob._ins.ShowRewardVedio(state =>
        {
            // A state of 0 grants nothing; any other state grants the same +3 balls and tip as the
            // callback above.
            if (state == 0)
            {
            }
            else
            {
                mGameData.currentPlusCount += 3;
                Sprite[] sprites = new Sprite[] { addBallSprite };
                int[] counts = new int[] { 3 };
                GameController._instance.OpenUIAwardTip(1, sprites, counts);
            }
        });
    }

    private void Update()//计时
    {
        Jugde();
        // Unscaled delta keeps the countdown running while Time.timeScale is 0 during pauses.
        if (mGameData.isAward)
        {
            Timer += Time.unscaledDeltaTime;
            // Every full 60 seconds one minute is taken off; below 0 the minute wraps to 59 and an
            // hour is taken off, so 02:00 becomes 01:59.
            if (Timer > 60)
            {
                Timer = 0;
                mGameData.remainMinute--;
                if (mGameData.remainMinute < 0)
                {
                    this.hour++;
                    mGameData.remainMinute = 59;
                    mGameData.remainHour--;
                }
            }
            // Seconds shown count down from 59 as Timer grows, zero-padded when 9 or less: Timer
            // 12.7 gives 59-12 = 47, Timer 54.2 gives "05".
            string second = (59 - (int)Timer) <= 9 ? "0" + (59 - (int)Timer) : (59 - (int)Timer).ToString();
            string minute = mGameData.remainMinute <= 9 ? "0" + mGameData.remainMinute : mGameData.remainMinute.ToString();
            string hour = mGameData.remainHour <= 9 ? "0" + mGameData.remainHour : mGameData.remainHour.ToString();
            timeText.text = hour + ":" + minute + ":" + second;
            // The countdown ends at 00:00:00 or once remainHour goes negative; the gift goes back
            // to its closed sprite and the hint effect is shown again.
            if ((hour.Equals("00") && minute.Equals("00") && second.Equals("00")) || mGameData.remainHour < 0)
            {
                mGameData.isAward = false;
                ShowOpenedGift();
                PanelManager.instance.uiMain.ShowH_BallEffect();
            }
        }
    }

    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }
    //创建大礼包
    public void InitTime()
    {
        PanelManager.instance.uiMain.ShowH_BallEffect();

        if (mGameData.isAward)
        {
            // Minutes and seconds left in the current hour; Timer is seeded with the difference in
            // seconds from the stored opening second, and Update counts down from there.
            mGameData.remainMinute = 59 - System.DateTime.Now.Minute;
            Timer = Mathf.Abs(System.DateTime.Now.Second - mGameData.OpenGiftTimerSecond);
            if (System.DateTime.Now.Day - mGameData.OpenGiftTimeDay == 0)
            {
                // Opened today: at 10:20 this gives 23-10+6 = 19 hours and 39 minutes, which ends
                // close to 06:00 tomorrow.
                mGameData.remainHour = 23 - System.DateTime.Now.Hour + 6;
            }
            else if (Mathf.Abs(System.DateTime.Now.Day - mGameData.OpenGiftTimeDay) == 1 || System.DateTime.Now.AddDays(-1).Day == mGameData.OpenGiftTimeDay)
            {
                // At 03:xx this leaves 3 hours; at 08:xx it gives -2, which the remainHour check
                // below handles as expired.
                mGameData.remainHour = 6 - System.DateTime.Now.Hour;
            }
            else
            {
                // Two or more days apart: the award is over, the stored opening time is cleared
                // and the gift shows as closed.
                mGameData.isAward = false;
                mGameData.OpenGiftTimeHour = 0;
                mGameData.OpenGiftTimeDay = 0;
                mGameData.OpenGiftTimerMinute = 0;
                mGameData.OpenGiftTimerSecond = 0;
                ShowOpenedGift();
            }

            // A negative hour count means 06:00 has already passed, so the same reset runs.
            if (mGameData.remainHour < 0)
            {
                mGameData.isAward = false;
                mGameData.OpenGiftTimeHour = 0;
                mGameData.OpenGiftTimeDay = 0;
                mGameData.OpenGiftTimerMinute = 0;
                mGameData.OpenGiftTimerSecond = 0;
                ShowOpenedGift();
            }

        }
    }


    /// <summary>
    /// Called every frame from Update. In H_Battle, once the score reaches threeStar, it shows the
    /// gift container and plays the star sound only when the container is switched on, not on every
    /// frame after.
    /// </summary>
    private void Jugde()
    {
        if (mGameData.mGameModel == GameModel.H_Battle && mGameData.CurrentScore >= mGameData.threeStar)
        {
            if (!gifts.transform.parent.gameObject.activeSelf)
            {
                SoundManager.Instance.PlayStarAudio();
                gifts.transform.parent.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// In H_Battle the gift is always visible, with the opened sprite and timer while the award
    /// runs, or the closed sprite otherwise. In other modes only the timer is hidden.
    /// </summary>
    public void ShowOpenedGift()
    {
        if (mGameData.mGameModel == GameModel.H_Battle)
        {
            gifts.transform.parent.gameObject.SetActive(true);
            if (mGameData.isAward)
            {
                gifts.sprite = H_BallOpenedGift;
                timeText.gameObject.SetActive(true);
            }
            else
            {
                gifts.sprite = originSprite;
                timeText.gameObject.SetActive(false);

                // Outside the award the stored opening day, hour and minute are set to 32, 25 and
                // 61, which lie outside any real calendar day, hour and minute.
                mGameData.OpenGiftTimeDay = 32;
                mGameData.OpenGiftTimeHour = 25;
                mGameData.OpenGiftTimerMinute = 61;
                mGameData.OpenGiftTimerSecond = 0;
            }
        }
        else
        {
            timeText.gameObject.SetActive(false);
        }
    }


    public void ShowStarScroll()
    {
        // The float cast keeps the fraction from being truncated: score 150 with threeStar 300
        // gives 0.5.
        battleScoreSlider.value = (float)mGameData.CurrentScore / mGameData.threeStar;
    }


    public void ShowH_BattleGift()
    {
        // Resolves the star slider that ShowStarScroll writes, then starts it empty.
        battleScoreSlider = transform.Find("TopPlane/BG/StarScorll/Image/FillImage").GetComponent<Slider>();
        gifts.transform.parent.gameObject.SetActive(true);
        battleScoreSlider.value = 0;
    }



    /// <summary>
    /// Looks the label up on every call, then hides it and shows it again only when isShow is true.
    /// Before the preview is confirmed the label sits 0.4 above pos; once isFirst is set it always
    /// goes to (2.5, 1.13), which comes from (0, -4) plus the fixed offsets.
    /// </summary>
    public void ShowBallCount(Vector2 pos, int count, bool isShow)
    {
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();

        ballCountText.gameObject.SetActive(false);
        if (isShow)
        {
            if (isFirst)
            {
                pos = new Vector2(0, -4f);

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

    public void ShowScore()
    {
        currentScore.text = mGameData.CurrentScore.ToString();

    }

    public void ReSetScore()
    {
        currentScore.text = "0";
    }

    /// <summary>
    /// Starts the award countdown: isAward makes Update run the timer, and the 23:59:59 text stays
    /// only until Update writes the real remaining time.
    /// </summary>
    public void ShowTimeText()
    {
        mGameData.isAward = true;
        timeText.gameObject.SetActive(true);
        timeText.text = "23:59:59";

    }
    /// <summary>
    /// Prepares a new H_Battle round: resumes time, resets the map's diamond count and opens the
    /// preview panel. previewPanel and h_BallPreview are resolved here, so OnPreviewOKButtonClick
    /// needs this to run first.
    /// </summary>
    public void ShowPreview()
    {
        Time.timeScale = 1;
        mGameData.mGameModel = GameModel.H_Battle;

        GameController._instance.mapRoot.diamondCount = 0;



        PanelManager.instance.uiSettlement.isBack = false;

        previewPanel = transform.Find("PerviewPlane").gameObject;
        h_BallPreview = previewPanel.transform.Find("Perview/BG/H_BallPreview").gameObject;

        ShowOpenedGift();
        previewPanel.SetActive(true);

        // Clears the collecting flag so the prop and pause buttons, which return early while it is
        // set, respond again.
        GameController._instance.mapRoot.shootGun.isCollectBall = false;
        if (mGameData.mGameModel == GameModel.H_Battle)
        {
            h_BallPreview.SetActive(true);
        }


    }
    /// <summary>
    /// Swaps the bottom bar over 0.6-second tweens: 1 shows the props at the origin and moves the
    /// drop-down to y -220, 2 does the reverse, and any other index does nothing.
    /// </summary>
    public void ShowBottmBar(int index)
    {
        if (index == 1)
        {
            bottomProp.SetActive(true);
            bottomProp.transform.DOLocalMove(Vector2.zero, 0.6f);
            dropDown.SetActive(false);
            dropDown.transform.DOLocalMove(new Vector2(0, -220f), 0.6f);
        }
        else if (index == 2)
        {
            bottomProp.SetActive(false);
            bottomProp.transform.DOLocalMove(new Vector2(0, -220f), 0.6f);
            dropDown.SetActive(true);
            dropDown.transform.DOLocalMove(Vector2.zero, 0.6f);
        }
    }
    /// <summary>
    /// Ignored while balls are being collected; otherwise it pauses the game and opens the prop
    /// panel, which OnPropCloseButtonClick undoes.
    /// </summary>
    private void OnPropButtonClick()//点击道具按钮事件
    {
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
            return;
        SoundManager.Instance.PlaySoundAudio("Click");
        Time.timeScale = 0;
        mGameData.OnBattle = false;
        propPanel.SetActive(true);
        if (mGameData.mGameModel == GameModel.H_Battle)
        {
            propHBallImage.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the settings and settlement panels, closes the panel manager's current panel and
    /// pauses. OnApplicationPause also calls it when the app goes to the background during battle.
    /// </summary>
    private void OnStopButtonClick()//暂停
    {
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
            return;
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.OnBattle = false;
        GameController._instance.OpenUISetting();
        GameController._instance.OpenUISettlement();
        GameController._instance.pm.CloseCurrentPanel();
        Time.timeScale = 0;
    }
    private void OnPropCloseButtonClick()//关闭道具界面
    {

        SoundManager.Instance.PlaySoundAudio("Click");
        Time.timeScale = 1;
        propPanel.SetActive(false);

        mGameData.OnBattle = true;
    }

    private void OnCollectBallButton()//收集球
    {

        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.RecyclingBall();
    }

    /// <summary>
    /// Prop buttons follow one pattern: an owned prop (count in DBPropNums, key 0 to 4) is used
    /// first, else the gem price is paid, else the shop opens. The earthquake costs 200 gems.
    /// </summary>
    private void OnEarthquakeButtonClick()//地震按钮 
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        if (mGameData.DBPropNums["0"] != 0)
        {
            // Takes one earthquake from the owned count; the count is read again below to refresh
            // the label.
            DataManager.CaculatingPropNum(0, 1);
            GameController._instance.mapRoot.OnEarthquake();
            // When the last owned one is used, the label switches to the diamond icon and gem
            // price, so a count of 1 becomes "200".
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
            // Paying with gems does not change the prop label, which already shows the price.
            mGameData.CurrentGems -= 200;
            GameController._instance.mapRoot.OnEarthquake();
        }
        else
        {
            GameController._instance.OpenUIShop();

        }

    }

    /// <summary>
    /// Same pattern with key 1 and a price of 100 gems; each use adds 10 balls to the round.
    /// </summary>
    private void OnAddBallButtonClick()// 加10颗球
    {
        SoundManager.Instance.PlaySoundAudio("Click");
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

    /// <summary>
    /// Same pattern with key 2 and a price of 150 gems.
    /// </summary>
    private void OnDestroyButtonClick()// 消除球
    {
        SoundManager.Instance.PlaySoundAudio("Click");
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
    /// <summary>
    /// Same pattern with key 3 and a price of 100 gems; calls OnPushingUp with no argument.
    /// </summary>
    private void OnFlashButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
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

    /// <summary>
    /// Same pattern with key 4 and a price of 150 gems.
    /// </summary>
    private void OnFixationButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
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
    /// <summary>
    /// Syncs all five prop slots with DBPropNums: a non-zero count hides the diamond icon and shows
    /// the count, and zero shows the icon and the gem price (200, 100, 150, 100, 150).
    /// </summary>
    private void ShowPropCount()
    {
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
    /// <summary>
    /// Ends the preview and starts play: isFirst moves the ball-count label to its fixed spot,
    /// bonus balls from currentPlusCount are added, and the prop bar is refreshed.
    /// </summary>
    private void OnPreviewOKButtonClick()//点击预览界面OK按钮
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        isFirst = true;
        previewPanel.SetActive(false);
        mGameData.OnBattle = true;



        // currentPlusCount is only read here, not reset, so the same bonus is added on each
        // confirm until other code changes it.
        if (mGameData.currentPlusCount > 0)
        {
            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
        }

        ShowBottmBar(1);

        ShowPropCount();

        GameController._instance.mapRoot.HidePreview();
    }
    public void ChangeLanguage()
    {
        // Both texts use the same language key.
        previewText.text = mGameData.currentLanguageDic["H_BallPreview"];
        propText.text = mGameData.currentLanguageDic["H_BallPreview"];
    }

    /// <summary>
    /// Pauses through the normal stop path only when the app is sent to the background during
    /// active battle.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (mGameData.OnBattle && pauseStatus)
            OnStopButtonClick();
    }
}
