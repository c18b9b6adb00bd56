/*
 * Acts as the scene's central controller. Awake registers this object as the singleton instance,
 * sets the frame rate with vSync off, and makes sure an event monitor component exists. Start then
 * builds the UI through PanelManager: four panels are opened and closed at once, the challenge
 * result panel and the three battle screens are opened, and the main menu is shown last through
 * StartGame. Each Update passes the current loop index to the logic scheduler and then increments
 * it, so work queued for a later index runs on a later frame. Player data is saved when the
 * application quits.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


public class GameController : Singleton<GameController>
{
    #region Singleton
    public static int uiBall = 1;                                       //奖励提示框的格数
    public ShakeCamera shakeCamera;                                     //震动控制器
    #endregion

    /// <summary>
    /// Starts at 0 and only Update changes it, adding one per frame after the scheduler has run.
    /// </summary>
    private int mLogicLoopIndex = 0;                                    //循环索引
    public CProj.LogicScheduler mLogicScheduler = new CProj.LogicScheduler();   //逻辑调度器

    [HideInInspector]
    public PanelManager pm;                                             //UI管理器
    public MapRoot mapRoot;                                             //地图管理器
    public BaseView currentView;                                        //当前UI
    public CommonWorkFlow.CommonFlowEventMonitor eventManager;          //事件管理器
    public AudioSource audioCtrl;                                       //音频管理器
    public DataManager dataManager;                                     //数据管理器
    public CollisionControllerTest _CollisionController;                //碰撞管理器

    [HideInInspector]
    public Purchaser purchaser;                                         //内购管理器

    #region 全局字体
    [HideInInspector]
    public Font theFont;                                                //全局字体
    [HideInInspector]
    public Material FontMater;                                          //全局文字材质
    #endregion


    //利用循环索引，将所有可能需要跨帧处理的所有事情
    //放到下一个循环帧里面进行
    [HideInInspector]
    public int logicLoopIndex
    {
        get { return mLogicLoopIndex; }
    }

    #region Mono Loop
    void Awake()
    {
        // Assigned in Awake, which Unity runs before any Start in the loaded scene, so other
        // components can reach the instance from their own Start.
        _instance = this;

        purchaser = GetComponent<Purchaser>();
        Application.targetFrameRate = CProj.TimeHelper.GameIndex;
        // Unity ignores targetFrameRate while vSyncCount is above zero, so this line is what makes
        // the previous setting take effect.
        QualitySettings.vSyncCount = 0;



        eventManager = gameObject.GetComponent<CommonWorkFlow.CommonFlowEventMonitor>();
        // Reuses a monitor already on the GameObject and adds one only if none is found, so the
        // object never carries two.
        if (eventManager == null)
        {
            eventManager = gameObject.AddComponent<CommonWorkFlow.CommonFlowEventMonitor>();
        }
    }

    void Start()
    {
        // Must be assigned before any Open method or StartGame runs, because all of them call pm
        // directly.
        pm = PanelManager.instance;                     //初始化UI管理器

        #region 产生灰色商品界面 并且关闭此界面 方便后面触发调用
        OpenUIShop();
        pm.CloseCurrentPanel();
        #endregion

        #region 产生结算面板  并且关闭此界面 方便后面触发调用
        OpenUISettlement();
        pm.CloseCurrentPanel();
        #endregion

        #region 产生暂停面板  并且关闭此界面 方便后面触发调用
        OpenUISetting();
        pm.CloseCurrentPanel();
        #endregion

        #region 产生无尽模式结算面板  并且关闭此界面 方便后面触发调用
        OpenUILoopResult();
        pm.CloseCurrentPanel();
        #endregion

        #region 产生挑战模式时的结算面板框
        // Unlike the four panels above, this one is not closed after it is opened.
        OpenUIH_BattleResult();
        #endregion


        // The three battle screens open before StartGame, so the UIMain panel is the last one
        // opened in Start.
        OpenUILoopBattle();                             //开启无尽模式游戏UI
        OpenUIBattle();                                 //开启标准模式游戏UI
        OpenUIH_Battle();                               //开启挑战模式游戏UI
        StartGame();                                    //调用开始游戏协同方法，开启主界面UI，初始化3个预览主界面飞机


        LoadDB();                                       //加载数据

        //false - Physics2D.Raycast will not detect colliders for which the raycast origin is inside the collider.
        //true - Physics2D.Raycast will detect colliders for which the raycast origin is inside the collider.
        Physics2D.queriesStartInColliders = false;



        // Transform.Find returns null when there is no child named MyGUI, and the GetComponent
        // call on that result then throws. The lookup is also repeated on the next line.
        theFont = transform.Find("MyGUI").GetComponent<MyGUIClass>().font;
        FontMater = transform.Find("MyGUI").GetComponent<MyGUIClass>().FontMater;
    }



    void Update()
    {
        OnLocalLoop();
        // The increment comes after the scheduler call, so the first frame dispatches index 0, the
        // second index 1, and so on.
        mLogicLoopIndex++;
    }


    private void OnLocalLoop()
    {
        mLogicScheduler.OnLoginLoop(mLogicLoopIndex);
    }
    #endregion

    #region 游戏开始时调用的方法

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        //开启主界面UI
        pm.OpenPanel<UIMain>("UIMain", "Prefab/UI/UIMain", OpenPanelType.Open_Mul, true, null, false);
        //初始化3个预览主界面飞机
        mapRoot.DesPreview();
    }

    #endregion

    #region 游戏开启对应方法
    #region 设置界面
    public void OpenUISetting()
    {
        pm.OpenPanel<UISetting>("UISetting", "Prefab/UI/UISetting", OpenPanelType.Open_NotDisable, true, null, false);
    }
    #endregion

    #region 结算面板
    public void OpenUISettlement()
    {
        pm.OpenPanel<UISettlement>("UISettlement", "Prefab/UI/UISettlement", OpenPanelType.Open_NotDisable, true, null, false);
    }
    #endregion

    #region 标准模式游戏界面
    public void OpenUIBattle()
    {
        pm.OpenPanel<UIBattle>("UIBattle", "Prefab/UI/UIBattle", OpenPanelType.Open_Mul, true, null, false);
    }
    #endregion

    #region 打开商店界面
    public void OpenUIShop()
    {
        pm.OpenPanel<UIShopPanel>("UIShopPlane", "Prefab/UI/UIShopPlane", OpenPanelType.Open_NotDisable, true, null, false);
        //商城抽飞机 重置为false GameController.cs只会在游戏开始时调用这个方法
        if (mGameData.mGameModel != GameModel.Loop)
        {
            mGameData.OnBattle = false;
        }
    }
    #endregion
    #region 物品必得提示框
    public void OpenUIAwardTip(int itemNum, Sprite[] ItemSprite,int[] ItemNum)
    {
        // initAwardTip is chained onto the panel that OpenPanel returns, so the count and both
        // arrays reach the tip panel in the same call that opens it.
        pm.OpenPanel<UIAwardTip>("UIAwardTip", "Prefab/UI/UIAwardTip", OpenPanelType.Open_NotDisable, true, null, false).initAwardTip(itemNum, ItemSprite, ItemNum);

    }
    #endregion
    #region 挑战模式结算界面
    public void OpenUIH_BattleResult()
    {
        pm.OpenPanel<UIH_BattleResult>("UIH_BattleResult", "Prefab/UI/UIH_BattleResult", OpenPanelType.Open_NotDisable, true, null, false);
    }
    #endregion
    #region 挑战模式游戏界面
    public void OpenUIH_Battle()
    {
        pm.OpenPanel<UIH_Battle>("UIH_Battle", "Prefab/UI/UIH_Battle", OpenPanelType.Open_Mul, true, null, false);

    }
    #endregion
    #region 无尽模式游戏界面
    /// <summary>
    /// 打开无尽模式游戏界面
    /// </summary>
    public void OpenUILoopBattle()
    {
        pm.OpenPanel<UILoopBattle>("UILoopBattle", "Prefab/UI/UILoopBattle", OpenPanelType.Open_Mul, true, null, false);

    }
    #endregion
    #region 无尽模式结算界面
    /// <summary>
    /// 打开无尽模式结算界面
    /// </summary>
    public void OpenUILoopResult()
    {
        pm.OpenPanel<UILoopResult>("UILoopResult", "Prefab/UI/UILoopResult", OpenPanelType.Open_NotDisable, true, null, false);

    }
    #endregion
    #endregion

    #region 加载各种表格数据
    void LoadDB()
    {
    }
    #endregion

    #region 游戏退出时调用的方法
    /// <summary>
    /// 游戏退出时调用的方法
    /// </summary>
    private void OnApplicationQuit()
    {
        // Runs from Unity's quit callback, so player data is saved on a normal exit.
        DataManager.SavePlayerDataNormal();
    }
    #endregion

    #region 调试方法
    /// <summary>
    /// 调试方法
    /// 随机数a~b
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public int RangeInt(int a, int b, float c)
    {
        // Unity's integer Random.Range excludes the maximum, so roll lies between a and b minus
        // one.
        int roll = UnityEngine.Random.Range(a, b);
        // Every roll is written to the log at error level, not as ordinary info.
        Debug.LogError(roll);
        // Returns 1 when roll is at or below (a+b-1)*c and 0 otherwise. For example, with a=1,
        // b=11 and c=0.5 the threshold is 5.5, so rolls 1 to 5 give 1 and rolls 6 to 10 give 0.
        if (roll > (a + b - 1) * c)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
    #endregion
}
