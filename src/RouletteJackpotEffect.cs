/*
 * Plays the jackpot effect: the main sprite spins in while growing, then bounces while two shine
 * sprites fade in, and after that the shines keep turning in opposite directions. Play starts only
 * from idle. A coroutine waits the given delay and enters the play state, whose Begin runs the
 * appearance coroutine while Update holds off until it ends. Then a second coroutine waits
 * DelayTimeOnFinishedCallback seconds and raises the finished event once before clearing it.
 * Initialize must run first, since it sets the sprite, places the shines and sets idle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ジャックポットエフェクト.
/// </summary>
public class RouletteJackpotEffect : MonoBehaviour
{
	/// <summary>
	/// Control-point factor of the 0.2 s bounce phase applied to the sprite's resting scale.
	/// </summary>
	private const float TRANSFORMER_SCALING_UP_RATE = 1.1f;
	/// <summary>
	/// Length in seconds of the first, grow-in phase.
	/// </summary>
	private const float TRANSFORMER_EFFECT_DURATION = 0.6f;
	/// <summary>
	/// Shine rotation in degrees per second, so a full turn takes 36 seconds.
	/// </summary>
	private const float SHINE_ANGLE_SPEED = 10.0f;

	// スプライト・メイン.
	[SerializeField]
	private UISprite mainSprite = null;
	// スプライト・シャイン1.
	[SerializeField]
	private UISprite shineSprite1 = null;
	// スプライト・シャイン2.
	[SerializeField]
	private UISprite shineSprite2 = null;

	// メインスプライトのトランスフォーマー.
	private BezierTransformer mainSpriteTransformer = null;

	// 再生時ディレイ.
	private float delayTimeOnPlay = 0.0f;

	/// <summary>
	/// 以下、非参照メンバ.
	/// </summary>
	// 再生終了コールバックディレイタイム.
	public float DelayTimeOnFinishedCallback { get; set; }
	// ステートマシン.
	private StateMachine stateMachine = new StateMachine();
	// 再生終了イベント.
	private event System.Action onFinishedEffectEvent = null;
	// 再生終了イベント.
	public event System.Action OnFinishedEffectEvent { add{ this.onFinishedEffectEvent += value; } remove{ this.onFinishedEffectEvent -= value; } }

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		// A BezierTransformer already on the main sprite is reused, otherwise one is added;
		// autoStart is turned off so it runs only when AppearanceEffectProcess calls
		// StartTransform.
		this.mainSpriteTransformer = this.mainSprite.GetComponent<BezierTransformer>();
		
		if(this.mainSpriteTransformer == null)
		{
			this.mainSpriteTransformer = this.mainSprite.gameObject.AddComponent<BezierTransformer>();
		}

		this.mainSpriteTransformer.autoStart = false;
		this.mainSprite.gameObject.SetActivateSafety(false);
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update()
	{
		this.stateMachine.Execute();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="i_atlas">I_atlas.</param>
	/// <param name="i_spriteName">I_sprite name.</param>
	public void Initialize(UIAtlas i_atlas, string i_spriteName)
	{
		this.mainSprite.atlas = i_atlas;
		this.mainSprite.spriteName = i_spriteName;
		this.mainSprite.MakePixelPerfect();

		// Example: main scale x 400 and shine scale x 200 give 200 - 100 = 100, so both shines sit
		// at x -100.
		float halfScaleX = this.mainSprite.transform.localScale.x / 2.0f;
		float centerOffsetX = halfScaleX - (this.shineSprite1.transform.localScale.x / 2.0f);
		this.shineSprite1.transform.SetLocalPositionX(-centerOffsetX);
		this.shineSprite2.transform.SetLocalPositionX(-centerOffsetX);

		this.shineSprite1.gameObject.SetActivateSafety(false);
		this.shineSprite2.gameObject.SetActivateSafety(false);

		this.stateMachine.SetState(State_Idle, true);
	}

	/// <summary>
	/// 再生.
	/// </summary>
	/// <param name="i_delayTime">I_delay time.</param>
	public void Play(float i_delayTime = 0.0f)
	{
		// Calls during a play are ignored; State_Play never returns to idle, so the next Play
		// needs Initialize first.
		if(this.stateMachine.IsSameState(State_Idle) == false)
		{
			return;
		}

		this.delayTimeOnPlay = i_delayTime;
		this.stateMachine.SetState(State_PlayStart, true);
	}

	/// <summary>
	/// 待機状態.
	/// </summary>
	private void State_Idle(){}

	/// <summary>
	/// 再生開始状態.
	/// </summary>
	private void State_PlayStart()
	{
		this.stateMachine.Begin = () => {
			this.StartCoroutine(this.PlayProcess(this.delayTimeOnPlay));
		};
	}

	/// <summary>
	/// 再生状態.
	/// </summary>
	private void State_Play()
	{
		// These locals are captured fresh on each entry into the state and shared by Begin, Update
		// and the finish callback.
		bool isRunning = false;
		float shineAngle = 0.0f;
		this.stateMachine.Begin = delegate()
		{
			isRunning = true;
			this.StartCoroutine(
				this.AppearanceEffectProcess(
					() => {
						// Clearing isRunning lets Update start turning the shines; the finished
						// event still waits DelayTimeOnFinishedCallback seconds, 0 unless it is
						// set.
						isRunning = false;
						this.StartCoroutine(this.DelayTimeOnFinishedCallbackProcess());
					}
				)
			);
		};

		this.stateMachine.Update = () => {

			if(isRunning == true)
			{
				return;
			}

			shineAngle += Time.deltaTime * RouletteJackpotEffect.SHINE_ANGLE_SPEED;

			if(shineAngle >= 360.0f)
			{
				shineAngle -= 360.0f;
			}

			this.shineSprite1.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, shineAngle));
			// Opposite signs turn the shines in opposite directions; this sets world rotation, not
			// local.
			this.shineSprite2.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -shineAngle));
		};
	}

	/// <summary>
	/// 再生処理.
	/// </summary>
	/// <param name="i_delayTime">I_delay time.</param>
	private IEnumerator PlayProcess(float i_delayTime)
	{
		yield return new WaitForSeconds(i_delayTime);
		this.stateMachine.SetState(State_Play, true);
	}

	/// <summary>
	/// 出現エフェクト再生処理.
	/// </summary>
	/// <returns>The effect process.</returns>
	/// <param name="i_onFinishedCallback">I_on finished callback.</param>
	private IEnumerator AppearanceEffectProcess(System.Action i_onFinishedCallback)
	{
		SoundManager.playSe(SoundManager.SE.TROPHY_OPEN, 1.0f);

		this.shineSprite1.alpha = 0.0f;
		this.shineSprite2.alpha = 0.0f;
		this.shineSprite1.gameObject.SetActivateSafety(false);
		this.shineSprite2.gameObject.SetActivateSafety(false);
		this.mainSprite.gameObject.SetActivateSafety(true);

		// Sets the transformer up as a one-shot scale animation driven on local scale.
		this.mainSpriteTransformer.isPingPong = false;
		this.mainSpriteTransformer.isLoop = false;
		this.mainSpriteTransformer.transformType = BezierTransformer.TRANSFORM_TYPE.SCALE;
		this.mainSpriteTransformer.transformTime = RouletteJackpotEffect.TRANSFORMER_EFFECT_DURATION;
		this.mainSpriteTransformer.transformTarget = this.mainSprite.transform;
		this.mainSpriteTransformer.bezierType = BezierTransformer.BEZIER_TYPE.QUADRATIC;
		this.mainSpriteTransformer.directionType = BezierTransformer.DIRECTION_TYPE.LOCAL_SCALE;

		// The scale left by Initialize's MakePixelPerfect is the resting size both phases return
		// to.
		Vector3 mainSpriteScale = this.mainSprite.transform.localScale;

		// Points 0.1, full and full: the sprite grows from 0.1 to full size, and because the last
		// two points match, growth slows to a stop at the end.
		this.mainSpriteTransformer.pointX.point_0 = 0.1f;
		this.mainSpriteTransformer.pointX.point_1 = mainSpriteScale.x;
		this.mainSpriteTransformer.pointX.point_2 = mainSpriteScale.x;

		this.mainSpriteTransformer.pointY.point_0 = 0.1f;
		this.mainSpriteTransformer.pointY.point_1 = mainSpriteScale.y;
		this.mainSpriteTransformer.pointY.point_2 = mainSpriteScale.y;

		this.mainSpriteTransformer.StartTransform(null);

		// Period is read as progress up to 1; the sprite turns from 0 to -720 degrees, two full
		// turns, over the 0.6 s.
		while(this.mainSpriteTransformer.Period < 1.0f)
		{
			Vector3 angles = Vector3.zero;
			angles.z = Mathf.Lerp(0.0f, -720.0f, this.mainSpriteTransformer.Period);
			this.mainSprite.transform.localRotation = Quaternion.Euler(angles);

			yield return null;
		}

		// The last frame inside the loop can leave the rotation short of -720, so it is reset
		// explicitly.
		this.mainSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);

		this.shineSprite1.gameObject.SetActivateSafety(true);
		this.shineSprite2.gameObject.SetActivateSafety(true);

		// Points 1, 1.1 and 1 times the resting scale peak at the curve's middle: 0.25 + 0.55 +
		// 0.25 = 1.05 times.
		this.mainSpriteTransformer.transformTime = 0.2f;
		this.mainSpriteTransformer.pointX.point_0 = mainSpriteScale.x;
		this.mainSpriteTransformer.pointX.point_1 = mainSpriteScale.x * RouletteJackpotEffect.TRANSFORMER_SCALING_UP_RATE;
		this.mainSpriteTransformer.pointX.point_2 = mainSpriteScale.x;

		this.mainSpriteTransformer.pointY.point_0 = mainSpriteScale.y;
		this.mainSpriteTransformer.pointY.point_1 = mainSpriteScale.y * RouletteJackpotEffect.TRANSFORMER_SCALING_UP_RATE;
		this.mainSpriteTransformer.pointY.point_2 = mainSpriteScale.y;

		this.mainSpriteTransformer.StartTransform(null);

		while(this.mainSpriteTransformer.Period < 1.0f)
		{
			// The shines fade in over the same 0.2 s as the bounce.
			float shineAlpha = Mathf.Lerp(0.0f, 1.0f, this.mainSpriteTransformer.Period);
			this.shineSprite1.alpha = shineAlpha;
			this.shineSprite2.alpha = shineAlpha;

			yield return null;
		}

		// Runs only after both phases have ended.
		if(i_onFinishedCallback != null){ i_onFinishedCallback(); }
	}

	/// <summary>
	/// 再生終了時コールバック用ディレイタイム処理.
	/// </summary>
	private IEnumerator DelayTimeOnFinishedCallbackProcess()
	{
		yield return new WaitForSeconds(this.DelayTimeOnFinishedCallback);

		if(this.onFinishedEffectEvent != null)
		{
			this.onFinishedEffectEvent();
			// Cleared so handlers run once per play.
			this.onFinishedEffectEvent = null;
		}
	}
}
