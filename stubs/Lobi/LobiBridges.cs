// Stand-in for the Lobi chat SDK (the service is not rebuilt): not signed in; a sign-up or account link answers its callback with a failure status.
using UnityEngine;

public static class LobiCoreBridge
{
	public static string ClientId { get; private set; }
	public static string AccountBaseName { get; private set; }

	public static void SetClientId(string clientId)
	{
		ClientId = clientId;
	}

	public static void SetAccountBaseName(string baseName)
	{
		AccountBaseName = baseName;
	}

	public static bool IsSignedIn()
	{
		return false;
	}
}

public static class LobiCoreAPIBridge
{
	/// <summary>The SDK's answer for a fatal error (APIStatusCode.FatalError): the service is not there.</summary>
	private const string NotAvailable = "{\"status_code\":102,\"error\":\"Lobi not available\"}";

	public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName, string encryptedExternalId = null, string iv = null)
	{
		Answer(gameObjectName, callbackMethodName);
	}

	public static void UpdateEncryptedExternalId(string gameObjectName, string callbackMethodName, string encryptedExternalId, string iv)
	{
		Answer(gameObjectName, callbackMethodName);
	}

	// The SDK answers by a message to the named object, as Unity's native plugins do.
	private static void Answer(string gameObjectName, string callbackMethodName)
	{
		GameObject target = GameObject.Find(gameObjectName);
		if (target != null)
		{
			target.SendMessage(callbackMethodName, NotAvailable);
		}
	}
}

public static class LobiChatBridge
{
	public static void SetFriendsList(string[] externalIds)
	{
	}

	/// <summary>No chat view to show.</summary>
	public static void PresentGroupList()
	{
	}
}
