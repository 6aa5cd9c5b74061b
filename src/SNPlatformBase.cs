/*
 * Shared base for the share buttons. It reports a finished post to the server for a reward and
 * shows the result dialog. rewardUser sends one request at a time. Its callback either shows a
 * dialog under socialNetworkingUI or, if the server asks to skip the dialog, may reload an
 * enclosing webView. The dialog helpers return null when socialNetworkingUI is missing, and the
 * message variants then set no text.
 */
using UnityEngine;

public class SNPlatformBase : MonoBehaviour {
	private bool isPosting = false;

	public void rewardUser(HttpConnectionScriptSNS.E_REWARD_TYPE i_rewardType = HttpConnectionScriptSNS.E_REWARD_TYPE.POST_SNS) {
		// While a request is in flight, further calls are dropped, not queued; the flag clears
		// only in the callback.
		if (!isPosting) {
			isPosting = true;

			HttpConnectionScriptSNS script = new HttpConnectionScriptSNS();
			script.initSendData(i_rewardType);

			HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.httpConnectionCallback);
			LayerConnection.ConnectionStart (script, callBack);
		}
	}
	private void httpConnectionCallback(HttpConnectionScriptBase script) {
		isPosting = false;
		HttpConnectionScriptSNS _script = (HttpConnectionScriptSNS)script;
		if (!_script.ignoreClientDialog) {
			// A reward of "0" means the reward was already collected, and the message includes the
			// server's shareTime.
			if (_script.reward == "0") {
				createSNSPostMessageDialogWithMessage ( _script.shareTime + "に報酬を受け取り済みです。");
			}
			else {
				createSNSPostMessageDialog();
			}
		}
		else if (_script.reloadWebView) {
			// A reload happens only when the client dialog is skipped; the webView is searched for
			// among this object's parents.
			webView lWebView = UtilityFunction.findInParents<webView>(transform);
			if(lWebView != null) {
				lWebView.forceReload();
			}
		}
	}

	/// <summary>
	/// シェアした時に表示されるダイアログを生成します
	/// </summary>
	protected GameObject createSNSPostMessageDialog() {
		GameObject lParentObj = GameObject.Find("socialNetworkingUI");
		if (lParentObj == null) {
			return null;
		}
		GameObject lDialogObj = (GameObject)Instantiate(Resources.Load("prefabs/Common/socialNetworkingAfterPostMessage"));

		lDialogObj.transform.parent = lParentObj.transform;
		lDialogObj.transform.localScale = Vector3.one;
		lDialogObj.transform.localPosition = new Vector3(0, 10.0f, -100);

		lDialogObj.AddComponent<SNConfirmation>();

		return lDialogObj;
	}
	/// <summary>
	/// シェアした時に表示されるダイアログを生成し、引数で与えられた文章を入力します
	/// </summary>
	/// <param name='i_message'>
	/// 表示したい文章
	/// </param>
	protected GameObject createSNSPostMessageDialogWithMessage(string i_message) {
		GameObject lDialog = createSNSPostMessageDialog ();
		if (lDialog != null) {
			lDialog.transform.Find ("messageLabel").GetComponent<UILabel> ().text = i_message;
		}
		
		return lDialog;
	}

	protected GameObject createSNSPostMessageDialogWithTitleAndMessage(string i_title, string i_message) {
		GameObject lDialog = createSNSPostMessageDialog ();
		if (lDialog != null) {
			lDialog.transform.Find ("confirmTitle").GetComponent<UILabel> ().text = i_title;
			lDialog.transform.Find ("messageLabel").GetComponent<UILabel> ().text = i_message;
		}
		
		return lDialog;
	}
}
