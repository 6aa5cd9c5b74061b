using UnityEngine;

/// <summary>
/// A drop shadow for the label on this object: a second label placed behind it that shows the same
/// text. The shadow copies the text at start and whenever UpdateShadowText is called.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class NGUILabelShadow : MonoBehaviour
{
	/// <summary>影のラベル</summary>
	[SerializeField]
	private UILabel shadowLabel = null;

	private void Start()
	{
		this.UpdateShadowText();
	}

	/// <summary>
	/// 影の文字列をラベルに合わせる
	/// </summary>
	public void UpdateShadowText()
	{
		if (this.shadowLabel == null)
		{
			return;
		}
		this.shadowLabel.text = this.GetComponent<UILabel>().text;
	}
}
