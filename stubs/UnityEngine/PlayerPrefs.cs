// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file so values survive a restart. Not the engine; just enough for the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// SetString writes the whole JSON file on every call in this stub, unlike Unity, which keeps
    /// changes in memory until Save is called or the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static string s_filePath;
        static Dictionary<string, string> s_store;

        /// <summary>Host-settable. Default: env PLAYERPREFS_FILE, else &lt;LocalApplicationData or temp&gt;/GameStandIn/playerprefs.json.
        /// Setting it reloads from the new file.</summary>
        public static string FilePath
        {
            get => s_filePath ??= DefaultPath();
            set { s_filePath = value; s_store = null; }
        }

        static string DefaultPath()
        {
            string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (!string.IsNullOrEmpty(env)) return env;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(dir)) dir = Path.GetTempPath();
            return Path.Combine(dir, "GameStandIn", "playerprefs.json");
        }

        static Dictionary<string, string> Data
        {
            get
            {
                if (s_store != null) return s_store;
                s_store = new Dictionary<string, string>();
                try
                {
                    if (File.Exists(FilePath)) s_store = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? s_store;
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
                return s_store;
            }
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value) { Data[key] = value; Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
