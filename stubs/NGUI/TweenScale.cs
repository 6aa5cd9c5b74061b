// Stand-in for NGUI (not in the repository, not served by a registry): TweenScale, tweens the object's local scale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return this.transform.localScale; }
		set { this.transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.scale = Vector3.Lerp(this.from, this.to, factor);
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
