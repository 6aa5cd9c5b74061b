/// <summary>
/// オンラインレースの定義
/// </summary>
public class OnlineDef
{
	/// <summary>オンラインレースタイプ: フレンド対戦</summary>
	public const int ONLINE_RACE_TYPE_FRIEND = (int)OnlineRaceType.FRIEND;

	/// <summary>オンラインレースタイプ: 全国対戦（アドベント）</summary>
	public const int ONLINE_RACE_TYPE_ALL = (int)OnlineRaceType.RANKING_ADVENT;
}
