/*
 * Runs Lobi sign-up and the chat group list as a state machine that Update ticks each frame.
 * SignUp stores a completion callback and enters the sign-up state, whose Begin action starts a
 * coroutine. That coroutine gets an IV and an external id from the server. It then either signs up
 * with the stored player name or attaches a new external id to an account that is already signed
 * in, polling bit flags that the SDK's named callbacks set. On success the launch state fetches
 * friend ids, opens the group list, clears the flags, runs the callback and returns to idle. A
 * failing callback opens a dialog whose YES button does the same reset.
 */
using Beltelio.Lobi.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class LobiLauncher : MonoBehaviour
{
	/// <summary>
	/// These are bit values for signUpProcessFlag, with SignUpWithBaseNameSuccess implicitly 2. The
	/// code passes the matching raw numbers (1u, 2u, 4u, 8u, 16u) rather than the members.
	/// </summary>
	private enum SignUpProcessFlags
	{
		OnCallSignUpWithBaseName = 1,
		SignUpWithBaseNameSuccess,
		AlreadyCreateAccount = 4,
		OnCallUpdateEncryptedExternalId = 8,
		UpdateEncryptedExternalIdSuccess = 0x10
	}

	public const string clientId = "YOUR_LOBI_CLIENT_ID";

	public const string defaultUserName = "ダビパクオーナー";

	/// <summary>
	/// It may be null. It runs after a successful launch or when the failure dialog is confirmed.
	/// </summary>
	private Action lanchCompletedCallBack;

	private StateMachine stateMachine = new StateMachine();

	/// <summary>
	/// SDK callbacks write these bits and the sign-up coroutine polls them.
	/// </summary>
	private Flag signUpProcessFlag = new Flag();

	private void Awake()
	{
		stateMachine.SetState(State_Idle, true);
	}

	private void Start()
	{
		LobiCoreBridge.SetClientId(clientId);
	}

	private void OnDestroy()
	{
		if (stateMachine.IsSameState(State_ChatViewLaunch) && !ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
		}
	}

	private void Update()
	{
		stateMachine.Execute();
	}

	public void SignUp(Action i_callBackFunction = null)
	{
		lanchCompletedCallBack = i_callBackFunction;
		stateMachine.SetState(State_SignUp, true);
	}

	private IEnumerator SignUpProcess()
	{
		// The HTTP callback writes these locals and sets isGetExternalId last, so the loop below
		// exits only after iv, externalId and isNewExternalId are filled.
		bool isGetExternalId = false;
		string iv = string.Empty;
		string externalId = string.Empty;
		bool isNewExternalId = false;
		HttpConnectionLobiCreateIV connection = new HttpConnectionLobiCreateIV();
		connection.initSendData();
		HttpConnection.CallBack callBack = delegate(HttpConnectionScriptBase i_receivedConnection)
		{
			HttpConnectionLobiCreateIV httpConnectionLobiCreateIV = (HttpConnectionLobiCreateIV)i_receivedConnection;
			iv = httpConnectionLobiCreateIV.IV;
			externalId = httpConnectionLobiCreateIV.ExternalId;
			isNewExternalId = httpConnectionLobiCreateIV.IsNewExternalId;
			isGetExternalId = true;
		};
		LayerConnection.ConnectionStart(connection, callBack);
		while (!isGetExternalId)
		{
			yield return null;
		}
		// Both values must be non-empty. For example, an id with an empty IV falls back to the
		// plain SignupWithBaseName call.
		bool hasExternalId = !string.IsNullOrEmpty(externalId) && !string.IsNullOrEmpty(iv);
		// The saved "NAME" preference is used, or defaultUserName's text when none is stored.
		string userName = PreviewLabs.PlayerPrefs.GetString("NAME", "ダビパクオーナー");
		LobiCoreBridge.SetAccountBaseName(userName);
		if (!LobiCoreBridge.IsSignedIn())
		{
			Debug.Log("LobiLauncher : SignUpProcess IsSignedIn false");
			if (hasExternalId)
			{
				// The callback name must match OnCallbackSignupWithBaseName. That method sets bit
				// 1 whether or not sign-up succeeded.
				LobiCoreAPIBridge.SignupWithBaseName(base.name, "OnCallbackSignupWithBaseName", userName, externalId, iv);
				while (!signUpProcessFlag.IsOn(1u))
				{
					yield return null;
				}
			}
			else
			{
				LobiCoreAPIBridge.SignupWithBaseName(base.name, "OnCallbackSignupWithBaseName", userName);
				while (!signUpProcessFlag.IsOn(1u))
				{
					yield return null;
				}
			}
			// Bit 2 is set only on success. On failure the coroutine ends here, and the dialog
			// opened by the callback resets the state.
			if (!signUpProcessFlag.IsOn(2u))
			{
				Debug.Log("LobiLauncher SignUpProcess : SignUpWithBaseNameSuccess is false");
				yield break;
			}
		}
		else
		{
			Debug.Log("LobiLauncher : SignUpProcess IsSignedIn true");
			// When already signed in, the id is attached only if the server reports it as new;
			// otherwise no SDK call is made.
			if (hasExternalId && isNewExternalId)
			{
				Debug.Log("LobiLauncher : SignUpProcess Attaching new ExternalId.");
				LobiCoreAPIBridge.UpdateEncryptedExternalId(base.gameObject.name, "OnCallbackUpdateEncryptedExternalId", externalId, iv);
				while (!signUpProcessFlag.IsOn(8u))
				{
					yield return null;
				}
				if (!signUpProcessFlag.IsOn(16u))
				{
					Debug.Log("LobiLauncher SignUpProcess : UpdateEncryptedExternalIdSuccess is false");
					yield break;
				}
			}
			// Bit 4 records that the account already existed.
			signUpProcessFlag.Add(4u);
		}
		uint hasLobiAccount = 0u;
		while (!signUpProcessFlag.IsOn(hasLobiAccount))
		{
			yield return null;
		}
		stateMachine.SetState(State_ChatViewLaunch, true);
	}

	private IEnumerator ChatViewLaunchProcess()
	{
		List<string> friendExternalIds = null;
		bool onRecievedLobiLaunchConnection = false;
		HttpConnectionLobiLaunch connection = new HttpConnectionLobiLaunch();
		connection.initSendData();
		HttpConnection.CallBack callBack = delegate(HttpConnectionScriptBase i_receivedConnection)
		{
			onRecievedLobiLaunchConnection = true;
			HttpConnectionLobiLaunch httpConnectionLobiLaunch = (HttpConnectionLobiLaunch)i_receivedConnection;
			friendExternalIds = httpConnectionLobiLaunch.FriendExternalIds;
		};
		LayerConnection.ConnectionStart(connection, callBack);
		while (!onRecievedLobiLaunchConnection)
		{
			yield return null;
		}
		// A null or empty list becomes an empty array, so SetFriendsList never receives null.
		if (friendExternalIds != null && friendExternalIds.Count > 0)
		{
			LobiChatBridge.SetFriendsList(friendExternalIds.ToArray());
		}
		else
		{
			LobiChatBridge.SetFriendsList(new string[0]);
		}
		LobiChatBridge.PresentGroupList();
		// Flags are cleared after a successful launch, and after a failure dialog, so a later
		// SignUp call waits on fresh callbacks.
		signUpProcessFlag.Clear();
		if (lanchCompletedCallBack != null)
		{
			lanchCompletedCallBack();
		}
		stateMachine.SetState(State_Idle, true);
	}

	private void OnCallbackSignupWithBaseName(string i_message)
	{
		Debug.Log("LobiLauncher : OnCallbackSignupWithBaseName called : " + i_message);
		signUpProcessFlag.Add(1u);
		if (!CallbackMessageErrorDetecter(i_message))
		{
			signUpProcessFlag.Add(2u);
			return;
		}
		// The dialog reports back through OnCallbackSignupFailedDialogOK on this object, so that
		// name must match the method below.
		GameObject gameObject = Dialog.start(base.gameObject, 0f, Dialog.STYLE.OK, "Lobiアカウントの作成に失敗しました。\n再度お試しください。", "OnCallbackSignupFailedDialogOK", base.gameObject);
		gameObject.transform.position = new Vector3(0f, 0f, -100f);
	}

	private void OnCallbackSignupFailedDialogOK(Dialog.BUTTON i_type)
	{
		// Only YES resets; any other button leaves the flags and the current state as they are.
		if (i_type == Dialog.BUTTON.YES)
		{
			signUpProcessFlag.Clear();
			if (lanchCompletedCallBack != null)
			{
				lanchCompletedCallBack();
			}
			stateMachine.SetState(State_Idle, true);
		}
	}

	private void OnCallbackUpdateEncryptedExternalId(string i_message)
	{
		Debug.Log("LobiLauncher : OnCallbackUpdateEncryptedExternalId called : " + i_message);
		signUpProcessFlag.Add(8u);
		if (!CallbackMessageErrorDetecter(i_message))
		{
			signUpProcessFlag.Add(16u);
			return;
		}
		GameObject gameObject = Dialog.start(base.gameObject, 0f, Dialog.STYLE.OK, "Lobiアカウントとの紐付けに失敗しました。\n再度お試しください。", "OnCallbackSignupFailedDialogOK", base.gameObject);
		gameObject.transform.position = new Vector3(0f, 0f, -100f);
	}

	private void State_Idle()
	{
	}

	private void State_SignUp()
	{
		// The state only assigns Begin; the coroutine starts when stateMachine runs that action.
		stateMachine.Begin = delegate
		{
			StartCoroutine(SignUpProcess());
		};
	}

	private void State_ChatViewLaunch()
	{
		stateMachine.Begin = delegate
		{
			StartCoroutine(ChatViewLaunchProcess());
		};
	}

	private bool CallbackMessageErrorDetecter(string i_message)
	{
		// The message is unescaped and stripped of spaces and newlines before JSON parsing, which
		// also removes spaces inside string values.
		string text = Regex.Unescape(i_message);
		text = text.Replace(" ", string.Empty);
		text = text.Replace("\n", string.Empty);
		Debug.Log(text);
		JSONObject data = new JSONObject(text, -2, false, false);
		// The method returns true for an error. A missing status_code reads as -1 and counts as an
		// error, as do FatalError, NetworkError and ResponseError; every other code counts as
		// success.
		int num = JsonUtility.getByJsonToStringWithParseInteger(data, "status_code", -1);
		if (num == -1)
		{
			return true;
		}
		bool result = false;
		switch ((APIStatusCode)num)
		{
		default:
			result = false;
			break;
		case APIStatusCode.FatalError:
		case APIStatusCode.NetworkError:
		case APIStatusCode.ResponseError:
			result = true;
			break;
		}
		return result;
	}
}
