/*
 * Rotates a target about its local Z axis along a Bezier curve by wrapping float angles as (0, 0,
 * angle) vectors. As with the injector, one request is kept per target GameObject, and a repeated
 * Add rewrites and restarts it. Add returns the request so callers can subscribe to its finish
 * event or change IsLoop.
 */
using UnityEngine;

namespace HijackUnit
{
	/// <summary>
	/// 繁鎌繁徃冲瞬匯会済壅
	/// Zn盟窪
	/// </summary>
	public class BezierRotatorRequest : RequestTransformer
	{
		/// <summary>
		/// The four-argument base uses the destination as the control point. For example, rotating
		/// from 0 to 90 gives a control z of 90.
		/// </summary>
		public BezierRotatorRequest(Transform i_target , float i_start , float i_destination , float i_time) : base(i_target , new Vector3(0 , 0 , i_start) , new Vector3(0 , 0 , i_destination) , i_time){}


		public override void InitializeTransformer(BezierTransformer i_transformer)
		{
			base.InitializeTransformer(i_transformer);
			i_transformer.isPingPong = false;
			i_transformer.isLoop = false;
			i_transformer.autoStart = false;
			i_transformer.transformType = BezierTransformer.TRANSFORM_TYPE.LOCAL_ROTATION;
			i_transformer.directionType = BezierTransformer.DIRECTION_TYPE.Z;
		}

		/// <summary>
		/// 杉Zn盟窪峭。
		/// </summary>
		public void SetTransformParameter(float i_start , float i_destination , float i_time)
		{
			// This goes through the three-point overload, which puts the control point at the
			// midpoint. So a reused request going from 0 to 90 gets a control z of 45, not the 90
			// a new request gets.
			base.SetTransformParameter(new Vector3(0 , 0 , i_start) , new Vector3(0 , 0 , i_destination) , i_time);
		}
	}

	/// <summary>
	/// 繁鎌繁徃冲冉庁徃章秘魴、伎(會済)。
	/// </summary>
	public class BezierRotator : UnitBase<BezierRotatorRequest>
	{
		public BezierRotator(MonoBehaviour i_behaviour):base(i_behaviour){}

		public BezierRotatorRequest Add(GameObject i_target , float i_start , float i_destination , float i_time)
		{
			var _request = requests.Find(x=> x.Target.gameObject == i_target);
			if(_request == null) return Add(new BezierRotatorRequest(i_target.transform , i_start , i_destination , i_time));
			else
			{
				_request.SetTransformParameter(i_start , i_destination , i_time);
				return Add(_request);
			}
		}
	}
}
