// Stand-in for NGUI (not in the repository, not served by a registry): UILabel, a text widget; keeps its text, font and wrapping settings and measures the printed text.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = string.Empty;
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;

	public string text
	{
		get { return this.mText; }
		set { this.mText = value ?? string.Empty; }
	}

	public UIFont font
	{
		get { return this.mFont; }
		set { this.mFont = value; }
	}

	// Widest line in pixels (0: no wrapping).
	public int lineWidth
	{
		get { return this.mMaxLineWidth; }
		set { this.mMaxLineWidth = value; }
	}

	public int maxLineCount
	{
		get { return this.mMaxLineCount; }
		set { this.mMaxLineCount = value; }
	}

	public Effect effectStyle
	{
		get { return this.mEffectStyle; }
		set { this.mEffectStyle = value; }
	}

	public override Material material
	{
		get { return this.mMat != null ? this.mMat : (this.mFont != null ? this.mFont.material : null); }
		set { this.mMat = value; }
	}

	// The text as printed: wrapped at lineWidth (in the label's scaled units) and cut to maxLineCount lines.
	string processedText
	{
		get
		{
			float scale = this.cachedTransform.localScale.x;
			float width = (this.mMaxLineWidth > 0 && scale != 0f) ? this.mMaxLineWidth / scale : 0f;
			return UIFont.Wrap(this.mText, width, this.mMaxLineCount);
		}
	}

	// Printed size in ems: the widest line by the number of lines.
	public override Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(this.mText))
			{
				return Vector2.one;
			}
			string[] lines = this.processedText.Split('\n');
			float x = 0f;
			foreach (string line in lines)
			{
				x = Mathf.Max(x, UIFont.Measure(line));
			}
			return new Vector2(x, lines.Length);
		}
	}
}
