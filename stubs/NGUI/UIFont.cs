// Stand-in for NGUI (not in the repository, not served by a registry): UIFont, a bitmap font; measures and wraps text with a plain glyph width (half an em for narrow characters, one em for wide ones).
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public int verticalSpacing = 0;
	public Material material;

	// Width of one character in ems.
	public static float GlyphWidth(char c)
	{
		return c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC) ? 0.5f : 1f;
	}

	public static float Measure(string line)
	{
		float w = 0f;
		foreach (char c in line)
		{
			w += GlyphWidth(c);
		}
		return w;
	}

	// Breaks the text into lines no wider than maxWidth ems (at spaces where it can), keeping at most maxLineCount lines (0: any).
	public string WrapText(string text, float maxWidth, int maxLineCount)
	{
		return Wrap(text, maxWidth, maxLineCount);
	}

	public static string Wrap(string text, float maxWidth, int maxLineCount)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		StringBuilder sb = new StringBuilder();
		int lines = 1;
		float width = 0f;
		int lineStart = 0;
		int lastSpace = -1;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\n')
			{
				if (maxLineCount > 0 && lines >= maxLineCount)
				{
					break;
				}
				sb.Append(c);
				lines++;
				width = 0f;
				lineStart = sb.Length;
				lastSpace = -1;
				continue;
			}
			float w = GlyphWidth(c);
			if (maxWidth > 0f && width + w > maxWidth && sb.Length > lineStart)
			{
				if (maxLineCount > 0 && lines >= maxLineCount)
				{
					break;
				}
				if (lastSpace > lineStart)
				{
					sb[lastSpace] = '\n';
					lineStart = lastSpace + 1;
					width = Measure(sb.ToString(lineStart, sb.Length - lineStart));
				}
				else
				{
					sb.Append('\n');
					lineStart = sb.Length;
					width = 0f;
				}
				lastSpace = -1;
				lines++;
				if (c == ' ')
				{
					continue;
				}
			}
			if (c == ' ')
			{
				lastSpace = sb.Length;
			}
			sb.Append(c);
			width += w;
		}
		return sb.ToString();
	}
}
