// Stand-in for NGUI (not in the repository, not served by a registry): TweenRotation, tweens the object's local rotation (Euler angles, spherically interpolated).
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation
	{
		get { return this.transform.localRotation; }
		set { this.transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.rotation = Quaternion.Slerp(Quaternion.Euler(this.from), Quaternion.Euler(this.to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		comp.from = comp.rotation.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
