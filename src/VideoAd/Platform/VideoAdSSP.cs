using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using VideoAd.View;

namespace VideoAd.Platform
{
	/// <summary>
	/// Wraps one ad platform; when unavailable every call does nothing and no passback is wired.
	/// </summary>
	public class VideoAdSSP
	{
		private AdTargetPlatform platform;

		public VideoAdSSP(SspId i_mediationId, AdTargetPlatform i_platform) {
			SspId = i_mediationId;
			RunPassbackMethod = null;
			platform = i_platform;
			// Read once in the constructor through a virtual call, so subclass overrides must not
			// use subclass fields set in their own constructor.
			IsAvailable = GetStateAvailable();

			if(!IsAvailable) {
				return;
			}

			platform.OnPassbackEvent += OnPassback;
		}

		/// <summary>
		/// 自身のID
		/// </summary>
		public SspId SspId{ get; private set; }

		/// <summary>
		/// パススルー実行ロジックを設定
		/// </Summary>
		public System.Action<SspId> RunPassbackMethod {
			get;
			private set;
		}

		/// <summary>
		/// ビュー内容設定用
		/// </summary>
		public AdViewContents ViewContents{
			set{
				platform.ViewContents = value;
			}
		}

		/// <summary>
		/// 対応のon/off取得
		/// </summary>
		public bool IsAvailable{
			get;
			private set;
		}

		/// <summary>
		/// 初期化をします
		/// </summary>
		public void Initialize( MonoBehaviour i_ownerBehaviour, System.Action<SspId> i_runPassbackMethod ) {
			// Stored even when unavailable, but it is used only from OnPassback, which is never
			// hooked then.
			RunPassbackMethod = i_runPassbackMethod;
			if(!IsAvailable) {
				return;
			}

			platform.Initialize( i_ownerBehaviour );
		}

		public virtual void OnDestroy() {
			if(!IsAvailable) {
				return;
			}

			platform.OnPassbackEvent -= OnPassback;
			platform.OnDestroy();
		}
		
		public virtual void Update() {
			if(!IsAvailable) {
				return;
			}

			platform.Update();
		}

		/// <summary>
		/// 読み込み完了した広告を表示します
		/// </summary>
		public void Show() {
			if(!IsAvailable) {
				return;
			}
			platform.Show();
		}

		/// <summary>
		/// 取得有効状況を取得します
		/// </summary>
		/// <returns><c>true</c>, if state as available was gotten, <c>false</c> otherwise.</returns>
		protected virtual bool GetStateAvailable() {
			return true;
		}

		/// <summary>
		/// パススルー先を取得します
		/// </summary>
		/// <returns>The ssp identifier to passback.</returns>
		public virtual SspId GetSspIdToPassback() {
			return VideoAd.Platform.SspId.None;
		}
		
		/// <summary>
		/// パススルー時の処理
		/// </summary>
		/// <param name="i_onUnavailableCallback">I on unavailable callback.</param>
		private void OnPassback(System.Action i_onUnavailableCallback) {
			// With no passback method given in Initialize, the ad is closed through the
			// unavailable callback.
			if(RunPassbackMethod == null) {
				i_onUnavailableCallback();
				return;
			}

			SspId sspId = GetSspIdToPassback();
			//パススルー先がない場合はそのまま閉じる
			List<SspId> ignoreIds = new List<SspId>(){
				SspId.None,
				SspId,
			};
			// A target of None or of this SSP itself closes the ad instead of passing back
			// forever.
			if(ignoreIds.Contains(sspId)){
				i_onUnavailableCallback();
				return;
			}
			
			RunPassbackMethod(sspId);
		}
	}
}
