/*
 * Computes points along a quadratic or cubic Bezier curve that starts at this object's position,
 * ends at the target's position and bends toward one or two control objects.
 * CalculateBezierLinePointPositions samples the curve at evenly spaced parameters.
 * ApplyBezierPoint, run from the inspector context menu, discards the current BezierLinePoint
 * entries and rebuilds them from bezierLinePointPositionsCache. Each rebuilt entry can own a
 * marker GameObject placed under this object's parent and ordered right after it in the hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ベジェ曲線を表現するスクリプト。
/// </summary>
public class BezierLineRenderer : MonoBehaviour { 

	public enum BezierType {
		Quadratic,	// 2次ベジェ
		Cubic,		// 3次ベジェ
	}

	/// <summary>
	/// Selects whether controlPoint1Object alone (Quadratic) or both control objects (Cubic) shape
	/// the curve.
	/// </summary>
	[SerializeField] private BezierType bezierType;

	/// <summary>
	/// ベジェ曲線の終点。
	/// </summary>
	[SerializeField]	private GameObject		target;
	/// <summary>
	/// ベジェ曲線の計算分割数。
	/// </summary>
	[SerializeField]	private int splitPoint;
	/// <summary>
	/// 2次ベジェのときに使用する制御点。
	/// </summary>
	[SerializeField, HideInInspector]	private GameObject		controlPoint1Object;
	/// <summary>
	/// 3次ベジェのときに使用する制御点。3次ベジェのときのみ使います。
	/// </summary>
	[SerializeField, HideInInspector]	private GameObject		controlPoint2Object;
	[SerializeField]	private bool needsBezierLinePointObjects = true;

	/// <summary>
	/// Rebuilt by ApplyBezierPoint; each entry's pointObject, when present, is destroyed before the
	/// entry is removed.
	/// </summary>
	[SerializeField, HideInInspector]	private List<BezierLinePoint> bezierLinePoints = new List<BezierLinePoint>();
	/// <summary>
	/// Positions that ApplyBezierPoint turns into BezierLinePoint entries, one per element and in
	/// the same order.
	/// </summary>
	[SerializeField, HideInInspector]	private List<Vector3> bezierLinePointPositionsCache = new List<Vector3>();

	public List<BezierLinePoint> BezierLinePoints{
		get{ return bezierLinePoints; }
	}

	public BezierType BezierComplementType {
		set { bezierType = value; }
	}

	public GameObject Target
    {
        get { return target; }
        set { target = value; }
    }

	public int SplitPoint {
		set { splitPoint = value; }
	}

	// 分割点の位置を計算する
	List<Vector3> CalculateBezierLinePointPositions()
	{
		// Returns an empty list when the target or either control object is missing, even for
		// Quadratic, which never reads controlPoint2Object.
		List<Vector3> resultList = new List<Vector3>();
		if (target == null ||
			controlPoint1Object == null ||
			controlPoint2Object == null) {
			return resultList;
		}

		Vector3 startPoint		= this.transform.position;
		Vector3 endPoint		= target.transform.position;
		Vector3 controlPoint1	= controlPoint1Object.transform.position;
		Vector3 controlPoint2	= controlPoint2Object.transform.position;

		// Only interior points are produced, so both endpoints are excluded: splitPoint 4 gives t
		// = 0.25, 0.5 and 0.75 (three points), and a splitPoint of 1 or less yields an empty list.
		for (int i = 1; i < splitPoint; ++i) {
			float t = (float)i / (float)splitPoint;
			Vector3 newPosition = Vector3.zero;
			switch(bezierType) {
				case global::BezierLineRenderer.BezierType.Quadratic:
					newPosition.x = UtilityMathFunction.QuadraticBezier( startPoint.x, controlPoint1.x, endPoint.x, t );
					newPosition.y = UtilityMathFunction.QuadraticBezier( startPoint.y, controlPoint1.y, endPoint.y, t );
					newPosition.z = UtilityMathFunction.QuadraticBezier( startPoint.z, controlPoint1.z, endPoint.z, t );
					break;
				case global::BezierLineRenderer.BezierType.Cubic:
					newPosition.x = UtilityMathFunction.CubicBezier( startPoint.x, controlPoint1.x, controlPoint2.x, endPoint.x, t );
					newPosition.y = UtilityMathFunction.CubicBezier( startPoint.y, controlPoint1.y, controlPoint2.y, endPoint.y, t );
					newPosition.z = UtilityMathFunction.CubicBezier( startPoint.z, controlPoint1.z, controlPoint2.z, endPoint.z, t );
					break;
					// For any other enum value the point stays at Vector3.zero but is still added
					// to the list.
					default:
						break;
			}

			resultList.Add(newPosition);
		}

		return resultList;
	}

	/// <summary>
	/// Passed by ref so that a control object created here is stored in the caller's field; it is
	/// placed under this transform at the dependency's position, and a red unit cube is drawn at
	/// it.
	/// </summary>
	void DrawGizmoBezierControlObject(ref GameObject i_controlObject, Transform i_dependencyTransform) {
		if (i_controlObject == null ) {
			i_controlObject = new GameObject("ControlObject");
			i_controlObject.transform.SetParentNormalize(this.transform);
			i_controlObject.transform.position = i_dependencyTransform.transform.position;
		}

		Gizmos.color = Color.red;
		Gizmos.DrawCube(i_controlObject.transform.position, new Vector3(1f, 1f, 1f));
	}

	
	#region MonoBehaviour methods.

	[ContextMenu("ApplyBezierPoint")]
	void ApplyBezierPoint() {
		// 今の子を消す。
		for (int i = bezierLinePoints.Count - 1; i >= 0; i--) {
			bezierLinePoints[i].Delete();
			bezierLinePoints.RemoveAt(i);
		}

		// 再度生成して子を作る
		for (int i = 0; i < bezierLinePointPositionsCache.Count; ++i) {
			bezierLinePoints.Add(BezierLinePoint.CreateNewBezierLinePoint(transform.parent, bezierLinePointPositionsCache[i], needsBezierLinePointObjects));
		}

		// 自身の姉弟の位置に作られた場所を使って見やすくする
		for (int i = 0; i < bezierLinePoints.Count; ++i) {
			var childObject = bezierLinePoints[i].pointObject;
			if (childObject == null) continue;

			// If this object is sibling 3, the markers become siblings 4, 5, 6 and so on; entries
			// without a marker still use up an offset.
			childObject.transform.SetSiblingIndex(transform.GetSiblingIndex() + i + 1);
		}
	}

	#endregion


	[System.Serializable]
	public class BezierLinePoint {
		public GameObject pointObject;
		public Vector3 position	= Vector3.zero;

		public BezierLinePoint() {
			position	= Vector3.zero;
			pointObject = null;
		}

		public static BezierLinePoint CreateNewBezierLinePoint(Transform i_parent, Vector3 i_position, bool i_shouldCreatePointObject) {
			var result = new BezierLinePoint();
			result.position = i_position;

			if (i_shouldCreatePointObject) {
				result.pointObject = new GameObject("BezierPoint");
				result.pointObject.transform.SetParentNormalize(i_parent);
				result.pointObject.transform.position = i_position;
			}

			return result;
		}

		public void Delete() {
			GameObject.DestroyImmediate(pointObject);
		}
	}
}
