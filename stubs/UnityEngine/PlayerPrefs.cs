// Stand-in for the Unity engine's UnityEngine.PlayerPrefs (kept in the file Engine.PrefsPath, written on every change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedPath;

        internal static void ClearCache() { values = null; }

        // One "type<TAB>key<TAB>value" line per key; type i (int) or f (float).
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedPath == Engine.PrefsPath) return values;
                values = new Dictionary<string, object>();
                loadedPath = Engine.PrefsPath;
                if (!File.Exists(loadedPath)) return values;
                foreach (string[] p in File.ReadAllLines(loadedPath).Select(line => line.Split('\t')))
                {
                    if (p[0] == "i") values[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    if (p[0] == "f") values[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                }
                return values;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once, while Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
            File.WriteAllLines(loadedPath, values.Select(p => (p.Value is int ? "i\t" : "f\t") + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }
}
