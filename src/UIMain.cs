/*
 * Runs the main menu screen. It looks up child UI elements by path and wires their clicks to
 * sound, panels, the two game modes, language switching and a seven-day sign-in reward. Awake
 * builds the level list and picks a layout width from the screen. The Start coroutine binds
 * buttons and refreshes the counters, then waits for the end of the frame before applying the
 * saved language. The sign-in handlers share state: isCanAward and isSign gate the buttons, while
 * mGameData.CurrentSignInTimes and SignInTimer pick the reward and record whether today's claim is
 * done. Ad and reward-video callbacks grant extra or doubled rewards through CheckVedio and then
 * save player data.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SimpleJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIMain:BaseView{

    /// <summary>
    /// One entry per level, with IDs starting at 1, built in InitLevel and shared with DataManager.
    /// </summary>
    List<UILevelItem> _LevelItems;
    GameObject settingPanel;
    Transform content;
    RectTransform RectContent;
    Scrollbar scorBar;
    GameObject levelItem;
    Button settingButton;
    Button colseButton;
    Button musicButton;
    Button signInButton;
    Button closeSignInButton;
    /// <summary>
    /// Claims today's reward. It is made non-interactable after a claim, and whenever
    /// OnSignInButtonClick finds isCanAward false.
    /// </summary>
    Button CheckButton;       //签到
    Button SignVedioButton;
    Button h_BallPattern;
    Button LoopPatternButton;
    Button bottomShopButton;  //商店
    Button bottomBallButton;
    Button languageButton;
    Button englishButton;
    Button chineseButton;
    /// <summary>
    /// Start uses this button without looking it up, so it has to be set from outside before Start
    /// runs. Start hides it and attaches the restore-purchases handler.
    /// </summary>
    public Button PurchserOut;
    Button NOADSLoginButton;
    Button NOADSSettingButton;
    Text levelText;
    Text starText;
    Text userDiamond;
    /// <summary>
    /// ChangeText writes indices 0 through 7, so the array needs at least eight entries.
    /// </summary>
    public Text[] needChangeLanguage;
    /// <summary>
    /// Index 0 is dimmed when the video bonus follows an earlier claim, and index 1 when the video
    /// replaces the claim. OnSignInButtonClick restores or dims both.
    /// </summary>
    public Text[] signText;
    Transform musicOn;
    Transform musicOff;
    Transform signInPanel;            //签到界面
    /// <summary>
    /// One tick mark per day of the cycle. After each claim the mark at index CurrentSignInTimes -
    /// 1 is shown, and since the counter reaches 7, at least seven entries are needed.
    /// </summary>
    public GameObject[] CheckArray;
    /// <summary>
    /// Keeps OnMusicButtonClick to one branch per click: the first branch clears it so the second
    /// is skipped, and the method sets it back to true at the end.
    /// </summary>
    bool isPress = true;
    /// <summary>
    /// Starts at 1. Awake sets it to 1.1 for the iPhone X screen type or a 1440 by 2560 screen, and
    /// back to 1 for a 1080 by 1920 iPhone or the iPad type.
    /// </summary>
    public float width = 1;
    GameObject h_BallEffectObj;
    GameObject language;
    /// <summary>
    /// Reward icons used by the sign-in tables. Index 0 goes with gems, and indices 1 to 4 go with
    /// the props. Indices up to 4 are read, so five entries are needed.
    /// </summary>
    public Sprite[] ItemSprite;
    JsonObject Jdata;

    int TotalStar;
    /// <summary>
    /// True while today's reward is still unclaimed. It is set by OnCheckSign and ShowCheck, and
    /// cleared after a claim.
    /// </summary>
    bool isCanAward;
    /// <summary>
    /// Set once a claim has been made this session. ShowSignPanel then stops auto-opening, and the
    /// video handler uses it to choose between a bonus and a doubled claim.
    /// </summary>
    bool isSign;
    /// <summary>
    /// Disabled-look colours, filled in OnSignInButtonClick and applied to both sign-in buttons
    /// whenever they are switched off.
    /// </summary>
    ColorBlock cb = new ColorBlock();

    ResolutionType type;
    public Image singImage;
    /// <summary>
    /// The level list is built first, then the scroll content components are cached. The screen
    /// checks run in order, so a later match overrides the width an earlier one set.
    /// </summary>
    private void Awake()
    {

        InitLevel(); //初始化 关卡开放
        type = DeviceUtil.ScreenType();
        _Content = transform.Find("CenterContent/Scroll View/Viewport/Content").gameObject;
        _ContentGroup = _Content.GetComponent<GridLayoutGroup>();
        _ContentSizeFitter = _Content.GetComponent<ContentSizeFitter>();
        _LevelSelectPanel = transform.Find("CenterContent").GetComponent<UILevelSelect>();
        if (type == ResolutionType.Screen_Large_IphoneX)//iphoneX适配
        {
            // On the iPhone X screen type the bottom bar is moved up and the width is raised.
            Transform BotPlane = transform.Find("BottonPlane");
            BotPlane.localPosition = new Vector3(0, 140, 0);
            width = 1.1f;
        }
        if (Screen.width == 1440 && Screen.height == 2560)
        {
            width = 1.1f;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.width == 1080 && Screen.height == 1920)
        {
            width = 1f;
        }
        if (type == ResolutionType.Screen_Large_Ipad)
        {
            width = 1f;
        }
    }

    /// <summary>
    /// Binds every button, then fills the gem and star labels from mGameData. Work that depends on
    /// other panels, such as the timer, glow and language, runs only after the end-of-frame wait.
    /// </summary>
    private IEnumerator Start()
    {
        settingButton = transform.Find("TopPlane/BG/Setting").GetComponent<Button>();
        colseButton = transform.Find("SettingPlane/Close").GetComponent<Button>();
        settingPanel = transform.Find("SettingPlane").gameObject;

        language = transform.Find("LanguageSelect").gameObject;

        signInPanel = transform.Find("SignInPlane");
        starText = transform.Find("TopPlane/BG/TotalStar/Text").GetComponent<Text>();
        musicButton = transform.Find("SettingPlane/Music").GetComponent<Button>();

        englishButton = language.transform.Find("ENButton").GetComponent<Button>();
        chineseButton = language.transform.Find("CNButton").GetComponent<Button>();
        languageButton = transform.Find("SettingPlane/Language").GetComponent<Button>();

        signInButton = transform.Find("TopPlane/BG/LoginGifts").GetComponent<Button>();
        closeSignInButton = signInPanel.Find("CloseButton").GetComponent<Button>();

        CheckButton = signInPanel.transform.Find("BG/SignInButton").GetComponent<Button>();
        SignVedioButton = signInPanel.transform.Find("BG/VedioButton").GetComponent<Button>();

        h_BallPattern = transform.Find("BottonPlane/BG/H_BALL").GetComponent<Button>();
        LoopPatternButton = transform.Find("BottonPlane/BG/LOOP").GetComponent<Button>();

        bottomShopButton = transform.Find("BottonPlane/BG/Shop").GetComponent<Button>();
        bottomBallButton = transform.Find("BottonPlane/BG/BALL").GetComponent<Button>();
        NOADSLoginButton = transform.Find("SignInPlane/NOADSButton").GetComponent<Button>();
        NOADSSettingButton = transform.Find("SettingPlane/NOADSButton").GetComponent<Button>();


        musicOn = musicButton.transform.Find("MusicOn");
        musicOff = musicButton.transform.Find("MusicOFF");

        userDiamond = transform.Find("TopPlane/BG/Used/Text").GetComponent<Text>();

        h_BallEffectObj = transform.Find("BottonPlane/BG/H_BALL/H_Ball_glow").gameObject;
        // Saved before any handler changes it, so OnSignInButtonClick can restore the original
        // sprites on both sign-in buttons when it re-enables them.
        StartState = SignVedioButton.spriteState;
        settingButton.onClick.AddListener(OnSettingButtonClick);
        colseButton.onClick.AddListener(OnCloseButtonClick);
        musicButton.onClick.AddListener(OnMusicButtonClick);
        languageButton.onClick.AddListener(OnLanguageButtonClick);
        englishButton.onClick.AddListener(OnEnglishButtonClick);
        chineseButton.onClick.AddListener(OnChineseButtonClick);
        bottomShopButton.onClick.AddListener(OnShopButtonClick);
        bottomBallButton.onClick.AddListener(OnBallButtonClick);


        signInButton.onClick.AddListener(OnSignInButtonClick);
        closeSignInButton.onClick.AddListener(OnSignInPanelCloseClick);
        CheckButton.onClick.AddListener(OnCheckButtonClick);
        SignVedioButton.onClick.AddListener(OnSignVedioButtonClick);
        h_BallPattern.onClick.AddListener(OnH_BallPatternButtonClick);
        LoopPatternButton.onClick.AddListener(OnLoopPatternButtonClick);

        NOADSLoginButton.onClick.AddListener(OnNOADSButtonClick);
        NOADSSettingButton.onClick.AddListener(OnNOADSButtonClick);


        InitItemID();

        userDiamond.text = mGameData.CurrentGems.ToString();

        UpdateTotalStar();

        language.SetActive(false);
        h_BallEffectObj.SetActive(false);

        // The remaining steps run at the end of this frame rather than immediately.
        yield return new WaitForEndOfFrame();
        CaculateLevelItemListPos();
        PanelManager.instance.uIH_Battle.InitTime();
        ShowH_BallEffect();
        InitLanguage();
        PurchserOut.gameObject.SetActive(false);
        // Restores earlier purchases; when the restore finishes, its callback applies the no-ads
        // setting.
        PurchserOut.onClick.AddListener(() =>
        {
            GameController._instance.purchaser.RestorePurchases(() =>
            {
                UnityAdsAndAdmob.NoADSSeting();
            });
        });
    }

    private void Update()
    {


    }
    //打开多功能广告面板
    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }

    //初始化 关卡 开放 数据
    void InitLevel() {
        _LevelItems = new List<UILevelItem>();
        // Creates one item per entry of levelCount. For example, a length of 3 gives items with
        // IDs 1, 2 and 3.
        for(int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++) {
            UILevelItem item = new UILevelItem();
            item._LevelID = i + 1;
            _LevelItems.Add(item);
        }
        // DataManager holds this same list instance, so changes made through either reference are
        // seen by both.
        DataManager._levelItems=_LevelItems;
        DataManager.LoadLevelStarInfo();

    }
    public void CaculateLevelItemListPos()
    {
    }
    public UIMain()
    {
    }
    void InitItemID()
    {

    }
    /// <summary>
    /// Starts loop mode: it sets the colours, switches the mode to C_Battle, opens the loop UI and
    /// loads 60 balls. It clears the score and star counters before rebuilding the loop level and
    /// resetting the death flag.
    /// </summary>
    void OnLoopPatternButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
        Camera.main.backgroundColor = HexColor.HexToColor("153D5AFF");
        mGameData.mGameModel = GameModel.C_Battle;
        GameController._instance.OpenUILoopBattle();
        PanelManager.instance.uILoopBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(60);
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        GameController._instance.mapRoot.initLoopModel();
        PanelManager.instance.uILoopBattle.ReStarScroll();
        GameController._instance.mapRoot._IsDie = false;
    }

    /// <summary>
    /// Starts challenge mode. It uses the same colours, ball count and score reset as loop mode,
    /// but loads a random challenge map with its star thresholds before showing the gift UI and the
    /// diamond.
    /// </summary>
    void OnH_BallPatternButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
        Camera.main.backgroundColor = HexColor.HexToColor("153D5AFF");

        mGameData.mGameModel = GameModel.H_Battle;
        GameController._instance.OpenUIH_Battle();
        PanelManager.instance.uIH_Battle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(60);
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;

        mGameData.successStars=0;
        ShowH_Ball();//展示挑战
        PanelManager.instance.uIH_Battle.ShowH_BattleGift();
        GameController._instance.mapRoot.ShowDiamond();
        GameController._instance.mapRoot._IsDie = false;

    }


    public void ShowH_Ball()
    {
        // Random.Range with int arguments excludes the upper bound, hence the + 1. With five
        // challenge maps, id falls in 1 to 5, giving keys "Map_1" to "Map_5".
        int id = UnityEngine.Random.Range(1,GameController._instance.mapRoot.levelBuilder.H_BattleCount.Length+1);//随机取一个 挑战模式的 关卡
        string data = GameController._instance.mapRoot.levelBuilder.GetH_BallData("Map_" + id);
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(data);
        GameController._instance.mapRoot.OnBattle();
        //挑战模式的星级信息需要 调用 另外的一个快捷编辑器
        string h_battleGift = GameController._instance.mapRoot.levelBuilder.GetH_BattleGiftData("Map_"+id);
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject(h_battleGift) as JsonObject; //从父类 转到 自己,里面的 数据都是自己的
        // If any of the three threshold strings is missing or empty, the error is logged and the
        // method returns. In that case oneStar, twoStar and threeStar keep their previous values,
        // although the map has already been loaded.
        if (string.IsNullOrEmpty(jsonObject.GetString("OneStart"))||
            string.IsNullOrEmpty(jsonObject.GetString("TwoStart"))
            ||string.IsNullOrEmpty(jsonObject.GetString("ThreeStart")))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }
        // int.Parse throws if a stored threshold is not a whole number.
        mGameData.oneStar = int.Parse(jsonObject.GetString("OneStart"));
        mGameData.twoStar = int.Parse(jsonObject.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(jsonObject.GetString("ThreeStart"));
    }
    //开关设置界面
    void OnSettingButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        settingPanel.SetActive(true);
        // Opening settings also asks the ad helper to show an AdMob ad.
        UnityAdsAndAdmob._ins.ShowAdmob();
    }

    void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        settingPanel.SetActive(false);
    }

    //开关音乐
    void OnMusicButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        if (isPress && !SoundManager.Instance.isStop)
        {
            isPress = false;
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);
            SoundManager.Instance.StopSoundAudio();
        }

        if (isPress && SoundManager.Instance.isStop)
        {
            isPress = false;
            musicOn.gameObject.SetActive(true);
            musicOff.gameObject.SetActive(false);
            SoundManager.Instance.OpenSoundAudio();
        }
        isPress = true;
    }
    //打开语言选择
    void OnLanguageButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        language.SetActive(true);
    }
    void OnEnglishButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // The choice is stored in PlayerPrefs under "language" so InitLanguage can restore it on
        // the next launch.
        mGameData.language = "EN";
        PlayerPrefs.SetString("language", mGameData.language);
        mGameData.currentLanguageDic = mGameData.languagesENDic;
        ChangeText();
        language.SetActive(false);
        settingPanel.SetActive(false);
    }

    void OnChineseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.language = "CN";
        PlayerPrefs.SetString("language", mGameData.language);
        mGameData.currentLanguageDic = mGameData.languagesCNDic;
        ChangeText();
        language.SetActive(false);
        settingPanel.SetActive(false);
    }

    /// <summary>
    /// Every key used here must exist in the current dictionary. After the eight local labels are
    /// set, the other panels are told to refresh their own text.
    /// </summary>
    void ChangeText()
    {
        needChangeLanguage[0].text = mGameData.currentLanguageDic["Language"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["SignName"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["SignIn"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["Double"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["Shop"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["Ball"];
        needChangeLanguage[6].text = mGameData.currentLanguageDic["Infinity"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["Treasure"];

        PanelManager.instance.uiBattle.ChangeLanguage();
        PanelManager.instance.uiSettlement.ChangeLanguage();
        PanelManager.instance.uILoopResult.ChangeLanguage();
        PanelManager.instance.uIH_BattleResult.ChangeLanguage();
        PanelManager.instance.uIH_Battle.ChangeLanguage();
        PanelManager.instance.uILoopBattle.ChangeLanguage();
        PanelManager.instance.uIShopPanel.ChangeLanguage();
    }
    /// <summary>
    /// 初始化语言包
    /// </summary>
    void InitLanguage()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, which leads to the else
        // branch. That branch stores EN as the default. A stored value other than EN or CN keeps
        // whatever dictionary was current before ChangeText runs.
        if (PlayerPrefs.GetString("language") != null && !PlayerPrefs.GetString("language").Equals(string.Empty))
        {
            mGameData.language = PlayerPrefs.GetString("language");
            if (mGameData.language.Equals("EN"))
            {
                mGameData.currentLanguageDic = mGameData.languagesENDic;
            }
            else if (mGameData.language.Equals("CN"))
            {
                mGameData.currentLanguageDic = mGameData.languagesCNDic;
            }
            ChangeText();
        }
        else
        {
            mGameData.language = "EN";
            PlayerPrefs.SetString("language", mGameData.language);
            mGameData.currentLanguageDic = mGameData.languagesENDic;
            ChangeText();
        }
    }


    /// <summary>
    /// 打开商店界面   全皮肤主题界面
    /// </summary>
    void OnShopButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUIShop();
        PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(0);
    }
    /// <summary>
    /// 打开小球界面   仅小球皮肤界面
    /// </summary>
    void OnBallButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUIShop();
        PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(1);
        PanelManager.instance.uIShopPanel.InitShopHoodle();

    }
    /// <summary>
    /// 每日签到
    /// </summary>
    void OnSignInButtonClick()
    {
        // Builds the disabled look reused by every handler that turns the sign-in buttons off. The
        // colour multiplier is set to 1.
        cb.disabledColor = HexColor.HexToColor("B6B6B6FF");
        cb.colorMultiplier = 1f;
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob._ins.ShowAdmob();
        // Recomputes isCanAward from the stored date before deciding how the buttons look.
        OnCheckSign();  //签到管理
        //开关按钮是否可用
        if (isCanAward)
        {
            CheckButton.interactable = true;
            SignVedioButton.interactable = true;
            SignVedioButton.transition = Selectable.Transition.SpriteSwap;
            SignVedioButton.spriteState = StartState;
            CheckButton.transition = Selectable.Transition.SpriteSwap;
            CheckButton.spriteState = StartState;
            singImage.color = Color.white;//透明度
            signText[0].color = Color.white;
            signText[1].color = Color.white;
        }
        else
        {
            CheckButton.interactable = false;
            SignVedioButton.interactable = false;
            SignVedioButton.transition = Selectable.Transition.ColorTint;
            SignVedioButton.colors = cb;
            CheckButton.transition = Selectable.Transition.ColorTint;
            CheckButton.colors = cb;


            // The RGB values 255f / 255 equal 1, so only the alpha changes, to half opacity.
            singImage.color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
            signText[0].color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);
            signText[1].color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);
        }
        signInPanel.gameObject.SetActive(true);
    }

    void OnSignInPanelCloseClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        signInPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// 签到Btn
    /// </summary>
    void OnCheckButtonClick()
    {

        SoundManager.Instance.PlaySoundAudio("Click");
        // The counter modulo 7 picks the day's reward. For example, a counter of 3 gives 250 gems,
        // and a counter of 7 gives 7 % 7 = 0, which is 50 gems. Case 6 grants three items at once.
        switch (mGameData.CurrentSignInTimes % 7)
        {
            case 0:
                mGameData.CurrentGems += 50;
                OnInOneSingTips(1, ItemSprite[0], 50);
                break;
            case 1:
                DataManager.AddPropNum(0, 1);
                OnInOneSingTips(1, ItemSprite[1], 1);
                break;
            case 2:
                DataManager.AddPropNum(3, 2);
                OnInOneSingTips(1, ItemSprite[4], 2);
                break;
            case 3:
                mGameData.CurrentGems += 250;
                OnInOneSingTips(1, ItemSprite[0], 250);
                break;
            case 4:
                DataManager.AddPropNum(1, 3);
                OnInOneSingTips(1, ItemSprite[3], 3);
                break;
            case 5:
                mGameData.CurrentGems += 350;
                OnInOneSingTips(1, ItemSprite[0], 350);
                break;
            case 6:
                mGameData.CurrentGems += 400;
                DataManager.AddPropNum(0, 1);
                DataManager.AddPropNum(2, 1);
                OnInThreeSingTips(3, ItemSprite[0], ItemSprite[1], ItemSprite[2], 400, 1, 1);
                break;

        }
        UpdateTotalStar();

        isSign = true;
        // Today's date in yyyyMMdd form marks the claim; OnCheckSign compares against it.
        mGameData.SignInTimer = DateTime.Now.ToString("yyyyMMdd");
        // The counter wraps from 7 to 1 instead of going to 8. For example, 6 becomes 7 and ticks
        // index 6, while 7 becomes 1 and ticks index 0.
        if (mGameData.CurrentSignInTimes == 7)
        {
            mGameData.CurrentSignInTimes = 1;
        }
        else
        {
            ++mGameData.CurrentSignInTimes;
        }
        isCanAward = false;
        CheckArray[mGameData.CurrentSignInTimes - 1].SetActive(true);
        CheckButton.interactable = false;
        CheckButton.transition = Selectable.Transition.ColorTint;
        CheckButton.colors = cb;
        // Saved after the counter and date change, so the claim is kept.
        DataManager.SavePlayerDataNormal();
    }
    /// <summary>
    /// 一个道具
    /// </summary>
    public void OnInOneSingTips(int itemNum, Sprite ItemSprite, int ItemNum)
    {
        Sprite[] sprite = { ItemSprite };
        int[] num = { ItemNum };
        GameController._instance.OpenUIAwardTip(itemNum, sprite, num);
    }

    /// <summary>
    /// 两个道具
    /// </summary>
    public void OnInTwoSingTips(int itemNum, Sprite ItemSprite, Sprite ItemSprite2, int ItemNum, int ItemNum2)
    {
        Sprite[] sprite = { ItemSprite, ItemSprite2 };
        int[] num = { ItemNum, ItemNum2 };
        GameController._instance.OpenUIAwardTip(itemNum, sprite, num);
    }

    /// <summary>
    /// 三个个道具
    /// </summary>
    public void OnInThreeSingTips(int itemNum, Sprite ItemSprite, Sprite ItemSprite2, Sprite ItemSprite3, int ItemNum, int ItemNum2, int ItemNum3)
    {
        Sprite[] sprite = { ItemSprite, ItemSprite2, ItemSprite3 };
        int[] num = { ItemNum, ItemNum2, ItemNum3 };
        GameController._instance.OpenUIAwardTip(itemNum, sprite, num);

    }

    /// <summary>
    /// A stored date equal to today's local date blocks the claim. Any other stored value, earlier
    /// or not, allows it, as does an empty value.
    /// </summary>
    void OnCheckSign()
    {//天数不等于空
        if (!string.IsNullOrEmpty(mGameData.SignInTimer))
        {//天数等于当天时间
            if (mGameData.SignInTimer == DateTime.Now.ToString("yyyyMMdd"))
            {//设置能领奖为false
                isCanAward = false;
            }
            else
            {
                isCanAward = true;
            }
        }
        else
        {
            //能领奖
            isCanAward = true;
        }
    }
    /// <summary>
    /// When the counter is non-zero, the first CurrentSignInTimes marks are ticked, so the counter
    /// must not exceed CheckArray.Length. A zero counter clears every mark and opens the panel.
    /// </summary>
    void ShowCheck()
    {
        if (mGameData.CurrentSignInTimes != 0)
        {
            for (int i = 0; i < mGameData.CurrentSignInTimes; i++)
            {
                CheckArray[i].SetActive(true);
            }
        }
        else
        {
            OnSignInButtonClick();
            for (int i = 0; i < CheckArray.Length; i++)
            {
                CheckArray[i].SetActive(false);
            }
        }

        // If today is unclaimed, the panel is opened. At a counter of 7 all marks are cleared,
        // because the next claim starts a new cycle at index 0.
        if (mGameData.SignInTimer == DateTime.Now.ToString("yyyyMMdd"))
        {
            isCanAward = false;
        }
        else
        {
            OnSignInButtonClick();
            isCanAward = true;
            if (mGameData.CurrentSignInTimes == 7)
            {
                for (int i = 0; i < CheckArray.Length; i++)
                {
                    CheckArray[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing once a claim has been made this session. Both branches call ShowCheck; on a
    /// first play, mGameData.first is also cleared afterwards.
    /// </summary>
    public void ShowSignPanel()
    {
        if (!isSign)
        {
            if (!mGameData.first)
            {
                ShowCheck();
            }
            else if (mGameData.first)
            {
                ShowCheck();
                mGameData.first = false;
            }
        }
    }

    /// <summary>
    /// The counter is captured at click time. After an earlier claim, index signInTimes - 1 replays
    /// that day's reward once. For example, claiming at 4 gives 3 of prop 1 and moves the counter
    /// to 5; the video then uses 4 and grants the same reward again. Without a claim, the video
    /// grants today's reward doubled and records the claim.
    /// </summary>
    void OnSignVedioButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        int signInTimes = mGameData.CurrentSignInTimes;
        UnityAdsAndAdmob.ShowUnityAd(() =>
        {
            if (isSign)
            {
                CheckVedio(signInTimes - 1, 1);
                SignVedioButton.interactable = false;
                SignVedioButton.transition = Selectable.Transition.ColorTint;
                SignVedioButton.colors = cb;

                singImage.color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
                signText[0].color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
            }
            else
            {
                CheckVedio(signInTimes, 2);
                CheckButton.interactable = false;
                SignVedioButton.interactable = false;
                SignVedioButton.transition = Selectable.Transition.ColorTint;
                SignVedioButton.colors = cb;
                CheckButton.transition = Selectable.Transition.ColorTint;
                CheckButton.colors = cb;

                singImage.color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
                signText[1].color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
            }
            DataManager.SavePlayerDataNormal();
        },null,()=> {  },null);
        // A second reward path through the reward-video helper. It acts only when the callback
        // reports state 1, then applies the same grant, button changes and save as the ad
        // callback.
        UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
        {
            if (state == 1)
            {
                if (isSign)
                {
                    CheckVedio(signInTimes - 1, 1);
                    SignVedioButton.interactable = false;
                    SignVedioButton.transition = Selectable.Transition.ColorTint;
                    SignVedioButton.colors = cb;

                    singImage.color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
                    signText[0].color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
                }
                else
                {
                    CheckVedio(signInTimes, 2);
                    CheckButton.interactable = false;
                    SignVedioButton.interactable = false;
                    SignVedioButton.transition = Selectable.Transition.ColorTint;
                    SignVedioButton.colors = cb;
                    CheckButton.transition = Selectable.Transition.ColorTint;
                    CheckButton.colors = cb;

                    singImage.color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
                    signText[1].color = new Color(255f / 255, 255f / 255, 255f / 255, 0.5f);//透明度
                }
                DataManager.SavePlayerDataNormal();
            }
        });
    }

    /// <summary>
    /// Same table as OnCheckButtonClick with every amount multiplied. For example, case 3 at
    /// multiple 2 gives 500 gems.
    /// </summary>
    void CheckVedio(int signInTimes, int multiple)
    {
        switch (signInTimes % 7)
        {
            case 0:
                mGameData.CurrentGems += 50 * multiple;
                OnInOneSingTips(1, ItemSprite[0], 50 * multiple);
                break;
            case 1:
                DataManager.AddPropNum(0, multiple);
                OnInOneSingTips(1, ItemSprite[1], multiple);
                break;
            case 2:
                DataManager.AddPropNum(3, 2 * multiple);
                OnInOneSingTips(1, ItemSprite[4], 2 * multiple);
                break;
            case 3:
                mGameData.CurrentGems += 250 * multiple;
                OnInOneSingTips(1, ItemSprite[0], 250 * multiple);
                break;
            case 4:
                DataManager.AddPropNum(1, 3 * multiple);
                OnInOneSingTips(1, ItemSprite[3], 3 * multiple);
                break;
            case 5:
                mGameData.CurrentGems += 350 * multiple;
                OnInOneSingTips(1, ItemSprite[0], 350 * multiple);
                break;
            case 6:
                mGameData.CurrentGems += 400 * multiple;
                DataManager.AddPropNum(0, multiple);
                DataManager.AddPropNum(2, multiple);
                OnInThreeSingTips(3, ItemSprite[0], ItemSprite[1], ItemSprite[2], 400 * multiple, multiple, multiple);
                break;

        }
        UpdateTotalStar();
        // Only the doubled grant counts as today's claim, so only it stores the date, advances or
        // wraps the counter and ticks a mark.
        if (multiple == 2)
        {
            isSign = true;
            mGameData.SignInTimer = DateTime.Now.ToString("yyyyMMdd");
            if (mGameData.CurrentSignInTimes == 7)
            {
                mGameData.CurrentSignInTimes = 1;
            }
            else
            {
                ++mGameData.CurrentSignInTimes;
            }
            isCanAward = false;
            CheckArray[mGameData.CurrentSignInTimes - 1].SetActive(true);
        }
    }
    /// <summary>
    /// The star label shows mGameData.TotalScore, and the gem label shows CurrentGems.
    /// </summary>
    public void UpdateTotalStar()
    {
        starText.text = mGameData.TotalScore.ToString();
        userDiamond.text = mGameData.CurrentGems.ToString();
        CaculateLevelItemListPos();
    }
    public ScrollRect _UILevelSelectScrollRect;
    public GameObject _Content;
    GridLayoutGroup _ContentGroup;
    ContentSizeFitter _ContentSizeFitter;
    public UILevelSelect _LevelSelectPanel;
    SpriteState StartState;
    /// <summary>
    /// The glow is updated only after the first play: it is hidden once isAward is set and shown
    /// otherwise. On a first play it keeps the hidden state Start gave it.
    /// </summary>
    public void ShowH_BallEffect()
    {
        if (!mGameData.first)//不是第一次玩
        {//有广告 已经领取
            if (mGameData.isAward)
            {
                h_BallEffectObj.SetActive(false);
            }
            else
            {
                h_BallEffectObj.SetActive(true);
            }
        }
    }
}
