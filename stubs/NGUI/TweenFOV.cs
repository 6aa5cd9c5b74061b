// Stand-in for NGUI (not in the repository, not served by a registry): TweenFOV, tweens the field of view of the object's camera.
using UnityEngine;

public class TweenFOV : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Camera mCam;

	public float fov
	{
		get
		{
			if (this.mCam == null)
			{
				this.mCam = this.GetComponent<Camera>();
			}
			return this.mCam != null ? this.mCam.fieldOfView : 0f;
		}
		set
		{
			if (this.mCam == null)
			{
				this.mCam = this.GetComponent<Camera>();
			}
			if (this.mCam != null)
			{
				this.mCam.fieldOfView = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.fov = Mathf.Lerp(this.from, this.to, factor);
	}

	public static TweenFOV Begin(GameObject go, float duration, float to)
	{
		TweenFOV comp = UITweener.Begin<TweenFOV>(go, duration);
		comp.from = comp.fov;
		comp.to = to;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
