/*
 * Drives a Transform's scale, position or Euler rotation along per-axis Bezier curves over
 * transformTime seconds. A StateMachine runs the cycle: State_Transform resets the timer and moves
 * the period from 0 to 1 each frame, then hands over to State_Delay, a new State_Transform pass,
 * or State_TransformFinished, which invokes the finish callback. Only the axes flagged in
 * directionType are written, and the rest keep their current values. isReverse runs each curve
 * from its last control value back to its first, and ping-pong toggles it after every pass.
 */
using UnityEngine;

/// <summary>
/// ベジェ曲線で変化させます。
/// </summary>
public class BezierTransformer : MonoBehaviour
{
	[System.Serializable]
	public class Point {
		/// <summary>
		/// Control values of one axis's curve: Quadratic uses point_0 to point_2, and Cubic also
		/// uses point_3.
		/// </summary>
		public float	point_0;
		public float	point_1;
		public float	point_2;
		public float	point_3;

		public Point() {}
		public Point(float i_point0, float i_point1, float i_point2, float i_point3) {
			point_0 = i_point0;
			point_1 = i_point1;
			point_2 = i_point2;
			point_3 = i_point3;
		}
	}

	public enum BEZIER_TYPE {
		QUADRATIC,	// 2次
		CUBIC,		// 3次
	}

	public enum DIRECTION_TYPE {
		/// <summary>
		/// Bit flags, so X_Y is 3 and ALL is 7; the aliases below share the value of X_Y.
		/// </summary>
		X		= 0x0001,
		Y		= 0x0002,
		Z		= 0x0004,
		X_Y		= X | Y,
		ALL		= X | Y | Z,
		// Names the scaling and mark-moving callers give the x and y pair.
		LOCAL_SCALE	= X | Y,
		ONEPOINT	= X | Y,
		DIRECTION_BEG	= X | Y,
	}

	public enum TRANSFORM_TYPE {
		SCALE,
		LOCAL_POSITION,
		WORLD_POSITION,
		
		LOCAL_ROTATION,
		WORLD_ROTATION,

	}

	public Transform transformTarget;
	public bool isLoop = true;
	public bool autoStart = true;
	bool isReverse;
	public bool isPingPong;
	public  Point pointX = new Point();
	public  Point pointY = new Point();
	public  Point pointZ = new Point();
	public float transformTime = 1.0f;

	public TRANSFORM_TYPE transformType;
	public BEZIER_TYPE bezierType;
	public DIRECTION_TYPE directionType;

	public float delay;

	float transformTimeCounter;
	float delayCounter;
	/// <summary>
	/// Normalised progress of the current pass; UpdateTransform keeps it clamped between 0 and 1.
	/// </summary>
	float period;
	
	StateMachine stateMachine = new StateMachine();

	public float Period {
		get {
			return Mathf.Clamp( period, 0.0f, 1.0f );
		}
	}

	public System.Action OnFinishedTransformCallback;

	void Awake()
	{
		if (transformTarget == null) {
			transformTarget = this.transform;
		}

		// Applies the curve at period 0 so the target already sits at its starting value before
		// any pass is started.
		UpdateVectorBezier(0.0f);
	}

	void Start()
	{
		if (autoStart) {
			// Passes the already assigned callback on, because every StartTransform overload
			// overwrites OnFinishedTransformCallback, and a null argument clears it.
			StartTransform( OnFinishedTransformCallback );
		}
	}

	void Update()
	{
		stateMachine.Execute();
	}

	public bool IsReverse{
		get{
			return isReverse;
		}
		set{
			isReverse = value;
		}
	}

	public void StartTransform(System.Action i_finishedCallback = null)
	{
		StartTransform( transformTime, i_finishedCallback );
	}

	public void StartTransform(float i_time, System.Action i_finishedCallback = null)
	{
		transformTime	= i_time;
		OnFinishedTransformCallback = i_finishedCallback;
        // Always forces State_Transform; the three-argument overload lets the caller choose the
        // force flag.
        stateMachine.SetState( State_Transform, true );
	}

	public void StartTransform(float i_time, bool i_force, System.Action i_finishedCallback = null)
    {
		transformTime	= i_time;
		OnFinishedTransformCallback = i_finishedCallback;
        stateMachine.SetState( State_Transform, i_force );
    }

    public bool IsTransformFinished()
    {
        return stateMachine.IsSameState( State_TransformFinished );
    }
#region Private methods.


	void UpdateVectorBezier(float i_period)
	{
		// Starts from the target's current vector so that disabled axes are written back
		// unchanged.
		Vector3 newVector = GetTransformVector();
		if (IsEnableDirection(DIRECTION_TYPE.X)) {
			newVector.x = CalculateBezierValue( pointX, i_period );
		}

		if (IsEnableDirection(DIRECTION_TYPE.Y)) {
			newVector.y = CalculateBezierValue( pointY, i_period );
		}

		if (IsEnableDirection(DIRECTION_TYPE.Z)) {
			newVector.z = CalculateBezierValue( pointZ, i_period );
		}

		SetTransformVector(newVector);
	}

