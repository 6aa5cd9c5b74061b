using System;
using UnityEngine;

/// <summary>
/// The action of a button: a click that NGUI sends to this object goes to OnInteractionButton,
/// which raises OnInteractionButtonEvent with the button object. Subclasses override
/// OnInteractionButton to add their own action (a confirm dialog, a web view, ...).
/// </summary>
public class UIButtonAction : MonoBehaviour
{
	/// <summary>ボタンが押された時のイベント</summary>
	public event Action<GameObject> OnInteractionButtonEvent;

	/// <summary>
	/// ボタンのインタラクトイベントで呼ばれる
	/// </summary>
	/// <param name="i_target">押されたボタン</param>
	protected virtual void OnInteractionButton(GameObject i_target)
	{
		if (this.OnInteractionButtonEvent != null)
		{
			this.OnInteractionButtonEvent(i_target);
		}
	}

	private void OnClick()
	{
		if (!this.enabled)
		{
			return;
		}
		this.OnInteractionButton(this.gameObject);
	}
}
