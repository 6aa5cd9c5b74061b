using UnityEngine;

/// <summary>
/// Shows a one-line label in a window of viewWidth pixels. A text wider than the window waits
/// waitTime seconds, scrolls left at scrollSpeed pixels a second until its end shows, waits again
/// and starts over; a text that fits stays still. The label is expected to have a left pivot.
/// </summary>
public class NGUILabelAutoScroller : MonoBehaviour
{
	[SerializeField]
	private UILabel scrollLabel = null;

	/// <summary>表示領域の幅(pixel)</summary>
	[SerializeField]
	private float viewWidth = 200f;

	/// <summary>スクロール速度(pixel/秒)</summary>
	[SerializeField]
	private float scrollSpeed = 40f;

	/// <summary>端での待ち時間(秒)</summary>
	[SerializeField]
	private float waitTime = 1f;

	private bool isInitialized = false;
	private float startPositionX = 0f;
	private float scrollLength = 0f;
	private float elapsedTime = 0f;

	public UILabel ScrollLabel
	{
		get { return this.scrollLabel; }
	}

	/// <summary>
	/// 文字列を設定する
	/// </summary>
	/// <param name="i_text">表示する文字列</param>
	/// <param name="i_restart">同じ文字列でもスクロールを最初からやり直すか</param>
	public void SetText(string i_text, bool i_restart = false)
	{
		if (!this.isInitialized)
		{
			this.startPositionX = this.scrollLabel.transform.localPosition.x;
			this.isInitialized = true;
		}

		if (!i_restart && this.scrollLabel.text == i_text)
		{
			return;
		}

		this.scrollLabel.text = i_text;
		float textWidth = this.scrollLabel.relativeSize.x * this.scrollLabel.transform.localScale.x;
		this.scrollLength = Mathf.Max(textWidth - this.viewWidth, 0f);
		this.elapsedTime = 0f;
		this.scrollLabel.transform.SetLocalPositionX(this.startPositionX);
	}

	private void Update()
	{
		if (!this.isInitialized || this.scrollLength <= 0f || this.scrollSpeed <= 0f)
		{
			return;
		}

		this.elapsedTime += Time.deltaTime;
		float scrollTime = this.scrollLength / this.scrollSpeed;
		// 待ち → スクロール → 待ち で一周
		float time = this.elapsedTime - this.waitTime;
		if (scrollTime + this.waitTime <= time)
		{
			this.elapsedTime = 0f;
			time = 0f;
		}
		float offset = Mathf.Clamp(time * this.scrollSpeed, 0f, this.scrollLength);
		this.scrollLabel.transform.SetLocalPositionX(this.startPositionX - offset);
	}
}
