// Stand-in for NGUI (not in the repository, not served by a registry): UIEventListener, turns the UI events reaching its object into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	// Any value the owner keeps with the object (the popup list keeps the item's text here).
	public object parameter;

	public VoidDelegate onClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick()
	{
		if (this.onClick != null)
		{
			this.onClick(this.gameObject);
		}
	}

	void OnPress(bool isPressed)
	{
		if (this.onPress != null)
		{
			this.onPress(this.gameObject, isPressed);
		}
	}

	// The listener on go, added if it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
