/*
 * The shop panel, with a gem pack page and a ball skin page. Awake finds children by fixed paths
 * and wires each button with its index. OnEnter shows the store page once language data is loaded.
 * Pack buttons buy through the purchaser and add gems on success. Skin buttons select an owned
 * skin or unlock one for gems. Closing pops the panel and resumes play in battle modes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//商店界面：钻石商店页与小球皮肤页
public class UIShopPanel : BaseView
{
    /// <summary>
    /// The 17 names line up with Ball0 to Ball16 and serve as language keys. The six gem counts
    /// line up with Pack0 to Pack5 and with purchase ids 0 to 5.
    /// </summary>
    private string[] ballNames = { "origin", "orange", "watermelon", "kififruit", "Dragonfruit", "onion", "pomelo", "hamimelon", "carambola", "pineapple", "pepper", "mangosteen", "fairyfruit", "pomegranate", "tomato", "coconut", "cabbage" };
    private int[] packGems = { 100, 200, 650, 1500, 3500, 10000 };
    private const int ballPrice = 200;                                  //解锁皮肤的钻石价格
    private GameObject store;
    private GameObject balls;
    private GameObject failTip;
    private Text storeTitle;
    private Text ballTitle;
    private Text gemText;
    private Text[] packTexts = new Text[6];
    private Text[] ballTexts = new Text[17];

    private void Awake()
    {
        store = transform.Find("Store").gameObject;
        balls = transform.Find("Balls").gameObject;
        failTip = transform.Find("Store/Tip").gameObject;
        storeTitle = transform.Find("Store/Title").GetComponent<Text>();
        ballTitle = transform.Find("Balls/Title").GetComponent<Text>();
        gemText = transform.Find("Gems").GetComponent<Text>();
        transform.Find("Close").GetComponent<Button>().onClick.AddListener(OnCloseButtonClick);
        for (int i = 0; i < packTexts.Length; i++)
        {
            // Copying the index gives each listener its own value. Capturing i itself would make
            // every pack button pass 6, the value i has after the loop.
            int id = i;
            packTexts[i] = transform.Find("Store/Pack" + i + "/Text").GetComponent<Text>();
            transform.Find("Store/Pack" + i).GetComponent<Button>().onClick.AddListener(() => OnPackButtonClick(id));
        }
        for (int i = 0; i < ballTexts.Length; i++)
        {
            int id = i;
            ballTexts[i] = transform.Find("Balls/Ball" + i + "/Text").GetComponent<Text>();
            transform.Find("Balls/Ball" + i).GetComponent<Button>().onClick.AddListener(() => OnBallButtonClick(id));
        }
    }

    //道具钻石不足时直接打开：显示钻石商店页与当前钻石（开局预建面板时数据未加载）
    public override void OnEnter()
    {
        base.OnEnter();
        if (mGameData.currentLanguageDic != null)
        {
            ShowShopOrBallPanel(0);
        }
    }

    //0 商店页，1 小球页
    public void ShowShopOrBallPanel(int index)
    {
        store.SetActive(index == 0);
        balls.SetActive(index == 1);
        failTip.SetActive(false);
        List<string> prices = GameController._instance.purchaser.DayPrices;
        for (int i = 0; i < packTexts.Length; i++)
        {
            // The text shows gems then price. When there are fewer prices than packs, Trim leaves
            // just the gem count, such as "100".
            packTexts[i].text = (packGems[i] + "  " + (prices.Count > i ? prices[i] : string.Empty)).Trim();
        }
        InitShopHoodle();
    }

    //皮肤：使用中 / 可选 / 解锁价格
    public void InitShopHoodle()
    {
        gemText.text = mGameData.CurrentGems.ToString();
        for (int i = 0; i < ballTexts.Length; i++)
        {
            string state = ballPrice.ToString();
            // The current skin reads "inuse" and other owned skins read "select". Unowned skins
            // show the price, 200. DBBallPerfabs is keyed by the index as a string.
            if (i == mGameData.CurrentBallPerfabs)
            {
                state = mGameData.currentLanguageDic["inuse"];
            }
            else if (mGameData.DBBallPerfabs[i.ToString()])
            {
                state = mGameData.currentLanguageDic["select"];
            }
            ballTexts[i].text = mGameData.currentLanguageDic[ballNames[i]] + "  " + state;
        }
    }

    public void ChangeLanguage()
    {
        storeTitle.text = mGameData.currentLanguageDic["ShopName"];
        ballTitle.text = mGameData.currentLanguageDic["Ball"];
        InitShopHoodle();
    }

    private void OnPackButtonClick(int id)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        failTip.SetActive(false);
        // The purchase id is the pack index. Only state 1 adds the gems, saves and refreshes; any
        // other state shows the failure tip.
        GameController._instance.purchaser.DoIapPurchase(id, state =>
        {
            if (state == 1)
            {
                mGameData.CurrentGems += packGems[id];
                DataManager.SavePlayerDataNormal();
                InitShopHoodle();
            }
            else
            {
                failTip.SetActive(true);
            }
        });
    }

    private void OnBallButtonClick(int id)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // An owned skin becomes the current one. An unowned skin with at least 200 gems is paid
        // for and unlocked but not selected. With 150 gems nothing changes, yet the data is still
        // saved and the list redrawn.
        if (mGameData.DBBallPerfabs[id.ToString()])
        {
            mGameData.CurrentBallPerfabs = id;
        }
        else if (mGameData.CurrentGems >= ballPrice)
        {
            mGameData.CurrentGems -= ballPrice;
            DataManager.UnLockBallPerfabs(id);
        }
        DataManager.SavePlayerDataNormal();
        InitShopHoodle();
    }

    //关闭并还原被商店打断的对局
    private void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.pm.CloseCurrentPanel();
        PanelManager.instance.uiMain.UpdateTotalStar();
        // Loop and UILevel are not among the modes restarted here.
        if (mGameData.mGameModel == GameModel.LevelBattle || mGameData.mGameModel == GameModel.H_Battle || mGameData.mGameModel == GameModel.C_Battle)
        {
            mGameData.OnBattle = true;
            Time.timeScale = 1;
        }
    }
}
