/*
 * Shows a one-line speech bubble beside the support character icon. setText fills the child
 * UILabel found in Awake, Show opens the bubble with a vertical scale tween, and Hide just
 * deactivates it.
 */
using UnityEngine;

/// <summary>
/// 秘書アイコン横の一言吹き出し.
/// </summary>
public class FarmSupportCharacterSimpleNotification : MonoBehaviour
{
	private const float SHOW_TIME = 0.2f;	// 開く演出の時間

	private UILabel messageLabel;

	private void Awake()
	{
		this.messageLabel = this.gameObject.GetComponentInChildren<UILabel>();
	}

	public void setText(string text)
	{
		if (this.messageLabel == null)
		{
			return;
		}
		this.messageLabel.text = text;
	}

	/// <summary>
	/// 縦に開いて表示する. 表示中なら何もしない.
	/// </summary>
	public void Show()
	{
		if (this.gameObject.activeSelf)
		{
			return;
		}
		this.gameObject.SetActive(true);
		this.transform.localScale = new Vector3(1f, 0f, 1f);
		TweenScale.Begin(this.gameObject, SHOW_TIME, Vector3.one);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
