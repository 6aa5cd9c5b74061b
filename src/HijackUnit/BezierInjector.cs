/*
 * Moves a target's local position along a quadratic or cubic Bezier curve in a single pass.
 * BezierInjectorRequest fixes the transformer settings, and BezierInjector keeps one request per
 * target GameObject. A second Add for the same target rewrites the existing request's points and
 * time and re-adds it, which restarts it, instead of building a new request that would attach
 * another BezierTransformer component.
 */
using UnityEngine;

namespace HijackUnit
{
	/// <summary>
	/// 繁鎌繁徃冲瞬匯会済壅
	/// </summary>
	public class BezierInjectorRequest : RequestTransformer
	{
		public BezierInjectorRequest(Transform i_target , Vector3 i_start , Vector3 i_destination , float i_time) : base(i_target , i_start , i_destination , i_time){}
		public BezierInjectorRequest(Transform i_target , Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint , float i_time) : base(i_target , i_start , i_destination , i_controllPoint , i_time){}
		public BezierInjectorRequest(Transform i_target , Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint1 , Vector3 i_controllPoint2 , float i_time) : base(i_target , i_start , i_destination , i_controllPoint1 , i_controllPoint2 , i_time){}


		/// <summary>
		/// Runs from the base constructor after the points are set. autoStart is off because the
		/// request's Update coroutine starts the transformer itself.
		/// </summary>
		public override void InitializeTransformer(BezierTransformer i_transformer)
		{
			base.InitializeTransformer(i_transformer);
			i_transformer.isPingPong = false;
			i_transformer.isLoop = false;
			i_transformer.autoStart = false;
			i_transformer.transformType = BezierTransformer.TRANSFORM_TYPE.LOCAL_POSITION;
			i_transformer.directionType = BezierTransformer.DIRECTION_TYPE.ALL;

		}
	}

	/// <summary>
	/// 繁鎌繁徃冲冉庁徃章秘魴、伎(會済)。
	/// </summary>
	public class BezierInjector : UnitBase<BezierInjectorRequest>{
		public BezierInjector(MonoBehaviour i_behaviour): base(i_behaviour){}

		/// <summary>
		/// 聞喘咀挨、炎。
		/// </summary>
		public void Add(GameObject i_target , Vector3 i_start , Vector3 i_destination , float i_time)
		{
			// The destination doubles as the control point, which gives a quadratic curve whose
			// middle point sits on the end.
			Add(i_target , i_start , i_destination , i_destination , i_time);
		}

		/// <summary>
		/// コントロールポイント窪。
		/// </summary>
		public void Add(GameObject i_target , Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint , float i_time)
		{
			// Looks the request up by GameObject. SetTransformParameter leaves bezierType alone,
			// so a reused request keeps the curve type it was built with.
			var _request = requests.Find(x=> x.Target.gameObject == i_target);
			if(_request == null) Add(new BezierInjectorRequest(i_target.transform , i_start , i_destination , i_controllPoint , i_time));
			else{
				_request.SetTransformParameter(i_start , i_destination , i_controllPoint , i_time);
				Add(_request);
			}

		}

		/// <summary>
		/// コントロールポイント增。
		/// </summary>
		public void Add(GameObject i_target , Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint1 , Vector3 i_controllPoint2 , float i_time)
		{
			// Same reuse rule as the one-control-point overload. A target first added with one
			// control point keeps the QUADRATIC type even though point_3 is now written.
			var _request = requests.Find(x=> x.Target.gameObject == i_target);
			if(_request == null) Add(new BezierInjectorRequest(i_target.transform , i_start , i_destination , i_controllPoint1 , i_controllPoint2 , i_time));
			else{
				_request.SetTransformParameter(i_start , i_destination , i_controllPoint1 , i_controllPoint2 , i_time);
				Add(_request);
			}
		}
	}
}
