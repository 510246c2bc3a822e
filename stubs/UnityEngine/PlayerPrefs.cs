// Stand-in for UnityEngine's PlayerPrefs, written for this project: kept in Application.dataPath/PlayerPrefs.txt
// (one "key<TAB>type<TAB>value" line each, escaped), read when first needed and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Prefs;   // int, float or string values

        static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_Prefs != null) return s_Prefs;
                s_Prefs = new Dictionary<string, object>();
                string file = FilePath;
                if (!File.Exists(file)) return s_Prefs;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]), value = Unescape(parts[2]);
                    switch (parts[1])
                    {
                        case "int":
                            int i;
                            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Prefs[key] = i;
                            break;
                        case "float":
                            float f;
                            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_Prefs[key] = f;
                            break;
                        case "string":
                            s_Prefs[key] = value;
                            break;
                    }
                }
                return s_Prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        // a missing key, or one of another type, gives the default (0, 0 or "")
        public static int GetInt(string key)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static float GetFloat(string key)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is float ? (float)v : 0f;
        }

        public static string GetString(string key)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is string ? (string)v : "";
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }

        public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }

        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Save(); }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void Save()
        {
            var keys = new List<string>(Prefs.Keys);
            keys.Sort(StringComparer.Ordinal);
            var sb = new StringBuilder();
            foreach (string key in keys)
            {
                object v = s_Prefs[key];
                string type = v is int ? "int" : v is float ? "float" : "string";
                string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture)
                    : v is int ? ((int)v).ToString(CultureInfo.InvariantCulture) : (string)v;
                sb.Append(Escape(key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
