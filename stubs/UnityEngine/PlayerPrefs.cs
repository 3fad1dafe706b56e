// Stand-in for UnityEngine.PlayerPrefs (no Unity here): ints, floats and strings kept in one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static bool dirty;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(loadedFrom)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            JsonElement v = p.Value;
                            string kind = v.GetProperty("t").GetString();
                            JsonElement x = v.GetProperty("v");
                            if (kind == "i") values[p.Name] = x.GetInt32();
                            else if (kind == "f") values[p.Name] = x.GetSingle();
                            else values[p.Name] = x.GetString();
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            Flush();
            values = null;
        }

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            dirty = false;
            var output = new Dictionary<string, Dictionary<string, object>>();
            foreach (KeyValuePair<string, object> p in values)
            {
                string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                output[p.Key] = new Dictionary<string, object> { { "t", kind }, { "v", p.Value } };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(output, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            dirty = true;
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }

        /// <summary>
        /// Changes stay in memory until Save, Flush or Unload writes them, and a write happens only
        /// when a change is pending; Unity also saves the prefs by itself when the application
        /// quits.
        /// </summary>
        public static void Save() { Flush(); }

        internal static SortedDictionary<string, object> All() { return new SortedDictionary<string, object>(Values, System.StringComparer.Ordinal); }
    }
}
