/*
 * Turns the roulette board sprite and brings it to rest on an angle chosen by the caller. Spin
 * checks the hit angle and enters a spin state. That state raises the speed by a fixed step each
 * frame up to a cap, rotates the board by speed times frame time, and raises the speed-limit event
 * once. SpinStop hands the board to an iTween rotation that adds several full turns and ends on
 * the hit angle. The tween's completion returns to idle and raises the stop-finished event.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ルーレット.
/// </summary>
public class Roulette : MonoBehaviour
{
	// スプライト・盤面.
	[SerializeField]
	private UISprite boardSprite = null;
	// スプライト・ピン.
	[SerializeField]
	private UISprite pinSprite = null;

	// スピード上限値.
	private const float SPIN_SPEED_LIMIT = 600.0f;
	// スピード加算値.
	private const float SPIN_SPEED_ADDVALUE = 20.0f;
	// 停止までに回転する回数.
	private const int SPIN_STOP_AROUND = 4;

	/// <summary>
	/// 以下、非参照.
	/// </summary>
	// ステートマシン.
	private StateMachine stateMachine = new StateMachine();
	// 速度.
	private float spinSpeed = 0.0f;
	// ヒット角度.
	private float hitAngle = 0.0f;
	// スピード上限到達時処理.
	private event System.Action onReachedSpinSpeedLimitEvent = null;
	// ストップ終了時処理.
	private event System.Action onFinishedSpinStopEvent = null;
	// スピード上限到達時処理.
	public event System.Action OnReachedSpinSpeedLimit { add{ this.onReachedSpinSpeedLimitEvent += value; } remove{ this.onReachedSpinSpeedLimitEvent -= value; } }
	// ストップ終了時処理.
	public event System.Action OnFinishedSpinStop { add{ this.onFinishedSpinStopEvent += value; } remove{ this.onFinishedSpinStopEvent -= value; } }

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected virtual void Awake()
	{
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	protected virtual void Update()
	{
		this.stateMachine.Execute();
	}

	/// <summary>
	/// Initialize the specified i_initAngle.
	/// </summary>
	/// <param name="i_initAngle">I_init angle.</param>
	public void Initialize(float i_initAngle)
	{
		// Only the board is rotated in this class, never the pin, so the angle under the pin is
		// the board's z angle.
		this.boardSprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, i_initAngle);
		this.stateMachine.SetState(State_Idle, true);
	}

	/// <summary>
	/// ルーレット盤スプライトを適用する.
	/// </summary>
	/// <param name="i_atlas">I_atlas.</param>
	/// <param name="i_boardSpriteName">I_board sprite name.</param>
	/// <param name="i_pinSpriteName">I_pin sprite name.</param>
	public void ApplyBoardSprite(UIAtlas i_atlas, string i_boardSpriteName, string i_pinSpriteName)
	{
		this.boardSprite.atlas = i_atlas;
		this.boardSprite.spriteName = i_boardSpriteName;
		this.boardSprite.MakePixelPerfect();

		this.pinSprite.atlas = i_atlas;
		this.pinSprite.spriteName = i_pinSpriteName;
		this.pinSprite.MakePixelPerfect();
	}

	/// <summary>
	/// ルーレットのSpin（回転）を指示する.
	/// </summary>
	/// <param name="i_hitAngle">I_hit angle.</param>
	public bool Spin(float i_hitAngle)
	{
		// Accepts 0 up to but not including 360, the same range the spin state keeps the board
		// angle in.
		if(0.0f > i_hitAngle || i_hitAngle >= 360.0f){ return false; }

		this.hitAngle = i_hitAngle;
		this.stateMachine.SetState(State_Spin, true);
		return true;
	}

	/// <summary>
	/// ルーレットのSpinStop（回転停止）を指示する.
	/// </summary>
	public void SpinStop()
	{
		this.stateMachine.SetState(State_SpinStop, true);
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		this.boardSprite.transform.localRotation = Quaternion.identity;
		this.onReachedSpinSpeedLimitEvent = null;
		this.onFinishedSpinStopEvent = null;
		this.stateMachine.SetState(State_Idle, true);
	}

	/// <summary>
	/// 待機状態.
	/// </summary>
	private void State_Idle(){}

	/// <summary>
	/// 回転状態.
	/// </summary>
	private void State_Spin()
	{
		Transform boardTransform = this.boardSprite.transform;

		// Every spin starts from zero speed, whatever the previous spin reached.
		this.stateMachine.Begin = () => {
			this.spinSpeed = 0.0f;
		};

		this.stateMachine.Update = () => {

			// スピードアップ処理.
			if(this.spinSpeed < Roulette.SPIN_SPEED_LIMIT)
			{
				// The step is per frame, not per second: from 0 the speed reaches 600 after 30
				// frames, and the event fires on the 31st.
				this.spinSpeed += Roulette.SPIN_SPEED_ADDVALUE;
			}
			else
			{
				this.spinSpeed = Roulette.SPIN_SPEED_LIMIT;

				// 速度リミットに達したイベントが登録されているなら.
				if(this.onReachedSpinSpeedLimitEvent != null)
				{
					// 通知して.
					this.onReachedSpinSpeedLimitEvent();
					// Nulled after firing, so a later spin raises it only if handlers are added
					// again.
					this.onReachedSpinSpeedLimitEvent = null;
				}
			}

			// 回転処理.
			float angleZ = boardTransform.localEulerAngles.z + (this.spinSpeed * Time.deltaTime);

			// Speed is in degrees per second: at 600 and 1/60 s per frame the board turns 10
			// degrees, so one subtraction keeps z below 360.
			if(angleZ >= 360.0f)
			{
				angleZ -= 360.0f;
			}

			boardTransform.localEulerAngles = new Vector3(0.0f, 0.0f, angleZ);
		};
	}

	/// <summary>
	/// ストップ状態.
	/// </summary>
	private void State_SpinStop()
	{
		Transform boardTransform = this.boardSprite.transform;

		this.stateMachine.Begin = () => {

			float currentZ = 0.0f;
			Vector3 localEuler = boardTransform.localEulerAngles;
			// The fraction is dropped: z 200.7 becomes 200.
			currentZ = Mathf.FloorToInt(localEuler.z);
			// Example: hitAngle 90 and z 200.7 give 90 - 200 + 1440 = 1330. Because hitAngle -
			// currentZ lies between -360 and 360, the turn is always forward, between 1080 and
			// 1800 degrees. The board ends at 1530.7, that is 90.7 degrees.
			float angle = this.hitAngle - currentZ + (360.0f * Roulette.SPIN_STOP_AROUND);
			// easeOutQuad starts at twice its average speed; with an average of angle/time = 300
			// degrees per second the tween starts at 600, matching SPIN_SPEED_LIMIT. For 1330
			// degrees, time is about 4.43 s.
			float time = (angle / Roulette.SPIN_SPEED_LIMIT) * 2.0f;
			// iTween calls oncomplete on the target by name, so OnFinishedSpinStopTween must keep
			// its name; islocal applies the added z to the local rotation.
			System.Collections.Hashtable table = iTween.Hash("z", angle,
											 "easeType", "easeOutQuad",
											 "time", time,
											 "oncompletetarget", this.gameObject,
											 "oncomplete", "OnFinishedSpinStopTween",
											 "islocal", true);
			iTween.RotateAdd(this.boardSprite.gameObject, table);
		};
	}

	/// <summary>
	/// iTween終了コールバック：OnFinishedSpinStopiTween.
	/// </summary>
	private void OnFinishedSpinStopTween()
	{
		// Idle is set before handlers run; unlike the speed-limit event, this event keeps its
		// handlers.
		this.stateMachine.SetState(State_Idle, true);

		if(this.onFinishedSpinStopEvent != null)
		{
			this.onFinishedSpinStopEvent();
		}
	}
}
