/*
 * A Twitter share button built on the Prime31 Android plugin. A click or tweetWithPostMessage
 * calls tweet, which either shows the login dialog or runs a pre-test. The pre-test registers
 * onCallbackPreTestFinished with SNTwitterEventListener and requests the home timeline. When that
 * request finishes, the button either opens a confirmation panel or posts directly. Confirming
 * posts the status and asks the base class for a reward. The listener also calls postPreTest after
 * a successful login, and calls logout or reauthorize when a request fails.
 */
using UnityEngine;
using Prime31;

public class SNTwitterAccesser : SNPlatformBase {
	public int type = SNManager.SN_CAMPAIGN;
	private SNTwitterEventListener listener = null;
	public string invitationCode = "-1";
	public string postMessage = string.Empty;
	private bool useTweetSheet = true;
	/// <summary>
	/// Reward type sent after posting; only tweetWithPostMessage sets it, otherwise it keeps the
	/// enum's default value.
	/// </summary>
	private HttpConnectionScriptSNS.E_REWARD_TYPE rewardType;

	// Use this for initialization
	void Awake() {
		GameObject obj = GameObject.Find ("SNSListener/TwitterEventListener");
		if(obj != null) {
			this.listener = obj.GetComponent<SNTwitterEventListener>();
			if( this.listener != null ) {
				this.listener.addListenerCatchGameObject( this.gameObject );
			}
		}
	}

	void OnDestroy() {
		if( this.listener != null ) {
			// Removes a pending pre-test callback so the listener does not call into a destroyed
			// button.
			this.listener.removeRequestDidFinishEventCallback( this.onCallbackPreTestFinished );
		}
	}

	void OnClick() {
		tweet ();
	}

	public void tweetWithPostMessage(string i_postMessage, HttpConnectionScriptSNS.E_REWARD_TYPE i_rewardType, bool i_useTweetSheet = true) {
		this.postMessage = i_postMessage;
		this.rewardType = i_rewardType;
		tweet (i_useTweetSheet);
	}

	public void tweet(bool i_useTweetSheet = true) {
		if (this.listener == null) {
			Debug.Log ("(SNTwitter) Listener is not set.");
			return;
		}

		this.useTweetSheet = i_useTweetSheet;
		if (TwitterAndroid.isLoggedIn ()) {
			postPreTest ();
		} else {
			displayLogin ();
		}
	}
	public void postPreTest() {
		this.listener.addRequestDidFinishEventCallback( this.onCallbackPreTestFinished );
		// The timeline request serves only as a login check; its result is not read here, only the
		// finish event counts.
		TwitterAndroid.getHomeTimeline();
	}
	private void onCallbackPreTestFinished() {
		// Removed on the first call, so a later finished request does not post again.
		this.listener.removeRequestDidFinishEventCallback( this.onCallbackPreTestFinished );

		// If the button was hidden in the meantime, the post is dropped.
		if( !this.transform.gameObject.activeInHierarchy ) {
			return;
		}

		if (this.useTweetSheet) {
			showTweetComposer();
		}
		else {
			confirmationOKHandler(postMessage);
		}
	}
	private void displayLogin() {
		TwitterAndroid.showLoginDialog(false);
	}
	public void reauthorize() {
		displayLogin();
	}
	public void logout() {
		TwitterAndroid.logout();
	}

	public void showTweetComposer() {
		string lMessage = string.Empty;
		string lImageSourceURL = string.Empty;
		string lLinkURL = "www.game.example";

		switch (this.type) {
		case SNManager.SN_CAMPAIGN:
			// "-1" means no invitation code was received; both campaign texts end with the
			// hashtag.
			if (this.invitationCode != "-1") {
				lMessage = postMessage + " #ダビパク\n【プレゼントが貰える招待コード】" + this.invitationCode;
			}
			else {
				lMessage = postMessage + " #ダビパク";
			}
			break;
		
		case SNManager.SN_WINNERS_CIRCLE:
			RaceWinnersCircleCommon lWinnersCircleCommon = GameObject.Find("resultWinnersCircle").GetComponent<RaceWinnersCircleCommon>();
			lMessage = "【ダービーインパクト】" + lWinnersCircleCommon.snsHash["ownerName"] + "オーナーの" + lWinnersCircleCommon.snsHash["horseName"] + "が" + lWinnersCircleCommon.snsHash["raceName"] + "を制しました！";
			break;

		case SNManager.SN_NEW_BORN:
			LayerBorn lLayerBorn = GameObject.Find("layerBorn(Clone)").GetComponent<LayerBorn>();
			lMessage = "【ダービーインパクト】" + lLayerBorn.ownerName + "オーナーの牧場で仔馬" + lLayerBorn.horseName + "が誕生しました！";
			break;
		}
		addConfirmation(lMessage, lLinkURL);
	}

	private void addConfirmation( string i_messgae, string i_link ) {
		// Only one confirmation panel can exist at a time; a request made while one is open is
		// ignored.
		if( GameObject.Find ("confirmationPanel") != null ) {
			return;
		}
		GameObject confirmationDialog = (GameObject)Instantiate (Resources.Load ("prefabs/Common/socialNetworkingConfirmation"));
		confirmationDialog.name = "confirmationPanel";
		confirmationDialog.transform.parent = base.gameObject.transform.parent;
		confirmationDialog.transform.localScale = Vector3.one;
		confirmationDialog.transform.localPosition = new Vector3 (0, 10.0f, -100);
		SNConfirmation _confirmationDialog = confirmationDialog.GetComponent<SNConfirmation>();
		_confirmationDialog.message = i_messgae + " " + i_link;
		_confirmationDialog.OK_PRESS_EVENT += new SNConfirmation.OKPressEventHandler (confirmationOKHandler);
	}
	private void confirmationOKHandler( string i_message ) {
		if (!TwitterAndroid.isLoggedIn ()) {
			displayLogin ();
			return;
		}

		TwitterAndroid.postStatusUpdate (i_message);
		rewardUser (this.rewardType);
	}
}
