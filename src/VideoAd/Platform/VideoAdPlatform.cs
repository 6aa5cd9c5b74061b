using System.Collections;

namespace VideoAd.Platform
{
	/// <summary>
	/// エディタ動作時のプラットフォーム.
	/// </summary>
	public class AdPlatformEditor : AdTargetPlatform
	{
		public AdPlatformEditor() : base()
		{	}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="i_ownerBehaviour">I owner behaviour.</param>
		public override void Initialize(UnityEngine.MonoBehaviour i_ownerBehaviour)
		{
			base.Initialize(i_ownerBehaviour);
		}

		/// <summary>
		/// オブジェクトの破棄.
		/// </summary>
		public override void OnDestroy()
		{
			
		}

		/// <summary>
		/// ビデオアドを表示.
		/// </summary>
		public override void Show()
		{
			// In the editor no ad plays. Points are requested immediately and the page is
			// refreshed when the reply arrives.
			HttpConnectionVideoAdGachaAddPoint connection = new HttpConnectionVideoAdGachaAddPoint ();
			connection.initSendData (NeighUtilityPlugin.getIDFA(), null);

			LayerConnection.ConnectionStart (connection, (i_receiveConnection) => 
			{
				ViewContents.Refresh ();
			});
		}

		/// <summary>
		/// メディエーションイベント:初期化完了.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnSdkInitializedEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告取得成功.
		/// </summary>
		/// <param name="unitId">Unit identifier.</param>
		protected override void OnRewardedVideoLoadedEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		///  メディエーションイベント:ビデオ広告取得失敗.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoFailedEvent(string i_adUnitId, string i_error)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告切れ.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoExpiredEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告表示.
		/// 広告表示.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoShownEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告クリック.
		/// 広告クリック.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoClickedEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		///  メディエーションイベント:ビデオ広告再生失敗.
		/// 広告を動画再生できなかった場合に発火します.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoFailedToPlayEvent(string i_adUnitId, string i_error)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告報酬取得.
		/// 実装時にはeligibleForReward == true の時に . 
		/// 報酬付与を行います. 
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		/// <param name="label">Label.</param>
		/// <param name="amount">Amount.</param>
		protected override void OnRewardedVideoReceivedRewardEvent(string i_adUnitId, string i_label, float i_amount)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告クローズ.
		/// 広告表示の終了/閉じるボタンを押して広告を閉じたタイミング/. 
		/// 実装時には広告を閉じたタイミングで、
		/// ビデオ広告の状態によってフロー分岐を行います. 
		/// eligibleForReward == true　の場合は、. 
		/// OnRewardedVideoReceivedRewardEventが発火済みで 報酬付与を行います.
		/// eligibleForReward == false　の場合は、 ここで何を行うかは自由です. 
		/// これ以降、Activityは操作が可能です. 
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoClosedEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告アプリ遷移直前.
		/// Activityが非活性化して特定のアプリ (App Store / Google Play) へ遷移するタイミングで発火します.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoLeavingApplicationEvent(string i_adUnitId)
		{
			
		}
	}

	/// <summary>
	/// モバイル用プラットフォーム.
	/// </summary>
	public abstract class AdPlatformMobile : AdTargetPlatform
	{
		/// <summary>
		/// 広告プラットフォームの現在の状態を表すフラグ.
		/// </summary>
		protected enum StateFlag
		{
			/// <summary>
			/// Values are single bits so several states can be held in one Flag at once.
			/// </summary>
			AddPointSucceed 	= 0x01,
			RetryingLoadAd	 	= 0x02,
			FailedToPlay	 	= 0x04,
			CanGiveReward		= 0x08,
		}

		/// <summary>
		/// 動作確認用デバッグフラグ.
		/// </summary>
		protected const bool developmentTestMode = false;

		/// <summary>
		/// ReceiveRewardEvent受信ルーチンの最大待ち時間.
		/// </summary>
		private const float TIME_OUT_RECEIVEREWARDEVENT = 3.0f;

		/// <summary>
		/// ビデオアド表示後の処理をおこなうコルーチン.
		/// </summary>
		private IEnumerator finishingProcessOnVideoAdShowRoutine = null;

		/// <summary>
		/// 状態フラグ.
		/// </summary>
		private Flag stateFlags = new Flag();

