/// <summary>
/// オンラインレースの種類（online_race_type）
/// </summary>
public enum OnlineRaceType
{
	FRIEND					= 1,	// フレンド対戦
	RANKING_GLOBAL			= 2,	// ランキング対戦（コンベンショナル）
	UI						= 3,	// スキップできる場合のみオフライン用の表示
	RANKING_ADVENT			= 4,	// ランキング対戦（アドベント）
	ISLAND_SERIAL_ADVENT	= 6,	// アイランド制覇
	ISLAND_CONVENTIONAL		= 9,	// アイランド（コンベ）
	ISLAND_ADVENT			= 10,	// アイランド（アドベント）
}
