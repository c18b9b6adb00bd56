/*
 * A single level button in the level select. Awake finds its lock and unlock children, title text
 * and button by path, and wires the click. Lock and OpenLock switch the two children and the
 * button together, and IsUnLock reads back the unlock child's state. A click starts a level
 * battle: it loads the level named "level" plus the ID, reads the star thresholds and ball count
 * from the battle data, and sets up the shooter.
 */
using System;
using DG.Tweening;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour
{
	public int _LevelID
	{
		get
		{
			return this._Levelid;
		}
		set
		{
			this._Levelid = value;
		}
	}

	private void Awake()
	{
		this._LockObj = base.transform.Find("BG/Lock").gameObject;
		this._UnLockObj = base.transform.Find("BG/UnLock").gameObject;
		this._UnLockText = this._UnLockObj.transform.Find("Title").GetComponent<Text>();
		this._LevelButton = base.transform.Find("BG").GetComponent<Button>();
		this._LevelButton.onClick.AddListener(this.OnLevelButtonClick);
	}

	/// <summary>
	/// Star display: 0 hides all stars, 1 shows only the first, 2 shows all but the third, and 3
	/// shows all; any other value leaves the stars as they were. The 1 and 2 cases index entries 0
	/// and 2, so _LevelStars needs at least three entries.
	/// </summary>
	public void OnInit(int starNum)
	{
		if (starNum == 0)
		{
			for (int i = 0; i < this._LevelStars.Length; i++)
			{
				this._LevelStars[i].SetActive(false);
			}
		}
		else if (starNum == 1)
		{
			for (int j = 0; j < this._LevelStars.Length; j++)
			{
				this._LevelStars[j].SetActive(false);
				this._LevelStars[0].SetActive(true);
			}
		}
		else if (starNum == 2)
		{
			for (int k = 0; k < this._LevelStars.Length; k++)
			{
				this._LevelStars[k].SetActive(true);
				this._LevelStars[2].SetActive(false);
			}
		}
		else if (starNum == 3)
		{
			for (int l = 0; l < this._LevelStars.Length; l++)
			{
				this._LevelStars[l].SetActive(true);
			}
		}
	}

	public void UpdateItemInfo()
	{
		this._UnLockText.text = this._Levelid.ToString();
		// IDs outside 1 to the level count (0 marks an unused slot) get the title text but no star
		// lookup.
		if (this._Levelid >= 1 && this._Levelid <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
		{
			this.OnInit(mGameData.DBJdata.GetJsonObject(this._Levelid.ToString()).GetInt("ScoreStar"));
		}
	}

	public void Lock()
	{
		// Disabling the Button component stops it handling clicks, so a locked item can't start a
		// level.
		this._LevelButton.enabled = false;
		this._LockObj.SetActive(true);
		this._UnLockObj.SetActive(false);
	}

	public void OpenLock()
	{
		this._LevelButton.enabled = true;
		this._LockObj.SetActive(false);
		this._UnLockObj.SetActive(true);
	}

	public void DontShow()
	{
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	public bool IsUnLock()
	{
		return (!this._UnLockObj.activeSelf) ? false : true;
	}

	public void OnLevelButtonClick()
	{
		GameController._instance.mapRoot._IsDie = false;
		UnityAdsAndAdmob.ShowBanner();
		UnityAdsAndAdmob._ins.OpenAdmob();
		UnityAdsAndAdmob._ins.LoadADS();
		mGameData.mGameModel = GameModel.LevelBattle;
		GameController._instance.OpenUIBattle();
		mGameData.gainScore = 0;
		mGameData.currentLevel = this._Levelid;
		// _LevelStr is static, so it holds the string of the last level started from any item.
		UILevelItem._LevelStr = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + this._Levelid);
		GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(UILevelItem._LevelStr);
		PanelManager.instance.uiBattle.ShowPreview();
		mGameData.CurrentScore = 0;
		mGameData.successStars = 0;
		GameController._instance.mapRoot.OnBattle();
		string data = GameController._instance.mapRoot.levelBuilder.GetBattleData("level" + mGameData.currentLevel);
		JsonObject battleJson = SimpleJson.SimpleJson.DeserializeObject(data) as JsonObject;
		// If any star threshold is missing, the method stops here, after the level has loaded but
		// before the ball count, shooter and scroll are set.
		if (string.IsNullOrEmpty(battleJson.GetString("OneStart")) || string.IsNullOrEmpty(battleJson.GetString("TwoStart")) || string.IsNullOrEmpty(battleJson.GetString("ThreeStart")))
		{
			Debug.LogError("关卡编辑器没有 记录星级信息");
			return;
		}
		// A non-numeric value in any of these fields makes int.Parse throw.
		mGameData.oneStar = int.Parse(battleJson.GetString("OneStart"));
		mGameData.twoStar = int.Parse(battleJson.GetString("TwoStart"));
		mGameData.threeStar = int.Parse(battleJson.GetString("ThreeStart"));
		// An empty or missing BallNumb falls back to 60 balls.
		if (battleJson.GetString("BallNumb") == null || battleJson.GetString("BallNumb").Equals(string.Empty))
		{
			mGameData.initballNum = 60;
		}
		else
		{
			mGameData.initballNum = int.Parse(battleJson.GetString("BallNumb"));
		}
		GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
		PanelManager.instance.uiBattle.ReStarScroll();
		Umeng.GA.StartLevel("Level-" + mGameData.currentLevel);
		GameController._instance.mapRoot.ShowDiamond();
	}

	public static string _LevelStr = string.Empty;

	/// <summary>
	/// Written by UILevelHorizontal from the saved ScoreStar; not read in this class.
	/// </summary>
	public int starCount;

	private int _Levelid;

	public GameObject[] _LevelStars;

	public Button _LevelButton;

	public GameObject _LockObj;

	public GameObject _UnLockObj;

	public Text _UnLockText;
}
