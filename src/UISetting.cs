/*
 * Drives the in-game pause or settings panel. Awake finds the video button and its image, and
 * Start finds the other buttons and the settlement dialog and wires each click handler. Continue
 * restores time, reopens the battle view that matches the game mode and adds any stored plus
 * balls. Restart and go-home clear the map's die flag, open the settlement panel with judge code 1
 * or 2, hide the movement control in level mode and deactivate this panel. The video button
 * requests rewarded ads and, once rewarded, greys itself out and grants five plus balls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : BaseView {

    private Button continueButton;
    private Button restartButton;
    private Button goHomeButton;
    public Button vedioButton;
    public Image vedioImage;
    private GameObject dialog;
    public Sprite addBallImage;
    private Button NOADSButton;
    #region Unity内嵌函数
    private void Awake()
    {
        // Looked up in Awake, which runs before any Start, so these public fields are set earlier
        // than the private buttons found below.
        vedioButton = transform.Find("ViedioPBall").GetComponent<Button>();
        vedioImage = vedioButton.transform.Find("Image").GetComponent<Image>();
    }
    private void Start()
    {
        continueButton = transform.Find("BtnContinue").GetComponent<Button>();
        restartButton = transform.Find("BtnReStart").GetComponent<Button>();
        goHomeButton = transform.Find("BtnGoHome").GetComponent<Button>();
        NOADSButton = transform.Find("NOADSButton").GetComponent<Button>();
        // Expects a sibling named UISettlement with a dialog child under this panel's parent; if
        // that path is absent, Find yields null and reading gameObject throws.
        dialog = transform.parent.Find("UISettlement/dialog").gameObject;

        continueButton.onClick.AddListener(OnContinueButtonClick);
        restartButton.onClick.AddListener(OnRestartButtonClick);
        goHomeButton.onClick.AddListener(OnGoHomeButtonClick);
        vedioButton.onClick.AddListener(OnVedioButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
    }
    #endregion
    #region 控制功能逻辑
    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }
    private void OnVedioButtonClick()
    {
        // The first callback grants the reward and sets the grey tint to 137/255, about 0.54 on
        // each colour channel.
        UnityAdsAndAdmob.ShowUnityAd(() =>
        {
            vedioButton.interactable = false;
            vedioImage.color = new Color(137 / 255f, 137 / 255f, 137 / 255f, 1f);
            mGameData.currentPlusCount += 5;
            mGameData.awardLevel = mGameData.currentLevel;
            GameController._instance.OpenUIAwardTip(1, new Sprite[] { addBallImage }, new int[] { 5 });
            mGameData.awardBallLevel = mGameData.currentLevel;
            mGameData.awardBallCount = 0;
        }, null, () => { }, null);
        UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
        {

            // A state of 1 counts as rewarded, but the bonus applies only while currentPlusCount
            // is below 5. For example, 0 becomes 5, while 5 or more leaves the button enabled and
            // the data unchanged.
            if (state == 1)
            {
                if (mGameData.currentPlusCount < 5)
                {
                    vedioButton.interactable = false;
                    vedioImage.color = new Color(137 / 255f, 137 / 255f, 137 / 255f, 1f);
                    mGameData.currentPlusCount += 5;
                    mGameData.awardLevel = mGameData.currentLevel;
                    GameController._instance.OpenUIAwardTip(1, new Sprite[] { addBallImage }, new int[] { 5 });
                    mGameData.awardBallLevel = mGameData.currentLevel;
                    mGameData.awardBallCount = 0;
                }
                else return;
             
            }
            
        });

    }
    private void OnContinueButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob._ins.ShowAdmob();
        mGameData.OnBattle = true;
        // Sets the game clock back to normal speed before the battle view for the current mode is
        // reopened.
        Time.timeScale = 1;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            GameController._instance.OpenUIBattle();
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            GameController._instance.OpenUIH_Battle();
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            GameController._instance.OpenUILoopBattle();
        }
        // Only a positive count adds small balls to the round, so zero skips the call.
        if (mGameData.currentPlusCount > 0)
        {
            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
        }
    }

    private void OnRestartButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        #region add
        GameController._instance.mapRoot._IsDie = false;
        UnityAdsAndAdmob.ShowBanner();
        UnityAdsAndAdmob._ins.OpenAdmob();
        UnityAdsAndAdmob._ins.ShowAdmob();
        GameController._instance.OpenUISettlement();
        // Restart passes 1 here, while go-home passes 2, so the settlement panel can tell the two
        // actions apart.
        PanelManager.instance.uiSettlement.Judge(1);
        PanelManager.instance.uiSettlement.isResult = false;
        #endregion

        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.movngCtrl.SetActive(false);
        }

        // The settlement panel is already open, so this one is hidden after it.
        gameObject.SetActive(false);
        if (mGameData.currentPlusCount > 0)
        {
            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
        }
    }

    private void OnGoHomeButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        #region add
        GameController._instance.mapRoot._IsDie = false;
        GameController._instance.OpenUISettlement();
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.movngCtrl.SetActive(false);
        }
        PanelManager.instance.uiSettlement.Judge(2);
        #endregion
        gameObject.SetActive(false);
    }
    #endregion

    static System.Action da;
}
