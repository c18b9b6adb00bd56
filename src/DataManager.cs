using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJson;

public class DataManager : MonoBehaviour {
	public static List<levelItem> _LevelItems;
    static int TotalStar = 0;
    public static List<UILevelItem> _levelItems;
    void Awake()
    {
        LoadPlayerData();
        InitGiftByJson();
        InitLanguagesData();
    }
    #region 保存星数的接口函数
    public static void SaveSuccessStars()
    {
        if (mGameData.DBJdata.ContainsKey(mGameData.currentLevel.ToString()))
        {
            JsonObject jg = mGameData.DBJdata.GetJsonObject(mGameData.currentLevel.ToString());
            if (mGameData.DBJdata.GetJsonObject(mGameData.currentLevel.ToString()).GetInt("ScoreStar") < mGameData.successStars)
            {
                jg["ScoreStar"] = mGameData.successStars;
                _levelItems[mGameData.currentLevel - 1].starCount = mGameData.successStars;
            }
        }
        else
        {
            JsonObject jd = new JsonObject();
            jd.Add("ID", mGameData.currentLevel);
            jd.Add("ScoreStar", mGameData.successStars);
            mGameData.DBJdata.Add(string.Empty + mGameData.currentLevel, jd);
        }
        PlayerPrefs.SetString("JdataStar", mGameData.DBJdata.ToString());
    }
    #endregion 
    #region 加载该关卡的星数
    public static void LoadLevelStarInfo()
    {
        if (PlayerPrefs.GetString("JdataStar").Equals(string.Empty) || (PlayerPrefs.GetString("JdataStar") == null))
        {
            //未创建
            mGameData.DBJdata = new JsonObject();
            for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
            {
                JsonObject jd = new JsonObject();
                int scoreStar = 0;
                jd.Add("ID", i + 1);
                jd.Add("ScoreStar", scoreStar);
                _levelItems[i].starCount = 0;
                mGameData.DBJdata.Add((i + 1).ToString(), jd);
                mGameData.TotalScore = 0;
            }
        }
        else
        {
            //已创建
            JsonObject jg = (JsonObject)(SimpleJson.SimpleJson.DeserializeObject(PlayerPrefs.GetString("JdataStar")));
            mGameData.DBJdata = jg; 
            TotalStar = 0;
            for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
            {
                if (mGameData.DBJdata.ContainsKey(_levelItems[i]._LevelID.ToString()))
                {
                    _levelItems[i].starCount = mGameData.DBJdata.GetJsonObject(_levelItems[i]._LevelID.ToString()).GetInt("ScoreStar");
                    TotalStar += mGameData.DBJdata.GetJsonObject(_levelItems[i]._LevelID.ToString()).GetInt("ScoreStar");
                }
                else
                {
                    JsonObject jd = new JsonObject();
                    jd.Add("ID", _levelItems[i]._LevelID);
                    jd.Add("ScoreStar", 0);
                    mGameData.DBJdata.Add(string.Empty + _levelItems[i]._LevelID,jd);
                }
            }
            mGameData.TotalScore = TotalStar;
        }
    }
    #endregion
    #region 解锁物品和物品使用量的统计
    public static void UnLockBallPerfabs(int ID)
    {
        mGameData.DBBallPerfabs[ID.ToString()] = true;
    }
    public static void CaculatingPropNum(int ID,int usedNum)
    {
        int num = mGameData.DBPropNums[ID.ToString()];
        num -= usedNum;
        mGameData.DBPropNums[ID.ToString()] = num;
    }

