/*
 * Fluct video ad source that is available only from Android API level 19 and names MoPub as its
 * passback target.
 */
using UnityEngine;

namespace VideoAd.Platform
{
	public class VideoAdSSPFluct : VideoAdSSP
	{
		private const float FLUCT_AVAILABLE_IOS_VERSION = 9.0f;
		private const int FLUCT_AVAILABLE_API_LEVEL = 19;

		public VideoAdSSPFluct() : base(SspId.Fluct, new AdPlatformMobileFluct())
		{
		}

		protected override bool GetStateAvailable()
		{
			// The base constructor checks this, so an unavailable instance never subscribes to
			// passback events.
			return UtililyAndroid.apiLevel >= FLUCT_AVAILABLE_API_LEVEL;
		}

		/// <summary>
		/// パススルー先を取得します
		/// </summary>
		/// <returns>The ssp identifier to passback.</returns>
		public override SspId GetSspIdToPassback()
		{
			return SspId.Mopub;
		}
	}
}
