/*
 * MoPub video ad source over AdPlatformMobileMopub; its passback target stays None, so a passback
 * ends in the unavailable callback.
 */
using UnityEngine;

namespace VideoAd.Platform
{
	public class VideoAdSSPMoPub : VideoAdSSP
	{
		public VideoAdSSPMoPub() : base(SspId.Mopub, new AdPlatformMobileMopub())
		{
		}
	}
}
