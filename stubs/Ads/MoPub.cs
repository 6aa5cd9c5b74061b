// Stand-in for the MoPub ad SDK (the ad service is not rebuilt): the SDK initializes, but no ad ever loads; requests fail through MoPubManager's events on the next frame.
using System.Collections.Generic;

public class MoPubBase
{
	/// <summary>An ad network the SDK mediates, named by its adapter classes.</summary>
	public class MediatedNetwork
	{
		public string AdapterConfigurationClassName { get; set; }
		public string MediationSettingsClassName { get; set; }
	}

	public static class SupportedNetwork
	{
		public class Facebook : MediatedNetwork
		{
		}

		public class AdMob : MediatedNetwork
		{
		}

		public class Unity : MediatedNetwork
		{
		}
	}

	public class SdkConfiguration
	{
		public string AdUnitId { get; set; }
		public MediatedNetwork[] MediatedNetworks { get; set; }
	}
}

public class MoPub : MoPubBase
{
	public static bool IsSdkInitialized { get; private set; }

	public static bool LocationSupport { get; private set; }

	public static void InitializeSdk(SdkConfiguration config)
	{
		IsSdkInitialized = true;
		MoPubManager.PostSdkInitialized(config.AdUnitId);
	}

	public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
	{
	}

	public static void EnableLocationSupport(bool shouldUseLocation)
	{
		LocationSupport = shouldUseLocation;
	}

	/// <summary>No ad service: the load fails (no fill).</summary>
	public static void RequestRewardedVideo(string adUnitId, Dictionary<string, string> targetingParameters = null, string customerId = null, string keywords = null, double latitude = 99999.0, double longitude = 99999.0, MediatedNetwork[] mediatedNetworks = null)
	{
		MoPubManager.PostRewardedVideoFailed(adUnitId, "NO_FILL: ad service not available");
	}

	/// <summary>Never true: no ad loads.</summary>
	public static bool HasRewardedVideo(string adUnitId)
	{
		return false;
	}

	public static void ShowRewardedVideo(string adUnitId, string customData = null)
	{
		MoPubManager.PostRewardedVideoFailedToPlay(adUnitId, "no ad loaded");
	}
}
