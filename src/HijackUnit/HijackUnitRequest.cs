/*
 * Defines the request types that UnitBase runs as coroutines. RequestBasic holds the target
 * Transform and a finish event whose backing delegate is protected so subclasses can raise it.
 * RequestTransformer attaches a new BezierTransformer to the target and fills its per-axis points.
 * It then starts the transformer from Update and raises the finish event from the transformer's
 * completion callback.
 */
using UnityEngine;
using System;
using System.Collections;

namespace HijackUnit{
	
	/// <summary>
	/// Hijack。
	/// </summary>
	public class RequestBasic
	{
		public RequestBasic(Transform i_target){
			
			Target = i_target;
		
		}

		public Transform Target{get;private set;}

		protected Action<RequestBasic> onFinishedRequest;//火未含栖宥。
		public event Action<RequestBasic> OnFinishedRequest{
			add{
				onFinishedRequest += value;
			}
			remove{
				onFinishedRequest -= value;
			}
		}


		/// <summary>
		/// 秘。
		/// </summary>
		public virtual IEnumerator Update(){
			yield return null;
		}


		/// <summary>
		/// 窪Request。
		/// </summary>
		public virtual void Reset(){}
		
	}
	
	/// <summary>
	/// 罐徃万秘繁貧匯暦嶄Request。
	/// BezierTransform篇忽缶悧豚扮慎ヮデャン青穐眛精。
	/// </summary>
	public class RequestTransformer : RequestBasic
	{
		protected BezierTransformer transformer;


		/// <summary>
		/// 2ヘか引雫紛うコンポントポイント゛立う。
		/// </summary>
		public RequestTransformer(Transform i_target , Vector3 i_start , Vector3 i_destination, float i_time) : this(i_target , i_start , i_destination , i_destination , i_time)
		{
		}
		/// <summary>
		/// 3ヘか引雫コントロールポイント1易立う。
		/// </summary>
		public RequestTransformer(Transform i_target , Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint , float i_time) : base(i_target)
		{
			// Every construction adds another BezierTransformer component to the target. The
			// units' Add overloads reuse a found request instead of constructing a new one.
			transformer = i_target.gameObject.AddComponent<BezierTransformer>();
			transformer.bezierType = BezierTransformer.BEZIER_TYPE.QUADRATIC;
			SetTransformParameter(i_start , i_destination , i_controllPoint , i_time);
			// This is a virtual call from the constructor. The subclass override runs here, after
			// the points are set and before any derived constructor body.
			InitializeTransformer(transformer);
		}
		/// <summary>
		/// 4ヘか引雫コントロールポイント2易立う。
		/// </summary>
		public RequestTransformer(Transform i_target , Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint1 , Vector3 i_controllPoint2 , float i_time) : base(i_target)
		{
			transformer = i_target.gameObject.AddComponent<BezierTransformer>();
			transformer.bezierType = BezierTransformer.BEZIER_TYPE.CUBIC;
			SetTransformParameter(i_start , i_destination , i_controllPoint1, i_controllPoint2 , i_time);
			InitializeTransformer(transformer);
		}

	
		/// <summary>
		/// жです債紛謄会済州込ヮ。
		/// </summary>
		public bool IsLoop{
			// Passes straight through to the transformer. Subclasses set it to false in
			// InitializeTransformer, so any change must come after construction.
			get{
				return transformer.isLoop;
			}
			set{
				transformer.isLoop = value;
			}
		}
		public bool IsPingPong{
			get{
				return transformer.isPingPong;
			}
			set{
				transformer.isPingPong = value;
			}
		}

		/// <summary>
		/// キャイキ。
		/// </summary>
		public virtual void InitializeTransformer(BezierTransformer i_transformer){}

		/// <summary>
		/// 謄会済州込ヮ。
		/// </summary>
		public void SetTransformParameter(Vector3 i_start , Vector3 i_destination, float i_time)
		{
			// Puts the control point at the midpoint. For example, start (0,0,0) and destination
			// (4,2,0) give (2,1,0), which makes the quadratic curve a straight segment.
			var _centor = (i_start + i_destination) / 2;
			SetTransformParameter(i_start , i_destination , _centor , i_time);
		}
		/// <summary>
		/// QUADRATIC layout on each axis: point_0 is the start, point_1 the control point and
		/// point_2 the destination. point_3 is not written.
		/// </summary>
		public void SetTransformParameter(Vector3 i_start , Vector3 i_destination, Vector3 i_controllPoint, float i_time)
		{
			transformer.transformTime = i_time;
			transformer.pointX.point_0 = i_start.x;
			transformer.pointX.point_1 = i_controllPoint.x;
			transformer.pointX.point_2 = i_destination.x;
			transformer.pointY.point_0 = i_start.y;
			transformer.pointY.point_1 = i_controllPoint.y;
			transformer.pointY.point_2 = i_destination.y;
			transformer.pointZ.point_0 = i_start.z;
			transformer.pointZ.point_1 = i_controllPoint.z;
			transformer.pointZ.point_2 = i_destination.z;
		}
		/// <summary>
		/// CUBIC layout: the destination moves to point_3 and the second control point takes
		/// point_2.
		/// </summary>
		public void SetTransformParameter(Vector3 i_start , Vector3 i_destination , Vector3 i_controllPoint1, Vector3 i_controllPoint2, float i_time)
		{
			transformer.transformTime = i_time;
			transformer.pointX.point_0 = i_start.x;
			transformer.pointX.point_1 = i_controllPoint1.x;
			transformer.pointX.point_2 = i_controllPoint2.x;
			transformer.pointX.point_3 = i_destination.x;
			transformer.pointY.point_0 = i_start.y;
			transformer.pointY.point_1 = i_controllPoint1.y;
			transformer.pointY.point_2 = i_controllPoint2.y;
			transformer.pointY.point_3 = i_destination.y;
			transformer.pointZ.point_0 = i_start.z;
			transformer.pointZ.point_1 = i_controllPoint1.z;
			transformer.pointZ.point_2 = i_controllPoint2.z;
			transformer.pointZ.point_3 = i_destination.z;
		}
		
		/// <summary>
		/// 秘。
		/// </summary>
		public override IEnumerator Update()
		{
			// Completion is reported only through this callback. The coroutine itself ends one
			// frame later, so its end says nothing about whether the motion has finished.
			transformer.StartTransform(()=>{
				if(onFinishedRequest != null)onFinishedRequest((this));
			});
			yield return null;
		}
	}
}
