// Stand-in for the Noah reward-ad plugin (no device, service not rebuilt): never connected, no Noah id; nothing is sent.
using UnityEngine;

public class NoahManager : MonoBehaviour
{
	public enum ActionId
	{
		TutorialCompleted,
	}

	public bool IsConnected
	{
		get { return false; }
	}

	public string NoahId
	{
		get { return null; }
	}

	public void SendUserId(string userId)
	{
	}

	public void Commit(ActionId actionId)
	{
	}
}
