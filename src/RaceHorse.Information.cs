public partial class RaceHorse
{
	/// <summary>
	/// 馬の走行状況（アビリティの効果範囲と対応する）
	/// </summary>
	public enum HorseStepInformation : int
	{
		EMPTY,			// 走っていない（スタート前・ゴール後）
		START_DASH,		// 序盤
		MIDDLE,			// 中盤
		SPURT,			// 終盤
	}

	/// <summary>
	/// アビリティの発動状況
	/// </summary>
	public enum AbilityStateInformation : int
	{
		NO_INVOCATION,
		INVOCATION,
	}
}
