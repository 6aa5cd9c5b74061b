/*
 * Title-side takeover screen with three routes: starting over in the prologue, continuing through
 * the account bridge's transferAccount, or taking over play data tied to this device's token. The
 * device-token route makes two requests. The check request's reply fills a confirmation dialog and
 * stores the invite id. On YES, a takeover request reuses that stored id, and on success the
 * screen connects chat and moves to the farm scene. Dialog callbacks are passed as method-name
 * strings, so those strings must keep matching the method names.
 */
using UnityEngine;

public class LayerTakeOver : LayerBase
{
	/// <summary>
	/// Invite id from the last successful check. It stays empty until recvDeviceToken sees success
	/// code 1, and both the takeover request and the chat connection read it later.
	/// </summary>
	private string takeOverDeviceTokenInviteId = string.Empty;
	
	private GameObject panelAnchorBottom;
	private GameObject panelAnchorUp;

	/////////////////////////////////////////////////////////
	void Start()
	{
		this.panelAnchorBottom = transform.Find("Anchor(Bottom)").gameObject;
		this.panelAnchorUp = transform.Find("Anchor(Up)").gameObject;
		ResolutionSupport.entryAnchorBottom(this.panelAnchorBottom, false);
		ResolutionSupport.entryAnchorUp(this.panelAnchorUp, false);

		// [Windows]引き継ぎなしの導入文字列追加に伴う引き継ぎ部分の非表示対応.
		if(Define.PLATFORM_ID == 4) {
			// Windowsの場合はボタンを非表示.
			Transform tbtn = this.panelAnchorUp.transform.Find("Button(DeviceToken)");
			if(tbtn) {
				GameObject obtn = tbtn.gameObject;
				if(obtn) {
					obtn.SetActive(false);
					// Object.Destroy only takes effect at the end of the frame, so
					// SetActive(false) hides the button at once. After that, Find returns nothing
					// for it.
					Object.Destroy(obtn);
				}
			}
		}
	}

	void OnDestroy()
	{
		ResolutionSupport.clearAnchorBottom(this.panelAnchorBottom);
		ResolutionSupport.clearAnchorUp(this.panelAnchorUp);
	}
	/////////////////////////////////////////////////////////
	void Update()
	{
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyUp(KeyCode.Escape)) {				
				// Android's back key takes the same path as the on-screen back button, sound
				// included.
				this.pushButtonBack();
			}
		}
	}
	/////////////////////////////////////////////////////////

	/////////////////////////////////////////////////////////
	// private method
	/////////////////////////////////////////////////////////
	// 戻るボタン
	void pushButtonBack ()
	{
		SoundManager.playSe(SoundManager.SE.BACK, 1.0f);

		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneTitle", true, true, true, 0.2f);
	}

	// はじめからの場合
	void pushButtonNew ()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("scenePrologue", true, true, true, 0.2f);
	}

	// 継続できる場合
	void pushButtonContinue ()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// No scene change happens here; it waits for OnCallbackTransferAccountFinished.
		SingletonMonoBehaviour<DataManager>.Instance.zaltevikIdBridge.transferAccount(this.OnCallbackTransferAccountFinished);
	}

	// デバイストークンの引き継ぎ
	void pushButtonDeviceToken()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// プラットフォームID.
		string platformId = string.Empty + UtilityProject.getPlatformId();
		
		string deviceToken = SingletonMonoBehaviour<DataManager>.Instance.appInfo.deviceToken;
		HttpConnectionScriptCheckDeviceToken script = new HttpConnectionScriptCheckDeviceToken();
		// The check sends only the stored device token and the platform id as a string, and
		// recvDeviceToken handles the reply.
		script.initSendData(deviceToken, platformId);
		HttpConnection.CallBack func = new HttpConnection.CallBack(this.recvDeviceToken);
		LayerConnection.ConnectionStart(script, func);
	}

	void callBackTackOver ()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneFarm", true, true, true, 0.2f);
	}

	void recvDeviceToken(HttpConnectionScriptBase script)
	{
		// This is a direct cast, so this handler must only receive the check script it was
		// registered with in pushButtonDeviceToken.
		HttpConnectionScriptCheckDeviceToken scriptCheckDeviceToken = (HttpConnectionScriptCheckDeviceToken)script;
		
		if(scriptCheckDeviceToken.successCode == 1) {
			this.takeOverDeviceTokenInviteId = scriptCheckDeviceToken.inviteId;
			
			string text = "このプレイデータでよろしいでしょうか？\n";
			text += "招待ID："+scriptCheckDeviceToken.inviteId+"\n";
			text += "オーナー名："+scriptCheckDeviceToken.name+"\n";
			text += "馬冠名："+scriptCheckDeviceToken.eponym+"\n";
			text += "プレイ年数："+scriptCheckDeviceToken.date+"\n";
			text += "最後にプレイした日："+scriptCheckDeviceToken.lastPlayDate+"\n";
			
			// YES here leads to callBackDeviceToken, which sends the actual takeover request.
			GameObject dlg = Dialog.start(this.gameObject, -60f, Dialog.STYLE.OK_NG, text, "callBackDeviceToken", null);
		} else {
			GameObject dlg = Dialog.start(this.gameObject, -60f, Dialog.STYLE.OK, "プレイデータは見つかりませんでした。", null, null);
		}
	}
	
	void callBackDeviceToken(Dialog.BUTTON type)
	{
		if(type == Dialog.BUTTON.YES) {
			string takeOverInviteId = this.takeOverDeviceTokenInviteId;
			string deviceToken = SingletonMonoBehaviour<DataManager>.Instance.appInfo.deviceToken;
			string platformId = string.Empty + UtilityProject.getPlatformId();
			string uiid = SingletonMonoBehaviour<PluginManager>.Instance.getUIID();
			
			HttpConnectionScriptTakeOverDeviceToken script = new HttpConnectionScriptTakeOverDeviceToken();
			script.initSendData(takeOverInviteId, deviceToken, platformId, uiid);
			HttpConnection.CallBack func = new HttpConnection.CallBack(this.recvDeviceTokenTakeOver);
			LayerConnection.ConnectionStart(script, func);
		}
	}
	
	void recvDeviceTokenTakeOver(HttpConnectionScriptBase script)
	{
		HttpConnectionScriptTakeOverDeviceToken scriptTakeOverDeviceToken = (HttpConnectionScriptTakeOverDeviceToken)script;
		
		string text = string.Empty;
		string callback = null;
		if(scriptTakeOverDeviceToken.successCode == 1) {
			text = "引継ぎ成功。";
			// Only the success case names a callback, so only success leaves this screen, through
			// callBackTackOver to sceneFarm. Code 2 and any other code just show a message.
			callback = "callBackTackOver";
			// Chat connects with the new invite id once the transfer has succeeded.
			SingletonMonoBehaviour<ChatSession>.Instance.Connect(this.takeOverDeviceTokenInviteId);

		} else if(scriptTakeOverDeviceToken.successCode == 2) {
			text = "マーケットが違うため引継ぎは出来ませんでした。";
		} else {
			text = "失敗しました。";
		}
		
		GameObject dlg = Dialog.start(this.gameObject, -50f, Dialog.STYLE.OK, text, callback, null);
	}

	private void OnCallbackTransferAccountFinished()
	{
		// Clears the scene stack with popAll before pushing the title, unlike the pop-with-push
		// used by the buttons.
		SingletonMonoBehaviour<SceneManager>.Instance.popAll();
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle", false);
	}
}
