// Stand-in for UnityEngine.PlayerPrefs: kept in memory, written to one JSON file
// (Application.persistentDataPath/PlayerPrefs.json) on Save(), read back on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> i { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> f { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> s { get; set; } = new Dictionary<string, string>();
        }
        static Store s_Store;
        static readonly object s_Lock = new object();
        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
        { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        internal static void Forget() { lock (s_Lock) s_Store = null; }

        static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                var st = new Store();
                try { if (File.Exists(FilePath)) st = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_Json) ?? st; }
                catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return s_Store = st;
            }
        }

        public static void SetInt(string key, int value) { lock (s_Lock) { var d = Data; d.f.Remove(key); d.s.Remove(key); d.i[key] = value; } }
        public static void SetFloat(string key, float value) { lock (s_Lock) { var d = Data; d.i.Remove(key); d.s.Remove(key); d.f[key] = value; } }
        public static void SetString(string key, string value) { lock (s_Lock) { var d = Data; d.i.Remove(key); d.f.Remove(key); d.s[key] = value ?? ""; } }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (s_Lock) return Data.i.TryGetValue(key, out var v) ? v : defaultValue; }
        /// <summary>
        /// Only the overload with a default exists here; Unity also has GetFloat(key), which falls
        /// back to 0 when the key is absent.
        /// </summary>
        public static float GetFloat(string key, float defaultValue) { lock (s_Lock) return Data.f.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (s_Lock) return Data.s.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { lock (s_Lock) { var d = Data; return d.i.ContainsKey(key) || d.f.ContainsKey(key) || d.s.ContainsKey(key); } }
        public static void DeleteKey(string key) { lock (s_Lock) { var d = Data; d.i.Remove(key); d.f.Remove(key); d.s.Remove(key); } }
        public static void DeleteAll() { lock (s_Lock) s_Store = new Store(); }
        public static void Save()
        {
            lock (s_Lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                string tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(Data, s_Json));
                File.Move(tmp, FilePath, true);
            }
        }
    }
}
