// Stand-in for Unity's Resources folder, asset types and PlayerPrefs (not the real engine). Assets come
// from Resources/ beside the program; sprites, clips, fonts and materials are blank placeholder files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ResetState() { cache.Clear(); }

        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            { ".view", typeof(GameObject) }, { ".json", typeof(TextAsset) }, { ".txt", typeof(TextAsset) },
            { ".png", typeof(Sprite) }, { ".wav", typeof(AudioClip) }, { ".ttf", typeof(Font) }, { ".mat", typeof(Material) },
        };

        static Type Kind(Type asked)
        {
            if (typeof(Component).IsAssignableFrom(asked)) return typeof(GameObject);
            return asked == typeof(Object) ? null : asked;
        }

        static string Dir(string path)
        {
            var dir = Root;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        static IEnumerable<string> Files(string dir, Type kind)
        {
            if (dir == null || !Directory.Exists(dir)) return Enumerable.Empty<string>();
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => kinds.TryGetValue(Path.GetExtension(f).ToLowerInvariant(), out var k) && (kind == null || k == kind));
        }

        static Object Asset(string file)
        {
            if (cache.TryGetValue(file, out var o)) return o;
            var kind = kinds[Path.GetExtension(file).ToLowerInvariant()];
            var name = Path.GetFileNameWithoutExtension(file);
            if (kind == typeof(GameObject)) o = View.Load(file, true)[0];
            else if (kind == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(file));
            else o = (Object)Activator.CreateInstance(kind);
            o.name = name;
            return cache[file] = o;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            int slash = path.LastIndexOf('/');
            var dir = Dir(slash < 0 ? "" : path.Substring(0, slash));
            var name = path.Substring(slash + 1);
            var file = Files(dir, Kind(type)).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : As(Asset(file), type);
        }

        // A view is handed back as its root object or the component asked for.
        static Object As(Object asset, Type type) { return asset is GameObject go ? (Object)View.Pick(go, type) : asset; }

        public static Object[] LoadAll(string path) { return Files(Dir(path), null).Select(Asset).ToArray(); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Files(Dir(path), Kind(typeof(T))).Select(f => (T)As(Asset(f), typeof(T))).Where(a => a != null).ToArray();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
    /// <summary>
    /// Sprite and AudioClip carry no data here, unlike Unity's, which expose the image and sound,
    /// such as a sprite's rect and texture or a clip's length.
    /// </summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }
    public class Material : Object { public Color color = Color.white; }
    public class RuntimeAnimatorController : Object { }
    public class AnimatorOverrideController : RuntimeAnimatorController { public RuntimeAnimatorController runtimeAnimatorController; }
    public class AnimationClip : Object { }
    public class AnimationEvent { }

    // Kept in a JSON file whose path is a setting, written on Save() and when the game quits.
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.json";
        static Dictionary<string, JsonElement> data;
        internal static void ResetState() { data = null; }

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }

        static void Put(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static void SetInt(string key, int value) { Put(key, value); }
        public static string GetString(string key, string defaultValue = "")
        { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0)
        { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue; }
        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
