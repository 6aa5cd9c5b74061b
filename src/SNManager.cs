/*
 * Holds the Facebook and Twitter share buttons, found as the children buttonFacebook and
 * buttonTwitter, and pushes shared settings into their accesser components. Setting type copies
 * the share kind to both buttons. connectionGetInvitationCode asks the server for an invitation
 * code and post message, and its callback copies both to the buttons, using a fixed text when the
 * message is empty. Awake must run before type is set, or the setter only logs a warning.
 */
using UnityEngine;

public class SNManager : MonoBehaviour {
	//===================================================================
	// Member variables
	//===================================================================
	public int _type = SNManager.SN_CAMPAIGN;
	public GameObject buttonFacebook = null;
	public GameObject buttonTwitter = null;

	/// <summary>
	/// Share kinds that both accessers switch on to choose the message they build.
	/// </summary>
	public const int SN_CAMPAIGN = 0;
	public const int SN_WINNERS_CIRCLE = 1;
	public const int SN_NEW_BORN = 2;

	public string invitationCode = "-1";
	public string postMessage = string.Empty;

	void Awake() {
		this.buttonFacebook = transform.Find ("buttonFacebook").gameObject;
		this.buttonTwitter	= transform.Find ("buttonTwitter").gameObject;
	}
	void OnDestroy() {
		Destroy (this.buttonFacebook);
		Destroy (this.buttonTwitter);
	}

	public void selfDestruct() {
		// Only a campaign share removes the socialNetworkingCampaign object; other kinds leave the
		// scene unchanged.
		if (this.type == SNManager.SN_CAMPAIGN) {
			Destroy( GameObject.Find("socialNetworkingCampaign") );
		}
	}

	// -------------------------------------------------------------------
	// Property
	// -------------------------------------------------------------------
	public int type {
		set {
			this._type = value;

			if (this.buttonFacebook != null && this.buttonTwitter != null) {
				this.buttonFacebook.GetComponent<SNFacebookAccesser>().type = this._type;
				this.buttonTwitter.GetComponent<SNTwitterAccesser>().type = this._type;
			}
			else {
				Debug.LogWarning("(SNManger : Social network UI buttons were null)");
			}
		}
		get {
			return this._type;
		}
	}

	public void connectionGetInvitationCode() {
		HttpConnectionScriptInivitationCode script = new HttpConnectionScriptInivitationCode();
		script.initSendData();

		HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.recievedInvitationCode);
		LayerConnection.ConnectionStart (script, callBack);
	}
	private void recievedInvitationCode(HttpConnectionScriptBase script) {
		HttpConnectionScriptInivitationCode _script = (HttpConnectionScriptInivitationCode)script;
		this.invitationCode = _script.invitationCode;
		this.postMessage = _script.postMessage;

		this.buttonFacebook.GetComponent<SNFacebookAccesser>().invitationCode = this.invitationCode;
		this.buttonTwitter.GetComponent<SNTwitterAccesser>().invitationCode = this.invitationCode;

		// The code has already been copied to both buttons; only an empty message is replaced, and
		// the replacement is set on the buttons below.
		if (this.postMessage.Length <= 0) {
			this.postMessage = "3D競走馬育成ゲーム『ダービーインパクト』をはじめました！一緒に最強馬を作ろう！";
		}

		this.buttonFacebook.GetComponent<SNFacebookAccesser>().postMessage = this.postMessage;
		this.buttonTwitter.GetComponent<SNTwitterAccesser>().postMessage = this.postMessage;

		Debug.Log("(SNManager) recievedInvitationCode fired =>" + this.invitationCode);
	}
}
