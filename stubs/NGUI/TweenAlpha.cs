// Stand-in for NGUI (not in the repository, not served by a registry): TweenAlpha, tweens the alpha of the object's panel or widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;

	public float alpha
	{
		get
		{
			this.FindTarget();
			return this.mPanel != null ? this.mPanel.alpha : (this.mWidget != null ? this.mWidget.alpha : 0f);
		}
		set
		{
			this.FindTarget();
			if (this.mPanel != null)
			{
				this.mPanel.alpha = value;
			}
			else if (this.mWidget != null)
			{
				this.mWidget.alpha = value;
			}
		}
	}

	void FindTarget()
	{
		if (this.mPanel == null && this.mWidget == null)
		{
			this.mPanel = this.GetComponent<UIPanel>();
			if (this.mPanel == null)
			{
				this.mWidget = this.GetComponentInChildren<UIWidget>();
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.alpha = Mathf.Lerp(this.from, this.to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
