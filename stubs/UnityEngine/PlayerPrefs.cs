// Stand-in for UnityEngine.PlayerPrefs: typed keys kept in the file PlayerPrefs.txt in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // The file is written on every change and read again whenever persistentDataPath points elsewhere.
    // One key a line: type (i, f, s), key, value, separated by tabs; backslash, tab and line breaks escaped.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        private static string _loadedFrom;

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Load().TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Load().TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Load().TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Load()[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Load()[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Load()[key] = value ?? string.Empty;
            Save();
        }

        /// <summary>
        /// Rewrites the whole file each time; Unity's Save flushes to the platform's own store, and
        /// Unity otherwise writes changes when the application quits.
        /// </summary>
        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Load())
            {
                string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
                string value = pair.Value is float
                    ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(Path.Combine(_loadedFrom, FileName), text.ToString());
        }

        private static Dictionary<string, object> Load()
        {
            string folder = Application.persistentDataPath;
            if (folder == _loadedFrom)
            {
                return Values;
            }
            Values.Clear();
            _loadedFrom = folder;
            string file = Path.Combine(folder, FileName);
            if (!File.Exists(file))
            {
                return Values;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    Values[key] = value;
                }
            }
            return Values;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    char next = text[i];
                    result.Append(next == 't' ? '\t' : (next == 'n' ? '\n' : (next == 'r' ? '\r' : next)));
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
