/*
 * Static reporting entry points that other code calls to record conversion, login, session start,
 * tutorial, purchase and mission events. Each Send method first checks CanUserInsight, logging and
 * returning early if it is false, then forwards to NeighAppsFlyer's static event methods or only
 * logs. Awake attaches a NeighAppsFlyer component to this object. SendLogin then runs
 * SendSessionStart, and SendSecretaryMissionFinished also commits a NoahManager action.
 */
using UnityEngine;

public class ApplicationInsight : MonoBehaviour
{
	private void Awake()
	{
		gameObject.AddComponent<NeighAppsFlyer>();
	}

	public static void SendConversion()
	{
		if (CanUserInsight() == false) {
			Debug.Log("ApplicationInsight.SendConversion : Can not use user-insight.");
			return;
		}

		Debug.Log("ApplicationInsight.SendConversion : Finished.");
	}

	public static void SendLogin()
	{
		if (CanUserInsight() == false) {
			Debug.Log("ApplicationInsight.SendLogin : Can not use user-insight.");
			return;
		}

		NeighAppsFlyer.SendLoginEvent();

		// A login also counts as a session start, which runs its own check and log.
		SendSessionStart();
	}

	public static void SendSessionStart()
	{
		if (CanUserInsight() == false) {
			Debug.Log("ApplicationInsight.SendSessionStart : Can not use user-insight.");
			return;
		}

		Debug.Log("ApplicationInsight.SendSessionStart : Finished.");
	}

	public static void SendTutorialFinished()
	{
		if (CanUserInsight() == false) {
			Debug.Log("ApplicationInsight.SendTutorialFinished : Can not use user-insight.");
			return;
		}

		NeighAppsFlyer.SendTutorialCompletionEvent();

		Debug.Log("ApplicationInsight.SendTutorialFinished : Finished.");
	}

	public static void SendPurchaseFinished(string i_productId, string i_orderId, string i_price)
	{
		if (CanUserInsight() == false) {
			Debug.Log("ApplicationInsight.SendPurchaseFinished : Can not use user-insight.");
			return;
		}

		NeighAppsFlyer.SendPurchaseFinishedEvent(i_productId, i_orderId, i_price);

		Debug.Log("ApplicationInsight.SendPurchaseFinished : Finished.");
	}

	public static void SendSecretaryMissionFinished()
	{
		if (CanUserInsight() == false) {
			Debug.Log("ApplicationInsight.SendSecretaryMissionFinished : Can not use user-insight.");
			return;
		}

		NeighAppsFlyer.SendSecretaryMissionFinished();

		// This also depends on the NoahManager singleton instance being available.
		SingletonMonoBehaviour<NoahManager>.Instance.Commit(NoahManager.ActionId.TutorialCompleted);

		Debug.Log("ApplicationInsight.SendSecretaryMissionFinished : Finished.");
	}


	public static bool CanUserInsight()
	{
		// Returns true unconditionally, so every Send method passes its check.
		return true;
	}
}
