/*------------------------------------------------
環境設定GUI用スクリプト
--------------------------------------*/

using UnityEngine;

/// <summary>
/// Works as a modal settings window: Apply, after saving, and Cancel both close it by destroying
/// its own GameObject.
/// </summary>
public class EnvSettingsGUI : MonoBehaviour
{
	// 招待ID
	[SerializeField]
	private UIInput inviteIdInput;
	// 環境名
	[SerializeField]
	private UIInput	 envNameInput;
	// 環境固定名
	[SerializeField]
	private UIInput envStaticNameInput;
	// UIID
	[SerializeField]
	private UILabel uiidLabel;

	// UIIDを取得ボタン
	[SerializeField]
	private UIButtonMessage findUiidButtonMessage;
	// 適用ボタン
	[SerializeField]
	private UIButtonMessage applyButtonMessage;
	// 初期化ボタン
	[SerializeField]
	private UIButtonMessage resetButtonMessage;
	// キャンセルボタン
	[SerializeField]
	private UIButtonMessage cancelButtonMessage;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start() {
		// 環境情報ラベルに設定
		this.ApplyAppEnvSettingsToLabel();
		// UIIDを取得ボタンイベント設定
		UtilityNGUI.SetButtonMessageEvent(this.findUiidButtonMessage.gameObject, this.gameObject, "OnPushButtonFindUiid", UIButtonMessage.Trigger.OnClick);
		// 適用ボタンイベント設定
		UtilityNGUI.SetButtonMessageEvent(this.applyButtonMessage.gameObject, this.gameObject, "OnPushButtonApply", UIButtonMessage.Trigger.OnClick);
		// 初期化ボタンイベント設定
		UtilityNGUI.SetButtonMessageEvent(this.resetButtonMessage.gameObject, this.gameObject, "OnPushButtonReset", UIButtonMessage.Trigger.OnClick);
		// キャンセルボタンイベント設定
		UtilityNGUI.SetButtonMessageEvent(this.cancelButtonMessage.gameObject, this.gameObject, "OnPushButtonCancel", UIButtonMessage.Trigger.OnClick);
	}

	/// <summary>
	/// 環境情報ラベルに反映
	/// </summary>
	private void ApplyAppEnvSettingsToLabel() {
		// The UIID label is always shown, but the two name inputs are optional scene references,
		// checked with Unity's object-to-bool test, so a window may leave either unassigned.
		this.uiidLabel.text = AppEnvSettings.EnvUiid;
		if (this.envNameInput) {
			this.envNameInput.label.text = AppEnvSettings.EnvName;
		}
		if (this.envStaticNameInput) {
			this.envStaticNameInput.label.text = AppEnvSettings.EnvStaticName;
		}
	}

	/// <summary>
	///  URLリクエストからhttp response codeを取得する
	/// </summary>
	/// <param name="i_url">Url.</param>
	/// <returns>The http status code.</returns>
	private System.Net.HttpStatusCode GetHttpStatusCode(string i_url) {
		// The request is synchronous, so the calling frame waits until a response arrives or the
		// request fails.
		System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(i_url);
		System.Net.HttpWebResponse response = null;
		System.Net.HttpStatusCode statusCode = System.Net.HttpStatusCode.OK;

		// With no proxy set, the request goes directly to the host.
		request.Proxy = null;	// プロキシ通信を無効にする
		try {
			response = (System.Net.HttpWebResponse)request.GetResponse();
			statusCode = response.StatusCode;
		} catch (System.Net.WebException e) {
			// A non-success status such as 404 arrives as a WebException that still carries the
			// response, so its status code is returned instead of thrown; only failures with no
			// response at all, such as a lookup failure or timeout, are rethrown.
			response = (System.Net.HttpWebResponse)e.Response;
			if (response != null) {
				statusCode = response.StatusCode;
			} else {
				throw;
			}
		} finally {
			// Closing the response in finally frees the connection on both the success and error
			// paths.
			if (response != null) {
				response.Close();
			}
		}

		return statusCode;
	}

