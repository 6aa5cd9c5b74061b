/*
 * Places the camera at an offset from a followed transform and turns it toward that transform's
 * position plus lookAtOffset. It does this on the state machine's Begin and Update, and from OnGUI
 * when editMode is set. SwitchTarget starts a timed hand-over to another transform. While that
 * target is pending, CalculateTarget blends position and rotation between the two by the
 * TimeKeeper's period. When the time limit is reached, it makes the pending target current, clears
 * it and raises OnFinishedSwitchTargetEvent.
 */
using UnityEngine;

/// <summary>
/// カメラに追従の能力を付与したクラス
/// </summary>

[ExecuteInEditMode]
public class CameraActionFollowUp : CameraAction
{
	// 追従ターゲット
	public Transform followUpTargetTransform;

	// ターゲットの回転の影響を受けるかどうか
	public bool influenceTargetRotate;

	// ターゲット
	private Transform nextTargetTransform;

	// タイムキーパー
	private TimeKeeper timeKeeper;

	// ターゲット遷移完了時のイベント
	private event System.Action onFinishedSwitchTargetEvent;

	// 遷移中かどうか
	public bool IsSwitching
	{
		get
		{
			// A switch counts as in progress only while both the current and the pending target
			// are set. CalculateTarget clears the pending one when the blend completes, which
			// turns this back to false.
			if (followUpTargetTransform == null || nextTargetTransform == null)
			{
				return false;
			}
			return true;
		}
	}

	// 追従している対象との距離
	public Vector3 distanceToTarget = Vector3.zero;

	// 追従しているキャラの角度の影響
	public Vector3 lookAtOffset = Vector3.zero;

	/// <summary>
	/// カメラターゲット架け替え完了時イベント
	/// </summary>
	public event System.Action OnFinishedSwitchTargetEvent
	{
		add
		{
			onFinishedSwitchTargetEvent += value;
		}
		remove
		{
			onFinishedSwitchTargetEvent -= value;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// Reuses a TimeKeeper already on this GameObject, or adds one, so that SwitchTarget has a
		// timer to start.
		timeKeeper = gameObject.GetComponent<TimeKeeper>();
		if (timeKeeper == null)
		{
			timeKeeper = gameObject.AddComponent<TimeKeeper>();
		}
	}

	/// <summary>
	/// アクションに対する状態定義を行うのでオーバーライドする
	/// </summary>
	protected override void State_Action()
	{
		stateMachine.Begin = () =>
		{
			UpdateFollowUp();
		};

		stateMachine.Update = () =>
		{
			UpdateFollowUp();
		};
	}

	private void UpdateFollowUp()
	{
		// ターゲットがなければ何もしない　※エラー回避
		if (followUpTargetTransform == null)
		{
			return;
		}

		var nextDistanceToTarget = distanceToTarget;

		// 引数で指定した対象になりかわったものを
		Vector3 followTargetPos = Vector3.zero;
		Quaternion followTargetRotate = Quaternion.identity;
		CalculateTarget(out followTargetPos, out followTargetRotate);

		// ターゲットの回転を反映させたい場合は回転されたベクトルを使う
		if (influenceTargetRotate)
		{
			// Rotating the offset by the target's rotation keeps the camera at the same relative
			// place as the target turns. For example, offset (0,2,-5) with the target yawed 180
			// degrees becomes (0,2,5).
			nextDistanceToTarget = followTargetRotate * distanceToTarget;
		}

		// 回転計算された座標
		transform.position = followTargetPos + nextDistanceToTarget;

		// 相対座標にオフセット位置を加算
		transform.LookAt(followTargetPos + lookAtOffset);
	}

	/// <summary>
	/// ターゲット対象を差し替える
	/// </summary>
	/// <param name='i_nextTarget'>
	/// I_next target.
	/// </param>
	/// <param name='i_time'>
	/// I_time.
	/// </param>
	public void SwitchTarget(Transform i_nextTarget, float i_time)
	{
		// With no current target, the new one becomes both current and pending, so the blend runs
		// between the same transform and ends without visible movement.
		if (followUpTargetTransform == null)
		{
			followUpTargetTransform = i_nextTarget;
		}

		nextTargetTransform = i_nextTarget;
		// Calling this again during a switch replaces the pending target and restarts the timer.
		// The blend then starts again from the current target, not from the mid-blend position.
		timeKeeper.MeasureStart(i_time, false, null);
	}

	private void CalculateTarget(out Vector3 o_position, out Quaternion o_rotation)
	{
		if (followUpTargetTransform == null)
		{
			o_position = Vector3.zero;
			o_rotation = Quaternion.identity;
			return;
		}

		// 次のターゲットが指定されていなければ現在のターゲットを返す
		if (nextTargetTransform == null)
		{
			o_position = followUpTargetTransform.position;
			o_rotation = followUpTargetTransform.rotation;
			return;
		}

		// Positions and rotations are read from the live transforms every frame, so targets that
		// move during the switch are still tracked.
		o_position = Vector3.Slerp(followUpTargetTransform.position, nextTargetTransform.position, timeKeeper.GetPeriod());
		o_rotation = Quaternion.Slerp(followUpTargetTransform.rotation, nextTargetTransform.rotation, timeKeeper.GetPeriod());

		// ターゲット遷移完了かどうか
		if (timeKeeper.IsTimeLimit())
		{
			// Promoting the pending target here is what ends IsSwitching and lets later frames
			// follow it directly.
			followUpTargetTransform = nextTargetTransform;
			nextTargetTransform = null;

			if (onFinishedSwitchTargetEvent != null)
			{
				onFinishedSwitchTargetEvent();
			}
		}
	}

	private void OnGUI()
	{
		// Runs only when editMode is set and a target exists. It recomputes distanceToTarget from
		// the current placement and reapplies the follow.
		if (editMode && followUpTargetTransform != null)
		{
			distanceToTarget = followUpTargetTransform.position - transform.position;
			UpdateFollowUp();
		}
	}
}
