// Stand-in for NGUI (not in the repository, not served by a registry): TweenPosition, tweens the object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	Transform mTrans;

	public Transform cachedTransform
	{
		get
		{
			if (this.mTrans == null)
			{
				this.mTrans = this.transform;
			}
			return this.mTrans;
		}
	}

	public Vector3 position
	{
		get { return this.cachedTransform.localPosition; }
		set { this.cachedTransform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.position = Vector3.Lerp(this.from, this.to, factor);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
