// Stand-in for Unity's UnityEngine.PlayerPrefs: one JSON file (PlayerPrefs.json) in Engine.PrefsFolder, loaded lazily, written by Save and by every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Engine.PrefsFolder, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_Values;
                try
                {
                    using (JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(FilePath))) { DateParseHandling = DateParseHandling.None })
                        foreach (JProperty p in JObject.Load(reader).Properties())
                        {
                            JValue v = p.Value as JValue;
                            if (v == null) continue;
                            if (v.Type == JTokenType.Integer) s_Values[p.Name] = (int)(long)v.Value;
                            else if (v.Type == JTokenType.Float) s_Values[p.Name] = (float)(double)v.Value;
                            else if (v.Type == JTokenType.String) s_Values[p.Name] = (string)v.Value;
                        }
                }
                catch (JsonException e)
                {
                    Debug.LogWarning("PlayerPrefs: " + FilePath + " is unreadable (" + e.Message + "); starting empty.");
                }
                return s_Values;
            }
        }

        internal static void Unload() { s_Values = null; }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        /// <summary>
        /// Save is private here, while Unity's PlayerPrefs.Save is public.
        /// </summary>
        static void Save()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> kv in Values) o[kv.Key] = new JValue(kv.Value);
            Directory.CreateDirectory(Engine.PrefsFolder);
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }
    }
}
