// Stand-in for the Unity engine (not rebuilt): PlayerPrefs, saved preferences kept in a file under persistentDataPath and read back at the next start.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		// One "key<TAB>value" a line, tabs and line breaks escaped.
		private static Dictionary<string, string> Values
		{
			get
			{
				if (PlayerPrefs.values == null)
				{
					PlayerPrefs.values = new Dictionary<string, string>();
					if (File.Exists(PlayerPrefs.FilePath))
					{
						foreach (string line in File.ReadAllLines(PlayerPrefs.FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								PlayerPrefs.values[PlayerPrefs.Unescape(line.Substring(0, tab))] = PlayerPrefs.Unescape(line.Substring(tab + 1));
							}
						}
					}
				}
				return PlayerPrefs.values;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
				}
				result.Append(c);
			}
			return result.ToString();
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int result;
			return PlayerPrefs.Values.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value;
			float result;
			return PlayerPrefs.Values.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return PlayerPrefs.Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.Values.Remove(key);
		}

		public static void DeleteAll()
		{
			PlayerPrefs.Values.Clear();
		}

		internal static void SaveOnQuit()
		{
			if (PlayerPrefs.values != null)
			{
				PlayerPrefs.Save();
			}
		}

		// Unity writes on Save and when the player quits.
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in PlayerPrefs.Values)
			{
				lines.Add(PlayerPrefs.Escape(pair.Key) + "\t" + PlayerPrefs.Escape(pair.Value));
			}
			File.WriteAllLines(PlayerPrefs.FilePath, lines);
		}
	}
}
