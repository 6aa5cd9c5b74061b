// Stand-in for the PreviewLabs PlayerPrefs plugin (outside code, not in the repository): typed values kept in a file under persistentDataPath, written on Flush, read back on first use.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static string FilePath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "PreviewLabsPlayerPrefs.txt"); }
		}

		// One line a key: key, type letter (s, i, b) and value, tab separated; tab, newline and backslash escaped.
		private static Dictionary<string, object> Values
		{
			get
			{
				if (PlayerPrefs.values == null)
				{
					PlayerPrefs.values = new Dictionary<string, object>();
					if (File.Exists(PlayerPrefs.FilePath))
					{
						foreach (string line in File.ReadAllLines(PlayerPrefs.FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
							{
								continue;
							}
							string value = PlayerPrefs.Unescape(parts[2]);
							switch (parts[1])
							{
							case "i": PlayerPrefs.values[PlayerPrefs.Unescape(parts[0])] = int.Parse(value); break;
							case "b": PlayerPrefs.values[PlayerPrefs.Unescape(parts[0])] = value == "1"; break;
							default: PlayerPrefs.values[PlayerPrefs.Unescape(parts[0])] = value; break;
							}
						}
					}
				}
				return PlayerPrefs.values;
			}
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return (PlayerPrefs.Values.TryGetValue(key, out value) && value is T) ? (T)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return PlayerPrefs.Get(key, defaultValue);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return PlayerPrefs.Get(key, defaultValue);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.Get(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.Values[key] = value ?? string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.Values[key] = value;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.Values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.Values.Remove(key);
		}

		public static void DeleteAll()
		{
			PlayerPrefs.Values.Clear();
		}

		public static void Flush()
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in PlayerPrefs.Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is bool ? "b" : "s";
				string value = pair.Value is bool ? ((bool)pair.Value ? "1" : "0") : pair.Value.ToString();
				builder.Append(PlayerPrefs.Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(PlayerPrefs.Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(PlayerPrefs.FilePath));
			File.WriteAllText(PlayerPrefs.FilePath, builder.ToString());
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string text)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				builder.Append(c);
			}
			return builder.ToString();
		}
	}
}
