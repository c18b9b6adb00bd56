/*
 * Drives one level button on the level-select screen. Awake caches the lock and unlock children
 * and leaves the button disabled, so the button responds to clicks only after OpenLock enables it.
 * OnInit sets which star icons show. A click resets shared values in mGameData and loads the
 * level's map into the static levelStr. It then reads the star thresholds and ball count from the
 * level's battle JSON and starts play.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;

public class levelItem : MonoBehaviour
{
    /// <summary>
    /// Holds the map data string of the most recently clicked level; it is static, so all level
    /// buttons share it.
    /// </summary>
    public static string levelStr = string.Empty;
    private int _LevelID;

    public int LevelID
    {
        get { return _LevelID; }
        set { _LevelID = value; }
    }

    public int count;
    public GameObject[] stars;

    private Button levelButton;
    private GameObject lockObj;
    private GameObject unLockObj;
    private Vector3 _UnLockStartPos;
    void Awake()
    {
        lockObj = this.transform.Find("BG/Lock").gameObject;
        unLockObj = this.transform.Find("BG/UnLock").gameObject;
        levelButton = this.transform.Find("BG").GetComponent<Button>();
        levelButton.onClick.AddListener(OnLevelButtonClick);
        // Kept disabled until OpenLock runs, so a locked level ignores clicks.
        levelButton.enabled = false;

        _UnLockStartPos = unLockObj.transform.localPosition;
    }
    void Start()
    {

    }
    public UIMain _UImain;
    /// <summary>
    /// starNum is the number of stars earned: 0 hides every icon, 1 shows only the first, 2 shows all
    /// but the third, and 3 shows all. With 2, stars needs at least three entries, and any other
    /// number leaves the icons as they were.
    /// </summary>
    public void OnInit(int starNum)
    {
        if (starNum == 0)
        {
            for (int c = 0; c < stars.Length; c++)
            {
                stars[c].SetActive(false);
            }
        }
        else if (starNum == 1)
        {
            for (int c = 0; c < stars.Length; c++)
            {
                stars[c].SetActive(false);
                stars[0].SetActive(true);
            }
        }
        else if (starNum == 2)
        {
            for (int c = 0; c < stars.Length; c++)
            {
                stars[c].SetActive(true);
                stars[2].SetActive(false);
            }
        }
        else if (starNum == 3)
        {
            for (int c = 0; c < stars.Length; c++)
            {
                stars[c].SetActive(true);
            }
        }
    }
    public void OpenLock()
    {
        levelButton = this.transform.Find("BG").GetComponent<Button>();
        levelButton.enabled = true;
        lockObj.SetActive(false);
        unLockObj.SetActive(true);
    }
    public bool IsUnLock()
    {
        // Unlock state is read from whether the UnLock object is visible, which in this class only
        // OpenLock switches on.
        return unLockObj.activeSelf ? true : false;
    }
    void OnLevelButtonClick()
    {
        
        GameController._instance.mapRoot._IsDie = false;

        UnityAdsAndAdmob.ShowBanner();

        mGameData.mGameModel = GameModel.LevelBattle;

        GameController._instance.OpenUIBattle();

        mGameData.gainScore = 0;

        // currentLevel has to be set here because the battle data lookup below builds its key from
        // it, for example "level7".
        mGameData.currentLevel = LevelID;
        levelStr = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + LevelID);

        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(levelStr);//改变显示地图

        PanelManager.instance.uiBattle.ShowPreview();

        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;

        GameController._instance.mapRoot.OnBattle();
        
        #region 关卡编辑器
        string tempStr=GameController._instance.mapRoot.levelBuilder.GetBattleData("level"+mGameData.currentLevel);

         JsonObject DataAll = SimpleJson.SimpleJson.DeserializeObject(tempStr) as JsonObject;

        // If any threshold is missing or empty, the click ends here after the map and battle have started.
        // The ball list, scroll reset, analytics and diamonds below are then skipped.
        if (string.IsNullOrEmpty(DataAll.GetString("OneStart")) || string.IsNullOrEmpty(DataAll.GetString("TwoStart")) || string.IsNullOrEmpty(DataAll.GetString("ThreeStart")))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }

        // int.Parse throws if a threshold is not plain integer text.
        mGameData.oneStar = int.Parse(DataAll.GetString("OneStart"));
        mGameData.twoStar = int.Parse(DataAll.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(DataAll.GetString("ThreeStart"));

        // A missing or empty ball count falls back to 60 balls.
        if (DataAll.GetString("BallNumb") == null || DataAll.GetString("BallNumb").Equals(string.Empty))
        {
            mGameData.initballNum = 60;
        }
        else
        {
            mGameData.initballNum = int.Parse(DataAll.GetString("BallNumb"));
        }
        #endregion

        // The ball list is built from the count set just above, so it must come after that block.
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);

        PanelManager.instance.uiBattle.ReStarScroll();

        // For a LevelID of 7, this logs "Level-7".
        Umeng.GA.StartLevel("Level-" + mGameData.currentLevel);
       
        GameController._instance.mapRoot.ShowDiamond();

    }
}
