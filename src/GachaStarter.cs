/*
 * Turns a pull-down lever gesture into a finished state that IsPullDownFinished reports to
 * callers. After Start, an arrow hint loops. A press enters dragging, where downward touch
 * movement scrubs the lever animation. Either pulling far enough or releasing leads to the
 * finished state, which hides the collision, the lever and the explanation. Touches arrive through
 * RedirectedOnPress, and a pause mid-drag is treated as a release.
 */
using UnityEngine;

public class GachaStarter :
	NGUIEventObserverInterface
{
	// NOTE : 長さの定数.
  	private const float lengthRevision = 80.0f;
	// NOTE : 含み状態で引いて離した際に引いていたとみなす量(Rate).
 	private const float pullLengthRateLimit = 0.4f;
 	/// <summary>
 	/// The touch distance of a full pull, set in Start to 80 / CameraScale; a CameraScale of 2
 	/// gives 40.
 	/// </summary>
 	private float length;
	public GameObject collisionObject;
	private GameObject leverModelObject;
	private Animation leverAnimation;
	// 含み状態で引いた際のタッチポジション.
	private float firstTouchPositionY = 0.0f;
	private float releaseAnimationRate = 0.0f;
	
	// 矢印.
	private GameObject explainArrowObject;
	private Vector3 arrowStartPosition = Vector3.zero;

	// レバーを引く状態の遷移.
	private TimeKeeper timeKeeperScript;

	private StateMachine stateMachine = new StateMachine();
	/// <summary>
	/// Set on the first release, after which RedirectedOnPress ignores every press, so the lever
	/// can only be worked once.
	/// </summary>
	private bool isLeverDown = false;

	private void Awake()
	{
		this.leverModelObject =
			this.transform.Find("LeverModel").gameObject;
		this.leverAnimation
			= this.leverModelObject.GetComponent<Animation>();
		this.timeKeeperScript = this.gameObject.GetComponent<TimeKeeper>();
	}

	private void Start () {
    this.length = lengthRevision / ResolutionSupport.Instance().CameraScale;

		// 矢印.
		this.explainArrowObject =
			this.transform.Find("Explain/Arrow").gameObject;
		this.arrowStartPosition = this.explainArrowObject.transform.localPosition;

		this.stateMachine.SetState(this.State_ArrowMove, true);
	}

	private void Update()
	{
		this.stateMachine.Execute();
	}

	private void OnApplicationPause( bool i_isPause )
	{
		// Only a pause during dragging matters, and it takes the same return path as lifting the
		// finger.
		if(!this.stateMachine.IsSameState( this.State_Dragging ))
			return;
		this.stateMachine.SetState(this.State_PullDownRelease, true);	
	}

	public bool IsPullDownFinished()
	{
		return
			this.stateMachine.IsSameState( this.State_PullDownFinished );
	}

	#region Method of NGUI EventTrigger

		private void RedirectedOnPress( bool i_isDown )
		{
			if(this.isLeverDown)
				return;

			if(i_isDown == false)
			{
				// A release always ends in PullDownFinished after the return animation, so even a
				// short pull completes the lever.
				this.stateMachine.SetState(this.State_PullDownRelease, true);
				this.isLeverDown = true;
			}
			else
			{
				this.stateMachine.SetState(this.State_Dragging, true);
			}
		}

	#endregion Method of NGUI EventTrigger

	#region Method of State Machine.
		private void State_Idle()
		{
		}

		/// <summary>
		/// 矢印.
		/// </summary>
		private void State_ArrowMove()
		{
			float duration = 1.0f; // 所用時間
			// Each cycle eases the arrow 30 units down from its start over one second with a cubic
			// ease-out, while fading it from opaque to clear.
			float targetPositionY = this.arrowStartPosition.y - 30.0f;
			UISprite arrowSprite =
				this.explainArrowObject.GetComponent<UISprite>();

			this.stateMachine.Begin=(
				()=>
				{
					this.explainArrowObject.SetActive(true);
					ArrowReset();
					this.timeKeeperScript.MeasureStart(duration);
				}
			);
			this.stateMachine.Update=(
				()=>
				{
					// 移動する
					Vector3 _pos = this.explainArrowObject.transform.localPosition;
					_pos.y = EasingLerps.EasingLerp(
						EasingLerps.EasingLerpsType.Cubic, EasingLerps.EasingInOutType.EaseOut,
						this.timeKeeperScript.ElapsedTime,
						this.arrowStartPosition.y, targetPositionY, duration);
					this.explainArrowObject.transform.localPosition = _pos;

					// 少しずつ消える.
					arrowSprite.alpha = 1.0f - this.timeKeeperScript.GetPeriod();

					if(this.timeKeeperScript.IsTimeLimit())
					{
						// Setting this state again lets Begin reset the arrow and restart the
						// timer, so the hint repeats until a press.
						this.stateMachine.SetState(this.State_ArrowMove, false);
					}
				}
			);
		}

		/// <summary>
		/// ドラッグ中.
		/// </summary>
		private void State_Dragging()
	{
			//最初のタッチポジションを保存
			this.stateMachine.Begin=(
				()=>
				{
					this.firstTouchPositionY = UICamera.lastTouchPosition.y;
					// Speed 0 holds the clip at whatever time Update writes, so the finger scrubs
					// the lever instead of the clip running by itself.
					this.leverAnimation["Take 001"].speed = 0.0f;
					this.leverAnimation.Play("Take 001");

					// 矢印を非表示.
					this.explainArrowObject.SetActive(false);
				}
			);
			// Dragging down makes the rate positive, and it is clamped to 0..1. With length 80, a
			// 32-unit drag gives 0.4, which reaches pullLengthRateLimit and finishes the pull. The
			// clip time is the rate divided by 0.4, so it runs from 0 to 1 across the pull.
			this.stateMachine.Update=(
				() =>
				{
					// 最初のタッチポジションとドロップポジションの差分から
					// 何%引き出したかを算出
					float _lerpPlace =
						( UICamera.lastTouchPosition.y - this.firstTouchPositionY ) / -this.length;

					// 画面の大きさの都合0～1に収める
					_lerpPlace = Mathf.Clamp( value:_lerpPlace, min:0.0f, max:1.0f );

					// すでにアニメーション再生の位置中だったら再生位置を変更しない.
					float _checkAnimationPos = this.leverAnimation["Take 001"].time;

					// Changes smaller than 0.01 / CameraScale leave the clip time untouched.
					float _subDistance = Mathf.Abs( _lerpPlace - _checkAnimationPos );
					if( _subDistance >= (0.01f / ResolutionSupport.Instance().CameraScale) )
					{
						// 引いた%を、足した上でさらに最後までの到達点の%で割って、100分率にして再生
						this.leverAnimation["Take 001"].time = _lerpPlace / pullLengthRateLimit;
					}
					if(_lerpPlace >= pullLengthRateLimit)
					{
						this.stateMachine.SetState(this.State_PullDownFinished, true);
					}
				}
			);
			this.stateMachine.End=(
				()=>
				{
					// Cleared on leaving the drag so the next drag records a fresh start point.
					this.firstTouchPositionY = 0.0f;
				}
			);
		}

		/// <summary>
		/// 引くアニメーションの終了後.
		/// </summary>
		private void State_PullDownFinished()
		{
			// Disabling the Collision child stops further presses from reaching this lever, and
			// hiding the lever and the explanation ends the interaction visually.
			this.stateMachine.Begin=(
				()=>
				{
					// 当たり判定を無効化.
					this.gameObject.transform.Find("Collision").
						gameObject.SetActive(false);

					this.leverModelObject.SetActive(false);
					this.transform.Find("Explain").gameObject.SetActive(false);
				}
			);
		}

		/// <summary>
		/// レバーを離した後の戻りアニメーション.
		/// </summary>
		private void State_PullDownRelease()
		{
			this.stateMachine.Begin=(
				()=>
				{
					// 解放.
					this.releaseAnimationRate = this.leverAnimation["Take 001"].time;
					// Plays the clip at triple speed from where the drag left it. Once isPlaying
					// turns false, Update stops the lever and moves to PullDownFinished.
					this.leverAnimation["Take 001"].speed = 3.0f;
					this.leverAnimation.Play("Take 001");			
				}
			);
			this.stateMachine.Update=(
				()=>
				{
					if(!this.leverAnimation.isPlaying)
					{
						this.leverAnimation.Stop();
						this.stateMachine.SetState(this.State_PullDownFinished, true);
					}
				}
			);
		}

	#endregion Method of State Machine.

		/// <summary>
		/// 矢印のリセット.
		/// </summary>
		private void ArrowReset()
		{
			// Restores the start position and full opacity at the start of each arrow cycle.
			this.explainArrowObject.transform.localPosition = this.arrowStartPosition;
			this.explainArrowObject.GetComponent<UISprite>().alpha = 1.0f;
		}
	}
