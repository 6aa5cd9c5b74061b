/*
 * Adapts the Fluct rewarded-video SDK to the shared AdPlatformMobile flow. Initialize builds one
 * RewardedVideo and subscribes six handlers to it, and Show presents a loaded ad or starts a load
 * instead. The SDK handlers do not act at once: each queues a one-shot action through
 * AddToOnUpdateOnce, and the next Update call runs it, which then reaches the logging overrides
 * and the base-class handlers. A load failure whose code is in ErrorCodesToRunPassback goes to
 * OnPassback before the ordinary failure path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VideoAd.View;

namespace VideoAd.Platform
{
    public class AdPlatformMobileFluct : AdPlatformMobile
    {
        /// <summary>
        /// ConvertToErrorCodeEnum parses the SDK's error string as an integer and maps it onto
        /// these values; a number outside this set makes it throw.
        /// </summary>
        private enum ErrorCode
        {
            // エラーの詳細は以下のURLを参考にすること
            // https://github.com/fluct/UnityPlugin/blob/master/doc/doc-ja.md
            Unknown = - 1,

            Timeout = -1000,
            InitializeFailed = -1001,
            LoadFailed = -1002,
            NotReady = -1003,
            NoAds = -1004,
            BadRequest = -1005,
            PlayFailed = -1006,
            WrongConfiguration = -1007,
            NotConnectedToInternet = -1008,
            Expired = -1009,
            VastParseFailed = -1010,
            InvalidApp = -1011,

            PlayServicesUnavailable = -2001,
            IllegalState = -2002,
            NotCertifiedAdNetworkByGooglgPlay = -2003,
        }

        private const string AD_UNIT_ID_PRODUCTION = "YOUR_FLUCT_AD_UNIT_ID_PRODUCTION";
        private const string AD_UNIT_ID_DEVELOPMENT = "YOUR_FLUCT_AD_UNIT_ID_DEVELOPMENT";

        private const string AD_GROUP_ID_PRODUCTION = "YOUR_FLUCT_AD_GROUP_ID_PRODUCTION";
        private const string AD_GROUP_ID_DEVELOPMENT = "YOUR_FLUCT_AD_GROUP_ID_DEVELOPMENT";

        /// <summary>
        /// Set only in Initialize; OnDestroy assumes Initialize has already run.
        /// </summary>
        private Fluct.RewardedVideo rewardVideo = null;
        /// <summary>
        /// Becomes true right after the handlers are attached, without waiting for any SDK
        /// callback; Show and LoadAdRequest do nothing while it is false.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// Pending one-shot actions added by AddToOnUpdateOnce and run by Update; the field is null
        /// when nothing is waiting.
        /// </summary>
        private event Action onUpdateEvent;
        private event Action<object, Fluct.RewardedVideoErrorEventArgs> onUpdateErrorEvent;

        /// <summary>
        /// Only NoAds triggers a passback; every other code goes straight to
        /// OnRewardedVideoFailedEvent.
        /// </summary>
        private List<ErrorCode> ErrorCodesToRunPassback = new List<ErrorCode>
        {
            ErrorCode.NoAds,
        };

        public override void Initialize(MonoBehaviour i_ownerBehaviour)
        {
            base.Initialize(i_ownerBehaviour);

            // Group and unit ids are both the production constants, and GetAdUnitId reports the
            // same unit id.
            rewardVideo = new Fluct.RewardedVideo(AD_GROUP_ID_PRODUCTION, AD_UNIT_ID_PRODUCTION);
            rewardVideo.OnDidLoad += OnDidLoadFluctEvent;
            rewardVideo.OnDidOpen += OnDidOpenFluctEvent;
            rewardVideo.OnDidClose += OnDidCloseFluctEvent;
            rewardVideo.OnShouldReward += OnShouldRewardFluctEvent;
            rewardVideo.OnDidFailToLoad += OnDidFailToLoadFluctEvent;
            rewardVideo.OnDidFailToPlay += OnDidFailToPlayFluctEvent;

            isInitialized = true;
            Debug.Log("AdLog Fluct AdPlatformMobile initialized.");
        }

        /// <summary>
        /// Detaches the same six handlers that Initialize attached.
        /// </summary>
        public override void OnDestroy()
        {
            rewardVideo.OnDidLoad -= OnDidLoadFluctEvent;
            rewardVideo.OnDidOpen -= OnDidOpenFluctEvent;
            rewardVideo.OnDidClose -= OnDidCloseFluctEvent;
            rewardVideo.OnShouldReward -= OnShouldRewardFluctEvent;
            rewardVideo.OnDidFailToLoad -= OnDidFailToLoadFluctEvent;
            rewardVideo.OnDidFailToPlay -= OnDidFailToPlayFluctEvent;
        }

        public override void Update()
        {
            // Invoking the delegate runs each queued action once; each removes itself first, so
            // actions queued during this call wait for the next Update.
            if (onUpdateEvent != null)
            {
                onUpdateEvent();
            }
        }

        public override void Show()
        {
            if (!IsInitialized()) return;

            // Without a loaded ad, Show becomes a load request: the retry flag is set, the buttons
            // are disabled and nothing is presented on this call.
            if(!HasRewardedVideo())
            {
                AddToStateFlag(StateFlag.RetryingLoadAd);
                LoadAdRequest();
                return;
            }

            // base.Show runs only when an ad is available, just before Present.
            base.Show();
            rewardVideo.Present();
        }

        private void LoadAdRequest()
        {
            if (!IsInitialized()) return;

            // The stored invite id, or an empty string when none is saved, is sent as the request
            // targeting.
            string inviteId = UnityEngine.PlayerPrefs.GetString("INVITE_ID", string.Empty);
            Fluct.AdRequestTargeting requestTargeting = new Fluct.AdRequestTargeting(inviteId);
            rewardVideo.Load(requestTargeting);

            // Buttons go disabled as soon as the request is sent, before any load result arrives.
            ViewContents.EnableViewButtons(false);
        }

        protected override bool IsInitialized()
        {
            return isInitialized;
        }

        protected override bool HasRewardedVideo()
        {
            return rewardVideo.HasAdAvailable();
        }

        protected override string GetAdUnitId()
        {
            return AD_UNIT_ID_PRODUCTION;
        }

        /// <summary>
        /// Each override from here down only logs with a Fluct tag and forwards its arguments to
        /// the base handler; the SDK handlers below reach several of them through queued actions.
        /// </summary>
        protected override void OnSdkInitializedEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnSdkInitializedEvent AdUnitID({0})", i_adUnitId);
            base.OnSdkInitializedEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoLoadedEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoLoadedEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoLoadedEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoFailedEvent(string i_adUnitId, string i_error)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoFailedEvent AdUnitID({0}) : {1}", i_adUnitId, i_error);
            base.OnRewardedVideoFailedEvent(i_adUnitId, i_error);
        }

        protected override void OnRewardedVideoExpiredEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoExpiredEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoExpiredEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoShownEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoShownEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoShownEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoClickedEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoClickedEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoClickedEvent(i_adUnitId);
        } 

        protected override void OnRewardedVideoFailedToPlayEvent(string i_adUnitId, string i_error)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoFailedToPlayEvent AdUnitID({0}) : {1}", i_adUnitId, i_error);
            base.OnRewardedVideoFailedToPlayEvent(i_adUnitId, i_error);
        }

        protected override void OnRewardedVideoReceivedRewardEvent(string i_adUnitId, string i_label, float i_amount)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoReceivedRewardEvent AdUnitID({0}) Label({1}) Amount({2})", i_adUnitId, i_label, i_amount);
            base.OnRewardedVideoReceivedRewardEvent(i_adUnitId, i_label, i_amount);
        } 
        
        protected override void OnRewardedVideoClosedEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoClosedEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoClosedEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoLeavingApplicationEvent(string i_adUnitId)
        {
            Debug.LogFormat("AdLog Fluct OnRewardedVideoLeavingApplicationEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoLeavingApplicationEvent(i_adUnitId);
        }

        // ---------------------------------------------------------------------

        private void OnDidLoadFluctEvent(object sender, Fluct.RewardedVideoEventArgs eventArgs)
        {
            // NOTE : fluctのコールバック関数はスレッド的時系列飛び？
            //        Show()前にSODかからないと破綻するのでUnity側に伝搬させて安全に実行させる
            AddToOnUpdateOnce(() =>
            {
                OnRewardedVideoLoadedEvent(eventArgs.UnitId);
            });
        }

        /// <summary>
        /// Opening is not reported here; OnDidCloseFluctEvent reports Shown instead.
        /// </summary>
        private void OnDidOpenFluctEvent(object sender, Fluct.RewardedVideoEventArgs eventArgs)
        {
        }

        private void OnDidCloseFluctEvent(object sender, Fluct.RewardedVideoEventArgs eventArgs)
        {
            // Shown and then Closed are raised in that order inside one queued action, so both
            // land in the same Update.
            AddToOnUpdateOnce(() =>
            {
                OnRewardedVideoShownEvent(eventArgs.UnitId);
                OnRewardedVideoClosedEvent(eventArgs.UnitId);
            });
        }

        private void OnShouldRewardFluctEvent(object sender, Fluct.RewardedVideoEventArgs eventArgs)
        {
            AddToOnUpdateOnce(() =>
            {
                // No label or amount is passed on: the reward is reported with an empty label and
                // 0.
                OnRewardedVideoReceivedRewardEvent(eventArgs.UnitId, string.Empty, 0f);
            });
        }

        private void OnDidFailToLoadFluctEvent(object sender, Fluct.RewardedVideoErrorEventArgs eventArgs)
        {
            AddToOnUpdateOnce(() =>
            {
                // NOTE : パスバック対象のエラーは、該当ゾーンで広告在庫がない場合のみなので
                //        Unity非在庫 - UnityでMoPub呼び損ね - MoPub非在庫 - 通常フローと進む
                if(WhetherPassbackRunErrorCode(eventArgs.ErrorCode))
                {
                    // With no passback subscriber the callback runs at once, so the failure is
                    // still reported; a subscriber decides when, or whether, to run it.
                    OnPassback(() =>
                    {
                        Debug.Log("AdPlatformMobileFluct OnDidFailToLoadFluctEvent : OnPassback unavaliabled.");
                        OnRewardedVideoFailedEvent(eventArgs.UnitId, eventArgs.ErrorCode);
                    });
                }
                    else
                {
                    OnRewardedVideoFailedEvent(eventArgs.UnitId, eventArgs.ErrorCode);
                }
            });
        }

        private void OnDidFailToPlayFluctEvent(object sender, Fluct.RewardedVideoErrorEventArgs eventArgs)
        {
            AddToOnUpdateOnce(() =>
            {
                OnRewardedVideoFailedToPlayEvent(eventArgs.UnitId, eventArgs.ErrorCode);
            });
        }

        /// <summary>
        /// Example: "-1004" maps to NoAds and returns true; "-1002" maps to LoadFailed and returns
        /// false; null or empty returns false; "5" throws ArgumentException and "abc" throws from
        /// int.Parse.
        /// </summary>
        private bool WhetherPassbackRunErrorCode(string i_errorCode)
        {
            ErrorCode? errorCode = ConvertToErrorCodeEnum(i_errorCode);
            if(errorCode == null)
            {
                return false;
            }

            return ErrorCodesToRunPassback.Contains((ErrorCode)errorCode);
        }

        private ErrorCode? ConvertToErrorCodeEnum(string i_errorCode)
        {
            // Null is returned only for null or empty input; any other string must parse as an
            // integer that is an enum member.
            if(string.IsNullOrEmpty(i_errorCode)){ return null ; }

            int errorCode = int.Parse(i_errorCode);
            if(!Enum.IsDefined(typeof(ErrorCode), errorCode))
            {
                throw new ArgumentException();
            }

            return (ErrorCode)errorCode;
        }

        private void AddToOnUpdateOnce(Action i_action)
        {
            // Declared before the lambda is assigned because a lambda cannot refer to a variable
            // inside its own declaration initializer, and the closure needs it to unsubscribe
            // itself.
            Action onceAction = null;
            onceAction = () =>
            {
                // Removal happens before i_action, so an action that throws is still dequeued and
                // will not run again.
                onUpdateEvent -= onceAction;
                i_action();
            };
            onUpdateEvent += onceAction;
        }
    }
}
