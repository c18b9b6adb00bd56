/*
 * Handles the end of a loop-mode run. ShowRebornPanel opens a revive prompt with a five-second
 * countdown that Update runs down. On timeout or rejection, ShowLoopResult shows the score, stores
 * a new best and sends a score-bucket analytics event. Continuing plays a rewarded ad and, on
 * success, resumes the battle, while restart and close reset shared state, close two panels and
 * hand play back to GameController. ShowRebornPanel must run before Update, ShowLoopResult or the
 * reborn handlers, because it assigns rebornObj, remainImage and ResultObj.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILoopResult : BaseView
{
    Text ResultScore;
    Text MaxScore;
    public Text[] needChangeLanguage;

    Button restartButton;
    Button closeButton;
    Button continueButton;
    Button rejectButton;

    GameObject rebornObj;
    GameObject ResultObj;
    Image remainImage;
    /// <summary>
    /// True while an ad is in progress; it holds the countdown.
    /// </summary>
    bool isshowad;

    /// <summary>
    /// Seconds left on the revive countdown.
    /// </summary>
    float count = 5.0f;
    void Start()
    {

    }

    private void Update()
    {
        // Runs only while the ring is filled and no ad is showing. It uses scaled deltaTime, so it
        // stops while timeScale is 0. After 2 s, count is 3 and the fill is 0.6; at 0 the panel
        // closes and the results are shown.
        if (remainImage.fillAmount > 0 && isshowad == false)
        {
            count -= Time.deltaTime;
            remainImage.fillAmount = count / 5;
            if (count <= 0)
            {
                count = 5.0f;
                remainImage.fillAmount = 0;
                rebornObj.SetActive(false);
                mGameData.OnBattle = false;
                GameController._instance.mapRoot.HideAnim();
                ShowLoopResult();
            }
        }
    }

    public void ShowRebornPanel()
    {
        rebornObj = transform.Find("Reborn").gameObject;
        continueButton = rebornObj.transform.Find("BG/ContinueButton").GetComponent<Button>();
        rejectButton = rebornObj.transform.Find("BG/RejectButton").GetComponent<Button>();

        remainImage = continueButton.transform.Find("Remain").GetComponent<Image>();

        ResultObj = transform.Find("Result").gameObject;

        // Listeners are cleared first so that repeated calls do not stack handlers.
        continueButton.onClick.RemoveAllListeners();
        rejectButton.onClick.RemoveAllListeners();
        continueButton.onClick.AddListener(OnContinueButtonClick);
        rejectButton.onClick.AddListener(OnRejectButtonClick);
        rebornObj.SetActive(true);
        // Setting the fill to 1 and clearing isshowad restarts the countdown in Update.
        remainImage.fillAmount = 1;
        isshowad = false;
        count = 5.0f;
        ResultObj.SetActive(false);
    }

    public void ShowLoopResult()
    {
        UnityAdsAndAdmob.ShowCommon();

        ResultScore = transform.Find("Result/CurretScore").GetComponent<Text>();
        MaxScore = transform.Find("Result/MaxScore").GetComponent<Text>();

        restartButton = transform.Find("Result/Button").GetComponent<Button>();
        closeButton = transform.Find("CloseButton").GetComponent<Button>();

        //音效
        SoundManager.Instance.PlayWinAudio();

        //显示结果预制体
        ResultObj.SetActive(true);
        mGameData.OnBattle = false;
        ResultScore.text = mGameData.CurrentScore.ToString();
        // Only a higher score replaces the best: 1200 against 900 stores and shows 1200.
        if (mGameData.CurrentScore > mGameData.MaxScore)
        {
            MaxScore.text = mGameData.CurrentScore.ToString();
            mGameData.MaxScore = mGameData.CurrentScore;
        }
        else
        {
            MaxScore.text = mGameData.MaxScore.ToString();
        }

        restartButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        restartButton.onClick.AddListener(OnRestartButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
        // Sends one event for the highest threshold reached; for example, 8500 gives Score_8000,
        // and anything below 200, negatives included, gives Score_0.
        if (mGameData.CurrentScore >= 20000)
        {
            Umeng.Analytics.Event("Score_20000");
        }
        else if (mGameData.CurrentScore >= 15000)
        {
            Umeng.Analytics.Event("Score_15000");
        }
        else if (mGameData.CurrentScore >= 10000)
        {
            Umeng.Analytics.Event("Score_10000");
        }
        else if (mGameData.CurrentScore >= 9000)
        {
            Umeng.Analytics.Event("Score_9000");
        }
        else if (mGameData.CurrentScore >= 8000)
        {
            Umeng.Analytics.Event("Score_8000");
        }
        else if (mGameData.CurrentScore >= 7000)
        {
            Umeng.Analytics.Event("Score_7000");
        }
        else if (mGameData.CurrentScore >= 6000)
        {
            Umeng.Analytics.Event("Score_6000");
        }
        else if (mGameData.CurrentScore >= 5000)
        {
            Umeng.Analytics.Event("Score_5000");
        }
        else if (mGameData.CurrentScore >= 4000)
        {
            Umeng.Analytics.Event("Score_4000");
        }
        else if (mGameData.CurrentScore >= 3000)
        {
            Umeng.Analytics.Event("Score_3000");
        }
        else if (mGameData.CurrentScore >= 2000)
        {
            Umeng.Analytics.Event("Score_2000");
        }
        else if (mGameData.CurrentScore >= 1000)
        {
            Umeng.Analytics.Event("Score_1000");
        }
        else if (mGameData.CurrentScore >= 800)
        {
            Umeng.Analytics.Event("Score_800");
        }
        else if (mGameData.CurrentScore >= 600)
        {
            Umeng.Analytics.Event("Score_600");
        }
        else if (mGameData.CurrentScore >= 400)
        {
            Umeng.Analytics.Event("Score_400");
        }
        else if (mGameData.CurrentScore >= 200)
        {
            Umeng.Analytics.Event("Score_200");
        }
        else 
        {
            Umeng.Analytics.Event("Score_0");
        }
    }

    void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        // Opposite of ShowPreview, which sets isBack to false.
        PanelManager.instance.uiSettlement.isBack = true;

        PanelManager.instance.uILoopBattle.ReSetScore();
        //关闭结果
        GameController._instance.pm.CloseCurrentPanel();
        // Second close in a row, so two panels are dropped before StartGame runs.
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();
    }

    void OnRestartButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        PanelManager.instance.uILoopBattle.ReSetScore();
        PanelManager.instance.uILoopBattle.ReStarScroll();
        // Clears score state before the battle view is reopened and previewed.
        mGameData.CurrentScore = 0;
        mGameData.gainScore = 0;
        mGameData.successStars = 0;
        mGameData.OnBattle = false;
        GameController._instance.mapRoot.DesPreview();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.OpenUILoopBattle();
        GameController._instance.mapRoot.GoLevelHome();
        // ShowPreview sets isFirst only after 0.1 s, so the ShowBallCount call below still sees
        // the earlier isFirst value.
        PanelManager.instance.uILoopBattle.ShowPreview();
        PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
        // Matches the fixed (0, -4) start point that ShowBallCount uses when isFirst is set.
        mGameData.Origin = new Vector2(0, -4);
        GameController._instance.mapRoot.shootGun.isUpPress = false;
        GameController._instance.mapRoot.initLoopModel();
    }

    void OnContinueButtonClick()
    {
        // Holds the countdown while the ad runs.
        isshowad = true;
        SoundManager.Instance.PlaySoundAudio("Click");

        OnAdShowing();
    }

    private void OnAdShowing()
    {// 调用Unity提供的视频接口
        // The first callback runs on a completed ad, and the third clears isshowad so the
        // countdown continues from where it stopped. After a success isshowad stays true, so
        // Update stays idle until ShowRebornPanel resets it.
        UnityAdsAndAdmob.ShowUnityAd(
            //播放成功返回
            () =>
            {
                mGameData.OnBattle = true;
                GameController._instance.mapRoot.HideAnim();
                remainImage.fillAmount = 0;
                rebornObj.SetActive(false);
                GameController._instance.pm.CloseCurrentPanel();
                //失败之后继续播放动画
                GameController._instance.mapRoot.ContinueToDestroy();
                remainImage.fillAmount = 1;
                GameController._instance.mapRoot._IsDie = false;
            },
        //跳过播放返回
        null,

            () =>
            {
                isshowad = false;
            }, null
           );
    }

    void OnRejectButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        rebornObj.SetActive(false);
        mGameData.OnBattle = false;
        GameController._instance.mapRoot.HideAnim();
        // A zero fill stops the Update countdown before the results are shown.
        remainImage.fillAmount = 0;
        ShowLoopResult();
        GameController._instance.mapRoot._IsDie = false;
    }

    public void ChangeLanguage()
    {
        // Needs at least four entries, in the order title, continue, reject, result.
        needChangeLanguage[0].text = mGameData.currentLanguageDic["LoopRebornTitle"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["LoopRebornContinue"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["LoopRebornReject"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["LoopResult"];
    }
}
