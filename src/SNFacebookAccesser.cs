/*
 * A share button that posts a game event to Facebook through the Prime31 Android plugin. Awake
 * closes any open session, initialises the plugin and registers this object with the scene's
 * Facebook event listener. A click sets a pending flag, then either starts a login or, if the
 * session is already valid, opens the feed dialog at once. showComposer uses up that flag, so it
 * shows a dialog only after a click, and builds the caption from type, postMessage and
 * invitationCode, which SNManager supplies. Each entry point returns early when
 * UtilityFunction.isSupportFacebookSDK reports no support.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class SNFacebookAccesser : SNPlatformBase {
	public int type = 0;
	private SNFacebookEventListener listener = null;
	public string invitationCode = "-1";
	public string postMessage = string.Empty;
	private bool isSessionOpenOnClick = false;

	// Use this for initialization
	void Awake() {
		if( !UtilityFunction.isSupportFacebookSDK() ) {
			return;
		}

		// A session left from before is closed first, so a share after start-up goes through a new
		// login.
		safetyLogoutFromFacebook();
		Prime31.FacebookAndroid.init( true );

		if( this.gameObject != null ) {
			this.listener = GameObject.Find( "SNSListener/FacebookEventListener" ).GetComponent<SNFacebookEventListener>();
			if( this.listener != null ) {
				this.listener.setListenerCatchGameObject( this.gameObject );
			}
		}
	}

	void safetyLoginToFacebook() {
		if( !UtilityFunction.isSupportFacebookSDK() ) {
			return;
		}

		safetyLogoutFromFacebook();
		FacebookAndroid.login();
	}
	void safetyLogoutFromFacebook() {
		if( !UtilityFunction.isSupportFacebookSDK() ) {
			return;
		}

		if( FacebookAndroid.getAccessToken() != string.Empty ) {
			FacebookAndroid.logout();
		}
	}

	void OnClick() {
		if( !UtilityFunction.isSupportFacebookSDK() ) {
            createSNSPostMessageDialogWithTitleAndMessage("Facebook投稿機能はご利用できません", "お使いの端末のOSバージョンでは、\nFacebook投稿機能がご利用できません。\nご利用には、iOSバージョン6.0以上が必要です。");
			return;
		}

		if (this.listener == null) {
			Debug.Log ("(SNFaceBook) Listener is not set.");
			return;
		}

		switch (this.type) {
		case SNManager.SN_CAMPAIGN:
			Debug.Log ("(SNFaceBook) FB SN_CAMPAIGN");
			break;

		case SNManager.SN_WINNERS_CIRCLE:
			Debug.Log ("(SNFaceBook) FB SN_WINNERS_CIRCLE");
			break;

		case SNManager.SN_NEW_BORN:
			Debug.Log ("(SNFaceBook) FB SN_NEW_BORN");
			break;
		}

		// Set before logging in, so showComposer, whether called below or later from elsewhere,
		// knows a click asked for it; isPostClick exposes the flag.
		this.isSessionOpenOnClick = true;

		if( ! FacebookAndroid.isSessionValid() ) {
			safetyLoginToFacebook();
		}
		else {
			showComposer();
		}
	}
	public bool isPostClick() {
		return this.isSessionOpenOnClick;
	}
	public void showComposer() {		
		if( !UtilityFunction.isSupportFacebookSDK() ) {
			return;
		}

		if( !this.isSessionOpenOnClick ) {
			return;
		}
		// Cleared before the dialog opens, so a second call without a new click returns early and
		// shows nothing.
		this.isSessionOpenOnClick = false;

		string lMessage = string.Empty;
		string lImageSourceURL = string.Empty;
		string lLinkURL = "http://www.game.example";
		string lLinkName = "Derby Impact";

		switch (this.type) {
		case SNManager.SN_CAMPAIGN:
			// "-1" is the default that means no code was received; with a real code the caption
			// gets a second line that carries it.
			if (this.invitationCode != "-1") {
				lMessage = this.postMessage + "\n【プレゼントが貰える招待コード】" + this.invitationCode;
			}
			else {
				lMessage = this.postMessage;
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

		Dictionary<string,string> lParams = new Dictionary<string,string>() {
			{ "caption", lMessage },
			{ "picture", lImageSourceURL },
			{ "link", lLinkURL },
			{ "name", lLinkName }
		};

		FacebookAndroid.showDialog( "stream.publish", lParams );
	}
}
