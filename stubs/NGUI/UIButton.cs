// Stand-in for NGUI (not in the repository, not served by a registry): UIButton, tints its target widget while pressed and for the disabled state (no pointer here, so no hover); enabled while its collider is (or by its own flag when it has none).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	Color mColor = Color.white;
	bool mInit = false;
	bool mEnabled = true;

	// Colour of the target at rest; taken from its widget at first use.
	public Color defaultColor
	{
		get
		{
			this.Init();
			return this.mColor;
		}
		set
		{
			this.Init();
			this.mColor = value;
		}
	}

	public bool isEnabled
	{
		get
		{
			Collider col = this.GetComponent<Collider>();
			return col != null ? col.enabled : this.mEnabled;
		}
		set
		{
			if (this.isEnabled == value)
			{
				return;
			}
			Collider col = this.GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			this.mEnabled = value;
			this.UpdateColor(value, false);
		}
	}

	void Init()
	{
		if (this.mInit)
		{
			return;
		}
		this.mInit = true;
		if (this.tweenTarget == null)
		{
			this.tweenTarget = this.gameObject;
		}
		UIWidget w = this.tweenTarget.GetComponent<UIWidget>();
		if (w != null)
		{
			this.mColor = w.color;
		}
	}

	void Awake()
	{
		this.Init();
	}

	// Tints the target with the enabled or disabled colour, at once or over a short tween.
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		this.Init();
		Color c = shouldBeEnabled ? this.mColor : this.disabledColor;
		TweenColor tc = TweenColor.Begin(this.tweenTarget, 0.15f, c);
		if (immediate)
		{
			tc.color = c;
			tc.enabled = false;
		}
	}

	void OnPress(bool isPressed)
	{
		if (this.enabled && this.isEnabled)
		{
			this.Init();
			TweenColor.Begin(this.tweenTarget, this.duration, isPressed ? this.pressed : this.mColor);
		}
	}
}
