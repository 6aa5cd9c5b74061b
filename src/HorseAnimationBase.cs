using UnityEngine;

/// <summary>
/// 馬アニメーションの基底クラス
/// animeList の添字名とアイドル動作の段階を定義する。
/// </summary>
public class HorseAnimationBase : MonoBehaviour
{
	// animeList の添字。
	// ステータス画面の馬は待機・首上げ・首振り・首少し振りの4つだけを読むので、その3つが 1～3。
	// 牧場・厩舎の馬は 0～7 (厩舎は 8 まで) を全て一度ずつ登録する。
	protected const int ANIME_RAISE = 1;			//!< 首を上げる
	/// <summary>
	/// These values are positions in animeList, so changing one changes which motion plays.
	/// </summary>
	protected const int ANIME_SHAKE = 2;			//!< 首を振る (いななく)
	protected const int ANIME_SHAKE_RAIL = 3;		//!< 首を少し振る
	protected const int ANIME_GRASS = 4;			//!< 草を食べる
	protected const int ANIME_TAIL = 5;				//!< 尻尾を振る
	protected const int ANIME_LEFT = 6;				//!< 左を向く
	protected const int ANIME_FALL = 7;				//!< 足を上げる
	protected const int ANIME_WAGGLE = 8;			//!< しょんぼり (厩舎のみ)

	// アニメーションの段階
	protected const int ANIME_PHASE_DEFAULT = 0;	//!< 待機。カウントが尽きたら動作を始める
	/// <summary>
	/// Only these two phases exist; a phase of 1 must be set back to 0 when the motion ends.
	/// </summary>
	protected const int ANIME_PHASE_RETURN = 1;		//!< 動作中。終わったら待機に戻す
}
