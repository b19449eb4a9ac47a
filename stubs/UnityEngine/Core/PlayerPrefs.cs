// Stand-in for UnityEngine.PlayerPrefs: int/float/string values kept in the file
// <Application.persistentDataPath>/PlayerPrefs.txt (one "type key value" line each, escaped), written on Save,
// at the end of a frame that changed something, and on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Every call takes this lock, so values can be read and written from any thread here,
        /// whereas Unity's PlayerPrefs throws when called off the main thread.
        /// </summary>
        static readonly object sLock = new object();
        static SortedDictionary<string, object> sValues;
        static bool sDirty;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static SortedDictionary<string, object> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new SortedDictionary<string, object>(StringComparer.Ordinal);
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(parts[1]);
                            string text = Unescape(parts[2]);
                            sValues[key] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                                : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                        }
                    }
                }
                return sValues;
            }
        }

        internal static void Reload()
        {
            lock (sLock)
            {
                sValues = null;
                sDirty = false;
            }
        }

        static void Set(string key, object value)
        {
            lock (sLock)
            {
                Values[key] = value;
                sDirty = true;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (sLock)
            {
                return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            lock (sLock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (sLock)
            {
                sDirty |= Values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (sLock)
            {
                Values.Clear();
                sDirty = true;
            }
        }

        public static void Save()
        {
            lock (sLock)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> p in Values)
                {
                    string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                    string text = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                    sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(text)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString());
                sDirty = false;
            }
        }

        internal static void Flush()
        {
            if (sDirty)
            {
                Save();
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
