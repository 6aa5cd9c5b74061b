/*
 * Shows a banner texture and passes the stored action parameters to a caller-supplied callback
 * when the banner is clicked. Awake routes the button's click message to OnClickBanner and hooks
 * press and drag listeners on the button. Apply sets the texture and parameters. IsDrag becomes
 * true on any drag and is reset to false when the press is released, so a caller can check whether
 * the touch moved.
 */
using UnityEngine;
using System;

public class UIBanner : MonoBehaviour
{
	public class ActionParameter
	{
		public string			title		= string.Empty;
		public JSONObject		queryJson	= null;
		public string			url			= string.Empty;
	}

	[SerializeField]
	private UIButtonMessage	buttonMessage	= null;
	[SerializeField]
	private UITexture		texture			= null;

	public System.Action<ActionParameter>	OnClickAction	{ private get; set; }
	public bool								IsDrag			{ get; private set; }

	Vector2 baseTouchPosition = Vector2.zero;

	public Vector2 Size
	{
		set
		{
			buttonMessage.transform.localScale = value;
		}
	}

	public Vector2 ColideSize
	{
		set
		{
			var collider = buttonMessage.GetComponent<BoxCollider>();
			if(collider == null)
				return;

			var scale = (Vector2)buttonMessage.transform.localScale;
			// Divides by the current scale so the collider covers the given size after scaling;
			// e.g. value 200x100 on scale 100x50 gives size 2x2. Set Size first, since this reads
			// that scale.
			collider.size = new Vector2(value.x / scale.x, value.y / scale.y);
		}
	}

	[SerializeField]
	protected ActionParameter	actionParameter	= null;

	protected virtual void Awake()
	{
		buttonMessage.target			= gameObject;
		// The method name comes from a delegate, so the message string always matches
		// OnClickBanner.
		buttonMessage.functionName		= new System.Action(OnClickBanner).Method.Name;

		UIEventListener.Get(buttonMessage.gameObject).onPress		+= OnPressBanner;
		UIEventListener.Get(buttonMessage.gameObject).onDrag		+= OnDragBanner;
	}

	public void Apply(Texture i_texture, ActionParameter i_parameter)
	{
		texture.mainTexture = i_texture;
		texture.pivot = UIWidget.Pivot.Center;
		this.texture.MakePixelPerfect();

		actionParameter = i_parameter;
	}

	private void OnClickBanner()
	{
		if(OnClickAction == null)
			return;
		
		OnClickAction(actionParameter);
	}

	void OnPressBanner(GameObject i_object, bool i_state)
	{
		if(i_state == true)
			return;
		
		IsDrag = false;
	}

	void OnDragBanner(GameObject i_object, Vector2 i_delta)
	{
		IsDrag = true;
	}
}
