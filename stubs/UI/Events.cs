// Stand-in for Unity's UnityEngine.Events (not the real engine): UnityAction delegates and UnityEvent with
// runtime listeners and persistent (view-set) calls found by reflection on the target.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set in a view ("@PATH:Type.Method"); Instantiate copies it and remaps target into the clone.
    internal class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
    }

    public abstract class UnityEventBase
    {
        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> calls = new List<Delegate>();

        internal void AddPersistentCall(UnityEngine.Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void AddCall(Delegate d) { if (d != null) calls.Add(d); }
        public void RemoveAllListeners() { calls.Clear(); }

        // Persistent calls first, then runtime listeners (a copy, so listeners may change the list).
        protected void InvokeAll(bool hasArg, object arg, Action<Delegate> call)
        {
            foreach (var p in persistentCalls.ToArray())
            {
                if (p.target == null || string.IsNullOrEmpty(p.methodName)) continue;
                MethodInfo m = Find(p.target.GetType(), p.methodName, hasArg, arg);
                if (m == null) { Debug.LogError("UnityEvent: no method " + p.methodName + " on " + p.target.GetType().Name); continue; }
                m.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            foreach (var d in calls.ToArray()) call(d);
        }

        static MethodInfo Find(Type t, string name, bool hasArg, object arg)
        {
            MethodInfo none = null;
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) none = none ?? m;
                    else if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            return none;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { InvokeAll(false, null, d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(true, arg0, d => ((UnityAction<T0>)d)(arg0)); }
    }
}
