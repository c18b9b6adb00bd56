/*
 * Shows a Unity Ads rewarded video and routes its outcome to callbacks the caller supplies. ShowAd
 * stores four callbacks in static fields and, if the "rewardedVideo" placement is ready, shows it
 * with HandleShowResult as the result callback.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class AdShow : MonoBehaviour
{
	private static bool enableTestMode = false;

	// Delegate for showFinished and for skipped.
	private static Action _handleFinished;
	private static Action _handleSkipped;
	private static Action _handleFailed;
	private static Action _onContinue;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
	}

	public static void ShowAd (Action handleFinished, Action handleSkipped, Action handleFailed, Action onContinue)
	{

		// The result arrives later, so the callbacks are kept in statics; a second call before
		// then replaces them.
		_handleFinished = handleFinished;
		_handleSkipped = handleSkipped;
		_handleFailed = handleFailed;
		_onContinue = onContinue;
		// If the placement isn't ready, nothing is shown and no callback ever runs.
		if (Advertisement.IsReady ("rewardedVideo")) {
			Debug.Log("Showing ad now...");
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideo", options);
		}
	}

	private static void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished: 
			Debug.Log ("The ad was successfully shown.");
		
			if (_handleFinished != null) {
				_handleFinished.Invoke ();
			}
		
			break;
		case ShowResult.Skipped: 
			Debug.LogWarning ("The ad was skipped before reaching the end.");
		
			if (_handleSkipped != null) {
				_handleSkipped.Invoke ();
			}
		
			break;
		case ShowResult.Failed: 
			Debug.LogError ("The ad failed to be shown.");
		
			if (_handleFailed != null) {
				_handleFailed.Invoke ();
			}
		
			break;
		}
		// Runs after the matching outcome callback, whichever outcome it was, failure included.
		if (_onContinue != null)
			_onContinue ();
	}

}
