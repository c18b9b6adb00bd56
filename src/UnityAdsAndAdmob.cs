/*
 * The entry point for ads. Forced ads go through CallActivity, which calls a method by name on the
 * current Android activity unless the NoAds pref is 1. Rewarded video plays through AdShow or
 * Unity Ads, or through the Android side, whose result comes back as an OnRewardVedio message to
 * the stored callback. _ins is set in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

//广告入口：激励视频走Unity Ads（AdShow），插屏、横幅等强制广告走安卓端的广告网络
public class UnityAdsAndAdmob : MonoBehaviour
{
    public static UnityAdsAndAdmob _ins;

    void Awake()
    {
        _ins = this;
    }

    //已购买去广告
    static bool NoAds
    {
        // NoAds is read from PlayerPrefs on each call. After NoADSSeting stores 1, CallActivity
        // and ShowUnityAdClose return at once. ShowUnityAd and ShowRewardVedio do not check it.
        get { return PlayerPrefs.GetInt("NoAds") == 1; }
    }

    static void CallActivity(string method)
    {
        if (NoAds)
        {
            return;
        }
        // The using block disposes the activity object after the single call.
        using (AndroidJavaObject activity = Activity())
        {
            activity.Call(method);
        }
    }

    static AndroidJavaObject Activity()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public static void ShowUnityAd(Action finished, Action skipped, Action failed, Action then)
    {
        AdShow.ShowAd(finished, skipped, failed, then);
    }

    //可关闭的Unity Ads视频
    public static void ShowUnityAdClose(Action finished, Action skipped, Action failed, Action then)
    {
        if (NoAds || !Advertisement.IsReady("video"))
        {
            return;
        }
        Advertisement.Show("video", new ShowOptions());
    }

    public static void ShowBanner()
    {
        CallActivity("ShowBanner");
    }

    public static void ShowInterstitial()
    {
        CallActivity("ShowInterstitial");
    }

    public static void ShowCommon()
    {
        CallActivity("ShowCommon");
    }

    public void ShowAdmob()
    {
        CallActivity("ShowAdmob");
    }

    public void OpenAdmob()
    {
        CallActivity("OpenAdmob");
    }

    public void LoadADS()
    {
        CallActivity("LoadADS");
    }

    private Action<int> rewardResult;

    //Unity Ads未就绪时才播另一网络的激励视频（调用方同时调用了ShowUnityAd），结果由安卓端回调OnRewardVedio
    public void ShowRewardVedio(Action<int> result)
    {
        // When the Unity Ads rewarded placement is ready, this returns without storing the
        // callback.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return;
        }
        // The stored callback is replaced by the next call and kept after use, so every later
        // OnRewardVedio message calls it.
        rewardResult = result;
        using (AndroidJavaObject activity = Activity())
        {
            activity.Call("ShowRewardVedio");
        }
    }

    //安卓端激励视频的结果：1 看完，0 未看完
    void OnRewardVedio(string state)
    {
        if (rewardResult != null)
        {
            // The message text is parsed as a number: "1" gives 1.
            rewardResult(int.Parse(state));
        }
    }

    public static void NoAdsForPanel()
    {
        // Purchase id 9. Only a result of 1 turns ads off.
        GameController._instance.purchaser.DoIapPurchase(9, state =>
        {
            if (state == 1)
            {
                NoADSSeting();
            }
        });
    }

    public static void NoADSSeting()
    {
        PlayerPrefs.SetInt("NoAds", 1);
    }
}
