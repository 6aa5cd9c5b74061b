/*
 * Connects the MoPub SDK's static events to the shared AdPlatformMobile handlers and drives
 * rewarded video for one ad unit. Initialize attaches ten listeners, configures four mediated
 * networks and starts the SDK; OnDestroy detaches the same ten. Readiness comes from the SDK
 * itself, so Show and LoadAdRequest do nothing until MoPub reports it is initialized. Unlike the
 * Fluct platform, callbacks reach the overrides directly, without deferral through Update.
 */
using System.Collections.Generic;
using UnityEngine;
using VideoAd.View;

namespace VideoAd.Platform
{
    public class AdPlatformMobileMopub : AdPlatformMobile
    {
		private const string AD_UNIT_ID_PRODUCTION = "YOUR_MOPUB_AD_UNIT_ID_PRODUCTION";
		private const string AD_UNIT_ID_DEVELOPMENT = "YOUR_MOPUB_AD_UNIT_ID_DEVELOPMENT";

        List<string> facebookTestDeviceIds = new List<string>()
        {
            "YOUR_FACEBOOK_TEST_DEVICE_ID"
        };

        public AdPlatformMobileMopub()
        {
        }

        public override void Initialize(MonoBehaviour i_ownerBehaviour)
        {
            base.Initialize(i_ownerBehaviour);

            // リスナーを登録
            MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;

            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
            MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
            MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;

            var config = new MoPub.SdkConfiguration();
            // The configuration carries the same production unit id that Show, LoadAdRequest and
            // HasRewardedVideo use.
            config.AdUnitId = GetAdUnitId();

            // Adapters for Facebook, AdMob, Unity and Maio are handed to the SDK as its mediated
            // networks.
            List<MoPubBase.MediatedNetwork> networks = new List<MoPubBase.MediatedNetwork>
            {
                new MoPub.SupportedNetwork.Facebook(),
                new MoPub.SupportedNetwork.AdMob(),
                new MoPub.SupportedNetwork.Unity(),
                new MoPubExternalMediatedNetwork.AdapterMaio(false),
            };
            config.MediatedNetworks = networks.ToArray();

            MoPub.InitializeSdk(config);
            // Rewarded-video plugins are loaded for the one configured unit right after
            // initialization is started.
            MoPub.LoadRewardedVideoPluginsForAdUnits(new string[] { config.AdUnitId });
            MoPub.EnableLocationSupport(false);
            Debug.Log("AdLog MoPub AdPlatformMobile initialized.");
        }

        public override void OnDestroy()
        {
            // リスナーを解除
            MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;

            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
            MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
            MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
        }

        public override void Show()
        {
            if (!IsInitialized()) return;

            // NOTE : LoadされてないのShowしてくる動きが存在しているがよくわからんのでここで安全確保する（ハマったら怖いので）
            //        Loadされてなかったらして戻る
            if(!HasRewardedVideo())
            {
                // A missing ad turns Show into a load: the retry flag is set, LoadAdRequest is
                // called, and nothing is shown on this call.
                AddToStateFlag(StateFlag.RetryingLoadAd);
                LoadAdRequest();
                return;
            }

            // base.Show runs only when HasRewardedVideo is true, just before the SDK is asked to
            // show the ad.
            base.Show();
            MoPub.ShowRewardedVideo(GetAdUnitId(), null);
        }
       

        private void LoadAdRequest()
        {
            // NOTE : 一応開発環境にMoPubは登録してないので無視して動くようにしておく
            if (!IsInitialized()) return;

            // Every optional targeting argument is null and the fixed coordinates are passed as
            // they stand; the buttons are disabled right after the request goes out.
            MoPub.RequestRewardedVideo(GetAdUnitId(), targetingParameters: null, customerId: null, keywords: null, latitude: 99999.0, longitude: 99999.0, mediatedNetworks: null);
            ViewContents.EnableViewButtons(false);
        }

        protected override bool IsInitialized()
        {
            // Reads the SDK's own flag, so there is no local state to reset; it stays false until
            // the SDK has finished initializing.
            return MoPub.IsSdkInitialized;
        }

        protected override bool HasRewardedVideo()
        {
            // Checks the same unit id that loads and shows use, so an ad loaded for any other unit
            // does not count.
            return MoPub.HasRewardedVideo(GetAdUnitId());
        }

        protected override string GetAdUnitId()
        {
            return AD_UNIT_ID_PRODUCTION;
        }

        /// <summary>
        /// Every override from here down logs and forwards its arguments unchanged to the base
        /// handler.
        /// </summary>
        protected override void OnSdkInitializedEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnSdkInitializedEvent AdUnitID({0})", i_adUnitId);
            base.OnSdkInitializedEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoLoadedEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoLoadedEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoLoadedEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoFailedEvent(string i_adUnitId, string i_error)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoFailedEvent AdUnitID({0}) : {1}", i_adUnitId, i_error);
            base.OnRewardedVideoFailedEvent(i_adUnitId, i_error);
        }

        protected override void OnRewardedVideoExpiredEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoExpiredEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoExpiredEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoShownEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoShownEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoShownEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoClickedEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoClickedEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoClickedEvent(i_adUnitId);
        } 

        protected override void OnRewardedVideoFailedToPlayEvent(string i_adUnitId, string i_error)
        {
            Debug.LogFormat ("MoPubLog OnRewardedVideoFailedToPlayEvent AdUnitID({0}) : {1}", i_adUnitId, i_error);
            base.OnRewardedVideoFailedToPlayEvent(i_adUnitId, i_error);
        }

        /// <summary>
        /// Label and amount come from the SDK and pass through as received, unlike the Fluct
        /// platform, which sends an empty label and 0.
        /// </summary>
        protected override void OnRewardedVideoReceivedRewardEvent(string i_adUnitId, string i_label, float i_amount)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoReceivedRewardEvent AdUnitID({0}) Label({1}) Amount({2})", i_adUnitId, i_label, i_amount);
            base.OnRewardedVideoReceivedRewardEvent(i_adUnitId, i_label, i_amount);
        } 
        
        protected override void OnRewardedVideoClosedEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoClosedEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoClosedEvent(i_adUnitId);
        }

        protected override void OnRewardedVideoLeavingApplicationEvent(string i_adUnitId)
        {
            Debug.LogFormat ("AdLog MoPub OnRewardedVideoLeavingApplicationEvent AdUnitID({0})", i_adUnitId);
            base.OnRewardedVideoLeavingApplicationEvent(i_adUnitId);
        }
    }
}
