// Stand-in for the SimpleJson library, not the real one: JsonObject/JsonArray, parsing and writing
// done with System.Text.Json (non-ASCII text is written as it is).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        object Get(string key) { return TryGetValue(key, out object v) ? v : null; }

        public int GetInt(string key) { return Get(key) is IConvertible c ? (int)c.ToDouble(CultureInfo.InvariantCulture) : 0; }

        public string GetString(string key) { object v = Get(key); return v == null ? null : v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture); }

        public bool GetBoolean(string key) { return Get(key) is IConvertible c && c.ToBoolean(CultureInfo.InvariantCulture); }

        public JsonObject GetJsonObject(string key) { return Get(key) as JsonObject; }

        public JsonArray GetJsonArray(string key) { return Get(key) as JsonArray; }

        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly JsonWriterOptions writeOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static object DeserializeObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, readOptions)) return Read(doc.RootElement);
        }

        /// <summary>
        /// Only casts the parsed value, so T must be JsonObject, JsonArray, string, long, double or
        /// bool, or an InvalidCastException is thrown; the real SimpleJson maps the JSON onto the
        /// fields and properties of T.
        /// </summary>
        public static T DeserializeObject<T>(string json) { return (T)DeserializeObject(json); }

        public static string SerializeObject(object value)
        {
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, writeOptions)) Write(w, value);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(Read(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case IDictionary d:
                    w.WriteStartObject();
                    foreach (DictionaryEntry kv in d) { w.WritePropertyName(Convert.ToString(kv.Key, CultureInfo.InvariantCulture)); Write(w, kv.Value); }
                    w.WriteEndObject();
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object x in list) Write(w, x);
                    w.WriteEndArray();
                    break;
                case float f: w.WriteNumberValue(f); break;
                case double f: w.WriteNumberValue(f); break;
                case decimal m: w.WriteNumberValue(m); break;
                case int or long or short or byte or sbyte or ushort or uint: w.WriteNumberValue(Convert.ToInt64(v)); break;
                // Any other object, such as a plain class instance, is written as its string form;
                // the real SimpleJson writes such an object's public fields and properties as a
                // JSON object.
                default: w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }
    }
}
