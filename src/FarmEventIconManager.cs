using UnityEngine;

/// <summary>
/// 牧場のお知らせアイコン管理.
/// サーバの info_icon_array の id はこのアイコン種別の値.
/// </summary>
public class FarmEventIconManager : MonoBehaviour
{
	/// <summary>
	/// アイコン種別. 値はサーバと共通.
	/// </summary>
	public enum ICON_TYPE
	{
		EVENT_NOTICE = 6,			// イベントのお知らせ (バナー)
		PRESENT = 7,				// プレゼント
		FIRST_PURCHASE = 8,			// 初回購入
		NEWSPAPER = 9,				// 新聞
		ACHIEVEMENT = 10,			// 実績
		GOTO_HOME = 11,				// ホーム
		PACK = 12,					// 期間限定パック
		SUPPORT_CHARACTER = 13,		// 秘書 (ミッション)
		SPECIAL_OFFER = 14,			// お礼箱
		RACING_ESTIMATE = 15,		// 重賞予想
		STAGE_MISSION = 16,			// ストーリーミッション
		INFORMATION = 17,			// インフォメーション
	}
}
