/*
 * Base for touchable town objects, driving two state machines. The inherited stateMachine runs the
 * click sequence: Idle, then ClickAction, which bounces the scale with the dependencies reparented
 * under this object, then a 0.1 second delay that raises the finished event, then Idle again.
 * dependenciesStateMachine is ticked in LateUpdate and copies the button background's tween colour
 * onto each dependency sprite after a press or drag. Awake records each dependency's parent by
 * index so the click state can restore them, so the dependency list must keep its order after
 * Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// タッチ可能なオブジェクト基盤クラス
/// </summary>
public class TownTouchObject : TownObjectBase
{
	/// <summary>クリックタイミングです</summary>
	private float clickActionScalePeriod = 0.0f;

	/// <summary>クリック後のシーン移行を遅延する時間レベルです</summary>
	private float waitTimeCountToNextScene = 0.0f;

	/// <summary>特殊な実装を行う為に、このスクリプトで全ての処理を止めることが出来ます</summary>
	private bool ignoreClick;

	/// <summary>
	/// When null, press and drag colour handling is skipped.
	/// </summary>
	[SerializeField]
	protected GameObject buttonObject = null;

	/// <summary>有効/無効の従属設定を行えます</summary>
	[SerializeField]
	protected List<GameObject> touchActionDependencies = new List<GameObject>();
	/// <summary>
	/// Filled in Awake with one entry per dependency, in the same order as touchActionDependencies.
	/// </summary>
	protected List<Transform> touchActionDependenciesDefaultParent = new List<Transform>();
	StateMachine dependenciesStateMachine = new StateMachine();

	/// <summary>通知アイコン</summary>
	[SerializeField]
	protected GameObject eventNotifyIconObject = null;
	/// <summary>通知アイコン表示フラグ</summary>
	public bool EventNovifyIconActive
	{
		set
		{
			if (eventNotifyIconObject == null)
			{
				return;
			}

			eventNotifyIconObject.SetActivateSafety(value);
		}
	}

	// クリック直後のアクションの開始時に処理する
	public event Action<TownObjectBase> OnClickActionStartEvent;

	// クリック直後のアクション中に、指定して通知
	public event Action<TownObjectBase> OnClickActionFinishedEvent;



	/// <summary>
	/// 初期化処理
	/// </summary>
	protected virtual void Awake()
	{
		// A null entry in the list would throw here.
		for (int i = 0; i < touchActionDependencies.Count; i++)
		{
			GameObject tmp = touchActionDependencies[i];
			Transform trans = (tmp.transform.parent);
			touchActionDependenciesDefaultParent.Add(trans);
		}
		dependenciesStateMachine.SetState(State_DependenciesIdle, true);

		Reset();
	}



	/// <summary>
	/// シーンの基点処理
	/// </summary>
	protected virtual void LateUpdate()
	{
		this.dependenciesStateMachine.Execute();
	}

	/// <summary>
	/// リセット
	/// </summary>
	public override void Reset()
	{
		ignoreClick = false;
		stateMachine.SetState(State_Idle, true);
	}

	/// <summary>
	/// クリックを禁止する
	/// </summary>
	public void IgnoreClick(bool i_flag)
	{
		this.ignoreClick = i_flag;
		// Blocking clicks also forces the button's colour back to its enabled look.
		if (ignoreClick)
		{
			UpdateButtonColorToEnable();
		}
	}



	/// <summary>
	/// ボタンが押下された時のリダイレクト処理
	/// </summary>
	/// <param name="i_isDown">Is down.</param>
	private void RedirectedOnPress(bool i_isDown)
	{
		if (buttonObject == null)
		{
			return;
		}

		this.dependenciesStateMachine.SetState(State_DependenciesUpdateColor, true);
	}

	/// <summary>
	/// ボタンが押下されたをリダイレクト
	/// </summary>
	private void RedirectedOnClick()
	{
		// ignoreClickフラグが有効の場合、画面表示中でもクリックを無効にする
		if (ignoreClick)
		{
			return;
		}

		// Clicks during a running sequence are ignored, so one sequence runs at a time.
		if (!this.stateMachine.IsSameState(State_Idle))
		{
			return;
		}
		// Start listeners run before the state switch, while the object is still idle.
		if (this.OnClickActionStartEvent != null)
		{
			this.OnClickActionStartEvent(this);
		}

		this.stateMachine.SetState(State_ClickAction, true);
	}

	/// <summary>
	/// ボタンが押下(Drag)された時のリダイレクト
	/// </summary>
	private void RedirectedOnDragStart()
	{
		if (buttonObject == null)
		{
			return;
		}

		UpdateButtonColorToEnable();
		dependenciesStateMachine.SetState(State_DependenciesUpdateColor, true);

		// Clearing the click notification keeps a drag from also being delivered as a click.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
	}




	void UpdateButtonColorToEnable()
	{
		if (buttonObject == null)
		{
			return;
		}

		UIButton button = buttonObject.GetComponent<UIButton>();
		button.UpdateColor(true, false);
	}



	/// <summary>
	/// クリック時の挙動ステート
	/// </summary>
	private void State_ClickAction()
	{
		this.stateMachine.Begin = delegate()
		{
			SoundManager.playSe(SoundManager.SE.OK);

			// Dependencies move under this object so they scale with the bounce, and their motion
			// and animation pause until End.
			for (int i = 0; i < touchActionDependencies.Count; i++)
			{
				touchActionDependencies[i].transform.SetParent(this.transform);
				touchActionDependencies[i].transform.localScale = Vector3.one;

				WayPoint wayPoint = this.touchActionDependencies[i].GetComponent<WayPoint>();
				if (wayPoint != null)
				{
					wayPoint.IsPause = true;
				}

				NGUISpriteAnimator animator = this.touchActionDependencies[i].GetComponent<NGUISpriteAnimator>();
				if (animator != null)
				{
					animator.PauseAnimation(true);
				}
			}

			this.clickActionScalePeriod = 0.0f;
		};

		this.stateMachine.Update = delegate()
		{
			// The period grows by 3.2 per second, so it reaches 1 after about 0.31 seconds. The
			// scale is taken before the advance, and End resets it to one.
			float scaleWidth = UtilityMathFunction.QuadraticBezier(0.9f, 1.1f, 1.0f, this.clickActionScalePeriod);
			this.clickActionScalePeriod += Time.deltaTime * 3.2f;
			this.clickActionScalePeriod = Mathf.Clamp(this.clickActionScalePeriod, 0.0f, 1.0f);
			this.transform.localScale = new Vector3(scaleWidth, scaleWidth, 1.0f);
			if (this.clickActionScalePeriod >= 1.0f)
			{
				this.stateMachine.SetState(State_ClickActionFinishingDelay, true);
			}
		};

		this.stateMachine.End = delegate()
		{
			this.transform.localScale = Vector3.one;
			for (int i = 0; i < touchActionDependencies.Count; i++)
			{
				// Relies on the parent list filled in Awake having the same index order as the
				// dependencies.
				touchActionDependencies[i].transform.SetParent(touchActionDependenciesDefaultParent[i]);
				touchActionDependencies[i].transform.localScale = Vector3.one;

				WayPoint wayPoint = this.touchActionDependencies[i].GetComponent<WayPoint>();
				if (wayPoint != null)
				{
					wayPoint.IsPause = false;
				}

				NGUISpriteAnimator animator = this.touchActionDependencies[i].GetComponent<NGUISpriteAnimator>();
				if (animator != null)
				{
					animator.PauseAnimation(false);
				}
			}
		};
	}



	/// <summary>
	/// シーン切り替え直前までディレイ
	/// ※メソッド名はState_**********Delayと統一してください
	/// </summary>
	private void State_ClickActionFinishingDelay()
	{
		this.stateMachine.Begin = delegate()
		{
			this.waitTimeCountToNextScene = 0.0f;
		};

		this.stateMachine.Update = delegate()
		{
			this.waitTimeCountToNextScene += Time.deltaTime;
			// A fixed 0.1 second pause before the finished event.
			if (this.waitTimeCountToNextScene >= 0.1f)
			{
				if (this.OnClickActionFinishedEvent != null)
				{
					this.OnClickActionFinishedEvent(this);
				}

				// Going back to Idle lets the next click start a new sequence.
				this.stateMachine.SetState(State_Idle, true);
			}
		};
	}



	/// <summary>
	/// Dependenciesの処理
	/// </summary>
	private void State_DependenciesIdle()
	{	
	}

	private void State_DependenciesUpdateColor()
	{
		dependenciesStateMachine.Update = delegate()
		{
			// The search repeats every frame; each sprite keeps its own alpha, and the state
			// returns to idle once the tween stops.
			GameObject background = UtilityFunction.findChildGameObject(buttonObject.transform, "Background");
			if (background != null)
			{
				TweenColor tweenColor = background.GetComponent<TweenColor>();
				for (int i = 0; i < touchActionDependencies.Count; i++)
				{
					GameObject sprite = UtilityFunction.findChildGameObject(touchActionDependencies[i].transform, "Sprite");
					if (sprite != null)
					{
						UISprite sp = sprite.GetComponent<UISprite>();
						sp.color = new Color(tweenColor.color.r, tweenColor.color.g, tweenColor.color.b, sp.color.a);
					}
				}

				if (!tweenColor.enabled)
				{
					dependenciesStateMachine.SetState(State_DependenciesIdle, true);	
				}
			}
		};
	}
}