	/// <summary>
	/// 環境接続テストに合格したか取得
	/// </summary>
	/// <returns>true:通過 false:失敗</returns>
	private bool IsPassConnectionTestToEnv(string i_testEnv) {
		// The environment name is appended directly to the fixed base address, so an empty name
		// tests the base address itself.
		System.Net.HttpStatusCode connectResult = this.GetHttpStatusCode(
			"http://game.example/" + i_testEnv);
		// Any status other than 200 counts as a failed test, and the user is told to check the
		// name.
		if (connectResult != System.Net.HttpStatusCode.OK) {
			Dialog.start(
				this.gameObject,
				-100f,
				Dialog.STYLE.OK,
				"「" + i_testEnv + "」" +
				"\n" +
				"の接続先が見つかりません。" +
				"\n" +
				"設定を見直してください。",
				string.Empty, null
			);
			return false;
		}
		return true;
	}

	/// <summary>
	/// 招待IDからUIIDの取得が完了した
	/// </summary>
	private void OnCallbackDevelopmentFindUiid(HttpConnectionScriptBase i_connection) {
		// The cast holds because this callback is only registered in OnPushButtonFindUiid,
		// together with a connection of this type.
		HttpConnectionDevelopmentFindUiid httpConnection = (HttpConnectionDevelopmentFindUiid)i_connection;

		// An empty or null UIID means no account matched, and the label keeps its previous value.
		if (string.IsNullOrEmpty(httpConnection.Uiid)) {
			Dialog.start(
				this.gameObject,
				-10f,
				Dialog.STYLE.OK,
				"アカウントが見つかりませんでした。" +
				"\n" +
				"招待ID、プラットフォームを確認してください。" +
				"\n\n" +
				"[ff0000]同一プラットフォームで作成した招待IDのみ有効[-]",
				string.Empty, null
			);
			return;
		}
		this.uiidLabel.text = httpConnection.Uiid;
	}

	/// <summary>
	/// UIIDを取得ボタン
	/// </summary>
	void OnPushButtonFindUiid() {
		HttpConnectionDevelopmentFindUiid httpConnection = new HttpConnectionDevelopmentFindUiid();
		// The invite ID typed by the user is sent with this build's platform ID; the reply comes
		// back later through the callback, not here.
		httpConnection.initSendData(this.inviteIdInput.label.text, Define.PLATFORM_ID);

		HttpConnection.CallBack callback = new HttpConnection.CallBack(this.OnCallbackDevelopmentFindUiid);
		LayerConnection.ConnectionStart(httpConnection, callback);
	}

	/// <summary>
	/// 適用ボタン
	/// </summary>
	void OnPushButtonApply() {
		// 環境名入力がある時だけEnvName変更
		if (this.envNameInput) {
			string envName = this.envNameInput.label.text;
			// 接続テスト成功後に変更に応じてEnvName保存する
			if (this.IsPassConnectionTestToEnv(envName) == false) {
				// Returning here, before anything is saved, means a failed test leaves the static
				// name and UIID unchanged as well.
				return;
			}
			// 適用
			AppEnvSettings.EnvName = envName;
		}
		// The static name is saved without a connection test.
		if (this.envStaticNameInput) {
			string envStaticName = this.envStaticNameInput.label.text;
			// 適用
			AppEnvSettings.EnvStaticName = envStaticName;
		}
		// 適用
		AppEnvSettings.EnvUiid = this.uiidLabel.text;

		// キャンセル処理
		this.OnPushButtonCancel();
	}

	/// <summary>
	/// 初期化ボタン
	/// </summary>
	void OnPushButtonReset() {
		// 初期化
		AppEnvSettings.ResetEnvUiid();
		// After every value is reset, the labels are reloaded from AppEnvSettings so they show the
		// reset values.
		AppEnvSettings.ResetEnvName();
		AppEnvSettings.ResetEnvStaticName();

		// 環境情報ラベルに設定
		this.ApplyAppEnvSettingsToLabel();
	}

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	void OnPushButtonCancel() {
		// ウィンドウをDestroyする
		Object.Destroy(this.gameObject);
	}
}
