/*
 * Builds one row of level buttons in the level select list. On Start it instantiates _Itemcount
 * items and gives each a level ID from its row (ID = position + 1 + row × count). It adds them to
 * the UILevelSelect's shared _AllLevelItems list, then walks that whole list setting lock state
 * and starCount from the star data in mGameData.DBJdata. When scrolling recycles the row,
 * UpdateLevelItem renumbers the same items for a new row and repeats the lock pass. LoadUserData
 * is what fills DBJdata, from the "JdataStar" PlayerPrefs entry.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public class UILevelHorizontal : MonoBehaviour
{
	public int _CurrentRow
	{
		get
		{
			return this._Currentrow;
		}
		set
		{
			this._Currentrow = value;
		}
	}

	public int _ItemCount
	{
		get
		{
			return this._Itemcount;
		}
		set
		{
			this._Itemcount = value;
		}
	}

	private void Awake()
	{
		if (this._Rect == null)
		{
			this._Rect = base.GetComponent<RectTransform>();
		}
	}

	/// <summary>
	/// The lock pass covers every item of all rows created so far, not just this row. Level 1 is
	/// always open; a level opens if it has stars or if the list entry before it has stars (entry 0
	/// checks the last entry); otherwise it locks. Items with ID 0 are skipped.
	/// </summary>
	private void Start()
	{
		this.InitLevelItem();
		for (int i = 0; i < this._MainPlan._AllLevelItems.Count; i++)
		{
			if (this._MainPlan._AllLevelItems[i]._LevelID == 0)
			{
				continue;
			}
			if (this._MainPlan._AllLevelItems[i]._LevelID == 1)
			{
				this._MainPlan._AllLevelItems[i].OpenLock();
			}
			else if (mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar") > 0)
			{
				this._MainPlan._AllLevelItems[i].OpenLock();
				if (i + 1 >= this._MainPlan._AllLevelItems.Count)
				{
					this._MainPlan._AllLevelItems[i].OpenLock();
				}
			}
			else if (mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[(i - 1 != -1) ? (i - 1) : (this._MainPlan._AllLevelItems.Count - 1)]._LevelID.ToString()).GetInt("ScoreStar") > 0)
			{
				this._MainPlan._AllLevelItems[i].OpenLock();
			}
			else
			{
				this._MainPlan._AllLevelItems[i].Lock();
			}
			this._MainPlan._AllLevelItems[i].starCount = mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar");
		}
	}

	/// <summary>
	/// Runs from Start rather than Awake, so _ItemCount, which UILevelSelect sets right after
	/// Instantiate, is already in place. Example: row 2 with 5 items gets IDs 11 to 15; an item
	/// whose ID would pass the level count keeps ID 0.
	/// </summary>
	private void InitLevelItem()
	{
		this._ItemArray = new List<UILevelItem>();
		for (int i = 0; i < this._Itemcount; i++)
		{
			UILevelItem levelItem = UnityEngine.Object.Instantiate<UILevelItem>(this._ItemPrefab, base.transform);
			if (i + 1 + this._Currentrow * this._Itemcount <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
			{
				levelItem._LevelID = i + 1 + this._Currentrow * this._Itemcount;
			}
			levelItem.UpdateItemInfo();
			this._ItemArray.Add(levelItem);
			if (this._ItemArray[i]._LevelID == 1)
			{
				this._ItemArray[i].OpenLock();
			}
			else if (mGameData.DBJdata.GetJsonObject(this._ItemArray[i]._LevelID.ToString()) != null && mGameData.DBJdata.GetJsonObject(this._ItemArray[i]._LevelID.ToString()).GetInt("ScoreStar") > 0)
			{
				// _ItemArray holds only items 0 to i at this point, so i + 1 is never below its
				// Count and this opens item i itself.
				this._ItemArray[(i + 1 < this._ItemArray.Count) ? (i + 1) : (this._ItemArray.Count - 1)].OpenLock();
			}
			this._MainPlan._AllLevelItems.Add(this._ItemArray[i]);
		}
	}

	/// <summary>
	/// Renumbers this row's items for currentRow: IDs past the level count become 0 and those items
	/// hide, while valid ones show and refresh their stars. The second loop redoes the lock pass
	/// over all rows. A level with stars opens itself and the next list entry; otherwise it opens
	/// if the previous entry has stars, and otherwise it locks. Levels whose previous entry has no
	/// DBJdata record are left as they were. Neighbours here are positions in _AllLevelItems, which
	/// is in creation order.
	/// </summary>
	public void UpdateLevelItem(int currentRow)
	{
		for (int i = 0; i < this._ItemArray.Count; i++)
		{
			if (i + 1 + currentRow * this._Itemcount <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
			{
				this._ItemArray[i]._LevelID = i + 1 + currentRow * this._Itemcount;
			}
			else
			{
				this._ItemArray[i]._LevelID = 0;
			}
			if (this._ItemArray[i]._LevelID < 1 || this._ItemArray[i]._LevelID > GameController._instance.mapRoot.levelBuilder.levelCount.Length)
			{
				this._ItemArray[i].DontShow();
			}
			else
			{
				this._ItemArray[i].Show();
			}
			this._ItemArray[i].UpdateItemInfo();
		}
		for (int j = 0; j < this._MainPlan._AllLevelItems.Count; j++)
		{
			if (this._MainPlan._AllLevelItems[j]._LevelID == 1)
			{
				this._MainPlan._AllLevelItems[j].OpenLock();
			}
			else if (this._MainPlan._AllLevelItems[j]._LevelID >= 1 && this._MainPlan._AllLevelItems[j]._LevelID <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
			{
				if (mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[(j - 1 != -1) ? (j - 1) : (this._MainPlan._AllLevelItems.Count - 1)]._LevelID.ToString()) != null)
				{
					if (mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[j]._LevelID.ToString()).GetInt("ScoreStar") > 0)
					{
						this._MainPlan._AllLevelItems[j].OpenLock();
						if (j + 1 < this._MainPlan._AllLevelItems.Count)
						{
							this._MainPlan._AllLevelItems[j + 1].OpenLock();
						}
					}
					else if (mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[(j - 1 != -1) ? (j - 1) : (this._MainPlan._AllLevelItems.Count - 1)]._LevelID.ToString()).GetInt("ScoreStar") > 0)
					{
						this._MainPlan._AllLevelItems[j].OpenLock();
					}
					else
					{
						this._MainPlan._AllLevelItems[j].Lock();
					}
				}
			}
			if (this._MainPlan._AllLevelItems[j]._LevelID >= 1 && this._MainPlan._AllLevelItems[j]._LevelID <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
			{
				this._MainPlan._AllLevelItems[j].starCount = mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[j]._LevelID.ToString()).GetInt("ScoreStar");
			}
		}
	}

	public void LoadUserData()
	{
		if (mGameData.mGameModel == GameModel.H_Battle)
		{
			return;
		}
		// PlayerPrefs.GetString returns an empty string for a missing key, so the first test
		// covers a first run.
		if (PlayerPrefs.GetString("JdataStar").Equals(string.Empty) || PlayerPrefs.GetString("JdataStar") == null)
		{
			// On a first run this builds records "1" to N, each with its ID and ScoreStar 0, where
			// N is the level count.
			mGameData.DBJdata = new JsonObject();
			for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
			{
				JsonObject levelData = new JsonObject();
				levelData.Add("ID", i + 1);
				levelData.Add("ScoreStar", 0);
				mGameData.DBJdata.Add((i + 1).ToString(), levelData);
				mGameData.TotalScore = this._TotalStars;
			}
		}
		else
		{
			// On later runs the loop adds up stars only for items whose ID equals currentLevel. If
			// currentLevel has no record, one is added with 0 stars; after that the key exists, so
			// the remaining iterations take the first branch.
			mGameData.DBJdata = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString("JdataStar"));
			this._TotalStars = 0;
			for (int j = 0; j < this._MainPlan._AllLevelItems.Count; j++)
			{
				if (mGameData.DBJdata.ContainsKey(mGameData.currentLevel.ToString()))
				{
					if (this._MainPlan._AllLevelItems[j]._LevelID == mGameData.currentLevel)
					{
						this._TotalStars += mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[j]._LevelID.ToString()).GetInt("ScoreStar");
						this._MainPlan._AllLevelItems[j].OnInit(mGameData.DBJdata.GetJsonObject(this._MainPlan._AllLevelItems[j]._LevelID.ToString()).GetInt("ScoreStar"));
					}
				}
				else
				{
					Debug.LogError("!!!!!!!!!!");
					JsonObject missingLevelData = new JsonObject();
					missingLevelData.Add("ID", mGameData.currentLevel);
					missingLevelData.Add("ScoreStar", 0);
					mGameData.DBJdata.Add(string.Empty + mGameData.currentLevel, missingLevelData);
				}
			}
			mGameData.TotalScore = this._TotalStars;
		}
	}

	public UILevelSelect _MainPlan;

	public RectTransform _Rect;

	public UILevelItem _ItemPrefab;

	private int _Currentrow;

	private List<UILevelItem> _ItemArray;

	/// <summary>
	/// The star sum that LoadUserData copies into mGameData.TotalScore.
	/// </summary>
	private int _TotalStars;

	/// <summary>
	/// Items per row; UILevelSelect can override it through _ItemCount before Start.
	/// </summary>
	private int _Itemcount = 5;
}
