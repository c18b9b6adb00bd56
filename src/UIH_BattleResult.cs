/*
 * Shows the result panel at the end of an H_Battle round, pays out its reward, and sends the
 * player either to a new round or back to the normal game. ShowH_BattleGift is the entry point. It
 * looks up the score text and buttons, clears mGameData.OnBattle and writes the score. It then
 * runs JudgeGiftTypeByScore, which credits gems and props and picks the reward panel, and finally
 * binds the two buttons. For scores of 800 and up the reward shows in two steps: a tier panel
 * appears at once, and 0.8 s later a scheduled ShowGiftItem hides the panels and shows the
 * individual reward slots.
 */
using System;
using DG.Tweening;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class UIH_BattleResult : BaseView
{
	private void Awake()
	{
		this.ResultText = base.transform.Find("Result/Text").GetComponent<Text>();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Zeroes the round's score, gained score and stars before closing the two top panels and
	/// reopening the battle view, so the reopened view starts from zero; the ball count shown comes
	/// from mGameData.dropPoint and the shooter's current ballNum.
	/// </summary>
	private void OnRestartButtonClick()
	{
		SoundManager.Instance.PlaySoundAudio("Click");
		UnityAdsAndAdmob.ShowUnityAdClose(null, null, null, null);
		UnityAdsAndAdmob.ShowInterstitial();
		PanelManager.instance.uIH_Battle.ReSetScore();
		mGameData.CurrentScore = 0;
		mGameData.gainScore = 0;
		mGameData.successStars = 0;
		mGameData.OnBattle = false;
		GameController._instance.mapRoot.DesPreview();
		GameController._instance.pm.CloseCurrentPanel();
		GameController._instance.pm.CloseCurrentPanel();
		GameController._instance.OpenUIH_Battle();
		PanelManager.instance.uIH_Battle.ShowH_BattleGift();
		GameController._instance.mapRoot.GoLevelHome();
		PanelManager.instance.uIH_Battle.ShowPreview();
		PanelManager.instance.uiMain.ShowH_Ball();
		GameController._instance.mapRoot.ShowDiamond();
		PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
		mGameData.Origin = new Vector2(0f, -4f);
		GameController._instance.mapRoot.shootGun.isUpPress = false;
	}

	/// <summary>
	/// Sets isBack on the settlement view before the two panels close and StartGame runs, then
	/// sends the map back to the level home.
	/// </summary>
	private void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySoundAudio("Click");
		PanelManager.instance.uiSettlement.isBack = true;
		PanelManager.instance.uIH_Battle.ReSetScore();
		GameController._instance.pm.CloseCurrentPanel();
		GameController._instance.pm.CloseCurrentPanel();
		GameController._instance.StartGame();
		GameController._instance.mapRoot.GoLevelHome();
	}

	/// <summary>
	/// Activates only giftType[index] and hides every other panel; an index outside the array hides
	/// them all.
	/// </summary>
	private void ShowResultGiftType(int index)
	{
		for (int i = 0; i < this.giftType.Length; i++)
		{
			if (index != i)
			{
				this.giftType[i].SetActive(false);
			}
			else
			{
				this.giftType[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides every giftType panel, then toggles each reward slot through its parent object: a slot
	/// is shown only when its index equals one of the three arguments, and callers pass 20 for
	/// arguments they don't use. Example: ShowGiftItem(3, 9, 20) shows slots 3 and 9 and hides the
	/// rest.
	/// </summary>
	private void ShowGiftItem(int index1 = 20, int index2 = 20, int index3 = 20)
	{
		for (int i = 0; i < this.giftType.Length; i++)
		{
			this.giftType[i].SetActive(false);
		}
		for (int j = 0; j < this.giftItems.Length; j++)
		{
			if (j == index1 || j == index2 || j == index3)
			{
				this.giftItems[j].transform.parent.gameObject.SetActive(true);
			}
			else
			{
				this.giftItems[j].transform.parent.gameObject.SetActive(false);
			}
		}
	}

	public void ShowH_BattleGift()
	{
		UnityAdsAndAdmob.ShowCommon();
		this.ResultScore = base.transform.Find("Result/CurretScore").GetComponent<Text>();
		this.restartButton = base.transform.Find("Result/Button").GetComponent<Button>();
		this.closeButton = base.transform.Find("CloseButton").GetComponent<Button>();
		SoundManager.Instance.PlayWinAudio();
		mGameData.OnBattle = false;
		this.ResultScore.text = mGameData.CurrentScore.ToString();
		this.JudgeGiftTypeByScore();
		// Listeners are removed first so that calling this method again doesn't stack handlers and
		// fire one click twice.
		this.restartButton.onClick.RemoveAllListeners();
		this.closeButton.onClick.RemoveAllListeners();
		this.restartButton.onClick.AddListener(this.OnRestartButtonClick);
		this.closeButton.onClick.AddListener(this.OnCloseButtonClick);
	}

	/// <summary>
	/// While isAward is false, reaching gift 1's score sets isAward, records the open time and
	/// starts the gift timer display, and the score tiers below still run in the same call. Once
	/// isAward is true, only the diamonds collected on the map are credited.
	/// </summary>
	private void JudgeGiftTypeByScore()
	{
		if (!mGameData.isAward)
		{
			this.giftInfo = DataManager.GetGiftInfo(1);
			if (mGameData.CurrentScore >= this.giftInfo.score)
			{
				mGameData.isAward = true;
				PanelManager.instance.uIH_Battle.ShowTimeText();
				PanelManager.instance.uIH_Battle.ShowOpenedGift();
				// Example for the remaining time: at 20:15, remainHour = 23 - 20 + 6 = 9 and
				// remainMinute = 59 - 15 = 44.
				mGameData.OpenGiftTimeHour = DateTime.Now.Hour;
				mGameData.OpenGiftTimerMinute = DateTime.Now.Minute;
				mGameData.OpenGiftTimeDay = DateTime.Now.Day;
				mGameData.remainHour = 23 - DateTime.Now.Hour + 6;
				mGameData.remainMinute = 59 - DateTime.Now.Minute;
				PanelManager.instance.uiMain.ShowH_BallEffect();
			}
			// Tiers are checked from the highest down, so only the first match pays. Example: a
			// score of 9000 fails 15000 and 12000 and takes the 8000 tier, so gift 3's first
			// reward count plus diamondCount goes to CurrentGems, prop rewardID[1] gets
			// rewardCount[1], panel 2 shows, and slots 2 and 8 appear after 0.8 s.
			if (mGameData.CurrentScore >= 15000)
			{
				this.giftInfo = DataManager.GetGiftInfo(5);
				mGameData.CurrentGems += this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
				DataManager.AddPropNum(this.giftInfo.rewardID[1], this.giftInfo.rewardCount[1]);
				DataManager.AddPropNum(this.giftInfo.rewardID[2], this.giftInfo.rewardCount[2]);
				this.ShowResultGiftType(4);
				GameController._instance.mLogicScheduler.Schedule(delegate()
				{
					this.ShowGiftItem(4, 10, 8);
				}, 0.8f, string.Empty);
				// The slot texts are filled right away, while the slots only become visible when
				// the scheduled ShowGiftItem runs.
				this.giftItems[4].text = (this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
				this.giftItems[10].text = this.giftInfo.rewardCount[1].ToString();
				this.giftItems[8].text = this.giftInfo.rewardCount[2].ToString();
			}
			else if (mGameData.CurrentScore >= 12000)
			{
				this.giftInfo = DataManager.GetGiftInfo(4);
				mGameData.CurrentGems += this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
				DataManager.AddPropNum(this.giftInfo.rewardID[1], this.giftInfo.rewardCount[1]);
				this.ShowResultGiftType(3);
				GameController._instance.mLogicScheduler.Schedule(delegate()
				{
					this.ShowGiftItem(3, 9, 20);
				}, 0.8f, string.Empty);
				this.giftItems[3].text = (this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
				this.giftItems[9].text = this.giftInfo.rewardCount[1].ToString();
			}
			else if (mGameData.CurrentScore >= 8000)
			{
				this.giftInfo = DataManager.GetGiftInfo(3);
				mGameData.CurrentGems += this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
				DataManager.AddPropNum(this.giftInfo.rewardID[1], this.giftInfo.rewardCount[1]);
				this.ShowResultGiftType(2);
				GameController._instance.mLogicScheduler.Schedule(delegate()
				{
					this.ShowGiftItem(2, 8, 20);
				}, 0.8f, string.Empty);
				this.giftItems[2].text = (this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
				this.giftItems[8].text = this.giftInfo.rewardCount[1].ToString();
			}
			else if (mGameData.CurrentScore >= 3000)
			{
				this.giftInfo = DataManager.GetGiftInfo(2);
				this.ShowResultGiftType(1);
				GameController._instance.mLogicScheduler.Schedule(delegate()
				{
					this.ShowGiftItem(1, 20, 20);
				}, 0.8f, string.Empty);
				mGameData.CurrentGems += this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
				this.giftItems[1].text = (this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
			}
			else if (mGameData.CurrentScore >= 800)
			{
				this.giftInfo = DataManager.GetGiftInfo(1);
				this.ShowResultGiftType(0);
				GameController._instance.mLogicScheduler.Schedule(delegate()
				{
					this.ShowGiftItem(0, 20, 20);
				}, 0.8f, string.Empty);
				mGameData.CurrentGems += this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
				this.giftItems[0].text = (this.giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
			}
			else if (GameController._instance.mapRoot.diamondCount > 0)
			{
				mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
				this.ShowGiftItem(0, 20, 20);
				this.giftItems[0].text = GameController._instance.mapRoot.diamondCount.ToString();
			}
		}
		else if (GameController._instance.mapRoot.diamondCount > 0)
		{
			mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
			this.ShowGiftItem(0, 20, 20);
			this.giftItems[0].text = GameController._instance.mapRoot.diamondCount.ToString();
		}
		else
		{
			this.ShowGiftItem(20, 20, 20);
			this.ShowResultGiftType(5);
		}
		// Uses the same thresholds as the reward tiers but is sent on every call, including when
		// isAward was already set.
		if (mGameData.CurrentScore >= 15000)
		{
			Umeng.Analytics.Event("100ball_15000");
		}
		else if (mGameData.CurrentScore >= 12000)
		{
			Umeng.Analytics.Event("100ball_12000");
		}
		else if (mGameData.CurrentScore >= 8000)
		{
			Umeng.Analytics.Event("100ball_8000");
		}
		else if (mGameData.CurrentScore >= 3000)
		{
			Umeng.Analytics.Event("100ball_3000");
		}
		else if (mGameData.CurrentScore >= 800)
		{
			Umeng.Analytics.Event("100ball_800");
		}
		else
		{
			Umeng.Analytics.Event("100ball_0");
		}
	}

	public void ChangeLanguage()
	{
		// ResultText is assigned in Awake, so this must not run before Awake.
		this.ResultText.text = mGameData.currentLanguageDic["H_BallResult"];
	}

	private Text ResultScore;

	private Text ResultText;

	private Button restartButton;

	private Button closeButton;

	private GameObject gifts;

	/// <summary>
	/// Reward slot texts, whose visibility is toggled on each text's parent; indices 0 to 4 hold
	/// the gem totals of the tiers from 800 up to 15000.
	/// </summary>
	public Text[] giftItems;

	/// <summary>
	/// Reward panels by tier: 0 for the 800 tier up to 4 for 15000, and 5 when nothing is paid.
	/// </summary>
	public GameObject[] giftType;

	/// <summary>
	/// The last gift row looked up by JudgeGiftTypeByScore: gift 1 for the threshold check, then
	/// replaced by the matching tier's row.
	/// </summary>
	private H_BattleGift giftInfo;
}
