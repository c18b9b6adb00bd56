// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject), not a Java VM: the current
// activity answers calls as the game's Java side did, by sending a message back to a scene object.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void Dispose() { }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("android.app.Activity");
            Debug.Log("AndroidJavaObject: no static field " + className + "." + fieldName);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "InitGamekeyValue" && methodName != "ShowRewardVedio")
            {
                Debug.Log("AndroidJavaObject: " + className + "." + methodName + " does nothing here");
                return;
            }
            // The activity answers by a message to the receiver object: its settings file for InitGamekeyValue,
            // and for its rewarded video the result the plain ad stand-in gives ("1" watched, "0" not).
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "activity.json"));
            string receiver = global::SimpleJson.SimpleJson.DeserializeObject<global::SimpleJson.JsonObject>(json).GetString("receiver");
            GameObject target = GameObject.Find(receiver);
            if (target == null) Debug.Log("AndroidJavaObject: no receiver object " + receiver);
            else if (methodName == "InitGamekeyValue") target.SendMessage(methodName, json);
            else target.SendMessage("OnRewardVedio", Advertisements.Advertisement.NextResult == Advertisements.ShowResult.Finished ? "1" : "0");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
