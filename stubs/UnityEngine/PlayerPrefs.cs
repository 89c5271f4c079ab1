// Stand-in for the Unity engine's UnityEngine.PlayerPrefs (kept in the file Engine.PrefsPath, written on every change).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedPath;

        internal static void ClearCache()
        {
            values = null;
            loadedPath = null;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedPath == Engine.PrefsPath) return values;
                values = new Dictionary<string, object>();
                loadedPath = Engine.PrefsPath;
                if (!File.Exists(loadedPath)) return values;
                foreach (string line in File.ReadAllLines(loadedPath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), text = Unescape(parts[2]);
                    switch (parts[0])
                    {
                        case "i":
                            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                            break;
                        case "f":
                            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                            break;
                        case "s":
                            values[key] = text;
                            break;
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string directory = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
            File.WriteAllText(loadedPath, text.ToString());
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length)
                {
                    result.Append(s[i]);
                    continue;
                }
                char next = s[++i];
                result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
            }
            return result.ToString();
        }
    }
}
