// Stand-in for Unity's runtime services (not the real engine): Time, Input, Camera, Screen, Application,
// Debug, the scene name, renderers, Animator (it records the state played; nothing is drawn), AudioSource
// (nothing is heard), attributes and IMGUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        /// <summary>
        /// Gives the raw scaled frame delta, unlike Unity, which smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return scaledDelta; } }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
        }
        internal static void ResetState() { timeScale = 1; time = scaledDelta = 0; inFixedStep = false; }
    }

    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Only button 0 ever reports a press, unlike Unity, which also reports right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        // The player's pointer: press, drag and lift at screen pixels (origin bottom-left).
        public static void SimulateMouse(Vector2 screen, bool pressed)
        {
            mousePosition = screen;
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }
        internal static void EndFrame() { down = up = false; }
        internal static void ResetState() { held = down = up = false; mousePosition = Vector3.zero; }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here, unlike Unity, where these are read-only and follow the real
        /// window.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get { return Engine.AllActive().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        /// <summary>
        /// Ignores the camera's rotation and always maps as orthographic, unlike Unity, which also
        /// handles rotated and perspective cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Debug
    {
        static void Write(string kind, object message) { Console.Error.WriteLine(kind + message); }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
    }

    public class Renderer : Component
    {
        Material material_;
        public bool enabled = true;
        public int sortingOrder;
        public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; public float characterSize = 1; }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public string playing = "";
        public void Play(string stateName) { playing = stateName; }
        public void Play(string stateName, int layer, float normalizedTime = 0) { playing = stateName; }
        public void Play(int stateNameHash) { playing = stateNameHash.ToString(); }
        public void SetTrigger(string name) { playing = name; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
        /// <summary>
        /// Does nothing here, unlike Unity, where it advances the animation by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
        public void StopRecording() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Stays false even after Play(), unlike Unity, where it is true while a clip plays.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public void Play() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string item) { } }

    public class GUIStyle { public int fontSize; }
    public static class GUILayout { public static void Label(string text, GUIStyle style) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public static class SceneManager { public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; } }
}
