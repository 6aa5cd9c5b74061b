using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 実況文のテーブル.
/// The text asset holds one line of commentary per line, as "state,condition,variant,text": the
/// commentary block, the condition inside it, which of the random variants the line belongs to, and
/// the text with its ＜キー＞ placeholders. The lines of a variant are shown in file order. Empty
/// lines and lines starting with "//" are skipped.
/// </summary>
public class RaceCommentaryString
{
	// (state, condition) → 各バリエーションの行
	private Dictionary<long, List<List<string>>> blocks = new Dictionary<long, List<List<string>>>();

	public void readFile(string path)
	{
		this.blocks.Clear();
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (textAsset == null)
		{
			Debug.LogWarning("RaceCommentaryString : no commentary text at " + path);
			return;
		}
		foreach (string rawLine in textAsset.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//"))
			{
				continue;
			}
			string[] fields = line.Split(new char[] { ',' }, 4);
			int state, condition, variant;
			if (fields.Length < 4 || !int.TryParse(fields[0], out state) || !int.TryParse(fields[1], out condition) || !int.TryParse(fields[2], out variant))
			{
				Debug.LogWarning("RaceCommentaryString : skipped line \"" + line + "\"");
				continue;
			}
			List<List<string>> variants;
			if (!this.blocks.TryGetValue(key(state, condition), out variants))
			{
				variants = new List<List<string>>();
				this.blocks[key(state, condition)] = variants;
			}
			while (variants.Count <= variant)
			{
				variants.Add(new List<string>());
			}
			variants[variant].Add(fields[3]);
		}
	}

	/// <summary>その場面・条件のバリエーションの数</summary>
	public int getRandBlockCount(int state, int condition)
	{
		List<List<string>> variants;
		return this.blocks.TryGetValue(key(state, condition), out variants) ? variants.Count : 0;
	}

	/// <summary>バリエーションの行（呼び出し側で書き換えられるように複製を返す。無ければ空）</summary>
	public ArrayList getString(int state, int condition, int index)
	{
		List<List<string>> variants;
		if (this.blocks.TryGetValue(key(state, condition), out variants) && 0 <= index && index < variants.Count)
		{
			return new ArrayList(variants[index]);
		}
		return new ArrayList();
	}

	private static long key(int state, int condition)
	{
		return ((long)state << 32) | (uint)condition;
	}
}