	float CalculateBezierValue(Point i_point, float i_period)
	{
		if (bezierType == BEZIER_TYPE.QUADRATIC) {
			if ( !IsReverse ) {
				return UtilityMathFunction.QuadraticBezier(	i_point.point_0,
															i_point.point_1,
															i_point.point_2,
															i_period );
			} else {
				// Reversing swaps the outer control values, so the pass runs from point_2 back
				// toward point_0.
				return UtilityMathFunction.QuadraticBezier(	i_point.point_2,
															i_point.point_1,
															i_point.point_0,
															i_period );
			}
		} else if (bezierType == BEZIER_TYPE.CUBIC) {
			if ( !IsReverse ) {
				return UtilityMathFunction.CubicBezier( i_point.point_0,
														i_point.point_1,
														i_point.point_2,
														i_point.point_3,
														i_period);
			} else {
				return UtilityMathFunction.CubicBezier( i_point.point_3,
														i_point.point_2,
														i_point.point_1,
														i_point.point_0,
														i_period);
			}
		}
		Debug.LogWarning("BezierTransformer CalculateBezierValue : BezierType unknown.");
		return 0f;
	}

	void UpdateTransform(float i_transformTimeCounter)
	{
		// Advances the stored counter by one frame. With transformTime 2, a counter of 1.5 and
		// deltaTime 0.5, the period becomes 2 / 2 = 1 and the pass ends.
		transformTimeCounter = i_transformTimeCounter;
		transformTimeCounter += Time.deltaTime;
		period = Mathf.Clamp( transformTimeCounter / this.transformTime, 0.0f, 1.0f );
		UpdateVectorBezier(period);

		if (period >= 1.0f) {
			// With ping-pong each completed pass flips the direction; without it, the direction is
			// reset to forward.
			isReverse = isPingPong && !isReverse;

			if (isLoop) {
				if (delay > 0.0f) {
					stateMachine.SetState( State_Delay, true );
				} else {
					stateMachine.SetState( State_Transform, false );
				}
			} else {
				// finish
				stateMachine.SetState( State_TransformFinished, true );
			}
			
		}
	}


	#region BasicFunction.

	bool IsEnableDirection(DIRECTION_TYPE i_flag) {
		// directionType ALL (7) AND Y (2) gives 2, so the Y axis is enabled.
		return (directionType & i_flag) != 0;
	}

	/// <summary>
	/// Same type.
	/// </summary>
	/// <returns><c>true</c> if this instance is same type the specified i_type; otherwise, <c>false</c>.</returns>
	/// <param name="i_type">Transform type.</param>
	bool SameTransformType(TRANSFORM_TYPE i_type) {
		return this.transformType == i_type;
	}

	Vector3 GetTransformVector() {
		if (SameTransformType(TRANSFORM_TYPE.SCALE)) {
			return transformTarget.localScale;
		} else	if (SameTransformType(TRANSFORM_TYPE.LOCAL_POSITION)) {
			return transformTarget.localPosition;
		} else if (SameTransformType(TRANSFORM_TYPE.WORLD_POSITION)) {
			return transformTarget.position;
		} else if (SameTransformType(TRANSFORM_TYPE.LOCAL_ROTATION)) {
			Quaternion newRot = transformTarget.localRotation;
			// Rotations go through Euler angles, so the curve values for a rotation are in
			// degrees.
			return newRot.eulerAngles;
		} else if (SameTransformType(TRANSFORM_TYPE.WORLD_ROTATION)) {
			return transformTarget.rotation.eulerAngles;
		}

		Debug.LogWarning("BezierTransformer GetTransformVector : TransformType unknown.");

		return Vector3.zero;
	}

	void SetTransformVector(Vector3 i_vector) {
		if (SameTransformType(TRANSFORM_TYPE.SCALE)) {
			 transformTarget.localScale = i_vector;
		} else if (SameTransformType(TRANSFORM_TYPE.LOCAL_POSITION)) {
			transformTarget.localPosition = i_vector;
		} else if (SameTransformType(TRANSFORM_TYPE.WORLD_POSITION)) {
			transformTarget.position = i_vector;
		} else if (SameTransformType(TRANSFORM_TYPE.LOCAL_ROTATION)) {
			Quaternion newRot;
			newRot = Quaternion.Euler(i_vector);
			transformTarget.localRotation = newRot;
		} else if (SameTransformType(TRANSFORM_TYPE.WORLD_ROTATION)) {
			Quaternion newRot;
			newRot = Quaternion.Euler(i_vector);
			transformTarget.rotation = newRot;
		}
	}

	#endregion

	#region State

	void State_Transform()
    {
        stateMachine.Begin = () => 
		{
            transformTimeCounter = 0f;
			UpdateVectorBezier(0f);
			period = 0.0f;
			// A zero duration finishes in the first frame: the counter becomes deltaTime, dividing
			// a positive deltaTime by 0 gives infinity, and the clamp turns that into period 1.
			if (transformTime <= 0.0f) {
				UpdateTransform( transformTime );
			}
		};
        stateMachine.Update = () => UpdateTransform(transformTimeCounter);
    }

	void State_Delay()
	{
		stateMachine.Begin = () => 
		{
			delayCounter = 0.0f;
		};
		stateMachine.Update = () => 
		{
			delayCounter += UnityEngine.Time.deltaTime;
			// Once the delay has elapsed, a new pass starts, using the direction set at the end of
			// the previous one.
			if (delayCounter >= delay) {
				stateMachine.SetState( State_Transform, true );
			}
		};
	}

    void State_TransformFinished()
    {
        // Runs only once on entering the state, and this state sets no Update action.
        stateMachine.Begin = () => 
		{
            // finish
			if ( OnFinishedTransformCallback != null ) {
				this.OnFinishedTransformCallback();
			}
		};
    }

    #endregion

#endregion

	public bool IsTransformTime() {
		// Also true at exactly transformTime, including 0 against 0.
		if (transformTimeCounter <= transformTime) {
			return true;
		}
		return false;
	}
}
