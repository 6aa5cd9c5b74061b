/*
 * Plays a facility level-up in one coroutine. It waits for the LWF data, then pans the map to the
 * facility and zooms out over FEATURE_TIME. Next it starts the LWF effect above the facility and
 * scales the facility in two Bezier legs, switching it to its next-level look between them.
 * Finally it waits for the LWF animation to end, re-enables pinch zoom and calls the caller's
 * callback. IsPlaying blocks overlapping runs. The static UIPinch.Disable flag is shared with the
 * content layers.
 */
using System;
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(TimeKeeper))]
[RequireComponent(typeof(BezierTransformer))]
public class TownFacilityLvUpEffect : MonoBehaviour
{
	[SerializeField]
	LWFAnimation	lwfAnimation;

	BezierTransformer transformer;

	bool isLwfLoaded;
	/// <summary>
	/// Pan and zoom last 0.5. Each scale leg lasts SWITCH_TIME / 2 = 0.3.
	/// </summary>
	float FEATURE_TIME = 0.5f;
	float SWITCH_TIME	 = 0.6f;
	float EFFECT_OFFSET_Y	= 150;
	float EFFECT_DEPTH		= -50;

	[SerializeField]
	[Path]
	string lwfPath = string.Empty;

	public bool IsPlaying { get; private set; }

	void Awake()
	{
		lwfAnimation.LwfDataPath = UtilityFunction.ConvertAbsoluteToResourcesPath (lwfPath);
		lwfAnimation.AutoPlay	 = false;

		transformer = GetComponent<BezierTransformer>();
		transformer.autoStart = false;
		
		lwfAnimation.AddLoadCallback (delegate(LWFObject lwfObject) {
			// Set once the LWF data has loaded. EffectProcess waits on this before moving
			// anything.
			isLwfLoaded = true;
		});
	}

	public void Play(TownFacilityObject i_target, int i_nextLV, Action i_callback)
	{
		// A call made while playing is dropped, and its callback is never invoked.
		if (IsPlaying) {
			return;
		}

		StartCoroutine (EffectProcess (i_target, i_nextLV, i_callback));
	}

