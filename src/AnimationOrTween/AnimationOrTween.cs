namespace AnimationOrTween
{
	/// <summary>
	/// Used to determine the state of the tween.
	/// </summary>
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	/// <summary>
	/// Whether the animation can be disabled upon playing it in the reverse direction.
	/// </summary>
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }

	/// <summary>
	/// Whether the animation should be re-enabled if it was disabled when beginning the play process.
	/// that is, you are re-playing the animation in a forward manner, after has previously played the animation in
	/// reverse in which the animation was disabled.
	/// </summary>
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }
}
