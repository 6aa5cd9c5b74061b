/// <summary>
/// ゲーム全体で共有するパラメータ
/// </summary>
public static class GameGlobalParameter
{
	/// <summary>
	/// レース中に馬の頭上に出すポインタの種類 (RaceHorseDiamond の DP_ 定数と同じ値)
	/// </summary>
	public enum PointerType
	{
		None = RaceHorseDiamond.DP_NONE,			// 表示しない
		Player = RaceHorseDiamond.DP_PLAYER_RED,	// プレイヤーの馬
	}
}
