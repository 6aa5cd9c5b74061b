/*
 * Counts a campaign's remaining time down on a label once RemainingCountStart is called, and asks
 * the parent GachaTop to refresh its page layout when the count reaches zero. RemainingTime should
 * be set before the count starts.
 */
using UnityEngine;
using System;

/// <summary>
/// ガチャ画面：キャンペーンPOP
/// </summary>
public class GachaCampaignPop : MonoBehaviour {

	private StateMachine stateMachine = new StateMachine();

	public UILabel remainingTimeLabel;
	private float remainingTime;

	/// <summary>強制表示フラグ</summary>
	public bool forceDisplay = false;

	public float RemainingTime {
		get {
			return this.remainingTime;
		}
		set {
			this.remainingTime = value;
		}
	}

	private void Start() {
		// Start sets Idle, so a RemainingCountStart call made before Start has run would be
		// replaced.
		this.stateMachine.SetState(this.State_Idle);
	}

	private void Update() {
		this.stateMachine.Execute();
	}

	private void State_Idle() {}

	private void State_RemainingCount() {
		this.stateMachine.Update = () => {
			// A true forceDisplay or a missing label freezes the count completely.
			if(this.remainingTimeLabel != null &&
			   this.forceDisplay == false) {

				// 時刻を算出.
				this.remainingTime -= Time.deltaTime;

				// 時分秒に変換.
				TimeSpan timeSpan = new TimeSpan(0, 0, Mathf.CeilToInt(this.remainingTime));
				// Seconds are rounded up, so 3725.4 becomes 3726 and reads 01:02:06. Hours come
				// from TotalHours, so counts longer than a day still show as hours, and a last
				// frame at -0.01 shows 00:00:00.
				string remainingTime = string.Format("{0:00}:{1:00}:{2:00}",
				                                     (int)timeSpan.TotalHours,
				                                     timeSpan.Minutes,
				                                     timeSpan.Seconds);

				// ラベルに反映.
				this.remainingTimeLabel.text = remainingTime;

				// 残り時間が尽きたらページをリフレッシュ.
				if(this.remainingTime <= 0.0f) {
					this.stateMachine.SetState(this.State_Reflesh);
				}
			}
		};
	}

	/// <summary>
	/// ページをリフレッシュ
	/// </summary>
	private void State_Reflesh() {
		this.stateMachine.Begin = () => {
			GachaTop gachaTop = base.gameObject.GetComponentInParent<GachaTop>();
			gachaTop.RefleshPageLayout();
		};

		this.stateMachine.Update = () => {

		};
	}

	/// <summary>
	/// 残り時刻カウント開始
	/// </summary>
	public void RemainingCountStart() {
		this.stateMachine.SetState(this.State_RemainingCount);
	}
}
