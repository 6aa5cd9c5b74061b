// Stand-in for NGUI (not in the repository, not served by a registry): UIButtonMessage, sends a named message to a target object when its trigger event reaches this object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (this.enabled && ((isPressed && this.trigger == Trigger.OnPress) || (!isPressed && this.trigger == Trigger.OnRelease)))
		{
			this.Send();
		}
	}

	void OnClick()
	{
		if (this.enabled && this.trigger == Trigger.OnClick)
		{
			this.Send();
		}
	}

	// Calls functionName on the target (this object if none), passing this object.
	void Send()
	{
		if (string.IsNullOrEmpty(this.functionName))
		{
			return;
		}
		GameObject receiver = this.target != null ? this.target : this.gameObject;
		receiver.SendMessage(this.functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
