// Stand-in for the MoPub ad SDK (the ad service is not rebuilt): the object that raises the SDK's events, one frame after the request, as the native SDK's messages arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
	public static event Action<string> OnSdkInitializedEvent;
	public static event Action<string> OnRewardedVideoLoadedEvent;
	public static event Action<string, string> OnRewardedVideoFailedEvent;
	public static event Action<string> OnRewardedVideoExpiredEvent;
	public static event Action<string> OnRewardedVideoShownEvent;
	public static event Action<string> OnRewardedVideoClickedEvent;
	public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
	public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
	public static event Action<string> OnRewardedVideoClosedEvent;
	public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

	private static MoPubManager instance;
	private readonly List<Action> pending = new List<Action>();

	internal static void PostSdkInitialized(string adUnitId)
	{
		Post(() => OnSdkInitializedEvent?.Invoke(adUnitId));
	}

	internal static void PostRewardedVideoFailed(string adUnitId, string error)
	{
		Post(() => OnRewardedVideoFailedEvent?.Invoke(adUnitId, error));
	}

	internal static void PostRewardedVideoFailedToPlay(string adUnitId, string error)
	{
		Post(() => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error));
	}

	/// <summary>Queues an event for the next frame, on the manager object (made on first use).</summary>
	private static void Post(Action action)
	{
		if (instance == null)
		{
			instance = new GameObject("MoPubManager").AddComponent<MoPubManager>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.pending.Add(action);
	}

	private void Update()
	{
		List<Action> actions = new List<Action>(this.pending);
		this.pending.Clear();
		actions.ForEach(x => x());
	}
}
