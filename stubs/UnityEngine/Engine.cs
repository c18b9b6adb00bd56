// Stand-in for the Unity player loop (not the real engine): scene roots, Awake/OnEnable/Start/FixedUpdate/
// Update/LateUpdate/OnDisable/OnDestroy in Unity's order, coroutines, Invoke, deferred Destroy and
// Instantiate's hierarchy cloning. The console start (player/) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float at; }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Pending> invokes = new List<Pending>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> doomed = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;
        internal static string sceneName = "";
        public const float FrameTime = 1f / 60f;

        public static void Reset()
        {
            roots.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear();
            fixedAccumulator = 0; sceneName = "";
            foreach (var t in typeof(Engine).Assembly.GetTypes())
            {
                var m = t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) m.Invoke(null, null);
            }
        }

        public static void LoadScene(string viewPath, string name)
        {
            sceneName = name;
            var scene = View.Load(viewPath, false);
            foreach (var go in scene) Refresh(go);
        }

        public static IEnumerable<GameObject> AllActive()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                if (go.destroyed || !go.activeSelf) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in AllActive().ToList())
                foreach (var c in go.components) if (c is Behaviour b && b.live) list.Add(b);
            return list;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static object Call(object target, string name, object arg = null)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        // Awake the first time an object is active in the hierarchy, then OnEnable/OnDisable as each
        // behaviour's live state (enabled and active) changes, down the hierarchy.
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Refresh(Behaviour b)
        {
            var go = b.gameObject;
            if (b.destroyed || go.destroyed) return;
            bool active = go.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool live = active && b.enabled && !b.destroyed;
            if (live && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!live && b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
                if (!go.activeInHierarchy) StopCoroutines(b as MonoBehaviour);
            }
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            RunStarts();
            var behaviours = LiveBehaviours();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var b in behaviours) if (b.live && b.started) Call(b, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (var b in behaviours) if (b.live && b.started) Call(b, "Update");
            foreach (var p in invokes.Where(p => p.at <= Time.time).ToList())
            {
                invokes.Remove(p);
                if (p.owner && p.owner.gameObject.activeInHierarchy) Call(p.owner, p.method);
            }
            StepCoroutines(false);
            foreach (var b in behaviours) if (b.live && b.started) Call(b, "LateUpdate");
            StepCoroutines(true);
            var due = doomed.ToList(); doomed.Clear();
            foreach (var d in due) DestroyNow(d);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame();
        }

        static void RunStarts()
        {
            foreach (var b in LiveBehaviours())
            {
                if (b.started || !b.live) continue;
                b.started = true;
                var r = Call(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }
        }

        public static void Pause(bool paused) { foreach (var b in LiveBehaviours()) Call(b, "OnApplicationPause", paused); }

        public static void Quit()
        {
            foreach (var b in LiveBehaviours()) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.endOfFrame != endOfFrame || Time.time < co.waitUntil) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            co.endOfFrame = false; co.waitUntil = 0;
            while (co.stack.Count > 0)
            {
                var e = co.stack.Peek();
                if (!e.MoveNext()) { co.stack.Pop(); continue; }
                var y = e.Current;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) co.endOfFrame = true;
                else if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                return;
            }
            co.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform) DestroyNow(((Component)obj).gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable"); }
            if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(p => p.owner == (object)mb); }
            c.destroyed = true;
        }

        // Instantiate: clone the hierarchy, copy serialized fields with references into the copy remapped.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var srcGo = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = CloneObject(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            var t = copy.transform;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            else roots.Add(copy);
            if (position != null) t.position = position.Value;
            if (rotation != null) t.rotation = rotation.Value;
            Refresh(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
            if (!src.activeSelf) go.SetActiveSilently(false);
            map[src] = go;
            if (src.transform is RectTransform) go.UseRectTransform();
            map[src.transform] = go.transform;
            CopyValues(src.transform, go.transform, map);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneObject(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyValues(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (!(src is Transform)) CopyValues(src, dst, map);
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only readonly arrays are skipped; other readonly fields are still copied
                    // into clones, though Unity serializes no readonly field.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly && f.FieldType.IsArray) continue;
                    bool stub = t.Assembly == typeof(Engine).Assembly;
                    if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!stub && !Serializable(f.FieldType)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            // Any struct counts as serializable here, while Unity serializes a custom struct only
            // if it carries [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(Engine).Assembly;
        }

        static object CopyValue(object v, Type type, Dictionary<object, object> map)
        {
            // A null string or null class instance stays null in the clone; Unity's serialization
            // turns a null string into an empty one and gives a null field of a custom
            // [Serializable] class a new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), r.GetType().GetElementType(), map), i);
                return r;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var el = v.GetType().GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(v.GetType());
                if (!typeof(Delegate).IsAssignableFrom(el)) foreach (var x in list) r.Add(CopyValue(x, el, map));
                return r;
            }
            // A dictionary becomes a new empty one even where the source held entries or was null;
            // Unity does not serialize dictionaries, so its clone keeps whatever the field
            // initializer gives.
            if (v is IDictionary) return Activator.CreateInstance(v.GetType());
            var copy = Activator.CreateInstance(v.GetType(), true);
            CopyValues(v, copy, map);
            return copy;
        }
    }
}
