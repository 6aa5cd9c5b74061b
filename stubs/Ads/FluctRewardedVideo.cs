// Stand-in for the fluct ad SDK (the ad service is not rebuilt): a rewarded video that never loads; a load fails (no ads) and a present fails (not ready) through their events.
using System;

namespace Fluct
{
	public class RewardedVideo
	{
		/// <summary>The SDK's error codes for "no ads" and "not ready".</summary>
		private const string NoAds = "-1004";
		private const string NotReady = "-1003";

		public string GroupId { get; private set; }
		public string UnitId { get; private set; }

		public event EventHandler<RewardedVideoEventArgs> OnDidLoad;
		public event EventHandler<RewardedVideoEventArgs> OnDidOpen;
		public event EventHandler<RewardedVideoEventArgs> OnDidClose;
		public event EventHandler<RewardedVideoEventArgs> OnShouldReward;
		public event EventHandler<RewardedVideoErrorEventArgs> OnDidFailToLoad;
		public event EventHandler<RewardedVideoErrorEventArgs> OnDidFailToPlay;

		public RewardedVideo(string groupId, string unitId)
		{
			this.GroupId = groupId;
			this.UnitId = unitId;
		}

		public void Load(AdRequestTargeting targeting)
		{
			if (this.OnDidFailToLoad != null)
			{
				this.OnDidFailToLoad(this, new RewardedVideoErrorEventArgs(this.GroupId, this.UnitId, NoAds));
			}
		}

		public bool HasAdAvailable()
		{
			return false;
		}

		public void Present()
		{
			if (this.OnDidFailToPlay != null)
			{
				this.OnDidFailToPlay(this, new RewardedVideoErrorEventArgs(this.GroupId, this.UnitId, NotReady));
			}
		}
	}
}
