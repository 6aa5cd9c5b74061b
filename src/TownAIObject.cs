/*
 * Drives a sprite on the town map through a loop on the inherited stateMachine, as long as a
 * WayPoint component sits on the same object. The loop is: appear with a scale or fade effect,
 * follow the path, vanish with a scale or fade effect, then wait a random repop time before
 * appearing again. Each State_ method installs Begin and Update delegates. The TimeKeeper paces
 * the effects and the wait, while the WayPoint itself reports when the walk is over. During the
 * walk the heading selects one of four or eight animation sets. Without a WayPoint the object
 * plays animation set 0 and switches to State_Idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class TownAIObject : TownObjectBase
{
	/// <summary>
	/// Bounds passed to Random.Range for the wait before reappearing; the float overload includes
	/// both ends, so min 1.5 and max 3.0 yield any value from 1.5 to 3.0.
	/// </summary>
	[Serializable]
	public class RepopTimeRange
	{
		public float min = 1.5f;
		public float max = 3.0f;
	}

	/// <summary>
	/// The integer values double as animation set indices for PlayAnimation and as indices into
	/// directionBaseDegreeList. FOURTH_MAX and RIGHT_DOWN share 4, and EIGHTH_MAX and ENUM_MAX
	/// share 8, so the eight-way values continue right after the four-way ones.
	/// </summary>
	private enum DIRECTION
	{
		// 4方向
		RIGHT = 0,		// 右
		LEFT,			// 左
		DOWN,			// 下
		UP,				// 上
		FOURTH_MAX,

		// 8方向
		RIGHT_DOWN = FOURTH_MAX,	// 右下
		RIGHT_UP,					// 右上
		LEFT_DOWN,					// 左下
		LEFT_UP,					// 左上
		EIGHTH_MAX,
		ENUM_MAX = EIGHTH_MAX,
	}

	private enum DIRECTION_TYPE
	{
		FORTH,					// 4方向
		EIGHTH,					// 8方向
	}

	private enum ENTRANCE_AND_EXIT_EFFECT
	{
		SCALING,
		FADING
	}

	/// <summary>
	/// Limits DecisionForwardDirectionType to the enum values below FOURTH_MAX (FORTH) or below
	/// EIGHTH_MAX (EIGHTH).
	/// </summary>
	[SerializeField]
	private DIRECTION_TYPE directionType = DIRECTION_TYPE.FORTH;

	/// <summary>
	/// When set, each appearance restarts the path from a random node it supplies; when null the
	/// WayPoint resets without a node argument.
	/// </summary>
	[SerializeField]
	private TownAIWaypointSelector nodeSelector = null;

	[SerializeField]
	private RepopTimeRange repopTimeRange = new RepopTimeRange();

	/// <summary>
	/// When false, each appearance rescales the WayPoint's ArriveSpeed by a random factor between
	/// 0.8 and 1.2.
	/// </summary>
	[SerializeField]
	private bool moveSpeedFixed = false;

	/// <summary>
	/// When true, State_Move skips the per-frame sprite depth update.
	/// </summary>
	[SerializeField]
	private bool depthFixed = false;

	/// <summary>
	/// When true, the end of the disappearance leads straight back to State_Appearance with no
	/// random wait.
	/// </summary>
	[SerializeField]
	private bool disableRepopWait = false;

	[SerializeField]
	private ENTRANCE_AND_EXIT_EFFECT appearanceEffect = ENTRANCE_AND_EXIT_EFFECT.SCALING;

	[SerializeField]
	private ENTRANCE_AND_EXIT_EFFECT disappearanceEffect = ENTRANCE_AND_EXIT_EFFECT.SCALING;

	private WayPoint wayPoint = null;
	private UISprite uiSprite = null;
	private TimeKeeper timeKeeper = null;
	private NGUISpriteAnimator spriteAnimator = null;

	/// <summary>
	/// Starts at EIGHTH_MAX, so the first heading that resolves to a real direction differs from it
	/// and triggers PlayAnimation.
	/// </summary>
	private DIRECTION forwardDirectionType = DIRECTION.EIGHTH_MAX;

	/// <summary>
	/// Duration passed to TimeKeeper.MeasureStart for both the entrance and the exit effect.
	/// </summary>
	private float ENTRANCE_AND_EXIT_EFFECT_TIME = 0.4f;

	/// <summary>
	/// Indexed by the DIRECTION integer value, so four-way mode reads only entries 0 to 3 and
	/// eight-way mode reads entries 0 to 7.
	/// </summary>
	private List<float> directionBaseDegreeList = new List<float>()
	{
		// 8方向
		333,	// RIGHT_DOWN
		153,	// RIGHT_UP
		207,	// LEFT_DOWN
		27,		// LEFT_UP
		270,	// DOWN
		0,		// RIGHT
		180,	// LEFT
		90,		// UP
	};

	public bool HasNodeSelector
	{
		get
		{
			return this.nodeSelector != null;
		}
	}

	/// <summary>
	/// A TimeKeeper is fetched or added only when a WayPoint exists. This matches Start, which
	/// enters the timed states only in the WayPoint branch. The UISprite comes from a child named
	/// "Sprite" and stays null without one.
	/// </summary>
	private void Awake()
	{
		var waitSprite = UtilityFunction.findChildGameObject(this.transform, "Sprite");
		if (waitSprite != null)
		{
			this.uiSprite = waitSprite.GetComponent<UISprite>();
		}

		this.wayPoint = this.gameObject.GetComponent<WayPoint>();
		this.spriteAnimator = this.gameObject.GetComponent<NGUISpriteAnimator>();
		if (this.wayPoint != null)
		{
			this.timeKeeper = this.gameObject.GetComponent<TimeKeeper>();
			if (this.timeKeeper == null) this.timeKeeper = this.gameObject.AddComponent<TimeKeeper>();
		}
	}

	private void Start()
	{
		if (this.wayPoint != null)
		{
			this.stateMachine.SetState(this.State_Appearance);
		}
		else
		{
			// スーパーアニメーターサンプル作成用処理 新規オブジェはスーパーアニメーターでアニメーションを作ること
			this.PlayAnimation(0);
			this.stateMachine.SetState(this.State_Idle);
		}
	}

	/// <returns>true : アニメーション完了、false : アニメーション途中</returns>
	private Boolean UpdateScale(float i_point0, float i_point1, float i_point2)
	{
		// Once time is up the end value is written exactly, so the last frame lands on i_point2
		// rather than on a curve sample just short of it.
		if (this.timeKeeper.IsTimeLimit())
		{
			this.transform.localScale = new Vector3(i_point2, i_point2, 1.0f);
			return true;
		}

		// The curve runs from i_point0 through control point i_point1 to i_point2 using the
		// TimeKeeper's period. Appearance passes 0, 1.5, 1 and disappearance passes 1, 1.5, 0, so
		// both curves use a control point above full size.
		var currentValue = UtilityMathFunction.QuadraticBezier(i_point0, i_point1, i_point2, this.timeKeeper.GetPeriod());
		this.transform.localScale = new Vector3(currentValue, currentValue, 1.0f);
		return false;
	}

	/// <returns>true : アニメーション完了、false : アニメーション途中</returns>
	private Boolean UpdateAlpha(float i_point0, float i_point1)
	{
		if (this.timeKeeper.IsTimeLimit())
		{
			this.uiSprite.alpha = i_point1;
			return true;
		}

		// Passing i_point0 as the first two points makes the curve an ease-in. For the usual
		// quadratic Bezier this is i_point0 + t² × (i_point1 − i_point0), so fading from 0 to 1
		// gives 0.25 at the halfway point.
		var currentValue = UtilityMathFunction.QuadraticBezier(i_point0, i_point0, i_point1, this.timeKeeper.GetPeriod());
		this.uiSprite.alpha = currentValue;
		return false;
	}

	/// <summary>
	/// Runs from State_Appearance's Begin on every appearance, not only the first. It sets the
	/// effect's start values, restarts the path with an optional random node and speed, and leaves
	/// the path started but paused.
	/// </summary>
	private void InitializeEntranceEffect()
	{
		switch (this.appearanceEffect)
		{
			case ENTRANCE_AND_EXIT_EFFECT.SCALING:
				// Scaling starts at zero size with full alpha; fading starts at full size with
				// alpha 0, so only one property animates.
				this.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
				this.uiSprite.alpha = 1.0f;
				break;
			case ENTRANCE_AND_EXIT_EFFECT.FADING:
				this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				this.uiSprite.alpha = 0.0f;
				break;
		}

		if (this.nodeSelector == null)
		{
			this.wayPoint.Reset();
		}
		else
		{
			this.wayPoint.Reset(this.nodeSelector.GetRandomNode());
		}

		if (this.moveSpeedFixed == false)
		{
			var moveSpeed = this.wayPoint.ArriveSpeed;
			// With an ArriveSpeed of 10 the new speed is anywhere from 8 to 12.
			this.wayPoint.TransitionSettingToSpeedControl(Random.Range(moveSpeed * 0.8f, moveSpeed * 1.2f));
		}

		// The transition is started but paused at once, so the object stays at its start node
		// during the entrance effect; State_Move's Begin unpauses it.
		this.wayPoint.StartTransition();
		this.wayPoint.IsPause = true;

		// Facing is set now so the entrance effect already shows the animation for the starting
		// heading.
		this.UpdateForwardDirectionAnimation();
	}

	/// <summary>
	/// Returns the candidate whose list degree has the smallest absolute difference from
	/// i_forwardDegree; ties keep the earlier one because the test is strictly less-than. In
	/// four-way mode, 100 degrees against 333, 153, 207, 27 gives differences 233, 53, 107, 73, so
	/// LEFT (value 1) wins.
	/// </summary>
	private DIRECTION DecisionForwardDirectionType(float i_forwardDegree)
	{
		DIRECTION result = DIRECTION.EIGHTH_MAX;

		// 角度の差を求める。最も差の小さいものが進行方向。
		var lastDegree = float.MaxValue;
		// Enum.GetValues yields values in ascending order with aliases included, so the break at
		// FOURTH_MAX or EIGHTH_MAX cuts off everything past the active mode. In eight-way mode the
		// duplicate value 4 re-tests the same entry and changes nothing.
		foreach (DIRECTION type in Enum.GetValues(typeof(DIRECTION)))
		{
			if (this.directionType == DIRECTION_TYPE.FORTH && DIRECTION.FOURTH_MAX <= type)
			{
				break;
			}
			if (this.directionType == DIRECTION_TYPE.EIGHTH && DIRECTION.EIGHTH_MAX <= type)
			{
				break;
			}

			var degreeError = Mathf.Abs(this.directionBaseDegreeList[(Int32)type] - i_forwardDegree);
			if (degreeError < lastDegree)
			{
				lastDegree = degreeError;
				result = type;
			}
		}

		return result;
	}

	/// <summary>
	/// The WayPoint direction is reduced to 2D and measured as an angle from Vector2.right. The
	/// animation restarts only when the chosen direction changes, so per-frame calls leave a
	/// running animation alone.
	/// </summary>
	private void UpdateForwardDirectionAnimation()
	{
		if (this.spriteAnimator == null)
		{
			return;
		}

		var forward = new Vector2(this.wayPoint.DirectionVector.x, this.wayPoint.DirectionVector.y);
		var forwardDegree = UtilityMathFunction.Vector2ToDegree(Vector2.right, forward);
		var nextDirectionType = this.DecisionForwardDirectionType(forwardDegree);
		if (this.forwardDirectionType != nextDirectionType)
		{
			// アニメーションを替える
			this.forwardDirectionType = nextDirectionType;
			this.PlayAnimation((Int32)this.forwardDirectionType);
		}
	}

	private void PlayAnimation(Int32 i_animationSetIndex)
	{
		if (this.spriteAnimator == null)
		{
			return;
		}

		// Random.Range with integers excludes the upper bound, so the start sprite is one of 0 to
		// count−1; a count of 0 or 1 yields 0.
		var spriteIndex = Random.Range(0, this.spriteAnimator.GetSpriteCountInAnimationSet(i_animationSetIndex));
		this.spriteAnimator.PlayAniation(i_animationSetIndex, spriteIndex, null);
	}

	private void State_Appearance()
	{
		this.stateMachine.Begin = () =>
		{
			// 初回登場時に初期化が必要な処理
			this.InitializeEntranceEffect();
			this.timeKeeper.MeasureStart(this.ENTRANCE_AND_EXIT_EFFECT_TIME);
		};

		this.stateMachine.Update = () =>
		{
			var isFinish = false;
			switch (this.appearanceEffect)
			{
				case ENTRANCE_AND_EXIT_EFFECT.SCALING:
					isFinish = this.UpdateScale(0.0f, 1.5f, 1.0f);
					break;
				case ENTRANCE_AND_EXIT_EFFECT.FADING:
					isFinish = this.UpdateAlpha(0.0f, 1.0f);
					break;
			}

			// Movement begins only after the effect reports completion, so the path stays paused
			// for the full effect time.
			if (isFinish)
			{
				this.stateMachine.SetState(this.State_Move);
			}
		};
	}

	private void State_Disappearance()
	{
		this.stateMachine.Begin = () =>
		{
			this.timeKeeper.MeasureStart(this.ENTRANCE_AND_EXIT_EFFECT_TIME);
		};

		this.stateMachine.Update = () =>
		{
			var isFinish = false;
			switch (this.disappearanceEffect)
			{
				case ENTRANCE_AND_EXIT_EFFECT.SCALING:
					isFinish = this.UpdateScale(1.0f, 1.5f, 0.0f);
					break;
				case ENTRANCE_AND_EXIT_EFFECT.FADING:
					isFinish = this.UpdateAlpha(1.0f, 0.0f);
					break;
			}

			if (isFinish)
			{
				// Either way the next state is State_Appearance, whose Begin resets the path
				// before the object shows again.
				if (this.disableRepopWait)
				{
					this.stateMachine.SetState(this.State_Appearance);
				}
				else
				{
					this.stateMachine.SetState(this.State_RepopWaiting);
				}
			}
		};
	}

	/// <summary>
	/// Begin lifts the pause set in InitializeEntranceEffect. Update then runs depth, facing and
	/// the end-of-path check each frame until the WayPoint reports the transition finished.
	/// </summary>
	private void State_Move()
	{
		this.stateMachine.Begin = () =>
		{
			this.wayPoint.IsPause = false;
		};

		this.stateMachine.Update = () =>
		{
			if (this.depthFixed == false)
			{
				// 画像の階層を決める
				this.UpdateSpriteDepthOnMap();
			}

			// 進行方向でアニメーションを変更する
			this.UpdateForwardDirectionAnimation();

			// 軌道に沿って移動を実施しているときは、ターゲット移動時間はすごく小さい値を設定している。
			// WayPoint側で移動が終わったことを気づけるので、TimeKeeperは使用しない
			if (this.wayPoint.IsTransitionFinish())
			{
				this.stateMachine.SetState(this.State_Disappearance);
			}
		};
	}

	/// <summary>
	/// The wait length is drawn again on each entry, so successive waits differ.
	/// </summary>
	private void State_RepopWaiting()
	{
		this.stateMachine.Begin = () =>
		{
			this.timeKeeper.MeasureStart(Random.Range(this.repopTimeRange.min, this.repopTimeRange.max));
		};

		this.stateMachine.Update = () =>
		{
			if (this.timeKeeper.IsTimeLimit())
			{
				this.stateMachine.SetState(this.State_Appearance);
			}
		};
	}
}
