/*
 * Watches touches inside a screen rectangle and, once a touch that stays in range has moved far
 * enough over enough time, sends cbFuncName to cbTarget once per touch. Update runs two states:
 * idle until an in-range touch starts, then tracking path length and time until both thresholds
 * are met, returning to idle when the touch ends. All input is ignored while DataManager's
 * touchGuardCount is positive.
 */
using UnityEngine;				// Unity使うときのお約束
using System.Collections;		// IEnumerator使うときのお約束

public class Stroke : MonoBehaviour
{
	private	const	float	JUDGE_TIME		= 0.02f;							// 指定時間みても動きがなかったらストローク判定開始とする
	private	const	float	JUDGE_DISTANCE	= 1f;							// 指定距離移動したらストローク判定とする

	private			bool	touchFlag;										// タッチ処理中
	private			float	time;											// タッチしているのにストロークしない時間
	private			float	distance;										// タッチしてストロークしないとき移動量（垂直以外はタッチ判定やり直し）
	private			Vector2	lastPos;										// 最終確認位置
	private			bool	strokeFlag;										// ストローク判定(タッチ判定やり直しまで)

	/// <summary>
	/// Bounds are exclusive: a touch exactly on an edge counts as outside.
	/// </summary>
	public			float	touchLimmitUp		= 0f;						// タッチ可能な上端
	public			float	touchLimmitBottom	= 960f;						// タッチ可能な下端
	public			float	touchLimmitLeft		= 0f;						// タッチ可能な左端
	public			float	touchLimmitRight	= 640f;						// タッチ可能な右端
	public			string	cbFuncName = string.Empty;						// コールバックメソッド名
	public			GameObject	cbTarget	= null;							// コールバック先

	void Start(){
	}

	void Update(){
		if(SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount > 0) {
			return;
		}
		if(!touchFlag){												// タッチを判定した初期状態ならストローク監視フェイズ
			if (ResolutionSupport.checkTouch())						// タッチ判定
            {
				Vector2 v2TouchPos = ResolutionSupport.getTouchPos();	// タッチ位置を絶対座標に変換
				if (touchLimmitLeft < v2TouchPos.x && v2TouchPos.x < touchLimmitRight && touchLimmitUp < v2TouchPos.y && v2TouchPos.y < touchLimmitBottom)			// 範囲内のタッチなら
				{
					time		= 0;										// 経過時間リセット
					distance	= 0;										// 距離リセット
					lastPos		= ResolutionSupport.getTouchPos();			// 最終位置リセット

					touchFlag	= true;										// ストローク監視へ
					strokeFlag	= false;									// まだ調査
				}
			}
		}else{
			if (ResolutionSupport.checkTouch())						// タッチ判定
            {
				if(!strokeFlag){
					Vector2 v2TouchPos = ResolutionSupport.getTouchPos();	// タッチ位置を絶対座標に変換
					// Samples outside the rectangle add neither distance nor time and leave
					// lastPos alone, so the next in-range sample is measured from the last
					// in-range point.
					if (touchLimmitLeft < v2TouchPos.x && v2TouchPos.x < touchLimmitRight && touchLimmitUp < v2TouchPos.y && v2TouchPos.y < touchLimmitBottom)		// 範囲内のタッチなら
					{
						// Path length is summed from per-frame straight steps, e.g. moves of (0.6,
						// 0.8) and then (0, 0.5) add 1.0 + 0.5 = 1.5.
						double dSubDistance = System.Math.Sqrt((lastPos.x - v2TouchPos.x) * (lastPos.x - v2TouchPos.x) + (lastPos.y - v2TouchPos.y) * (lastPos.y - v2TouchPos.y));
						distance	+= (float)dSubDistance;
						time		+= Time.deltaTime;
						lastPos		= v2TouchPos;

						// Both must hold: at 60 fps (deltaTime about 0.0167) time is 0.0167 after
						// one tracking frame, so even a fast swipe needs a second in-range frame
						// to pass 0.02.
						if(time >= JUDGE_TIME && distance >= JUDGE_DISTANCE) {
							cbTarget.SendMessage(cbFuncName);			// ストローク完了
							// Blocks further callbacks until the touch ends and touchFlag returns
							// to false.
							strokeFlag	= true;							// ストローク処理了
						}
					}
				}
			}else{
				touchFlag	= false;									// ストローク消えたのでタッチ判定に戻す
			}
		}
    }
}
