// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): typed values kept in the file
// <persistentDataPath>/PlayerPrefs.txt, written on every change so they last across runs.
// The in-memory copy is dropped on Host.OnReset and read again on the next access.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static PlayerPrefs() { Host.OnReset += () => prefs = null; }

        static string FilePath { get { return Application.persistentDataPath + "/PlayerPrefs.txt"; } }

        // One line per key: type letter (i or s), key and value separated by tabs, escaped.
        static Dictionary<string, object> Prefs
        {
            get
            {
                string path = FilePath;
                if (prefs != null && loadedFrom == path) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Unescape(p[2]);
                        prefs[Unescape(p[1])] = p[0] == "i" ? (object)int.Parse(v) : v;
                    }
                return prefs;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs)
            {
                sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Every Set, DeleteKey and DeleteAll writes the whole file at once. Unity keeps changes in
        /// memory and writes them to disk on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }
}
