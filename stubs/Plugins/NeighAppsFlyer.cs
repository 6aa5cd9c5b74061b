// Stand-in for the AppsFlyer analytics plugin (no device, service not rebuilt): the events are not sent.
using UnityEngine;

public class NeighAppsFlyer : MonoBehaviour
{
	public static void SendLoginEvent()
	{
	}

	public static void SendTutorialCompletionEvent()
	{
	}

	public static void SendPurchaseFinishedEvent(string productId, string orderId, string price)
	{
	}

	public static void SendSecretaryMissionFinished()
	{
	}
}
