// Stand-in for NGUI (not in the repository, not served by a registry): UICheckbox, a toggle; keeps its state, shows it by its check sprite's alpha, flips on a click and tells its listener of changes.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return this.mChecked; }
		set { this.Set(value); }
	}

	// The starting state is applied (and reported) once the checkbox starts.
	void Start()
	{
		this.mChecked = !this.startsChecked;
		this.mStarted = true;
		this.Set(this.startsChecked);
	}

	void OnClick()
	{
		if (this.enabled)
		{
			this.isChecked = !this.isChecked;
		}
	}

	void Set(bool state)
	{
		if (!this.mStarted)
		{
			this.mChecked = state;
			this.startsChecked = state;
			this.ShowState();
			return;
		}
		if (this.mChecked == state)
		{
			return;
		}
		this.mChecked = state;
		this.ShowState();
		if (this.onStateChange != null)
		{
			this.onStateChange(state);
		}
	}

	void ShowState()
	{
		if (this.checkSprite != null)
		{
			this.checkSprite.alpha = this.mChecked ? 1f : 0f;
		}
	}
}
