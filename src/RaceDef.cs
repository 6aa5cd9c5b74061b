/// <summary>
/// レースシーンの定義
/// </summary>
public class RaceDef
{
	/// <summary>天気: 雨（Sky.Wether.Rainy）</summary>
	public const int RAIN = (int)Sky.Wether.Rainy;

	/// <summary>歓声を止めておくレースのフェーズ（リプレイ中）</summary>
	public const int PHASE_INTERVAL = RaceManager.REPLAY_PHASE;

	/// <summary>内馬場の植え込みを持つ競馬場（シャティン）</summary>
	public const int TRACK_BABA = Define.RACETRACK_ID_SHATIN;
}
