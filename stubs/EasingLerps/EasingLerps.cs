// Stand-in for the EasingLerps easing library (outside code, not in the repository): the easing curves the game names, as a lerp over time.
public static class EasingLerps
{
	public enum EasingLerpsType
	{
		Cubic
	}

	public enum EasingInOutType
	{
		EaseOut
	}

	// The value going from 'from' (at time 0) to 'to' (at 'duration') along the curve; past the duration it keeps following the curve.
	// Cubic ease-out is the only curve the game names: fast at first, slowing to a stop.
	public static float EasingLerp(EasingLerpsType type, EasingInOutType inOut, float time, float from, float to, float duration)
	{
		float p = time / duration - 1f;
		float rate = p * p * p + 1f;
		return from + (to - from) * rate;
	}
}
