// Stand-in for NGUI (not in the repository, not served by a registry): TweenColor, tweens the colour of the object's widget (or its renderer's material).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	Material mMat;

	public Color color
	{
		get
		{
			this.FindTarget();
			return this.mWidget != null ? this.mWidget.color : (this.mMat != null ? this.mMat.color : Color.black);
		}
		set
		{
			this.FindTarget();
			if (this.mWidget != null)
			{
				this.mWidget.color = value;
			}
			else if (this.mMat != null)
			{
				this.mMat.color = value;
			}
		}
	}

	/// <summary>
	/// Unlike NGUI's TweenColor, which also tints a Light on the object, this stub finds only a
	/// child widget or the renderer's material.
	/// </summary>
	void FindTarget()
	{
		if (this.mWidget == null && this.mMat == null)
		{
			this.mWidget = this.GetComponentInChildren<UIWidget>();
			if (this.mWidget == null)
			{
				Renderer ren = this.GetComponent<Renderer>();
				if (ren != null)
				{
					this.mMat = ren.material;
				}
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.color = Color.Lerp(this.from, this.to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
