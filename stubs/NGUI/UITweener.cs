// Stand-in for NGUI (not in the repository, not served by a registry): UITweener, the base of the tweens; moves a factor from 0 to 1 over its duration each frame after its delay, eased by its method, played once, looped or ping-ponged, and reports the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	void Update()
	{
		float time = Time.time;
		if (!this.mStarted)
		{
			this.mStarted = true;
			this.mStartTime = time + this.delay;
		}
		if (time < this.mStartTime)
		{
			return;
		}
		this.mFactor += (this.duration > 0f ? Time.deltaTime / this.duration : 1f) * this.mDirection;

		if (this.style == Style.Loop)
		{
			if (this.mFactor > 1f)
			{
				this.mFactor -= Mathf.Floor(this.mFactor);
			}
		}
		else if (this.style == Style.PingPong)
		{
			if (this.mFactor > 1f)
			{
				this.mFactor = Mathf.Clamp01(2f - this.mFactor);
				this.mDirection = -1f;
			}
			else if (this.mFactor < 0f)
			{
				this.mFactor = Mathf.Clamp01(-this.mFactor);
				this.mDirection = 1f;
			}
		}
		else if (this.mFactor >= 1f || this.mFactor <= 0f)
		{
			this.mFactor = Mathf.Clamp01(this.mFactor);
			this.Sample(this.mFactor, true);
			// Disabled before the listeners hear of it, so a listener may start the tween again.
			this.enabled = false;
			if (this.onFinished != null)
			{
				this.onFinished(this);
			}
			if (this.eventReceiver != null && !string.IsNullOrEmpty(this.callWhenFinished))
			{
				this.eventReceiver.SendMessage(this.callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		this.Sample(this.mFactor, false);
	}

	// Applies the value at this point of the tween (0: from, 1: to), eased by method.
	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		switch (this.method)
		{
			case Method.EaseIn:
				v = 1f - Mathf.Cos(v * Mathf.PI * 0.5f);
				break;
			case Method.EaseOut:
				v = Mathf.Sin(v * Mathf.PI * 0.5f);
				break;
			case Method.EaseInOut:
				v = (1f - Mathf.Cos(v * Mathf.PI)) * 0.5f;
				break;
			case Method.BounceIn:
				v = 1f - Bounce(1f - v);
				break;
			case Method.BounceOut:
				v = Bounce(v);
				break;
		}
		this.OnUpdate(v, isFinished);
	}

	// A ball dropped from 1 to 0 bouncing three times, each bounce a quarter as high as the last.
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f)
		{
			return k * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Gets or adds the tween on the object and starts it afresh, forward, played once, over duration seconds.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
