/// <summary>
/// ゲーム全体で共有する定義
/// </summary>
public class GameGlobalParameter
{
	/// <summary>
	/// レース中の馬の上に出す目印（RaceHorseDiamond.DP_*と同じ値）
	/// </summary>
	public enum PointerType : int
	{
		None = RaceHorseDiamond.DP_NONE,
		Player = RaceHorseDiamond.DP_PLAYER_RED,
	}
}
