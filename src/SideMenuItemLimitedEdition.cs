/*
 * Shows a side-menu item with a countdown label to a deadline and removes the item once that
 * deadline passes. Awake puts the state machine in an idle state. Initialize stores the deadline,
 * fills the label at once and switches to the tick state. The tick state's Update delegate is run
 * each frame through Execute; it refreshes the label and destroys the game object when time is up.
 * Subscribers to OnDestroyEvent are notified when the object is destroyed, and subclasses can
 * override the text and state methods.
 */
using UnityEngine;
using System;

public class SideMenuItemLimitedEdition : SideMenuItem
{
	private const float MARGIN_RESTTIME_BACKGROUND = 10f;	// 残り時間 (背景スプライト) 用マージン.

	[SerializeField]protected UILabel restTimeLabel;
	[SerializeField]private UISprite restTimeBackground;		// 残り時間 (背景スプライト).
	
	protected StateMachine stateMachine = new StateMachine();
	protected string connectiveRestText = string.Empty;
	
	// レイアウトの期間制限の期日.
	private DateTime timeLimitDate = DateTime.MinValue;

	private event Action<SideMenuItemLimitedEdition> onDestroyEvent;
	public event Action<SideMenuItemLimitedEdition> OnDestroyEvent{
		add{ this.onDestroyEvent += value; }
		remove{ this.onDestroyEvent -= value; }
	}

	protected override void Awake()
	{
		base.Awake();
		
		// はじめはアイドル状態からスタート.
		this.stateMachine.SetState(this.State_Idle);
	}
	
	protected virtual void OnDestroy()
	{
		if(this.onDestroyEvent != null){
			this.onDestroyEvent(this);
			// Clearing after the call means the handlers are invoked only once, even if OnDestroy
			// were reached again.
			this.onDestroyEvent = null;
		}
	}
	private void Update()
	{
		this.stateMachine.Execute();
	}
	
	public virtual void Initialize(DateTime i_timeLimitDate, string i_connectiveRestText = "")
	{
		this.timeLimitDate = i_timeLimitDate;
		// A null or empty prefix falls back to "あと", which is put before the unit text, so three
		// days left reads "あと3日".
		this.connectiveRestText = (!string.IsNullOrEmpty(i_connectiveRestText)) ? i_connectiveRestText : "あと";
		// The label is filled here, before the tick state is set, so it is correct before the
		// first Update.
		UpdateRestTime();
		
		this.stateMachine.SetState(this.State_LimitedEditionTick);
	}
	
	/// <summary>
	/// 残りの期間制限時間を計算する.
	/// </summary>
	/// <returns></returns>
	protected TimeSpan CalculateRestTimeSpan()
	{
		// DateTime subtraction ignores DateTimeKind, so the deadline must be in local time to
		// compare with DateTime.Now; a past deadline gives a negative span.
		return this.timeLimitDate - DateTime.Now;
	}

	/// <summary>
	/// 残り時間の表記を更新する.
	/// </summary>
	protected void UpdateRestTime()
	{
		this.restTimeLabel.text = GetRestTimeText();
		
		if(this.restTimeBackground != null)
		{
			if(this.restTimeLabel.text != string.Empty){
				// ラベルサイズに合わせて -> ラベルサイズ x ラベルサイズの拡大率 + 1マージン.
				float x = (this.restTimeLabel.relativeSize.x * this.restTimeLabel.transform.localScale.x) + MARGIN_RESTTIME_BACKGROUND;
				// For example, a label with relativeSize.x 4 at localScale.x 20 gives a background
				// scale of 4 × 20 + 10 = 90.
				restTimeBackground.transform.SetScaleX(x);
			}else{
				// Empty text collapses the background to zero width, so no empty frame is shown.
				restTimeBackground.transform.SetScaleX(0f);
			}
		}
	}
	
	/// <summary>
	/// 期間制限表記テキストを取得.
	/// </summary>
	/// <returns></returns>
	protected virtual string GetRestTimeText()
	{
		string restTimeText = MakeRestTimeText(CalculateRestTimeSpan());
		if( restTimeText != string.Empty )
		{
			return this.connectiveRestText + restTimeText;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// 残り時間テキストを生成する : 期間表記のみ行う。受け取りなどの表示に関してはオーバーライドして割り振る.
	/// </summary>
	/// <returns></returns>
	protected string MakeRestTimeText(TimeSpan i_restTimeSpan)
	{
		// 残り時間 - 表示用テキスト.
		string restTimeText = string.Empty;
		
		// 残り時間が一日以上あったら.
		if(i_restTimeSpan.Days > 0)
		{
			// Only the largest non-zero unit is shown and the rest is truncated: 1 day 23 hours
			// gives "1日", and 59 minutes 59 seconds gives "59分".
			restTimeText = i_restTimeSpan.Days + "日";
		}
		// 残り時間が一時間以上あったら.
		else if (i_restTimeSpan.Hours > 0)
		{
			restTimeText = i_restTimeSpan.Hours + "時間";
		}
		// 残り時間が一分以上あったら.
		else if(i_restTimeSpan.Minutes > 0)
		{
			restTimeText = i_restTimeSpan.Minutes + "分";
		}
		// それ以内の場合.
		else if(i_restTimeSpan.Seconds >= 0)
		{
			// A negative span gives "0秒" when its seconds component is zero and an empty string
			// otherwise, which GetRestTimeText turns into an empty label.
			restTimeText = i_restTimeSpan.Seconds + "秒";
		}
				
		return restTimeText;
	}
	
	/// <summary>
	/// 期間制限時間を超えているか
	/// </summary>
	/// <returns></returns>
	protected bool IsOverRestTime()
	{
		// Zero counts as expired, so the item is removed on the frame the deadline is reached.
		return this.CalculateRestTimeSpan() <= TimeSpan.Zero;
	}
	
	#region StateMachine
	
	protected virtual void State_Idle(){}
	
	protected virtual void State_LimitedEditionTick()
	{
		this.stateMachine.Update = () =>
		{
			// 残り時間描画の更新.
			this.UpdateRestTime();
								
			// 有効期間を超えたら削除.
			if( this.IsOverRestTime() )
			{
				// Destroying the object leads to OnDestroy, which notifies OnDestroyEvent
				// subscribers.
				Destroy(this.gameObject);
			}
		};
	}
	
	#endregion
}
