/*
 * Abstract base that every ad platform extends: it keeps the owner behaviour and view contents,
 * declares the SDK callback set each platform must handle, and forwards passback requests to
 * outside subscribers.
 */
using System;
using UnityEngine;
using VideoAd.View;

namespace VideoAd.Platform
{
    public abstract class AdTargetPlatform
    {
        protected AdTargetPlatform()
        {
        }

        /// <summary>
        /// Only stores the owner; subclasses call it first in their own Initialize.
        /// </summary>
        public virtual void Initialize(MonoBehaviour i_ownerBehaviour)
        {
            OwnerBehaviour = i_ownerBehaviour;
        }

        public abstract void OnDestroy();

        public virtual void Update()
        {
            // NOTE : Fluct用コールバック。Updateは全プラットフォームで必ず存在するのでここに書いちゃえ
        }

        public abstract void Show();
        /// <summary>
        /// Assigned from outside but readable only by subclasses; their Show and load paths call
        /// EnableViewButtons on it, so it must be set before those run.
        /// </summary>
        public AdViewContents ViewContents
        {
            protected get;
            set;
        }

        protected abstract void OnSdkInitializedEvent(string i_adUnitId);
        protected abstract void OnRewardedVideoLoadedEvent(string i_adUnitId);
        protected abstract void OnRewardedVideoFailedEvent(string i_adUnitId, string i_error);
        protected abstract void OnRewardedVideoExpiredEvent(string i_adUnitId);
        protected abstract void OnRewardedVideoShownEvent(string i_adUnitId);
        protected abstract void OnRewardedVideoClickedEvent(string i_adUnitId);
        protected abstract void OnRewardedVideoFailedToPlayEvent(string i_adUnitId, string i_error);
        protected abstract void OnRewardedVideoReceivedRewardEvent(string i_adUnitId, string i_label, float i_amount);
        protected abstract void OnRewardedVideoClosedEvent(string i_adUnitId);
        protected abstract void OnRewardedVideoLeavingApplicationEvent(string i_adUnitId);

        // NOTE : 主に AdGenerator.cs に使われる
        public event Action<Action> OnPassbackEvent
        {
            add { onPassbackEvent += value; }
            remove { onPassbackEvent -= value; }
        }

        protected MonoBehaviour OwnerBehaviour
        {
            get;
            private set;
        }

        private event Action<Action> onPassbackEvent;

        // NOTE : 親元プラットフォームからのパスバックするに失敗してここのプラットフォームで表示する広告が
        //        なく外部のプラットフォームを呼ぶ時に実行される
        protected void OnPassback(Action i_onUnavailableCallback)
        {
            // NOTE : 何かの場合に他プラットフォーム呼び損ねていた時の事を考慮する
            if(onPassbackEvent == null)
            {
                i_onUnavailableCallback();
                return;
            }

            onPassbackEvent(i_onUnavailableCallback);
        }
    }
}
