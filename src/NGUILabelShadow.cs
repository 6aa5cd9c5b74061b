using UnityEngine;

/// <summary>
/// A drop shadow for the label on this object: a second label behind it, shifted by offset and
/// drawn in shadowColor, showing the same text. The shadow copies the text only when
/// UpdateShadowText is called (and once at start).
/// </summary>
[RequireComponent(typeof(UILabel))]
public class NGUILabelShadow : MonoBehaviour
{
	[SerializeField]
	private UILabel shadowLabel = null;

	[SerializeField]
	private Vector2 offset = new Vector2(2f, -2f);

	[SerializeField]
	private Color shadowColor = Color.black;

	private void Start()
	{
		if (this.shadowLabel == null)
		{
			return;
		}
		Vector3 position = this.transform.localPosition;
		this.shadowLabel.transform.localPosition = new Vector3(position.x + this.offset.x, position.y + this.offset.y, position.z + 1f);
		this.shadowLabel.color = this.shadowColor;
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
