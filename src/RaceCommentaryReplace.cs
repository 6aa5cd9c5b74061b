using System.Collections.Generic;

/// <summary>
/// 実況文の置換テーブル（＜レース名＞などのキーを実際の文字列に置き換える）
/// </summary>
public class RaceCommentaryReplace
{
	private Dictionary<string, string> table = new Dictionary<string, string>();

	/// <summary>キーの文字列を登録する（同じキーは上書き）</summary>
	public void setKey(string key, string value)
	{
		this.table[key] = value;
	}

	/// <summary>
	/// 登録された文字列を返す. An unregistered key gives the key itself when i_returnKeyIfNotFound
	/// is true, or an empty string.
	/// </summary>
	public string getString(string key, bool i_returnKeyIfNotFound)
	{
		string value;
		if (this.table.TryGetValue(key, out value))
		{
			return value;
		}
		return i_returnKeyIfNotFound ? key : string.Empty;
	}

	/// <summary>文中の登録済みのキーを全て置き換える（未登録のキーはそのまま残る）</summary>
	public string replaceString(string text)
	{
		foreach (KeyValuePair<string, string> pair in this.table)
		{
			text = text.Replace(pair.Key, pair.Value);
		}
		return text;
	}
}
