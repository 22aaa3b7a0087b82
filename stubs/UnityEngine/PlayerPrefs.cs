// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in PlayerPrefs.json in the folder PlayerPrefs.Folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Where the file lives: BELDEVIA_PREFS_DIR, else the current directory. Tests set their own.
        public static string Folder = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BELDEVIA_PREFS_DIR"))
            ? Directory.GetCurrentDirectory() : Environment.GetEnvironmentVariable("BELDEVIA_PREFS_DIR");

        internal static Dictionary<string, object> sValues;
        static string sLoadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Folder, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues != null && sLoadedFrom == Folder) return sValues;
                sValues = new Dictionary<string, object>();
                sLoadedFrom = Folder;
                if (!File.Exists(FilePath)) return sValues;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                {
                    foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) sValues[p.Name] = p.Value.GetInt32();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("floats").EnumerateObject()) sValues[p.Name] = p.Value.GetSingle();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) sValues[p.Name] = p.Value.GetString();
                }
                return sValues;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            Dictionary<string, int> ints = new Dictionary<string, int>();
            Dictionary<string, float> floats = new Dictionary<string, float>();
            Dictionary<string, string> strings = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                if (kv.Value is int) ints[kv.Key] = (int)kv.Value;
                else if (kv.Value is float) floats[kv.Key] = (float)kv.Value;
                else strings[kv.Key] = (string)kv.Value;
            }
            Dictionary<string, object> all = new Dictionary<string, object> { { "ints", ints }, { "floats", floats }, { "strings", strings } };
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
