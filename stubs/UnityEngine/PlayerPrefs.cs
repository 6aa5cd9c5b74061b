// Stand-in for the Unity engine (not rebuilt): PlayerPrefs, saved preferences read from a file under persistentDataPath (the game's code only reads them).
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

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return PlayerPrefs.Values.TryGetValue(key, out value) ? value : defaultValue;
		}
	}
}