		/// <summary>
		/// ビデオアド表示後の処理のロックオブジェクト.
		/// </summary>
		object finishingProcessLockObject = new object();

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		protected AdPlatformMobile() : base()
		{
			
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void Initialize (UnityEngine.MonoBehaviour i_ownerBehaviour)
		{
			base.Initialize (i_ownerBehaviour);
		}

		/// <summary>
		/// ビデオアドの表示.
		/// </summary>
		public override void Show()
		{
			// 動画広告を見れなくする.
			ViewContents.EnableViewButtons (false);

			// Flags left from the previous ad are cleared, so a new close event does not act on
			// stale results.
			RemoveFromStateFlag (StateFlag.FailedToPlay);
			RemoveFromStateFlag (StateFlag.CanGiveReward);
			RemoveFromStateFlag (StateFlag.AddPointSucceed);

			// コルーチン停止.
			if(finishingProcessOnVideoAdShowRoutine != null)
			{
				// Any earlier finishing coroutine is stopped and the field cleared, so the next
				// close event starts a fresh one.
				OwnerBehaviour.StopCoroutine (finishingProcessOnVideoAdShowRoutine);
			}

			finishingProcessOnVideoAdShowRoutine = null;
		}

		/// <summary>
		/// Stateに登録.
		/// </summary>
		/// <param name="i_flag">I flag.</param>
		protected void AddToStateFlag(StateFlag i_flag)
		{
			if(stateFlags == null)
			{
				return;
			}

			stateFlags.Add ((uint)i_flag);
		}

		/// <summary>
		/// Stsateから削除.
		/// </summary>
		/// <param name="i_flag">I flag.</param>
		private void RemoveFromStateFlag(StateFlag i_flag)
		{
			if(stateFlags == null)
			{
				return;
			}

			stateFlags.Remove ((uint)i_flag);
		}

		/// <summary>
		/// ロードされたときのイベントと、クローズされたときのイベントが全て実行された時にCoroutineで動作させる.
		/// </summary>
		/// <returns>The finishing process on video ad show.</returns>
		private IEnumerator FinishingProcessOnVideoAdShow()
		{
			lock (finishingProcessLockObject)
			{
				// A playback failure ends the flow with error code "0" and re-enables the buttons
				// without granting a reward.
				if (stateFlags.IsOn ((uint)StateFlag.FailedToPlay))
				{
					ViewContents.EnableViewButtons (true);
					ViewContents.ShowPopupError ("0");
					yield break;
				}

				// CanGiveRewardStateのみ待つ.
				float waitCanGiveRewardStateElapsedTime = 0.0f;
				// The reward event may arrive after the close event. The coroutine waits up to 3
				// seconds of frame time, then ends with error code "1".
				while (stateFlags.IsOn ((uint)StateFlag.CanGiveReward) == false)
				{
					// 時間かかり過ぎ.
					waitCanGiveRewardStateElapsedTime += UnityEngine.Time.deltaTime;
					if (waitCanGiveRewardStateElapsedTime >= TIME_OUT_RECEIVEREWARDEVENT)
					{
						ViewContents.EnableViewButtons (true);
						ViewContents.ShowPopupError ("1");
						yield break;
					}
					
					yield return null;
				}

				// リワードが確定できたらポイント付与が完了したことを確認してから表示を再考する.
				while (stateFlags.IsOn ((uint)StateFlag.AddPointSucceed) == false)
				{
					// There is no timeout here. The add-point callback sets this flag whatever the
					// result, so the wait ends when the request completes.
					yield return null;
				}

				// 表示を再考する.
				ViewContents.EnableViewButtons (true);
				ViewContents.Refresh ();
			}
		}

		/// <summary>
		/// メディエーションイベント:初期化完了.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnSdkInitializedEvent(string i_adUnitId)
		{
			
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告取得成功.
		/// </summary>
		/// <param name="unitId">Unit identifier.</param>
		protected override void OnRewardedVideoLoadedEvent(string i_adUnitId)
		{
			// 広告の実装.
			ViewContents.EnableViewButtons (true);

			// 再トライだった時は再表示する.
			if (stateFlags.IsOn ((uint)StateFlag.RetryingLoadAd))
			{
				// The retry flag is cleared before calling Show, so one successful load triggers
				// only one re-show.
				RemoveFromStateFlag (StateFlag.RetryingLoadAd);
				Show ();
			}
		}

		/// <summary>
		///  メディエーションイベント:ビデオ広告取得失敗.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoFailedEvent(string i_adUnitId, string i_error)
		{
			// ボタンを有効に戻す.
			ViewContents.EnableViewButtons (true);

			// 広告が見れない旨の表示.
			ViewContents.ShowPopupNoAd();

			// 表示を更新.
			ViewContents.Refresh ();
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告切れ.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoExpiredEvent(string i_adUnitId)
		{

		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告表示.
		/// 広告表示.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoShownEvent(string i_adUnitId)
		{
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告クリック.
		/// 広告クリック.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoClickedEvent(string i_adUnitId)
		{
		}

		/// <summary>
		///  メディエーションイベント:ビデオ広告再生失敗.
		/// 広告を動画再生できなかった場合に発火します.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoFailedToPlayEvent(string i_adUnitId, string i_error)
		{
			// The close handler's coroutine reads this flag, so it must be set before that
			// coroutine runs.
			AddToStateFlag (StateFlag.FailedToPlay);
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告報酬取得.
		/// 実装時にはeligibleForReward == true の時に . 
		/// 報酬付与を行います. 
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		/// <param name="label">Label.</param>
		/// <param name="amount">Amount.</param>
		protected override void OnRewardedVideoReceivedRewardEvent(string i_adUnitId, string i_label, float i_amount)
		{
			// 報酬を受け取ったことを示すフラグを立てる.
			AddToStateFlag (StateFlag.CanGiveReward);

			// ポイント付与処理の呼び出し.
			HttpConnectionVideoAdGachaAddPoint connection = new HttpConnectionVideoAdGachaAddPoint ();
			// The reward flag is set before the request, so the finishing coroutine stops waiting
			// for the reward and starts waiting for the point grant.
			connection.initSendData (NeighUtilityPlugin.getIDFA(), null);

			LayerConnection.ConnectionStart (connection, (i_receiveConnection) => 
			{
				// 通信結果にかかわらず成功したものとして扱う.(エラーならエラー画面パス).
				AddToStateFlag(StateFlag.AddPointSucceed);
			});
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告クローズ.
		/// 広告表示の終了/閉じるボタンを押して広告を閉じたタイミング/. 
		/// 実装時には広告を閉じたタイミングで、
		/// ビデオ広告の状態によってフロー分岐を行います. 
		/// eligibleForReward == true　の場合は、. 
		/// OnRewardedVideoReceivedRewardEventが発火済みで 報酬付与を行います.
		/// eligibleForReward == false　の場合は、 ここで何を行うかは自由です. 
		/// これ以降、Activityは操作が可能です. 
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoClosedEvent(string i_adUnitId)
		{
			// ビデオアド表示後の処理を呼び出す.
			if(finishingProcessOnVideoAdShowRoutine == null)
			{
				// The null check blocks a second coroutine if the close event fires twice. Show
				// clears the field before each new ad.
				finishingProcessOnVideoAdShowRoutine = FinishingProcessOnVideoAdShow();
				OwnerBehaviour.StartCoroutine(finishingProcessOnVideoAdShowRoutine);
			}
		}

		/// <summary>
		/// メディエーションイベント:ビデオ広告アプリ遷移直前.
		/// Activityが非活性化して特定のアプリ (App Store / Google Play) へ遷移するタイミングで発火します.
		/// </summary>
		/// <param name="adUnitId">Ad unit identifier.</param>
		protected override void OnRewardedVideoLeavingApplicationEvent(string i_adUnitId)
		{
		}

		/// <summary>
		/// オブジェクトの破棄.
		/// </summary>
		public abstract override void OnDestroy();

		/// <summary>
		/// 初期化完了.
		/// </summary>
		/// <returns><c>true</c>, if initialized was ised, <c>false</c> otherwise.</returns>
		protected abstract bool IsInitialized();

		/// <summary>
		/// ビデオアドが見れるかどうか.
		/// </summary>
		/// <returns><c>true</c>, if rewarded video was hased, <c>false</c> otherwise.</returns>
		protected abstract bool HasRewardedVideo();

		/// <summary>
		/// ユニットIDの取得.
		/// </summary>
		/// <returns>The ad unit identifier.</returns>
		protected abstract string GetAdUnitId();
	}
}
