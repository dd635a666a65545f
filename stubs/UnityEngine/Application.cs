// Stand-in for the Unity engine's Application, Cursor and PlayerPrefs (a text file under persistentDataPath) (stubs/UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;
        /// <summary>
        /// Fixed here, while Unity reports the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Stored but never applied: each frame here lasts Engine.FrameTime (1/60 s), while Unity
        /// paces its frames by this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static string persistentDataPath
        {
            get
            {
                // Defaults to a folder under the system temp directory, not Unity's per-product
                // data folder.
                if (dataPath == null) SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "unity-stub-data"));
                return dataPath;
            }
        }
        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            dataPath = Path.GetFullPath(path);
            PlayerPrefs.Forget();
        }
        /// <summary>
        /// Only sends OnApplicationQuit and saves PlayerPrefs, and later Frame or Run calls keep
        /// the loop going, while Unity ends the player.
        /// </summary>
        public static void Quit() => Engine.Quit();
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                var file = FilePath;
                if (!File.Exists(file)) return data;
                foreach (var line in File.ReadAllLines(file))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    data[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
                return data;
            }
        }
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        internal static void Forget() => data = null;

        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetFloat(string key, float value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            if (data == null) return;
            var sb = new StringBuilder();
            foreach (var kv in data)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
