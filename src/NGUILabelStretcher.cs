using UnityEngine;

/// <summary>
/// Keeps the label on this object within maxWidth pixels: a longer text is squeezed by narrowing
/// the label's x scale, a shorter one gets its original scale back.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class NGUILabelStretcher : MonoBehaviour
{
	/// <summary>最大幅(pixel)</summary>
	[SerializeField]
	private float maxWidth = 300f;

	private bool isInitialized = false;
	private float defaultScaleX = 1f;

	/// <summary>
	/// 文字列に合わせて横幅を伸縮する
	/// </summary>
	public void StretchWidth()
	{
		UILabel label = this.GetComponent<UILabel>();
		if (!this.isInitialized)
		{
			this.defaultScaleX = label.transform.localScale.x;
			this.isInitialized = true;
		}

		float width = label.relativeSize.x * this.defaultScaleX;
		float scaleX = (width > this.maxWidth) ? this.maxWidth / label.relativeSize.x : this.defaultScaleX;
		Vector3 scale = label.transform.localScale;
		label.transform.localScale = new Vector3(scaleX, scale.y, scale.z);
	}
}
