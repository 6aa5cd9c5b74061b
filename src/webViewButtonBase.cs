/*
 * Shared logic for the web view buttons: it instantiates a prefab from Resources, routes its
 * UIButtonMessage click to the given target and method, and parents and positions it. Subclasses
 * supply the path through their public Create, then callers toggle or remove the button with
 * Enable and Delete. A button can only be created again after Delete clears buttonObject.
 */
using UnityEngine;

// ===================================================================
// webViewButtonBase.
//
public class webViewButtonBase : MonoBehaviour
{
	// 表示物.
	protected GameObject buttonObject;
	// uiボタン.
	protected UIButton uiButton;

	//---------------------------------------------------------------
	// Public Methods.
	//

	// 作成.
	protected void Create(string i_path, GameObject i_parent, Vector3 i_position, GameObject i_buttonMessageTarget, string i_onClickCallback)
	{
		// 作成済みの場合は無視.
		if (HasButton()) {
			// A second Create call is ignored, so the position and callback from the first call
			// stay in effect.
			return;
		}

		buttonObject = Instantiate(Resources.Load(i_path)) as GameObject;
		if (buttonObject != null) {
			// UIボタン取得.
			uiButton = buttonObject.GetComponentInChildren<UIButton>();

			// ボタンの反応.
			UIButtonMessage message = buttonObject.GetComponentInChildren<UIButtonMessage>();
			// Without a UIButtonMessage in the prefab, the button is shown but the callback is not
			// wired.
			if (message != null) {
				message.target		= i_buttonMessageTarget;
				message.functionName = i_onClickCallback;
				message.trigger		= UIButtonMessage.Trigger.OnClick;
			}

			// 親オブジェクト作成.
			buttonObject.transform.SetParent(i_parent.transform);
			buttonObject.transform.localPosition = i_position;
			// These are set after SetParent, which keeps the world transform, so the button ends
			// up at the requested local offset with unit scale.
			buttonObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}


	// 削除.
	public void Delete()
	{
		Destroy(buttonObject);
		uiButton = null;
		buttonObject = null;
	}

	// 有効化.
	public void Enable(bool i_flag, bool i_immediate = false)
	{
		if (uiButton == null) {
			return;
		}

		// ボタンの有効化.
		UtilityNGUI.EnableUIButton(uiButton.gameObject, i_flag, i_immediate);
	}


	//---------------------------------------------------------------
	// Info
	//
	public bool HasButton()
	{
		return buttonObject != null;
	}
	public bool IsEnable()
	{
		// This is false when the prefab has no UIButton, even if the button object exists.
		return HasButton() && uiButton != null && uiButton.isEnabled;
	}
}
