/// <summary>
/// 定義
/// </summary>
public static class Def
{
	/// <summary>
	/// アイテムの種類 (サーバーのアイテム種別の番号と同じ)
	/// </summary>
	public enum ITEM_TYPE
	{
		WEIGHT = Define.ITEM_TYPE_FAT,				// 馬体重を増やす
		TIRE = Define.ITEM_TYPE_RECOVERY,			// 疲労を回復する
		ACTION = Define.ITEM_TYPE_AP_RECOVERY,		// 行動ポイントを回復する
	}
}
