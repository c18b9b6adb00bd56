/*
 * Keeps the player's saved state as JSON strings in PlayerPrefs and mirrors it into static fields
 * and dictionaries on mGameData. On Awake it loads or creates the player record under
 * "PlayerData", then reads the reward table and the EN and CN text tables from Resources into
 * mGameData. Level stars are stored separately under "JdataStar": LoadLevelStarInfo fills
 * mGameData.DBJdata and the _levelItems star counts, and SaveSuccessStars writes back the current
 * level's result. The unlock and prop helpers change only the in-memory dictionaries, and
 * SavePlayerDataNormal copies those into DBPlayerData before writing it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJson;

/// <summary>
/// The static methods work on mGameData and need no instance, but the player record they read and
/// write is built by an instance's Awake through LoadPlayerData.
/// </summary>
public class DataManager : MonoBehaviour {
	public static List<levelItem> _LevelItems;
    /// <summary>
    /// Running sum for LoadLevelStarInfo, reset to 0 each time saved stars are loaded and then
    /// summed over the levels.
    /// </summary>
    static int TotalStar = 0;
    /// <summary>
    /// Indexed from zero, so level n is entry n - 1: SaveSuccessStars reads entry currentLevel - 1,
    /// and LoadLevelStarInfo touches the first levelCount.Length entries, so the list must hold at
    /// least that many.
    /// </summary>
    public static List<UILevelItem> _levelItems;
    /// <summary>
    /// Loads the player record, the reward table and the two text tables; each step fills different
    /// mGameData members, so none of them depends on data from another.
    /// </summary>
    void Awake()
    {
        LoadPlayerData();
        InitGiftByJson();
        InitLanguagesData();
    }
    #region 保存星数的接口函数
    /// <summary>
    /// Records the result for mGameData.currentLevel. An existing entry is raised only when
    /// successStars beats the stored ScoreStar: stored 2 and successStars 3 sets both the JSON
    /// value and _levelItems[currentLevel - 1].starCount to 3, while successStars 1 changes
    /// nothing. A level with no entry gets a new object with ID and ScoreStar. The whole DBJdata is
    /// serialized into "JdataStar" on every call, even when nothing changed.
    /// </summary>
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
            // string.Empty + currentLevel gives the same text as currentLevel.ToString(), so later
            // lookups in either form find this entry.
            mGameData.DBJdata.Add(string.Empty + mGameData.currentLevel, jd);
        }
        PlayerPrefs.SetString("JdataStar", mGameData.DBJdata.ToString());
    }
    #endregion 
    #region 加载该关卡的星数
    /// <summary>
    /// Builds DBJdata from "JdataStar" and copies the star counts into _levelItems. With nothing
    /// saved, it creates keys "1" to N, where N is levelCount.Length, each with 0 stars, and sets
    /// TotalScore to 0. Otherwise each level is looked up by its _LevelID. For example, saved
    /// values of 3 and 2 stars plus a third level with no entry give a TotalScore of 5, and the
    /// third level is added at 0 stars. Entries added here reach PlayerPrefs only on a later
    /// SaveSuccessStars.
    /// </summary>
    public static void LoadLevelStarInfo()
    {
        if (PlayerPrefs.GetString("JdataStar").Equals(string.Empty) || (PlayerPrefs.GetString("JdataStar") == null))
        {
            //未创建
            mGameData.DBJdata = new JsonObject();
            // GameController._instance and its map root must already exist, because the number of
            // levels comes from its level builder.
            for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
            {
                JsonObject jd = new JsonObject();
                jd.Add("ID", i + 1);
                jd.Add("ScoreStar", 0);
                // Star counts in the list are reset to 0 so they match the new empty record.
                _levelItems[i].starCount = 0;
                mGameData.DBJdata.Add((i + 1).ToString(), jd);
                mGameData.TotalScore = 0;
            }
        }
        else
        {
            //已创建
            mGameData.DBJdata = (JsonObject)(SimpleJson.SimpleJson.DeserializeObject(PlayerPrefs.GetString("JdataStar")));
            // Reset before summing, so a repeated call does not add onto the previous total.
            TotalStar = 0;
            for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
            {
                // Lookups use the item's _LevelID rather than i + 1 as the fresh branch does, so
                // the two forms agree when the IDs run 1 to N in list order.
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
    /// <summary>
    /// Sets ball ID as unlocked in memory only; the flag reaches PlayerPrefs when
    /// SavePlayerDataNormal runs.
    /// </summary>
    public static void UnLockBallPerfabs(int ID)
    {
        mGameData.DBBallPerfabs[ID.ToString()] = true;
    }
    /// <summary>
    /// Subtracts usedNum from prop ID's in-memory count; for example, 5 held and 2 used leaves 3.
    /// The change is saved by SavePlayerDataNormal.
    /// </summary>
    public static void CaculatingPropNum(int ID,int usedNum)
    {
        mGameData.DBPropNums[ID.ToString()] -= usedNum;
    }

    /// <summary>
    /// Adds AddNum to prop ID's in-memory count, the reverse of CaculatingPropNum; for example, 3
    /// held plus 2 added gives 5.
    /// </summary>
    public static void AddPropNum(int ID, int AddNum)
    {
        mGameData.DBPropNums[ID.ToString()] += AddNum;
        
    }
    #endregion
    #region 每次退出游戏之前要执行的数据保存函数
    /// <summary>
    /// Copies the mGameData fields back into DBPlayerData and writes the record to "PlayerData".
    /// Scalars are set through the indexer, which is how remainHour and remainMinute, absent from a
    /// new record, first get stored. Unlock flags are stored as 1 or 0 and prop counts as numbers,
    /// under keys "0", "1" and so on. The loops run from 0 to each dictionary's Count - 1, so the
    /// in-memory keys must be those index strings. A key missing from the JSON is added with 0
    /// instead of the in-memory value.
    /// </summary>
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
        // The JSON key CollectStar holds awardStarCount, and LoadPlayerData reads it back into the
        // same field.
        mGameData.DBPlayerData["CollectStar"] = mGameData.awardStarCount;
        // These nested objects are expected under BallDB, BoomDB and PropDB, the keys that
        // LoadPlayerData creates for a new player.
        JsonObject ballDB = mGameData.DBPlayerData.GetJsonObject("BallDB");
        JsonObject boomDB = mGameData.DBPlayerData.GetJsonObject("BoomDB");
        JsonObject propDB = mGameData.DBPlayerData.GetJsonObject("PropDB");

        for (int i = 0; i < mGameData.DBBallPerfabs.Count; i++)
        {
            if (ballDB.ContainsKey(i.ToString() + string.Empty))
            {
                // The in-memory flag is a bool, but the JSON keeps 1 or 0, and LoadPlayerData
                // reads any nonzero value back as true.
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
        /// <summary>
        /// Creates a new player record or restores one from "PlayerData", setting mGameData.first
        /// to true or false accordingly. A new record starts with 100 gems, ball 0 and boom effect
        /// 0 unlocked, and 0 of each of 5 props. Ball entries are "0" to "16", and boom entries
        /// follow the number of assets under Resources "Prefab/Effect". Both paths fill
        /// DBBallPerfabs, DBBoomPerfabs and DBPropNums with Add, in the same index-string form that
        /// SavePlayerDataNormal expects.
        /// </summary>
        public void LoadPlayerData()
    {
        if (PlayerPrefs.GetString("PlayerData").Equals(string.Empty) || (PlayerPrefs.GetString("PlayerData") == null))
        {    
            //未加载，第一次玩，生成玩家数据
            mGameData.first = true;
            mGameData.DBPlayerData = new JsonObject();
            mGameData.DBPlayerData.Add("CurrentGems", 100);
            // Only the gem count is mirrored into mGameData here; other fields keep their current
            // values in memory, and only the JSON gets the starting values.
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
            // Ball index 0 is the only one unlocked at the start, stored as 1 in the JSON and true
            // in memory; indices 1 to 16 start locked.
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
            // The number of boom entries equals the number of assets Resources.LoadAll finds in
            // "Prefab/Effect", with the first one unlocked.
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
            // Five prop slots, "0" to "4", each starting at a count of 0.
            for (int i = 0; i < 5; i++)
            {
                propDB.Add(string.Empty + i, 0);
                mGameData.DBPropNums.Add(string.Empty + i, 0);
            }
            // The nested objects are attached last, under the keys that SavePlayerDataNormal and
            // the load path below read.
            mGameData.DBPlayerData.Add("BallDB",ballPropDB);
            mGameData.DBPlayerData.Add("PropDB",propDB);
            mGameData.DBPlayerData.Add("BoomDB",boomPropDB);
            
        }
        else
        {
            //已加载
            mGameData.first = false;
            // Each field is copied only when its key is present, so a record saved before a key
            // existed leaves that field at its current in-memory value.
            mGameData.DBPlayerData = (JsonObject)(SimpleJson.SimpleJson.DeserializeObject(PlayerPrefs.GetString("PlayerData")));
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
            // The saved ball map is read for exactly 17 indices; a missing index counts as locked
            // and is added as 0, so a shorter record grows to the full set.
            if (mGameData.DBPlayerData.ContainsKey("BallDB"))
            {
                JsonObject ballpropDB = mGameData.DBPlayerData.GetJsonObject("BallDB");
                for (int i = 0; i < 17; i++)
                {
                    bool unlocked = false;
                    if (ballpropDB.ContainsKey(i.ToString()))
                    {
                        // Any nonzero stored value counts as unlocked.
                        unlocked = (ballpropDB.GetInt(i.ToString()) == 0)?false:true;
                    }
                    else
                    {
                        ballpropDB.Add(i + string.Empty,0);
                        mGameData.DBPlayerData["BallDB"] = ballpropDB;
                    }
                    mGameData.DBBallPerfabs.Add(i + string.Empty, unlocked);
                }
            }
            if (mGameData.DBPlayerData.ContainsKey("BoomDB"))
            {
                JsonObject boomPropDB = mGameData.DBPlayerData.GetJsonObject("BoomDB");
                // Unlike balls, boom entries are read up to the saved object's own Count, so the
                // number of effects follows the save rather than the Effect folder.
                for (int i = 0; i < boomPropDB.Count; i++)
                {
                    bool unlocked = false;
                    if (boomPropDB.ContainsKey(i.ToString()))
                    {
                        unlocked = (boomPropDB.GetInt(i.ToString()) == 0) ? false : true;
                    }
                    else
                    {
                        boomPropDB.Add(i + string.Empty,0);
                        mGameData.DBPlayerData["BoomDB"] = boomPropDB;
                    }
                    mGameData.DBBoomPerfabs.Add(i + string.Empty,unlocked);
                }
            }
            if (mGameData.DBPlayerData.ContainsKey("PropDB"))
            {
                JsonObject propDB = mGameData.DBPlayerData.GetJsonObject("PropDB");
                // Props are read for 5 indices; a missing one counts as 0 and is added to the
                // record.
                for (int i = 0; i < 5; i++)
                {
                    int count = 0;
                    if (propDB.ContainsKey(i + string.Empty))
                    {
                        count = propDB.GetInt(i + string.Empty);
                    }
                    else
                    {
                        propDB.Add(string.Empty + i, 0);
                        mGameData.DBPlayerData["PropDB"] = propDB;
                    }
                    mGameData.DBPropNums.Add(i + string.Empty, count);
                }
            }
        }
    }
    #endregion
    #region 初始化彩池礼物数据
    /// <summary>
    /// Reads the reward table from Resources "config/Reward", a JSON array whose entries give ID
    /// and Score as numeric strings; int.Parse throws a FormatException on anything else. Each
    /// RewardList entry j fills slot j of rewardID and of rewardCount, the latter taking the
    /// entry's Weight. Each finished gift is stored in mGameData.rewardDic under its ID for
    /// GetGiftInfo to find.
    /// </summary>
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
                    // RewardID arrives as a string and is parsed, while Weight is read directly as
                    // an int.
                    rewardinfo.rewardID[j] = int.Parse(jf.GetString("RewardID"));
                    rewardinfo.rewardCount[j] = jf.GetInt("Weight");
                }
                // Keyed by the parsed ID, the same int that GetGiftInfo takes as its index.
                mGameData.rewardDic.Add(rewardinfo.id, rewardinfo);
            }
        }
    }
    #endregion
    #region 初始化多语言信息
    /// <summary>
    /// Loads "config/Language", which must contain EN and CN objects, and copies a fixed list of
    /// text keys from each into languagesENDic and languagesCNDic. Both regions list the same keys
    /// in the same order, so a new text key needs a line in each region and a field in each
    /// language object.
    /// </summary>
    public void InitLanguagesData()
    {
        TextAsset LanguageText;
        LanguageText = Resources.Load<TextAsset>("config/Language");//在Resources文件夹下面加载Language文本资源
        JsonObject LanguageObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(LanguageText.text);
        #region EN 英语
        // Each dictionary key matches the JSON field name it is read from.
        JsonObject en = LanguageObject.GetJsonObject("EN");
        mGameData.languagesENDic.Add("Language", en.GetString("Language"));
        mGameData.languagesENDic.Add("SignName", en.GetString("SignName"));
        mGameData.languagesENDic.Add("SignIn", en.GetString("SignIn"));
        mGameData.languagesENDic.Add("Double", en.GetString("Double"));
        mGameData.languagesENDic.Add("Shop", en.GetString("Shop"));
        mGameData.languagesENDic.Add("Ball", en.GetString("Ball"));
        mGameData.languagesENDic.Add("Infinity", en.GetString("Infinity"));
        mGameData.languagesENDic.Add("Treasure", en.GetString("Treasure"));
        mGameData.languagesENDic.Add("Preview", en.GetString("Preview"));
        mGameData.languagesENDic.Add("PreviewOK", en.GetString("PreviewOK"));
        mGameData.languagesENDic.Add("Prop", en.GetString("Prop"));
        mGameData.languagesENDic.Add("Recover", en.GetString("Recover"));
        mGameData.languagesENDic.Add("YES", en.GetString("YES"));
        mGameData.languagesENDic.Add("NO", en.GetString("NO"));
        mGameData.languagesENDic.Add("RebornTitle", en.GetString("RebornTitle"));
        mGameData.languagesENDic.Add("RebornVedio", en.GetString("RebornVedio"));
        mGameData.languagesENDic.Add("RebornReject", en.GetString("RebornReject"));
        mGameData.languagesENDic.Add("FailLevel", en.GetString("FailLevel"));
        mGameData.languagesENDic.Add("FailLose", en.GetString("FailLose"));
        mGameData.languagesENDic.Add("H_BallResult", en.GetString("H_BallResult"));
        mGameData.languagesENDic.Add("LoopRebornTitle", en.GetString("LoopRebornTitle"));
        mGameData.languagesENDic.Add("LoopRebornContinue", en.GetString("LoopRebornContinue"));
        mGameData.languagesENDic.Add("LoopRebornReject", en.GetString("LoopRebornReject"));
        mGameData.languagesENDic.Add("LoopResult", en.GetString("LoopResult"));
        mGameData.languagesENDic.Add("Restart", en.GetString("Restart"));
        mGameData.languagesENDic.Add("BackMain", en.GetString("BackMain"));
        mGameData.languagesENDic.Add("SlideTip", en.GetString("SlideTip"));
        mGameData.languagesENDic.Add("AimTip", en.GetString("AimTip"));
        mGameData.languagesENDic.Add("PropTip", en.GetString("PropTip"));
        mGameData.languagesENDic.Add("H_BallPreview", en.GetString("H_BallPreview"));
        mGameData.languagesENDic.Add("NOADS", en.GetString("NOADS"));
        mGameData.languagesENDic.Add("RecoverBuy", en.GetString("RecoverBuy"));
        mGameData.languagesENDic.Add("ShopName", en.GetString("ShopName"));
        mGameData.languagesENDic.Add("origin", en.GetString("origin"));
        mGameData.languagesENDic.Add("orange", en.GetString("orange"));
        mGameData.languagesENDic.Add("watermelon", en.GetString("watermelon"));
        mGameData.languagesENDic.Add("kififruit", en.GetString("kififruit"));
        mGameData.languagesENDic.Add("Dragonfruit", en.GetString("Dragonfruit"));
        mGameData.languagesENDic.Add("onion", en.GetString("onion"));
        mGameData.languagesENDic.Add("pomelo", en.GetString("pomelo"));
        mGameData.languagesENDic.Add("hamimelon", en.GetString("hamimelon"));
        mGameData.languagesENDic.Add("carambola", en.GetString("carambola"));
        mGameData.languagesENDic.Add("pineapple", en.GetString("pineapple"));
        mGameData.languagesENDic.Add("pepper", en.GetString("pepper"));
        mGameData.languagesENDic.Add("mangosteen", en.GetString("mangosteen"));
        mGameData.languagesENDic.Add("fairyfruit", en.GetString("fairyfruit"));
        mGameData.languagesENDic.Add("pomegranate", en.GetString("pomegranate"));
        mGameData.languagesENDic.Add("tomato", en.GetString("tomato"));
        mGameData.languagesENDic.Add("coconut", en.GetString("coconut"));
        mGameData.languagesENDic.Add("cabbage", en.GetString("cabbage"));
        mGameData.languagesENDic.Add("inuse", en.GetString("inuse"));
        mGameData.languagesENDic.Add("select", en.GetString("select"));
        mGameData.languagesENDic.Add("BallText", en.GetString("BallText"));
        mGameData.languagesENDic.Add("Success", en.GetString("Success"));
        mGameData.languagesENDic.Add("Losed", en.GetString("Losed"));
        mGameData.languagesENDic.Add("B_T", en.GetString("B_T"));
        mGameData.languagesENDic.Add("B_0", en.GetString("B_0"));
        mGameData.languagesENDic.Add("B_1", en.GetString("B_1"));
        #endregion
        #region CN 汉语
        JsonObject cn = LanguageObject.GetJsonObject("CN");
        mGameData.languagesCNDic.Add("Language", cn.GetString("Language"));
        mGameData.languagesCNDic.Add("SignName", cn.GetString("SignName"));
        mGameData.languagesCNDic.Add("SignIn", cn.GetString("SignIn"));
        mGameData.languagesCNDic.Add("Double", cn.GetString("Double"));
        mGameData.languagesCNDic.Add("Shop", cn.GetString("Shop"));
        mGameData.languagesCNDic.Add("Ball", cn.GetString("Ball"));
        mGameData.languagesCNDic.Add("Infinity", cn.GetString("Infinity"));
        mGameData.languagesCNDic.Add("Treasure", cn.GetString("Treasure"));
        mGameData.languagesCNDic.Add("Preview", cn.GetString("Preview"));
        mGameData.languagesCNDic.Add("PreviewOK", cn.GetString("PreviewOK"));
        mGameData.languagesCNDic.Add("Prop", cn.GetString("Prop"));
        mGameData.languagesCNDic.Add("Recover", cn.GetString("Recover"));
        mGameData.languagesCNDic.Add("YES", cn.GetString("YES"));
        mGameData.languagesCNDic.Add("NO", cn.GetString("NO"));
        mGameData.languagesCNDic.Add("RebornTitle", cn.GetString("RebornTitle"));
        mGameData.languagesCNDic.Add("RebornVedio", cn.GetString("RebornVedio"));
        mGameData.languagesCNDic.Add("RebornReject", cn.GetString("RebornReject"));
        mGameData.languagesCNDic.Add("FailLevel", cn.GetString("FailLevel"));
        mGameData.languagesCNDic.Add("FailLose", cn.GetString("FailLose"));
        mGameData.languagesCNDic.Add("H_BallResult", cn.GetString("H_BallResult"));
        mGameData.languagesCNDic.Add("LoopRebornTitle", cn.GetString("LoopRebornTitle"));
        mGameData.languagesCNDic.Add("LoopRebornContinue", cn.GetString("LoopRebornContinue"));
        mGameData.languagesCNDic.Add("LoopRebornReject", cn.GetString("LoopRebornReject"));
        mGameData.languagesCNDic.Add("LoopResult", cn.GetString("LoopResult"));
        mGameData.languagesCNDic.Add("Restart", cn.GetString("Restart"));
        mGameData.languagesCNDic.Add("BackMain", cn.GetString("BackMain"));
        mGameData.languagesCNDic.Add("SlideTip", cn.GetString("SlideTip"));
        mGameData.languagesCNDic.Add("AimTip", cn.GetString("AimTip"));
        mGameData.languagesCNDic.Add("PropTip", cn.GetString("PropTip"));
        mGameData.languagesCNDic.Add("H_BallPreview", cn.GetString("H_BallPreview"));
        mGameData.languagesCNDic.Add("NOADS", cn.GetString("NOADS"));
        mGameData.languagesCNDic.Add("RecoverBuy", cn.GetString("RecoverBuy"));
        mGameData.languagesCNDic.Add("ShopName", cn.GetString("ShopName"));
        mGameData.languagesCNDic.Add("origin", cn.GetString("origin"));
        mGameData.languagesCNDic.Add("orange", cn.GetString("orange"));
        mGameData.languagesCNDic.Add("watermelon", cn.GetString("watermelon"));
        mGameData.languagesCNDic.Add("kififruit", cn.GetString("kififruit"));
        mGameData.languagesCNDic.Add("Dragonfruit", cn.GetString("Dragonfruit"));
        mGameData.languagesCNDic.Add("onion", cn.GetString("onion"));
        mGameData.languagesCNDic.Add("pomelo", cn.GetString("pomelo"));
        mGameData.languagesCNDic.Add("hamimelon", cn.GetString("hamimelon"));
        mGameData.languagesCNDic.Add("carambola", cn.GetString("carambola"));
        mGameData.languagesCNDic.Add("pineapple", cn.GetString("pineapple"));
        mGameData.languagesCNDic.Add("pepper", cn.GetString("pepper"));
        mGameData.languagesCNDic.Add("mangosteen", cn.GetString("mangosteen"));
        mGameData.languagesCNDic.Add("fairyfruit", cn.GetString("fairyfruit"));
        mGameData.languagesCNDic.Add("pomegranate", cn.GetString("pomegranate"));
        mGameData.languagesCNDic.Add("tomato", cn.GetString("tomato"));
        mGameData.languagesCNDic.Add("coconut", cn.GetString("coconut"));
        mGameData.languagesCNDic.Add("cabbage", cn.GetString("cabbage"));
        mGameData.languagesCNDic.Add("inuse", cn.GetString("inuse"));
        mGameData.languagesCNDic.Add("select", cn.GetString("select"));
        mGameData.languagesCNDic.Add("BallText", cn.GetString("BallText"));
        mGameData.languagesCNDic.Add("Success", cn.GetString("Success"));
        mGameData.languagesCNDic.Add("Losed", cn.GetString("Losed"));
        mGameData.languagesCNDic.Add("B_T", cn.GetString("B_T"));
        mGameData.languagesCNDic.Add("B_0", cn.GetString("B_0"));
        mGameData.languagesCNDic.Add("B_1", cn.GetString("B_1"));
        #endregion
    }
    #endregion
    /// <summary>
    /// Looks up a gift loaded by InitGiftByJson by its ID; an unknown ID logs an error and returns
    /// null, so callers must check the result.
    /// </summary>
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