    public static void AddPropNum(int ID, int AddNum)
    {
        int num = mGameData.DBPropNums[ID.ToString()];
        num += AddNum;
        mGameData.DBPropNums[ID.ToString()] = num;
        
    }
    #endregion
    #region 每次退出游戏之前要执行的数据保存函数
    public static void SavePlayerDataNormal()
    {
        //保存玩家数据 金币，道具，解锁信息
        mGameData.DBPlayerData["SignInTimer"] = mGameData.SignInTimer;
        mGameData.DBPlayerData["CurrentGems"] = mGameData.CurrentGems;
        mGameData.DBPlayerData["CurrentSignInTimes"] = mGameData.CurrentSignInTimes;
        mGameData.DBPlayerData["CurrentBallPerfabs"] = mGameData.CurrentBallPerfabs;
        mGameData.DBPlayerData["CurrentBoomEffectPerfab"] = mGameData.CurrentBoomEffectPerfab;
        mGameData.DBPlayerData["OpenGiftTimeDay"] = mGameData.OpenGiftTimeDay;
        mGameData.DBPlayerData["OpenGiftTimeHour"] = mGameData.OpenGiftTimeHour;
        mGameData.DBPlayerData["OpenGiftTimerMinute"] = mGameData.OpenGiftTimerMinute;
        mGameData.DBPlayerData["OpenGiftTimerSecond"] = mGameData.OpenGiftTimerSecond;
        mGameData.DBPlayerData["remainHour"] = mGameData.remainHour;
        mGameData.DBPlayerData["remainMinute"] = mGameData.remainMinute;
        mGameData.DBPlayerData["isAward"] = mGameData.isAward;
        mGameData.DBPlayerData["MaxScore"] = mGameData.MaxScore;
        mGameData.DBPlayerData["CollectStar"] = mGameData.awardStarCount;
        JsonObject ballDB = mGameData.DBPlayerData.GetJsonObject("BallDB");
        JsonObject boomDB = mGameData.DBPlayerData.GetJsonObject("BoomDB");
        JsonObject propDB = mGameData.DBPlayerData.GetJsonObject("PropDB");

        for (int i = 0; i < mGameData.DBBallPerfabs.Count; i++)
        {
            if (ballDB.ContainsKey(i.ToString() + string.Empty))
            {
                if (mGameData.DBBallPerfabs[i + string.Empty])
                    ballDB[i + string.Empty] = 1;
                else
                    ballDB[i + string.Empty] = 0;
            }
            else
            {
                ballDB.Add(i.ToString(), 0);
            }
        }
        for (int i = 0; i <mGameData.DBBoomPerfabs.Count; i++)
        {
            if (boomDB.ContainsKey(i.ToString()))
            {
                if (mGameData.DBBoomPerfabs[i.ToString()])
                    boomDB[i.ToString()] = 1;
                else
                    boomDB[i.ToString()] = 0;

            }
            else
            {
                boomDB.Add(i.ToString(), 0);
            }
        }
        for (int i = 0; i < mGameData.DBPropNums.Count; i++)
        {
            if (propDB.ContainsKey(i.ToString()))
            {
                propDB[i.ToString()] = mGameData.DBPropNums[i.ToString()];
            }
            else
            {
                propDB.Add(i.ToString(), 0);
            }
        }
        PlayerPrefs.SetString("PlayerData", mGameData.DBPlayerData.ToString());
    }
    #endregion
    #region 生成新的玩家数据 
        public void LoadPlayerData()
    {
        if (PlayerPrefs.GetString("PlayerData").Equals(string.Empty) || (PlayerPrefs.GetString("PlayerData") == null))
        {    
            //未加载，第一次玩，生成玩家数据
            mGameData.first = true;
            mGameData.DBPlayerData = new JsonObject();
            mGameData.DBPlayerData.Add("CurrentGems", 100);
            mGameData.CurrentGems = 100;
            mGameData.DBPlayerData.Add("SignInTimer", string.Empty);
            mGameData.DBPlayerData.Add("CurrentSignInTimes", 0);
            mGameData.DBPlayerData.Add("CurrentBallPerfabs", 0);
            mGameData.DBPlayerData.Add("CurrentBoomEffectPerfab", 0);
            mGameData.DBPlayerData.Add("OpenGiftTimeDay", 32);
            mGameData.DBPlayerData.Add("OpenGiftTimeHour", 25);
            mGameData.DBPlayerData.Add("OpenGiftTimerMinute", 62);
            mGameData.DBPlayerData.Add("OpenGiftTimerSecond", 0);
            mGameData.DBPlayerData.Add("MaxScore", 0);
            mGameData.DBPlayerData.Add("CollectStar",0);
            mGameData.DBPlayerData.Add("isAward",false);
            JsonObject ballPropDB = new JsonObject();//球模型的解锁及当前模型信息
            JsonObject propDB = new JsonObject();//道具
            JsonObject boomPropDB = new JsonObject();//爆炸效果解锁及当前爆炸效果信息
            for (int i = 0; i < 17; i++)
            {
                if (i == 0)
                {
                    ballPropDB.Add(string.Empty + i, 1);
                    mGameData.DBBallPerfabs.Add(string.Empty + i, true);
                }
                else
                {
                    ballPropDB.Add(string.Empty + i, 0);
                    mGameData.DBBallPerfabs.Add(string.Empty + i, false);
                }
            }
            for (int i = 0; i < Resources.LoadAll("Prefab/Effect").Length; i++)
            {
                if (i == 0)
                {
                    boomPropDB.Add(string.Empty + i, 1);
                    mGameData.DBBoomPerfabs.Add(string.Empty + i, true);
                }
                else
                {
                    boomPropDB.Add(string.Empty + i, 0);
                    mGameData.DBBoomPerfabs.Add(string.Empty + i, false);
                }
            }
            for (int i = 0; i < 5; i++)
            {
                propDB.Add(string.Empty + i, 0);
                mGameData.DBPropNums.Add(string.Empty + i, 0);
            }
            mGameData.DBPlayerData.Add("BallDB",ballPropDB);
            mGameData.DBPlayerData.Add("PropDB",propDB);
            mGameData.DBPlayerData.Add("BoomDB",boomPropDB);
            
        }
        else
        {
            //已加载
            mGameData.first = false;
            JsonObject jg=(JsonObject)(SimpleJson.SimpleJson.DeserializeObject(PlayerPrefs.GetString("PlayerData")));
            mGameData.DBPlayerData = jg;
            if (mGameData.DBPlayerData.ContainsKey("SignInTimer"))
            {
                mGameData.SignInTimer = mGameData.DBPlayerData.GetString("SignInTimer");
            }
            if (mGameData.DBPlayerData.ContainsKey("CurrentGems"))
            {
                mGameData.CurrentGems = mGameData.DBPlayerData.GetInt("CurrentGems");
            }
            if (mGameData.DBPlayerData.ContainsKey("CurrentSignInTimes"))
            {
                mGameData.CurrentSignInTimes = mGameData.DBPlayerData.GetInt("CurrentSignInTimes");
            }
            if (mGameData.DBPlayerData.ContainsKey("CurrentBallPerfabs"))
            {
                mGameData.CurrentBallPerfabs = mGameData.DBPlayerData.GetInt("CurrentBallPerfabs");
            }
            if (mGameData.DBPlayerData.ContainsKey("CurrentBoomEffectPerfab"))
            {
                mGameData.CurrentBoomEffectPerfab = mGameData.DBPlayerData.GetInt("CurrentBoomEffectPerfab");
            }
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimeDay"))
            {
                mGameData.OpenGiftTimeDay = mGameData.DBPlayerData.GetInt("OpenGiftTimeDay");
            }
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimeHour"))
            {
                mGameData.OpenGiftTimeHour = mGameData.DBPlayerData.GetInt("OpenGiftTimeHour");
            }
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimerMinute"))
            {
                mGameData.OpenGiftTimerMinute = mGameData.DBPlayerData.GetInt("OpenGiftTimerMinute");
            }
            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimerSecond"))
            {
                mGameData.OpenGiftTimerSecond = mGameData.DBPlayerData.GetInt("OpenGiftTimerSecond");
            }
            if (mGameData.DBPlayerData.ContainsKey("remainHour"))
            {
                mGameData.remainHour = mGameData.DBPlayerData.GetInt("remainHour");
            }
            if (mGameData.DBPlayerData.ContainsKey("remainMinute"))
            {
                mGameData.remainMinute = mGameData.DBPlayerData.GetInt("remainMinute");
            }
            if (mGameData.DBPlayerData.ContainsKey("isAward"))
            {
                mGameData.isAward = mGameData.DBPlayerData.GetBoolean("isAward");
            }
            if (mGameData.DBPlayerData.ContainsKey("MaxScore"))
            {
                mGameData.MaxScore = mGameData.DBPlayerData.GetInt("MaxScore");
            }
            if (mGameData.DBPlayerData.ContainsKey("CollectStar"))
            {
                mGameData.awardStarCount = mGameData.DBPlayerData.GetInt("CollectStar");
            }
            if (mGameData.DBPlayerData.ContainsKey("BallDB"))
            {
                JsonObject ballpropDB = mGameData.DBPlayerData.GetJsonObject("BallDB");
                for (int i = 0; i < 17; i++)
                {
                    bool a = false;
                    if (ballpropDB.ContainsKey(i.ToString()))
                    {
                        a = (ballpropDB.GetInt(i.ToString()) == 0)?false:true;
                    }
                    else
                    {
                        ballpropDB.Add(i + string.Empty,0);
                        mGameData.DBPlayerData["BallDB"] = ballpropDB;
                    }
                    mGameData.DBBallPerfabs.Add(i + string.Empty, a);
                }
            }
            if (mGameData.DBPlayerData.ContainsKey("BoomDB"))
            {
                JsonObject boomPropDB = mGameData.DBPlayerData.GetJsonObject("BoomDB");
                for (int i = 0; i < boomPropDB.Count; i++)
                {
                    bool a = false;
                    if (boomPropDB.ContainsKey(i.ToString()))
                    {
                        a = (boomPropDB.GetInt(i.ToString()) == 0) ? false : true;
                    }
                    else
                    {
                        boomPropDB.Add(i + string.Empty,0);
                        mGameData.DBPlayerData["BoomDB"] = boomPropDB;
                    }
                    mGameData.DBBoomPerfabs.Add(i + string.Empty,a);
                }
            }
            if (mGameData.DBPlayerData.ContainsKey("PropDB"))
            {
                JsonObject propDB = mGameData.DBPlayerData.GetJsonObject("PropDB");
                for (int i = 0; i < 5; i++)
                {
                    int a = 0;
                    if (propDB.ContainsKey(i + string.Empty))
                    {
                        a = propDB.GetInt(i + string.Empty);
                    }
                    else
                    {
                        propDB.Add(string.Empty + i, 0);
                        mGameData.DBPlayerData["PropDB"] = propDB;
                    }
                    mGameData.DBPropNums.Add(i + string.Empty, a);
                }
            }
        }
    }
    #endregion
    #region 初始化彩池礼物数据
    void InitGiftByJson()
    {
        mGameData.isFirst = true;
        TextAsset RewardText;
        RewardText = Resources.Load<TextAsset>("config/Reward");
        if (RewardText.text != null)
        {
            JsonArray jgs = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(RewardText.text);
            for (int i = 0; i < jgs.Count; i++)
            {
                H_BattleGift rewardinfo = new H_BattleGift();
                JsonObject jd = jgs[i] as JsonObject;
                rewardinfo.id = int.Parse(jd.GetString("ID"));
                rewardinfo.score = int.Parse(jd.GetString("Score"));
                JsonArray jad = jd.GetJsonArray("RewardList");
                for (int j = 0; j < jad.Count; j++)
                {
                    JsonObject jf = jad[j] as JsonObject;
                    rewardinfo.rewardID[j] = int.Parse(jf.GetString("RewardID"));
                    rewardinfo.rewardCount[j] = jf.GetInt("Weight");
                }
                mGameData.rewardDic.Add(rewardinfo.id, rewardinfo);
            }
        }
    }
    #endregion
    #region 初始化多语言信息
    public void InitLanguagesData()
    {
        TextAsset LanguageText;
        LanguageText = Resources.Load<TextAsset>("config/Language");//在Resources文件夹下面加载Language文本资源
        JsonObject LanguageObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(LanguageText.text);
        #region EN 英语
        JsonObject j1 = LanguageObject.GetJsonObject("EN");
        JsonObject j2 = j1;
        mGameData.languagesENDic.Add("Language", j2.GetString("Language"));
        mGameData.languagesENDic.Add("SignName", j2.GetString("SignName"));
        mGameData.languagesENDic.Add("SignIn", j2.GetString("SignIn"));
        mGameData.languagesENDic.Add("Double", j2.GetString("Double"));
        mGameData.languagesENDic.Add("Shop", j2.GetString("Shop"));
        mGameData.languagesENDic.Add("Ball", j2.GetString("Ball"));
        mGameData.languagesENDic.Add("Infinity", j2.GetString("Infinity"));
        mGameData.languagesENDic.Add("Treasure", j2.GetString("Treasure"));
        mGameData.languagesENDic.Add("Preview", j2.GetString("Preview"));
        mGameData.languagesENDic.Add("PreviewOK", j2.GetString("PreviewOK"));
        mGameData.languagesENDic.Add("Prop", j2.GetString("Prop"));
        mGameData.languagesENDic.Add("Recover", j2.GetString("Recover"));
        mGameData.languagesENDic.Add("YES", j2.GetString("YES"));
        mGameData.languagesENDic.Add("NO", j2.GetString("NO"));
        mGameData.languagesENDic.Add("RebornTitle", j2.GetString("RebornTitle"));
        mGameData.languagesENDic.Add("RebornVedio", j2.GetString("RebornVedio"));
        mGameData.languagesENDic.Add("RebornReject", j2.GetString("RebornReject"));
        mGameData.languagesENDic.Add("FailLevel", j2.GetString("FailLevel"));
        mGameData.languagesENDic.Add("FailLose", j2.GetString("FailLose"));
        mGameData.languagesENDic.Add("H_BallResult", j2.GetString("H_BallResult"));
        mGameData.languagesENDic.Add("LoopRebornTitle", j2.GetString("LoopRebornTitle"));
        mGameData.languagesENDic.Add("LoopRebornContinue", j2.GetString("LoopRebornContinue"));
        mGameData.languagesENDic.Add("LoopRebornReject", j2.GetString("LoopRebornReject"));
        mGameData.languagesENDic.Add("LoopResult", j2.GetString("LoopResult"));
        mGameData.languagesENDic.Add("Restart", j2.GetString("Restart"));
        mGameData.languagesENDic.Add("BackMain", j2.GetString("BackMain"));
        mGameData.languagesENDic.Add("SlideTip", j2.GetString("SlideTip"));
        mGameData.languagesENDic.Add("AimTip", j2.GetString("AimTip"));
        mGameData.languagesENDic.Add("PropTip", j2.GetString("PropTip"));
        mGameData.languagesENDic.Add("H_BallPreview", j2.GetString("H_BallPreview"));
        mGameData.languagesENDic.Add("NOADS", j2.GetString("NOADS"));
        mGameData.languagesENDic.Add("RecoverBuy", j2.GetString("RecoverBuy"));
        mGameData.languagesENDic.Add("ShopName", j2.GetString("ShopName"));
        mGameData.languagesENDic.Add("origin", j2.GetString("origin"));
        mGameData.languagesENDic.Add("orange", j2.GetString("orange"));
        mGameData.languagesENDic.Add("watermelon", j2.GetString("watermelon"));
        mGameData.languagesENDic.Add("kififruit", j2.GetString("kififruit"));
        mGameData.languagesENDic.Add("Dragonfruit", j2.GetString("Dragonfruit"));
        mGameData.languagesENDic.Add("onion", j2.GetString("onion"));
        mGameData.languagesENDic.Add("pomelo", j2.GetString("pomelo"));
        mGameData.languagesENDic.Add("hamimelon", j2.GetString("hamimelon"));
        mGameData.languagesENDic.Add("carambola", j2.GetString("carambola"));
        mGameData.languagesENDic.Add("pineapple", j2.GetString("pineapple"));
        mGameData.languagesENDic.Add("pepper", j2.GetString("pepper"));
        mGameData.languagesENDic.Add("mangosteen", j2.GetString("mangosteen"));
        mGameData.languagesENDic.Add("fairyfruit", j2.GetString("fairyfruit"));
        mGameData.languagesENDic.Add("pomegranate", j2.GetString("pomegranate"));
        mGameData.languagesENDic.Add("tomato", j2.GetString("tomato"));
        mGameData.languagesENDic.Add("coconut", j2.GetString("coconut"));
        mGameData.languagesENDic.Add("cabbage", j2.GetString("cabbage"));
        mGameData.languagesENDic.Add("inuse", j2.GetString("inuse"));
        mGameData.languagesENDic.Add("select", j2.GetString("select"));
        mGameData.languagesENDic.Add("BallText", j2.GetString("BallText"));
        mGameData.languagesENDic.Add("Success", j2.GetString("Success"));
        mGameData.languagesENDic.Add("Losed", j2.GetString("Losed"));
        mGameData.languagesENDic.Add("B_T", j2.GetString("B_T"));
        mGameData.languagesENDic.Add("B_0", j2.GetString("B_0"));
        mGameData.languagesENDic.Add("B_1", j2.GetString("B_1"));
        #endregion
        #region CN 汉语
        JsonObject j3 = LanguageObject.GetJsonObject("CN");
        JsonObject j4 = j3;
        mGameData.languagesCNDic.Add("Language", j4.GetString("Language"));
        mGameData.languagesCNDic.Add("SignName", j4.GetString("SignName"));
        mGameData.languagesCNDic.Add("SignIn", j4.GetString("SignIn"));
        mGameData.languagesCNDic.Add("Double", j4.GetString("Double"));
        mGameData.languagesCNDic.Add("Shop", j4.GetString("Shop"));
        mGameData.languagesCNDic.Add("Ball", j4.GetString("Ball"));
        mGameData.languagesCNDic.Add("Infinity", j4.GetString("Infinity"));
        mGameData.languagesCNDic.Add("Treasure", j4.GetString("Treasure"));
        mGameData.languagesCNDic.Add("Preview", j4.GetString("Preview"));
        mGameData.languagesCNDic.Add("PreviewOK", j4.GetString("PreviewOK"));
        mGameData.languagesCNDic.Add("Prop", j4.GetString("Prop"));
        mGameData.languagesCNDic.Add("Recover", j4.GetString("Recover"));
        mGameData.languagesCNDic.Add("YES", j4.GetString("YES"));
        mGameData.languagesCNDic.Add("NO", j4.GetString("NO"));
        mGameData.languagesCNDic.Add("RebornTitle", j4.GetString("RebornTitle"));
        mGameData.languagesCNDic.Add("RebornVedio", j4.GetString("RebornVedio"));
        mGameData.languagesCNDic.Add("RebornReject", j4.GetString("RebornReject"));
        mGameData.languagesCNDic.Add("FailLevel", j4.GetString("FailLevel"));
        mGameData.languagesCNDic.Add("FailLose", j4.GetString("FailLose"));
        mGameData.languagesCNDic.Add("H_BallResult", j4.GetString("H_BallResult"));
        mGameData.languagesCNDic.Add("LoopRebornTitle", j4.GetString("LoopRebornTitle"));
        mGameData.languagesCNDic.Add("LoopRebornContinue", j4.GetString("LoopRebornContinue"));
        mGameData.languagesCNDic.Add("LoopRebornReject", j4.GetString("LoopRebornReject"));
        mGameData.languagesCNDic.Add("LoopResult", j4.GetString("LoopResult"));
        mGameData.languagesCNDic.Add("Restart", j4.GetString("Restart"));
        mGameData.languagesCNDic.Add("BackMain", j4.GetString("BackMain"));
        mGameData.languagesCNDic.Add("SlideTip", j4.GetString("SlideTip"));
        mGameData.languagesCNDic.Add("AimTip", j4.GetString("AimTip"));
        mGameData.languagesCNDic.Add("PropTip", j4.GetString("PropTip"));
        mGameData.languagesCNDic.Add("H_BallPreview", j4.GetString("H_BallPreview"));
        mGameData.languagesCNDic.Add("NOADS", j4.GetString("NOADS"));
        mGameData.languagesCNDic.Add("RecoverBuy", j4.GetString("RecoverBuy"));
        mGameData.languagesCNDic.Add("ShopName", j4.GetString("ShopName"));
        mGameData.languagesCNDic.Add("origin", j4.GetString("origin"));
        mGameData.languagesCNDic.Add("orange", j4.GetString("orange"));
        mGameData.languagesCNDic.Add("watermelon", j4.GetString("watermelon"));
        mGameData.languagesCNDic.Add("kififruit", j4.GetString("kififruit"));
        mGameData.languagesCNDic.Add("Dragonfruit", j4.GetString("Dragonfruit"));
        mGameData.languagesCNDic.Add("onion", j4.GetString("onion"));
        mGameData.languagesCNDic.Add("pomelo", j4.GetString("pomelo"));
        mGameData.languagesCNDic.Add("hamimelon", j4.GetString("hamimelon"));
        mGameData.languagesCNDic.Add("carambola", j4.GetString("carambola"));
        mGameData.languagesCNDic.Add("pineapple", j4.GetString("pineapple"));
        mGameData.languagesCNDic.Add("pepper", j4.GetString("pepper"));
        mGameData.languagesCNDic.Add("mangosteen", j4.GetString("mangosteen"));
        mGameData.languagesCNDic.Add("fairyfruit", j4.GetString("fairyfruit"));
        mGameData.languagesCNDic.Add("pomegranate", j4.GetString("pomegranate"));
        mGameData.languagesCNDic.Add("tomato", j4.GetString("tomato"));
        mGameData.languagesCNDic.Add("coconut", j4.GetString("coconut"));
        mGameData.languagesCNDic.Add("cabbage", j4.GetString("cabbage"));
        mGameData.languagesCNDic.Add("inuse", j4.GetString("inuse"));
        mGameData.languagesCNDic.Add("select", j4.GetString("select"));
        mGameData.languagesCNDic.Add("BallText", j4.GetString("BallText"));
        mGameData.languagesCNDic.Add("Success", j4.GetString("Success"));
        mGameData.languagesCNDic.Add("Losed", j4.GetString("Losed"));
        mGameData.languagesCNDic.Add("B_T", j4.GetString("B_T"));
        mGameData.languagesCNDic.Add("B_0", j4.GetString("B_0"));
        mGameData.languagesCNDic.Add("B_1", j4.GetString("B_1"));
        #endregion
    }
    #endregion
    public static H_BattleGift GetGiftInfo(int index)
    {
        if (mGameData.rewardDic.ContainsKey(index))
        {
            return mGameData.rewardDic[index];
        }
        Debug.LogError("不存在");
        return null;
    }
}
