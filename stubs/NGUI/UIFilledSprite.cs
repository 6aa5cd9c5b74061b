// Stand-in for NGUI (not in the repository, not served by a registry): UIFilledSprite, a sprite drawn partly filled; keeps its fill direction and amount.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] float mFillAmount = 1f;

	public FillDirection fillDirection
	{
		get { return this.mFillDirection; }
		set { this.mFillDirection = value; }
	}

	// Filled part, 0 to 1.
	public float fillAmount
	{
		get { return this.mFillAmount; }
		set { this.mFillAmount = Mathf.Clamp01(value); }
	}
}
