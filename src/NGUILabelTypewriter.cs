using System;
using UnityEngine;

/// <summary>
/// Shows the label's text a character at a time, charactersPerSecond characters a second, and
/// calls the finish callback once the whole text is shown. NGUI colour codes ([RRGGBB], [-]) are
/// shown whole, never cut in half.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class NGUILabelTypewriter : MonoBehaviour
{
	/// <summary>1秒間に表示する文字数</summary>
	[SerializeField]
	private float charactersPerSecond = 30f;

	private UILabel label = null;
	private string fullText = string.Empty;
	private float displayLength = 0f;
	private int displayIndex = 0;
	private int displayCharacterCount = 0;
	private Action onFinished = null;
	// Nothing is being typed until SetText.
	private bool isCompleteDisplayText = true;

	/// <summary>
	/// 全文の表示が完了しているか
	/// </summary>
	public bool IsCompleteDisplayText
	{
		get { return this.isCompleteDisplayText; }
	}

	private UILabel Label
	{
		get
		{
			if (this.label == null)
			{
				this.label = this.GetComponent<UILabel>();
			}
			return this.label;
		}
	}

	/// <summary>
	/// 文字送りを開始する
	/// </summary>
	/// <param name="i_text">表示する文章</param>
	/// <param name="i_onFinished">全文を表示し終えた時に呼ばれる</param>
	public void SetText(string i_text, Action i_onFinished = null)
	{
		this.fullText = i_text ?? string.Empty;
		this.displayLength = 0f;
		this.displayIndex = 0;
		this.displayCharacterCount = 0;
		this.onFinished = i_onFinished;
		this.isCompleteDisplayText = false;
		this.Label.text = string.Empty;
		// Even an empty text completes (and calls back) only on the next update.
	}

	private void Update()
	{
		if (this.isCompleteDisplayText)
		{
			return;
		}

		this.displayLength += Time.deltaTime * this.charactersPerSecond;
		while (this.displayIndex < this.fullText.Length && this.displayCharacterCount < (int)this.displayLength)
		{
			this.displayIndex = this.SkipColorCode(this.displayIndex) + 1;
			this.displayCharacterCount++;
		}
		this.displayIndex = Mathf.Min(this.displayIndex, this.fullText.Length);
		this.Label.text = this.fullText.Substring(0, this.displayIndex);

		if (this.displayIndex < this.fullText.Length)
		{
			return;
		}

		this.isCompleteDisplayText = true;
		Action finished = this.onFinished;
		this.onFinished = null;
		if (finished != null)
		{
			finished();
		}
	}

	/// <summary>
	/// i_index から始まるカラーコードを飛ばした位置を返す
	/// </summary>
	private int SkipColorCode(int i_index)
	{
		while (i_index < this.fullText.Length && this.fullText[i_index] == '[')
		{
			int end = this.fullText.IndexOf(']', i_index);
			int length = end - i_index - 1;
			string code = end < 0 ? string.Empty : this.fullText.Substring(i_index + 1, length);
			bool isColor = (length == 6 && IsHex(code)) || code == "-";
			if (!isColor)
			{
				break;
			}
			i_index = end + 1;
		}
		return i_index;
	}

	private static bool IsHex(string i_text)
	{
		foreach (char c in i_text)
		{
			if (!Uri.IsHexDigit(c))
			{
				return false;
			}
		}
		return true;
	}
}
