// Stand-in for UnityEngine's PlayerPrefs (the Unity engine cannot run here): one plain text file, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>File format: one entry per line, "i|s&lt;TAB&gt;key&lt;TAB&gt;value", with \\, \t, \n, \r escaped.</summary>
    public static partial class PlayerPrefs
    {
        /// <summary>
        /// Keeps typed int and string preferences in memory, loading them on first access from
        /// FilePath and again after FilePath changes or Reload is called. The whole file is
        /// rewritten after every SetInt, SetString or DeleteAll.
        /// </summary>
        static string s_FilePath;
        static string s_LoadedFrom;
        static readonly Dictionary<string, KeyValuePair<char, string>> s_Values = new Dictionary<string, KeyValuePair<char, string>>();

        /// <summary>Default: env PLAYERPREFS_FILE, else PlayerPrefs.txt in the working folder. Setting it reloads.</summary>
        public static string FilePath
        {
            get
            {
                if (string.IsNullOrEmpty(s_FilePath))
                {
                    string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                    s_FilePath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt") : env;
                }
                return s_FilePath;
            }
            set
            {
                s_FilePath = value;
                s_LoadedFrom = null;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            KeyValuePair<char, string> v;
            if (!Find(key, 'i', out v)) return defaultValue;
            int r;
            return int.TryParse(v.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            KeyValuePair<char, string> v;
            return Find(key, 's', out v) ? v.Value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? string.Empty); }

        public static bool HasKey(string key)
        {
            Load();
            return key != null && s_Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Load();
            s_Values.Clear();
            Write();
        }

        /// <summary>Forgets what is in memory; the next access reads the file again.</summary>
        internal static void Reload()
        {
            s_LoadedFrom = null;
        }

        static bool Find(string key, char type, out KeyValuePair<char, string> v)
        {
            Load();
            if (key != null && s_Values.TryGetValue(key, out v) && v.Key == type) return true;
            v = default(KeyValuePair<char, string>);
            return false;
        }

        static void Set(string key, char type, string value)
        {
            Load();
            s_Values[key] = new KeyValuePair<char, string>(type, value);
            // The file is written on every change, unlike Unity, which keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Write();
        }

        static void Load()
        {
            string path = FilePath;
            if (s_LoadedFrom == path) return;
            s_LoadedFrom = path;
            s_Values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.Length < 3) continue;
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0].Length != 1) continue;
                s_Values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
            }
        }

        static void Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> e in s_Values)
            {
                sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
            }
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            StringBuilder sb = new StringBuilder();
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
