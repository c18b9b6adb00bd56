/*
 * Holds shared game state as static members that scripts read and write directly. This covers JSON
 * tables, currency and sign-in counts, owned ball and effect prefabs, prop counts, level and score
 * progress, battle reward and loop tables, and language dictionaries. Nothing here loads or saves,
 * and the values last for the whole app session.
 */
using UnityEngine;
using System.Collections.Generic;

public class mGameData
{
    public static SimpleJson.JsonObject DBJdata;
    public static SimpleJson.JsonObject UIStarDBJdata;
    public static SimpleJson.JsonObject DBPlayerData;

    /// <summary>
    /// Gems and sign-in counts are stored as strings and parsed on every read. They start as "0",
    /// and the setters write only int.ToString output, so setting 25 stores "25" and reads back 25.
    /// </summary>
    private static string _currentGems = "0";
    private static string _currentSignInTimes = "0";

    public static int CurrentGems
    {
        get
        {
            return int.Parse(_currentGems);
        }

        set
        {
            _currentGems = value.ToString();
        }
    }

    public static int CurrentSignInTimes
    {
        get
        {
            return int.Parse(_currentSignInTimes);
        }

        set
        {
            _currentSignInTimes = value.ToString();
        }
    }

    /// <summary>
    /// These string-keyed tables start empty and are shared by all callers. Calling Add twice with
    /// the same key throws, while indexer writes overwrite the old value.
    /// </summary>
    public static Dictionary<string, bool> DBBallPerfabs = new Dictionary<string, bool>();
    public static Dictionary<string, int> DBPropNums = new Dictionary<string, int>();
    public static Dictionary<string, bool> DBBoomPerfabs = new Dictionary<string, bool>();
    public static string SignInTimer = string.Empty;

    public static bool hasDropPoint = false;

    public static bool isAward = false;

    public static bool isFirst = true;

    public static bool first = false;

    public static bool isClick = false;

	/// <summary>
	/// dropPoint and Origin start at the same point but are separate Vector2 values, so moving
	/// dropPoint leaves Origin unchanged.
	/// </summary>
	public static Vector2 dropPoint = new Vector2 (0, -4);

    public static Vector2 Origin = new Vector2(0,-4);

    public static bool OnBattle = false;

    public static GameModel mGameModel = GameModel.UILevel;

    public static int awardStarCount;
    public static int awardBallLevel;
    public static int awardBallCount;
    public static int CurrentBallPerfabs = 0;
    public static int CurrentBoomEffectPerfab = 0;

    public static int BallNum = 0;
    public static int squareScore = 0;
    public static int oneStar = 1;
    public static int twoStar = 0;
    public static int threeStar = 0;

    public static int initballNum = 0;

    public static int remainHour = 23;
    public static int remainMinute = 0;

    /// <summary>
    /// The day, hour and minute start at -1, which no real clock field uses, while the second
    /// starts at 0.
    /// </summary>
    public static int OpenGiftTimeHour = -1;
    public static int OpenGiftTimerMinute = -1;
    public static int OpenGiftTimerSecond = 0;
    public static int OpenGiftTimeDay = -1;

    public static int successStars = 0;

   
    public static int TotalScore = 0;
    public static int CurrentScore = 0;
    public static int MaxScore = 0;

    public static int currentLevel = 0;

    public static int awardLevel = 0;

    public static int gainScore = 0;


    public static int currentPlusCount = 0;

    /// <summary>
    /// MAXLEVELCOUNT has no initializer, so it reads 0 until some code assigns it.
    /// </summary>
    public static int MAXLEVELCOUNT;

    public static float buttonSpeed = 0.3f;

    public static Dictionary<string, string> gameDataDic = new Dictionary<string, string>();
    public static Dictionary<string, string> gameBattleLevel = new Dictionary<string, string>();
    public static Dictionary<string, string> gameH_Battle = new Dictionary<string, string>();
    public static Dictionary<string, string> gameH_BattleGift = new Dictionary<string, string>();
    /// <summary>
    /// rewardDic and loopBattleDic hold typed records, while the dictionaries above hold plain
    /// string pairs.
    /// </summary>
    public static Dictionary<int, H_BattleGift> rewardDic = new Dictionary<int, H_BattleGift>();
    public static Dictionary<string, LoopBattle> loopBattleDic = new Dictionary<string, LoopBattle>();
    public static Dictionary<string, int> loopDurabilityDic = new Dictionary<string, int>(); 

    /// <summary>
    /// currentLanguageDic is null until assigned, and language starts as "EN".
    /// </summary>
    public static Dictionary<string, string> currentLanguageDic;
    public static Dictionary<string, string> languagesENDic = new Dictionary<string, string>();
    public static Dictionary<string, string> languagesCNDic = new Dictionary<string, string>();
    public static string language = "EN";
    public static Dictionary<string, Transform> currentLevelSquare = new Dictionary<string, Transform>();
}
