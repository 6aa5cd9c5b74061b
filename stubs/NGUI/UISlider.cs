// Stand-in for NGUI (not in the repository, not served by a registry): UISlider, a 0-1 value shown by its foreground (fill amount, or scale along its direction); tells its listener of changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public OnValueChange onValueChange;

	[SerializeField] float rawValue = 1f;
	Vector2 mSize = Vector2.zero;
	bool mInit = false;

	// Size of the foreground when full (its scale at first use).
	public Vector2 fullSize
	{
		get
		{
			this.Init();
			return this.mSize;
		}
	}

	public float sliderValue
	{
		get { return this.rawValue; }
		set { this.Set(value, false); }
	}

	void Init()
	{
		if (this.mInit || this.foreground == null)
		{
			return;
		}
		this.mInit = true;
		this.mSize = new Vector2(this.foreground.localScale.x, this.foreground.localScale.y);
	}

	// Shows the current value and tells the listener, changed or not.
	public void ForceUpdate()
	{
		this.Set(this.rawValue, true);
	}

	void Set(float value, bool force)
	{
		value = Mathf.Clamp01(value);
		if (value == this.rawValue && !force)
		{
			return;
		}
		this.Init();
		this.rawValue = value;
		if (this.foreground != null)
		{
			UIFilledSprite filled = this.foreground.GetComponent<UIFilledSprite>();
			if (filled != null)
			{
				filled.fillAmount = value;
			}
			else
			{
				Vector3 scale = this.foreground.localScale;
				if (this.direction == Direction.Horizontal)
				{
					scale.x = this.mSize.x * value;
				}
				else
				{
					scale.y = this.mSize.y * value;
				}
				this.foreground.localScale = scale;
			}
		}
		if (this.onValueChange != null)
		{
			this.onValueChange(value);
		}
	}
}
