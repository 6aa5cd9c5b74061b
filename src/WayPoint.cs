/*
 * Moves the object along a chain of WayPointNodes in straight lines. StartTransition records the
 * start position and target and resets the progress; each Update then advances that progress by
 * time or by speed, lerps the position and, on arrival, asks the node for its next node, either
 * continuing or stopping and raising OnFinishedInterporate. Awake sets the default speed and the
 * start node, so a bare StartTransition works from the start node. Reset moves the object straight
 * onto a node and stops any movement.
 */
using System;
using UnityEngine;

/// <summary>
/// ウェイポイント移動。
/// このオブジェクトを節点から節点へ直線で動かし、次の節点が無い節点に着いたら移動を終える。
/// 一区間の移動は、時間指定 (一区間にかける秒数) か速度指定 (1秒に進む距離) のどちらかで決める。
/// </summary>
public class WayPoint : MonoBehaviour
{
	private enum CONTROL_TYPE
	{
		TIME,		//!< 時間指定
		SPEED,		//!< 速度指定
	}

	[SerializeField]
	private WayPointNode startNode = null;		//!< Reset で戻る節点
	[SerializeField]
	private float arriveSpeed = 1.0f;			//!< 既定の移動速度

	private CONTROL_TYPE controlType = CONTROL_TYPE.SPEED;
	/// <summary>
	/// At 0, time control makes each segment arrive in one frame.
	/// </summary>
	private float transitionTime = 0.0f;
	private float transitionSpeed = 0.0f;

	private WayPointNode currentNode = null;	//!< 最後にいた節点
	private WayPointNode targetNode = null;		//!< 向かっている節点
	private Vector3 fromPosition;
	private float rate = 0.0f;					//!< 区間の進み具合 (0～1)
	private bool isTransition = false;

	/// <summary>
	/// 一時停止。停止中は移動せず、再開すると続きから動く。
	/// </summary>
	public bool IsPause { get; set; }

	public float ArriveSpeed { get { return this.arriveSpeed; } }

	/// <summary>
	/// 進んでいる向き (正規化済み)。止まっている間はゼロ。
	/// </summary>
	public Vector3 DirectionVector { get; private set; }

	/// <summary>
	/// 経路の終点に着いた時に呼ばれる。
	/// </summary>
	public event Action OnFinishedInterporate;

	private void Awake()
	{
		// Only a default: a later TransitionSettingToSpeedControl replaces it, while ArriveSpeed
		// keeps reporting the serialized value.
		this.transitionSpeed = this.arriveSpeed;
		this.currentNode = this.startNode;
	}

	private void Update()
	{
		if (!this.isTransition || this.IsPause)
		{
			return;
		}

		// The target's position is read each frame, so a moving node is followed.
		Vector3 toPosition = this.targetNode.transform.position;
		float step = 1.0f;
		if (this.controlType == CONTROL_TYPE.TIME)
		{
			// 0秒指定は即座に到着.
			if (this.transitionTime > 0.0f)
			{
				// Worked example: 2 seconds a segment at 0.5 seconds a frame gives 0.25 a frame,
				// arriving on the fourth frame.
				step = Time.deltaTime / this.transitionTime;
			}
		}
		else
		{
			// The distance is taken from the fixed start, so the step stays the same: speed 1 over
			// distance 4 at 0.5 seconds a frame gives 0.125 a frame, 4 seconds in all.
			float distance = Vector3.Distance(this.fromPosition, toPosition);
			if (distance > 0.0f)
			{
				step = this.transitionSpeed * Time.deltaTime / distance;
			}
		}
		// Clamping makes the last frame land exactly on the node.
		this.rate = Mathf.Min(this.rate + step, 1.0f);
		this.transform.position = Vector3.Lerp(this.fromPosition, toPosition, this.rate);

		if (this.rate < 1.0f)
		{
			return;
		}

		// 節点に到着. 次があればそのまま続ける.
		this.currentNode = this.targetNode;
		WayPointNode nextNode = this.currentNode.GetNextNode();
		if (nextNode != null)
		{
			// The next segment starts from the node's position with progress 0; time left over in
			// this frame is not carried on.
			this.StartTransition(nextNode);
			return;
		}

		// Stopping first lets handlers see IsTransitionFinish as true and start a new path.
		this.StopTransition();
		if (this.OnFinishedInterporate != null)
		{
			this.OnFinishedInterporate();
		}
	}

	/// <summary>
	/// 開始節点に戻す。
	/// </summary>
	public void Reset()
	{
		this.Reset(this.startNode);
	}

	/// <summary>
	/// 指定の節点に置き直す。移動中なら止める。
	/// </summary>
	public void Reset(WayPointNode i_node)
	{
		this.StopTransition();
		this.currentNode = i_node;
		if (i_node != null)
		{
			this.transform.position = i_node.transform.position;
		}
	}

	/// <summary>
	/// 一区間を i_time 秒で移動する。
	/// </summary>
	public void TransitionSettingToTimeControl(float i_time)
	{
		this.controlType = CONTROL_TYPE.TIME;
		this.transitionTime = i_time;
	}

	/// <summary>
	/// 1秒に i_speed 進む。
	/// </summary>
	public void TransitionSettingToSpeedControl(float i_speed)
	{
		this.controlType = CONTROL_TYPE.SPEED;
		this.transitionSpeed = i_speed;
	}

	/// <summary>
	/// 今いる節点の次の節点へ移動を始める。次が無ければすぐに終わった状態になる。
	/// </summary>
	public void StartTransition()
	{
		this.StartTransition(this.currentNode != null ? this.currentNode.GetNextNode() : null);
	}

	/// <summary>
	/// 今の位置から指定の節点へ移動を始める。着いた後はその節点の次へ続く。
	/// </summary>
	public void StartTransition(WayPointNode i_targetNode)
	{
		if (i_targetNode == null)
		{
			this.StopTransition();
			return;
		}
		this.targetNode = i_targetNode;
		this.fromPosition = this.transform.position;
		this.rate = 0.0f;
		this.isTransition = true;
		// When the object already stands on the target, this is the zero vector.
		this.DirectionVector = (i_targetNode.transform.position - this.fromPosition).normalized;
	}

	public void StopTransition()
	{
		this.isTransition = false;
		this.targetNode = null;
		this.DirectionVector = Vector3.zero;
	}

	public bool IsTransitionFinish()
	{
		return !this.isTransition;
	}
}
