// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject), not a Java VM: the current
// activity answers calls as the game's Java side did, by sending a message back to a scene object.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("android.app.Activity");
            Debug.Log("AndroidJavaObject: no static field " + className + "." + fieldName);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "InitGamekeyValue")
            {
                Debug.Log("AndroidJavaObject: " + className + "." + methodName + " does nothing here");
                return;
            }
            // The activity answers with its settings file, sent to the receiver object's method of the same name.
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "activity.json"));
            string receiver = global::SimpleJson.SimpleJson.DeserializeObject<global::SimpleJson.JsonObject>(json).GetString("receiver");
            GameObject target = GameObject.Find(receiver);
            if (target != null) target.SendMessage(methodName, json);
            else Debug.Log("AndroidJavaObject: no receiver object " + receiver);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
