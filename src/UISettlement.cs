/*
 * Runs the end-of-round screens of a level-based ball-shooting game: a revive prompt with a
 * ten-second countdown, a success panel that animates a star rating and a star-progress slider, a
 * fail panel, and a yes/no dialog that restarts the level or returns home. A loss goes
 * ShowRebornPanel, then Update's countdown or the continue/reject buttons, then ShowFailPlane,
 * then AgainButton or BackDialogToMianButton, then Judge, then OnSureButtonClick or
 * OnCancelButtonClick. A win goes ShowSuccessPlane, then JudgeStar, then the GameResult coroutine,
 * which calls UpdaetSilder once per star and sets _StarSetEnd. _StarSetEnd gates the close and
 * next-level buttons. The static currentDown carries the dialog's choice from Judge to
 * OnSureButtonClick, and remainImage.fillAmount doubles as the flag that the revive countdown is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISettlement : BaseView
{
    #region 成员变量
    /// <summary>
    /// Fill of the revive countdown ring; any value above zero makes Update keep counting down, so
    /// setting it to 0 is how the timer is stopped.
    /// </summary>
    private Image remainImage;
    public Sprite addBallImage;
    public Sprite diamond;
    /// <summary>
    /// Star icons on the success panel; GameResult uses indices 0 to 2, so the array needs at least
    /// three entries.
    /// </summary>
    public GameObject[] star;
    [HideInInspector]
    public bool _StarSetEnd = false;
    /// <summary>
    /// Level layout string read in NextLevelButton before the map is reset and loaded only after
    /// the battle data has been parsed.
    /// </summary>
    private string levelStr = string.Empty;
    private GameObject rebornObj;
    private Button sureButton;
    private Button cancelButton;
    private Button nextLevelButton;
    private Button backDialogToMainButton;
    private Button againButton;
    private Button closeButton;
    private Button continueButton;
    private Button rejectButton;
    private Button failVedioButton;
    private Button successVedioButton;
    /// <summary>
    /// Read-only access to the two reward-video buttons so other code can check or change their
    /// interactable state.
    /// </summary>
    public Button _failVedioButton { get { return failVedioButton; } }
    public Button _successVedioButton { get { return successVedioButton; } }
    private Text titleText;
    private TextMesh squareText;
    private Text successlevelTitle;
    private Text faillevelTitle;
    /// <summary>
    /// Labels retranslated by ChangeLanguage; it writes indices 0 to 5 and 7, so the array needs at
    /// least eight entries.
    /// </summary>
    public Text[] needChangeLanguage;
    private GameObject dialog;//要先显示这个
    private GameObject successPanel;
    private GameObject failPanel;
    /// <summary>
    /// True only briefly inside ShowSuccessPlane; if it is still set when GoHome runs, GoHome
    /// recomputes the star count first.
    /// </summary>
    private bool isSuccess = false;
    /// <summary>
    /// Set by GoHome when the player leaves for the home screen; only read outside this class.
    /// </summary>
    public bool isBack = false;
    private Button NOADSButton;
    #region 星级统计
    private GameObject starController;
    private Slider starSlider;
    private Image star1, star2;
    private Text totalStar;
    #endregion
    #endregion

    #region Event
    /// <summary>
    /// Looks up every fixed child by hierarchy path, so renaming or moving any of these children
    /// makes Find return null and the GetComponent chain throw here. The dialog, success panel,
    /// next-level button and fail-panel Home/ReStart buttons are looked up later, when the panels
    /// are shown.
    /// </summary>
    private void Awake()
    {
        sureButton = transform.Find("dialog/BG/Sure").GetComponent<Button>();
        cancelButton = transform.Find("dialog/BG/Cancel").GetComponent<Button>();
        failPanel = transform.Find("FailPlane").gameObject;
        closeButton = transform.Find("SuccessPlane/Home").GetComponent<Button>();
        rebornObj = transform.Find("Reborn").gameObject;
        continueButton = rebornObj.transform.Find("BG/ContinueButton").GetComponent<Button>();
        rejectButton = rebornObj.transform.Find("BG/RejectButton").GetComponent<Button>();
        failVedioButton = failPanel.transform.Find("ViedioPBall").GetComponent<Button>();
        successVedioButton = transform.Find("SuccessPlane/ViedioPBall").GetComponent<Button>();
        NOADSButton = transform.Find("NOADSButton").GetComponent<Button>();
        remainImage = continueButton.transform.Find("Remain").GetComponent<Image>();
        starController = transform.Find("StarController").gameObject;
        starSlider = starController.transform.Find("Slider").GetComponent<Slider>();
        star1 = starSlider.transform.Find("Background/Image1").GetComponent<Image>();
        star2 = starSlider.transform.Find("Background/Image2").GetComponent<Image>();
        totalStar = starController.transform.Find("StarBG/TotalStar").GetComponent<Text>();

        sureButton.onClick.AddListener(OnSureButtonClick);
        cancelButton.onClick.AddListener(OnCancelButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
        continueButton.onClick.AddListener(OnContinueButtonClick);
        rejectButton.onClick.AddListener(OnRejectButtonClick);
        failVedioButton.onClick.AddListener(OnVedioButtonClick);
        successVedioButton.onClick.AddListener(OnVedioButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
        // Starts with the countdown idle; Update does nothing until ShowRebornPanel sets the fill
        // to 1.
        remainImage.fillAmount = 0;
    }
    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }
    /// <summary>
    /// Shows a reward video through two separate calls, and each success path grants the same
    /// reward: five more for currentPlusCount, updated award-level fields and an award tip with
    /// addBallImage and count 3.
    /// </summary>
    private void OnVedioButtonClick()
    {
        UnityAdsAndAdmob.ShowUnityAd(() =>
        {
            // Runs inside the ShowUnityAd success callback; this callback also disables both video
            // buttons so the reward can't be claimed twice from this screen.
            mGameData.currentPlusCount += 5;
            mGameData.awardLevel = mGameData.currentLevel;
            successVedioButton.interactable = false;
            failVedioButton.interactable = false;
            // Scans the level-select items for the current level; if the saved star count for that
            // level is above zero, awardLevel moves on to the next level. DataManager._levelItems
            // is indexed with currentLevel - 1, so levels are numbered from 1.
            for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
            {
                if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
                {
                    if (DataManager._levelItems[mGameData.currentLevel - 1].starCount > 0)
                        mGameData.awardLevel = mGameData.currentLevel + 1;
                }
                else
                {
                    mGameData.awardBallLevel = mGameData.currentLevel;
                }
            }
            Sprite[] m_SpriteArray = new Sprite[] { addBallImage };
            int[] m_CountArray = new int[] { 3 };
            GameController._instance.OpenUIAwardTip(GameController.uiBall, m_SpriteArray, m_CountArray);
            // After the loop, awardBallLevel is always the current level and the ball award
            // counter starts again from zero.
            mGameData.awardBallLevel = mGameData.currentLevel;
            mGameData.awardBallCount = 0;
        }, null, () =>
        {
        }, null);
        // The second reward path only pays out when the callback's state is 1; any other state
        // leaves the game data untouched.
        UnityAdsAndAdmob._ins.ShowRewardVedio(state =>
        {
            if (state == 1)
            {

                mGameData.currentPlusCount += 5;
                mGameData.awardLevel = mGameData.currentLevel;
                for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
                {
                    if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
                    {
                        if (DataManager._levelItems[mGameData.currentLevel - 1].starCount > 0)
                            mGameData.awardLevel = mGameData.currentLevel + 1;
                    }
                    else
                    {
                        mGameData.awardBallLevel = mGameData.currentLevel;
                    }
                }
                Sprite[] m_SpriteArray = new Sprite[] { addBallImage };
                int[] m_CountArray = new int[] { 3 };
                GameController._instance.OpenUIAwardTip(GameController.uiBall, m_SpriteArray, m_CountArray);
                mGameData.awardBallLevel = mGameData.currentLevel;
                mGameData.awardBallCount = 0;
            }
        });
    }
    /// <summary>
    /// 确认按钮
    /// </summary>
    private void OnSureButtonClick()
    {
        faillevelTitle = transform.Find("FailPlane/LevelTitle").GetComponent<Text>();
        Time.timeScale = 1;
        // Clearing isResult here means a later Cancel press opens settings instead of just closing
        // the dialog.
        isResult = false;
        // Restores the single revive allowed for the next attempt; Update and OnAdShowing
        // decrement this counter when a revive is used up.
        GameController._instance.mapRoot.CountReborn = 1;
        // currentDown is set by Judge: 1 replays the current level in whatever mode is active, 2
        // returns home. Any other value only runs the ad step at the end.
        if (currentDown == 1)
        {
            // Score, gained score and stars are zeroed before the map is reset, so the replay
            // starts from an empty result.
            mGameData.CurrentScore = 0;
            mGameData.gainScore = 0;
            mGameData.successStars = 0;
            GameController._instance.mapRoot.ResetMapObj();
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                // Closes the top two panels (the dialog and the settlement view on top of the
                // battle) before the battle UI is reopened.
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                // ShowSquare restores every block to its starting state; it must run before the
                // battle UI and preview are shown so they reflect the reset board.
                ShowSquare();//显示方块
                HideFail();//隐藏失败界面
                GameController._instance.OpenUIBattle();//打开战斗界面
                PanelManager.instance.uiBattle.ShowPreview();//显示预览弹珠
                // Ball count is shown from the shooter's current ballNum, with the drop point
                // taken from the game data.
                PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);

                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiBattle.ReSetScore();

                PanelManager.instance.uiBattle.ReStarScroll();
                GameController._instance.mapRoot.ShowDiamond();
            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.mapRoot.GoLevelHome();
                GameController._instance.OpenUIH_Battle();
                PanelManager.instance.uIH_Battle.ShowPreview();
                PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
                PanelManager.instance.uIH_Battle.ReSetScore();

                PanelManager.instance.uIH_Battle.ShowH_BattleGift();
                PanelManager.instance.uiMain.ShowH_Ball();
                GameController._instance.mapRoot.ShowDiamond();
            }
            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.OpenUILoopBattle();//打开战斗界面
                GameController._instance.mapRoot.GoLevelHome();
                PanelManager.instance.uILoopBattle.ShowPreview();//显示预览弹珠
                PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);

                PanelManager.instance.uILoopBattle.ReSetScore();
                PanelManager.instance.uILoopBattle.ReStarScroll();
                GameController._instance.mapRoot.initLoopModel();
            }
            // Puts the shooter back at its starting point and clears a held press so the replay
            // doesn't fire at once.
            mGameData.Origin = new Vector2(0, -4);//重置枪位置
            GameController._instance.mapRoot.shootGun.isUpPress = false;
            //UMeng
            Umeng.Analytics.Event("Replay_"+mGameData.currentLevel);
        }
        else if (currentDown == 2)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            GoHome();
        }
        // Shows one of the two ad types depending on whether RangeInt returns 0; this runs for
        // both dialog choices.
        if (GameController._instance.RangeInt(0, 10, 0.7f) == 0)
        {
            UnityAdsAndAdmob.ShowUnityAdClose(null, null, null, null);
        }
        else
            UnityAdsAndAdmob._ins.ShowAdmob();
        Debug.Log("POPADS 70%");
    }
    /// <summary>
    /// 回主页
    /// </summary>
    private void GoHome()
    {
        isBack = true;
        UnityAdsAndAdmob.ShowInterstitial();
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.Remove();
            PanelManager.instance.uiBattle.ReSetScore();
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.ReSetScore();
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ReSetScore();
        }
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();


        // Only recomputes and saves stars if a success is still pending; ShowSuccessPlane normally
        // clears the flag right after its own JudgeStar call.
        if (isSuccess)
        {
            JudgeStar();
            isSuccess = false;
        }
        HideFail();//隐藏失败界面
        mGameData.successStars = 0;
        GameController._instance.mapRoot.GoLevelHome();
    }
    /// <summary>
    /// 打开下一关
    /// </summary>
    private void NextLevelButton()
    {
        Umeng.GA.FinishLevel("Level-" + mGameData.currentLevel);
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        UnityAdsAndAdmob.ShowInterstitial();
        if (GameController._instance.RangeInt(0, 2, 0.5f) == 0)
        {
            UnityAdsAndAdmob.ShowUnityAdClose(null, null, null, null);
        }
        else
            UnityAdsAndAdmob._ins.ShowAdmob();
        Debug.Log("POPADS 50%");

        // Reloads saved data into the first row item of the level-select list and redraws it from
        // its current row, so the new stars show on return.
        PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.LoadUserData();
        PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.UpdateLevelItem(PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value._CurrentRow);
        PanelManager.instance.uiMain.UpdateTotalStar();
        PanelManager.instance.uiBattle.Remove();
        GameController._instance.pm.CloseSomePanel();
        PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
        GameController._instance.OpenUIBattle();
        PanelManager.instance.uiBattle.ReStarScroll();
        isResult = false;
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        mGameData.gainScore = 0;
        // The level number goes up before the level and battle data lookups, which both use the
        // key "level" plus the new number.
        mGameData.currentLevel = mGameData.currentLevel + 1;
        levelStr = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + mGameData.currentLevel);
        GameController._instance.mapRoot.GoLevelHome();
        GameController._instance.mapRoot.DesPreview();
        string m_Info = GameController._instance.mapRoot.levelBuilder.GetBattleData("level" + mGameData.currentLevel);
        SimpleJson.JsonObject m_JsonObect = SimpleJson.SimpleJson.DeserializeObject(m_Info) as SimpleJson.JsonObject;
        // If any star threshold is missing from the battle data, an error is logged and the method
        // returns before the level is built, the balls initialised or the success panel hidden.
        if (string.IsNullOrEmpty(m_JsonObect.GetString("OneStart")) || string.IsNullOrEmpty(m_JsonObect.GetString("TwoStart")) || string.IsNullOrEmpty(m_JsonObect.GetString("ThreeStart")))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }
        // int.Parse throws a FormatException if a threshold is present but not an integer.
        mGameData.oneStar = int.Parse(m_JsonObect.GetString("OneStart"));
        mGameData.twoStar = int.Parse(m_JsonObect.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(m_JsonObect.GetString("ThreeStart"));

       
            // A missing or empty ball count falls back to 60 balls.
            if (m_JsonObect.GetString("BallNumb") == null || m_JsonObect.GetString("BallNumb").Equals(string.Empty))
            {
                mGameData.initballNum = 60;
            }
            else
                mGameData.initballNum = int.Parse(m_JsonObect.GetString("BallNumb"));
 
        // Builds the board from the layout read earlier; the preview and the ball list are set up
        // only after this.
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(levelStr);
        PanelManager.instance.uiBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
        GameController._instance.mapRoot.OnBattle();
        GameController._instance.mapRoot.ShowDiamond();
        PanelManager.instance.uiBattle.ReSetScore();
        HideSuccess();//隐藏胜利界面
        Umeng.GA.StartLevel("Level-" + mGameData.currentLevel);
    }
    /// <summary>
    /// isResult true means the dialog was opened from a result panel (AgainButton,
    /// BackDialogToMianButton or ShowSuccessPlane), so Cancel just hides the dialog and leaves the
    /// result showing. Otherwise the current panel is closed and settings are opened.
    /// </summary>
    private void OnCancelButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        if (isResult)
        {
            dialog.SetActive(false);
            isResult = false;
        }
        else
        {
            GameController._instance.pm.CloseCurrentPanel();
            GameController._instance.OpenUISetting();
        }
    }
    /// <summary>
    /// 点击了关闭按钮，返回按钮
    /// </summary>
    private void OnCloseButtonClick()
    {
        // Ignored until GameResult has finished revealing stars, so the star rewards are counted
        // before leaving.
        if (!_StarSetEnd)
        {
            return;
        }
        if (GameController._instance.RangeInt(0, 10, 0.7f) == 0)
        {
            UnityAdsAndAdmob.ShowUnityAdClose(null, null, null, null);
        }
        else
            UnityAdsAndAdmob._ins.ShowAdmob();

        Debug.Log("POPADS 70%");

        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.ShowInterstitial();

        // Level-select data is refreshed only when the current level is below the configured level
        // count; on the last level this step is skipped.
        if (mGameData.currentLevel < GameController._instance.mapRoot.levelBuilder.levelCount.Length)
        {
            PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.LoadUserData();
            PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.UpdateLevelItem(PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value._CurrentRow);
        }

        // Clears both battle UI and score, closes the top two panels, then restarts the home flow
        // and hides both result panels so neither is left visible on the next entry.
        PanelManager.instance.uiBattle.Remove();
        PanelManager.instance.uiBattle.ReSetScore();

        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();
        HideFail();
        HideSuccess();
        mGameData.successStars = 0;





    }
    /// <summary>
    /// 传入int值来判定标题显示什么
    /// </summary>
    /// <param name="i">传入1显示restart，传入2显示BackMain</param>
    public void Judge(int i)
    {
        //首先激活dialog，然后打开判定titleText。
        dialog = transform.Find("dialog").gameObject;
        // The dialog, panels and title are looked up again on each call rather than kept from
        // Awake, so this works even if a panel reference was never cached. HideSuccess makes sure
        // a success panel left open doesn't sit behind the dialog.
        dialog.SetActive(true);
        successPanel = transform.Find("SuccessPlane").gameObject;
        failPanel = transform.Find("FailPlane").gameObject;
        HideSuccess();
        titleText = transform.Find("dialog/BG/Title").GetComponent<Text>();

        // Stores the choice in the static currentDown so OnSureButtonClick can act on it; the
        // title text comes from the current language dictionary, and a key missing from that
        // dictionary throws KeyNotFoundException.
        currentDown = i;
        if (currentDown == 1)
        {
            titleText.text = mGameData.currentLanguageDic["Restart"];

        }
        else if (currentDown == 2)
        {
            titleText.text = mGameData.currentLanguageDic["BackMain"];
        }
    }
    /// <summary>
    /// Static, so the last dialog choice is shared by every instance of this view and outlives it.
    /// </summary>
    private static int currentDown = 0;
    /// <summary>
    /// Set while a result panel has opened the dialog; decides whether Cancel only closes the
    /// dialog.
    /// </summary>
    public bool isResult = false;
    /// <summary>
    /// True after the player refuses a revive; ShowFailPlane then skips the loss sound that
    /// ShowRebornPanel has already played.
    /// </summary>
    public bool isReborn;
    /// <summary>
    /// Seconds left on the revive countdown; it is reset to 10 whenever the countdown starts or
    /// runs out.
    /// </summary>
    float count = 10f;
    /// <summary>
    /// True while a revive video is being shown; it pauses the countdown so the player isn't failed
    /// during the ad.
    /// </summary>
    private bool isshowad = false;
    /// <summary>
    /// Runs the revive countdown each frame while the ring is filled and no ad is playing. The ring
    /// shrinks in step with the time left: after 2.5 seconds count is 7.5 and fillAmount 0.75. At
    /// zero the timer resets, the revive window closes, the fail panel opens and one revive is used
    /// up, the same result as refusing except for that decrement.
    /// </summary>
    void Update()
    {
        if (remainImage.fillAmount > 0 && !isshowad)
        {
            count = count - Time.deltaTime;
            remainImage.fillAmount = count / 10;
            if (count <= 0)
            {
                count = 10;
                remainImage.fillAmount = 0;
                rebornObj.SetActive(false);
                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiSettlement.ShowFailPlane();
                GameController._instance.mapRoot.CountReborn--;
            }
        }
    }
    /// <summary>
    /// 打开复活窗口
    /// </summary>
    public void ShowRebornPanel()
    {
        // Plays the loss sound and starts the countdown: a full ring, count 10 and isshowad
        // cleared so Update begins ticking on the next frame.
        SoundManager.Instance.PlaySoundAudio("Lost");
        isReborn = false;
        rebornObj.SetActive(true);
        remainImage.fillAmount = 1;
        isshowad = false;
        count = 10;
    }
    /// <summary>
    /// 复活
    /// </summary>
    private void OnContinueButtonClick()
    {
        // Pauses the countdown before the ad starts, so it can't run out and open the fail panel
        // mid-video.
        isshowad = true;
        SoundManager.Instance.PlaySoundAudio("Click");
        OnAdShowing();

    }
    /// <summary>
    /// 播放广告
    /// </summary>
    private void OnAdShowing()
    {
        // Success callback: resumes the battle, closes the revive window and current panel, lets
        // the map carry on from the death state and uses up one revive. The ring is set back to 1
        // at the end while isshowad is still true, so Update stays paused.
        UnityAdsAndAdmob.ShowUnityAd(() =>
        {
            mGameData.OnBattle = true;
            GameController._instance.mapRoot.HideAnim();
            remainImage.fillAmount = 0;
            rebornObj.SetActive(false);
            GameController._instance.pm.CloseCurrentPanel();

            GameController._instance.mapRoot.ContinueToDestroy();
            GameController._instance.mapRoot.CountReborn--;
            remainImage.fillAmount = 1;
            GameController._instance.mapRoot._IsDie = false;

        }, null, () =>
        {

            // This callback clears isshowad, which lets Update count down again whenever the ring
            // fill is above zero.
            isshowad = false;

        }, null);

    }
    /// <summary>
    /// 不复活
    /// </summary>
    private void OnRejectButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        rebornObj.SetActive(false);
        isReborn = true;
        GameController._instance.mapRoot.HideAnim();
        PanelManager.instance.uiSettlement.ShowFailPlane();
        remainImage.fillAmount = 0;
    }
    #endregion

    #region Method
    /// <summary>
    /// 显示方块
    /// </summary>
    private void ShowSquare()
    {
        UnityAdsAndAdmob.ShowInterstitial();
        // The lookup is cleared first because Dictionary.Add throws on a key left over from the
        // last run; two colliders with the same Pos_x and Pos_y would also make it throw.
        mGameData.currentLevelSquare.Clear();
        for (int i = 0; i < GameController._instance.mapRoot.BaseColliders.Count; i++)
        {
            BaseCollider m_BaseCollider = GameController._instance.mapRoot.BaseColliders[i];
            m_BaseCollider.isDestory = false;
            //方块
            if (m_BaseCollider.colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunk = (m_BaseCollider as ChunkCollider);
                // Blocks turned into diamond blocks during play go back to the plain square sprite
                // and colours before their score is reset to TotalScore.
                if (chunk.isDiamond)
                {
                    chunk.isDiamond = false;
                    chunk.mSprite.sprite = Resources.Load<Sprite>("Prefab/Textures/square");
                    chunk.ColorInit();
                }
                chunk.initChunk(chunk.TotalScore);
                // Switch blocks are matched by GameObject name, not by type, and are cast only
                // after that match.
                if (chunk.name == "FixationSwitchSquare")
                {
                    FixationSwitchCollider fixationSwitch = (chunk as FixationSwitchCollider);
                    fixationSwitch.isClosed = false;
                    fixationSwitch.CloseAction();

                }
            }
            m_BaseCollider.ReSetingLocalPosition();
            if (GameController._instance.mapRoot.ishasFixation)
            {
                mGameData.currentLevelSquare.Add(m_BaseCollider.Pos_x + "_" + m_BaseCollider.Pos_y, m_BaseCollider.transform);
            }

            // Colliders with a local y below 13 are shown and the rest hidden, so only rows within
            // that height are visible when the replay starts.
            if (m_BaseCollider.transform.localPosition.y < 13f)
            {
                m_BaseCollider.ShowThisCollider();
            }
            else
            {
                m_BaseCollider.HideThisCollider();
            }
        }
    }

    /// <summary>
    /// 显示胜利界面
    /// </summary>
    public void ShowSuccessPlane()
    {
        // Clears the star-finished flag first so the close and next buttons stay inactive until
        // the new GameResult run ends.
        _StarSetEnd = false;
        successVedioButton.interactable = true;
        UnityAdsAndAdmob.ShowCommon();
        // Adds the diamonds collected this round to the player's gems only when the level-select
        // item for this level still has zero stars, which is a first clear; replays add nothing.
        for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
        {
            if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
            {
                if (PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount == 0)
                    mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
            }
        }

        // isSuccess is set and then cleared straight away around JudgeStar, so successStars is
        // computed and saved before GameResult reads it.
        isSuccess = true;
        isResult = true;
        Time.timeScale = 1;

        if (isSuccess)
        {
            JudgeStar();
            isSuccess = false;
        }
        DataManager.SaveSuccessStars();
        // Restores the revive allowance and clears the death flag so the next level starts clean.
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;

        SoundManager.Instance.PlaySoundAudio("Win");
        GameController._instance.OpenUISettlement();
        dialog = transform.Find("dialog").gameObject;
        successPanel = transform.Find("SuccessPlane").gameObject;
        nextLevelButton = transform.Find("SuccessPlane/NextLevel").GetComponent<Button>();
        successlevelTitle = transform.Find("SuccessPlane/LevelTitle").GetComponent<Text>();
        successPanel.SetActive(true);
        dialog.SetActive(false);
        starController.SetActive(true);
        // The listener is rebuilt on every win; removing the old ones first stops several
        // NextLevelButton calls stacking up on one click.
        nextLevelButton.onClick.RemoveAllListeners();
        // Only while a level after this one exists does the button advance, and only once the
        // stars are done; on the last level it goes home at once with no wait for the animation.
        if (mGameData.currentLevel < GameController._instance.mapRoot.levelBuilder.levelCount.Length)
        {
            nextLevelButton.onClick.AddListener(() =>
            {
                if (_StarSetEnd)
                {
                    NextLevelButton();
                }
            });

        }
        else
        {
            nextLevelButton.onClick.AddListener(GoHome);
        }





        successlevelTitle.text = mGameData.currentLanguageDic["Success"];
        // The star animation runs as a coroutine, so this method returns before stars and slider
        // are final.
        StartCoroutine(GameResult());
    }
    /// <summary>
    /// 显示游戏失败界面
    /// </summary>
    public void ShowFailPlane()
    {
        UnityAdsAndAdmob.ShowCommon();
        Umeng.GA.FailLevel("Level-" + mGameData.currentLevel);
        isSuccess = false;
        failVedioButton.interactable = true;
        if (!isReborn)
        {
            SoundManager.Instance.PlaySoundAudio("Lost");
        }
        dialog = transform.Find("dialog").gameObject;
        failPanel = transform.Find("FailPlane").gameObject;
        backDialogToMainButton = transform.Find("FailPlane/Home").GetComponent<Button>();
        againButton = transform.Find("FailPlane/ReStart").GetComponent<Button>();
        faillevelTitle = transform.Find("FailPlane/LevelTitle").GetComponent<Text>();

        backDialogToMainButton.onClick.RemoveAllListeners();
        backDialogToMainButton.onClick.AddListener(BackDialogToMianButton);
        againButton.onClick.RemoveAllListeners();
        againButton.onClick.AddListener(AgainButton);

        starController.SetActive(true);
        failPanel.SetActive(true);
        dialog.SetActive(false);
        faillevelTitle.text = mGameData.currentLanguageDic["Losed"];
        // Unlike the success path, the fail panel redraws the slider once, with no award step.
        UpdateSlider();
    }
    private void BackDialogToMianButton()
    {
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Click");
        // Marking isResult makes a later Cancel just hide the dialog and leave the fail panel in
        // place.
        isResult = true;
        Judge(2);
    }
    private void AgainButton()
    {
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Click");
        isResult = true;
        Judge(1);
    }
    public void HideSuccess()
    {
        successPanel.SetActive(false);
    }
    public void HideFail()
    {
        failPanel.SetActive(false);
    }

    /// <summary>
    /// 进入界面前更新滑动块
    /// </summary>
    private void UpdateSlider()
    {

        if (mGameData.awardStarCount >= 30)
        {
            star1.color = Color.white;
            star2.color = new Color(1, 1, 1, 0.5f);
            if (mGameData.awardStarCount >= 60)
            {
                star2.color = Color.white;
            }
            starSlider.value = mGameData.awardStarCount / 60f;
            totalStar.text = mGameData.awardStarCount + "/60";
        }
        else if (mGameData.awardStarCount < 30)
        {
            star1.color = new Color(1, 1, 1, 0.5f);
            star2.color = new Color(1, 1, 1, 0.5f);
            starSlider.value = mGameData.awardStarCount / 60f;
            totalStar.text = mGameData.awardStarCount + "/30";
        }
    }
    /// <summary>
    /// 结算动画
    /// </summary>
    /// <returns></returns>
    IEnumerator GameResult()
    {
        // All stars are hidden first, so a replayed success starts the reveal from none.
        for (int i = 0; i < star.Length; i++)
        {
            star[i].SetActive(false);
        }
        #region 第一次更新滑块显示
        // For a level that already had stars, the slider is drawn first with the same rules as
        // UpdateSlider, so the animation starts from the stored progress.
        for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
        {
            if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
            {
                if (PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount > 0)
                {
                    if (mGameData.awardStarCount >= 30)
                    {
                        star1.color = Color.white;
                        star2.color = new Color(1, 1, 1, 0.5f);
                        if (mGameData.awardStarCount >= 60)
                        {
                            star2.color = Color.white;
                        }
                        starSlider.value = mGameData.awardStarCount / 60f;
                        totalStar.text = mGameData.awardStarCount + "/60";
                    }
                    else if (mGameData.awardStarCount < 30)
                    {
                        star1.color = new Color(1, 1, 1, 0.5f);
                        star2.color = new Color(1, 1, 1, 0.5f);
                        starSlider.value = mGameData.awardStarCount / 60f;
                        totalStar.text = mGameData.awardStarCount + "/30";
                    }
                }
            }
        }
        #endregion
        // Thresholds are checked on CurrentScore in the same ranges as JudgeStar. Each revealed
        // star calls UpdaetSilder once, with a 0.5 second wait between stars; a score below
        // oneStar shows no stars and goes straight to setting _StarSetEnd.
        if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
        {
            SoundManager.Instance.PlayStarAudio();
            star[1].SetActive(false);
            star[2].SetActive(false);

            star[0].SetActive(true);
            starSlider.value = mGameData.awardStarCount / 60f;
            yield return new WaitForSeconds(0.5f);
            UpdaetSilder();
        }
        else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
        {
            star[0].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(0.5f);
            star[1].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            star[2].SetActive(false);
            UpdaetSilder();
        }
        else if (mGameData.CurrentScore >= mGameData.threeStar)
        {
            star[0].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(0.5f);
            star[1].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(0.5f);
            star[2].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
        }
        // Marks the reveal as finished, which opens the next and close buttons.
        _StarSetEnd = true;
    }
    /// <summary>
    /// 判定几颗星
    /// </summary>
    private void JudgeStar()
    {



        if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
        {
            mGameData.successStars = 1;
        }
        else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
        {
            mGameData.successStars = 2;
        }
        else if (mGameData.CurrentScore >= mGameData.threeStar)
        {
            mGameData.successStars = 3;
        }

        DataManager.SaveSuccessStars();
    }
    /// <summary>
    /// 更新滑块
    /// </summary>
    public void UpdaetSilder()
    {
        for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
        {
            if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
            {
                if (PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount == 0)
                {
                    mGameData.awardStarCount++;
                }
                else
                {
                    // The stored count is raised one step at a time so each call sees the next
                    // difference; a difference of 0 or 3 adds nothing.
                    int newStars = mGameData.successStars - PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount;
                    if (newStars == 1)
                    {
                        mGameData.awardStarCount++;
                        PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount = mGameData.successStars;
                    }
                    else if (newStars == 2)
                    {
                        mGameData.awardStarCount++;
                        PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount = mGameData.successStars - 1;
                    }
                }
                //以上是判断奖励星星的数量
                if (mGameData.awardStarCount == 30)
                {
                    mGameData.CurrentGems += 50;
                    Sprite[] m_SpriteArray = new Sprite[] { diamond };
                    int[] m_CountArray = new int[] { 50 };
                    GameController._instance.OpenUIAwardTip(GameController.uiBall, m_SpriteArray, m_CountArray);

                }
                if (mGameData.awardStarCount == 60)
                {
                    mGameData.CurrentGems += 100;
                    Sprite[] m_SpriteArray = new Sprite[] { diamond };
                    int[] m_CountArray = new int[] { 100 };
                    GameController._instance.OpenUIAwardTip(GameController.uiBall, m_SpriteArray, m_CountArray);

                }
                if (mGameData.awardStarCount < 30)
                {
                    star1.color = new Color(1, 1, 1, 0.5f);
                    star2.color = new Color(1, 1, 1, 0.5f);
                    starSlider.value = mGameData.awardStarCount / 60f;
                    totalStar.text = mGameData.awardStarCount + "/30";

                }
                else if (mGameData.awardStarCount <= 60)
                {
                    starSlider.value = mGameData.awardStarCount / 60f;
                    totalStar.text = mGameData.awardStarCount + "/60";
                    star1.color = Color.white;
                    if (mGameData.awardStarCount == 60)
                    {
                        star2.color = Color.white;
                    }
                }
                // Going past 60 wraps the progress back to 1 and starts the /30 stage again, for
                // example 60 plus one star gives "1/30" with both markers half-transparent.
                if (mGameData.awardStarCount > 60)
                {
                    star1.color = new Color(1, 1, 1, 0.5f);
                    star2.color = new Color(1, 1, 1, 0.5f);
                    mGameData.awardStarCount = 1;
                    starSlider.value = mGameData.awardStarCount / 60f;
                    totalStar.text = mGameData.awardStarCount + "/30";
                }
            }
        }

    }
    /// <summary>
    /// 换语言
    /// </summary>
    public void ChangeLanguage()
    {
        needChangeLanguage[0].text = mGameData.currentLanguageDic["YES"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["NO"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["RebornTitle"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["RebornVedio"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["RebornReject"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["FailLevel"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["FailLevel"];
    }
    #endregion
}
