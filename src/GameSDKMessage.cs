/*
 * Asks the Android activity for its configuration on wake, and the JSON reply handled in
 * InitGamekeyValue starts Umeng analytics with the app key and channel, silences its logging and
 * initialises Unity Ads if supported.
 */
using UnityEngine;

public class GameSDKMessage : MonoBehaviour
{
    public static GameSDKMessage _ins;
    // Use this for initialization
    void Awake()
    {
        _ins = this;
        RequFunc("InitGamekeyValue");
    }

    static void RequFunc(string Funcname, params object[] args)
    {
        using (AndroidJavaClass JC = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject JO = JC.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            // Calls the named Java method on the current activity, passing args as its parameters.
            JO.Call(Funcname, args);
        }
    }

    //接受原生消息
    void InitGamekeyValue(string msg)
    {
        SimpleJson.JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(msg);
        Umeng.Analytics.StartWithAppKeyAndChannelId(jsonObject.GetString("UmengID"), jsonObject.GetString("UmengChannel"));
        Umeng.Analytics.SetLogEnabled(false);

        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            // The second argument false turns Unity Ads test mode off.
            UnityEngine.Advertisements.Advertisement.Initialize(jsonObject.GetString("UnityAdID"), false);
        }
    }
}