	IEnumerator EffectProcess(TownFacilityObject i_target, int i_nextLV, Action i_callback)
	{
		#region エフェクト開始準備

		// 処理中はピンチイン・アウトを封じる.
		IsPlaying = true;
		// Pinch is already disabled during the wait for LWF loading below.
		UIPinch.Disable = true;

		while (!isLwfLoaded) {
			yield return null;
		}

		var tmp_mapView	= i_target.MapView;
		var timer		= GetComponent<TimeKeeper>();
		// The facility centre is used both as the pan target and, shifted up, as the effect
		// position.
		var worldPosition = (Vector2)i_target.CenterPosition;;

		timer.MeasureStart(FEATURE_TIME);

		#endregion
		
		#region エフェクトの表示（マップの移動・施設の拡大）

		{
			var root = UtilityFunction.findInParents<UIRoot> (tmp_mapView.MapRoot);
			// Falls back to MapRoot itself as the reference transform when no UIRoot is found
			// above it.
			var toWorld = (root == null) ? tmp_mapView.MapRoot : root.transform;

			// MapRootの移動先
			var mapRootPosition = (Vector2)toWorld.TransformPoint (-tmp_mapView.MapRoot.localPosition);
			// 施設を中央に持ってきて最終的に拡大する位置を自分の子階層から求めて
			// MapRootの移動先に足して、画面に写る位置で考えないといけないため.
			var lookTargetPosition = (Vector2)toWorld.TransformPoint (worldPosition);

			UIPinch	tmp_pinch = tmp_mapView.Pinch;
			float tmp_zoomScale = tmp_pinch.ZoomScale;
			while (!timer.IsTimeLimit()) {
				float timing = timer.GetPeriod();

				// The target is passed as both the control point and the end point, so the curve
				// approaches the target without overshooting it.
				var newPositionX = UtilityMathFunction.QuadraticBezier(mapRootPosition.x, lookTargetPosition.x, lookTargetPosition.x, timing);
				var newPositionY = UtilityMathFunction.QuadraticBezier(mapRootPosition.y, lookTargetPosition.y, lookTargetPosition.y, timing);
				// 直前にポジションを世界座標で取得しそれをもとに位置を上書きしているので、
				// ここでMapViewの親（UIRoot配下であることを期待する）の座標系に変換してから渡す.
				var newPosition = toWorld.InverseTransformPoint(new Vector3(newPositionX, newPositionY));
				// The blended point is converted back into toWorld's local space before it is
				// applied.
				i_target.MapView.MoveAbsolute (newPosition);

				// ピンチアウトしきった状態からメインの階層に戻して施設を拡大するといったイメージ.
				tmp_pinch.ForceZoom (UtilityMathFunction.QuadraticBezier(tmp_zoomScale, tmp_pinch.ZoomScaleMin, tmp_pinch.ZoomScaleMin, timing));

				yield return null;
			}
		}
		#endregion
		
		#region エフェクトの表示（エフェクトの再生・施設の拡大）

		{
			// For a centre of (300, 200) the effect sits at (300, 350, -50).
			var effectPosition = (Vector3)worldPosition;
			effectPosition.y += EFFECT_OFFSET_Y;
			effectPosition.z = EFFECT_DEPTH;
			lwfAnimation.transform.localPosition = effectPosition;
			lwfAnimation.DelayPlay();

			transformer.isLoop = false;
			transformer.isPingPong = true;
			
			transformer.transformType = BezierTransformer.TRANSFORM_TYPE.SCALE;
			transformer.directionType = BezierTransformer.DIRECTION_TYPE.X_Y;
			transformer.bezierType = BezierTransformer.BEZIER_TYPE.QUADRATIC;
			
			transformer.transformTarget = i_target.transform;
			
			// For a local scale of 2 on an axis, the points are 2, 2.8 and 0.4.
			transformer.pointX.point_0 = i_target.transform.localScale.x;
			transformer.pointX.point_1 = i_target.transform.localScale.x * 1.4f;
			transformer.pointX.point_2 = i_target.transform.localScale.x * 0.2f;
			
			transformer.pointY.point_0 = i_target.transform.localScale.y;
			transformer.pointY.point_1 = i_target.transform.localScale.y * 1.4f;
			transformer.pointY.point_2 = i_target.transform.localScale.y * 0.2f;
			
			// First leg. The second StartTransform below reuses these same settings.
			transformer.StartTransform(SWITCH_TIME / 2f, null);
			
			while (!transformer.IsTransformFinished()) {
				yield return null;
			}
		}
		
		#endregion
		
		#region エフェクトの表示（SE再生・施設の切り替え）

		SoundManager.playSe (SoundManager.SE.QUEST_SUCCESS);
		
		// The appearance switches between the two scale legs.
		i_target.ApplyLvAppearance (i_nextLV);
		
		#endregion
		
		#region エフェクトの表示（施設の縮小）

		// Second leg, started after the appearance change. isPingPong is set above.
		transformer.StartTransform (SWITCH_TIME / 2f, null);

		while (!transformer.IsTransformFinished()) {
			yield return null;
		}

		#endregion
		
		#region 終了処理

		// エフェクトの再生が終わるまで待ち
		while (!lwfAnimation.IsArrivedToEndFrame()) {
			// Pinch stays disabled until the LWF effect reaches its end frame.
			yield return null;
		}

		// ピンチを戻す.
		UIPinch.Disable = false;

		// 外部から受け取ったエンドコールバックの呼び出し.
		IsPlaying = false;
		// IsPlaying is already false here, so the callback may start another Play.
		if (i_callback != null) {
			i_callback.Invoke();
		}

		#endregion		

		yield return null;
	}
}
