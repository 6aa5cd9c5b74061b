/*
 * A club management layer. onFocus fetches the club data. If the player is not in a club, the
 * receive handler switches to the not-joined top layer. Otherwise it fills clubInfo, refreshes the
 * edit view and the search-type button, shows the dissolution view only to the club leader, and
 * allows focus. The manage button checks the message and sends the whole club data. The
 * search-type button toggles the value locally and sends it at once. Dissolution goes through a
 * confirm dialog, a request and a success dialog, then leads to the not-joined top layer.
 */
using UnityEngine;

/// <summary>
/// クラブ管理レイヤー
/// </summary>
public class LayerClubManage : LayerClubBase {

	/// <summary>
	/// クラブ情報
	/// </summary>
	[SerializeField]
	private ClubInformation clubInfo;
	/// <summary>
	/// クラブ情報の変更ビュー
	/// </summary>
	[SerializeField]
	private ClubInformationChanger clubInfoChanger;
	/// <summary>
	/// クラブ管理ボタンオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject manageButtonObject;
	/// <summary>
	/// クラブ解散のビュー
	/// </summary>
	[SerializeField]
	private GameObject dissolutionViewObject;
	/// <summary>
	/// クラブの探しやすさボタンのビューアタリ判定
	/// </summary>
	[SerializeField]
	private UISprite searchTypeButtonSprite;
	/// <summary>
	/// クラブの探しやすさボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel searchTypeButtonLabel;


	/// <summary>
	/// クラブ管理に関する基礎データを取得する
	/// </summary>
	public override void onFocus() {
		HttpConnectionClubContents.ConnectionClubManage connectionClubManage = new HttpConnectionClubContents.ConnectionClubManage();
		connectionClubManage.initSendData<ConnectionBase.SendParameterBase> (null);
		LayerConnection.ConnectionStart(connectionClubManage, OnReceiveClubManage);
	}

	/// <summary>
	/// クラブ管理受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	private void OnReceiveClubManage(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubManage receiveData = (HttpConnectionClubContents.ConnectionClubManage)i_connection;
		if (! receiveData.clubJoinFlag) {
			if(this.ClubScene!= null && !string.IsNullOrEmpty(this.ClubScene.layerNameClubTopNotJoin)) {
				// The switch is immediate and clears history. Returning here leaves isReadyFocus
				// unset.
				this.SwitchLayer(this.ClubScene.layerNameClubTopNotJoin, false, true);
			}
			return;
		}

		this.clubInfo.ApplyData(ref receiveData.clubJson);
		this.clubInfoChanger.ApplyView();
		// The button starts out showing the search type the server returned.
		this.SwitchStateSearchTypeButton(this.clubInfo.ClubInfoData.SearchType);
		if(this.dissolutionViewObject) {
			// The dissolution view is shown only for the OWN_LEADER club type and hidden for every
			// other type.
			if (this.clubInfo.ClubInfoData.ClubType == ClubInformation.CLUB_TYPE.OWN_LEADER) {
				this.dissolutionViewObject.SetActivateSafety(true);
			} else {
				this.dissolutionViewObject.SetActivateSafety(false);
			}
		}
		this.clubInfoChanger.SymbolMaxNum = receiveData.symbolMaxNum;

		//フォーカス可能化
		isReadyFocus = true;
	}

	/// <summary>
	/// クラブ管理ボタンのプッシュハンドラ
	/// </summary>
	private void OnPushButtonClubManage(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1);

		//表示文字数の確認
		if (! this.clubInfoChanger.CheckDisplayableMessage()) {
			Dialog.start(this.gameObject, -1000, Dialog.STYLE.OK, "募集コメントに表示できない文字があります。");
			return;
		}

		//クラブ情報を更新する
		HttpConnectionClubContents.ConnectionClubManageExec.SendParameter parameter = new HttpConnectionClubContents.ConnectionClubManageExec.SendParameter ();
		// Sends the club data held by clubInfo at the moment of the push.
		parameter.clubData = this.clubInfo.ClubInfoData;
		HttpConnectionClubContents.ConnectionClubManageExec connectionClubManageExec = new HttpConnectionClubContents.ConnectionClubManageExec ();
		connectionClubManageExec.initSendData <HttpConnectionClubContents.ConnectionClubManageExec.SendParameter> (parameter);
		LayerConnection.ConnectionStart(connectionClubManageExec, OnReceiveClubManageExec);
	}

	/// <summary>
	/// クラブ管理ボタンのプッシュ結果受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	private void OnReceiveClubManageExec(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubManageExec receiveData = (HttpConnectionClubContents.ConnectionClubManageExec)i_connection;
		// Only the server's message is shown, and the layer is not reloaded.
		Dialog.start(this.gameObject, -1000, Dialog.STYLE.OK, receiveData.message);
	}

	/// <summary>
	/// クラブ探しやすさの更新ハンドリング
	/// </summary>
	/// <param name="i_object"></param>
	public void OnPushButtonSearchTypeChange(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1);

		// Toggles between DEFAULT and STRENGTHEN. Any other value is left unchanged but is still
		// sent below.
		if (this.clubInfo.ClubInfoData.SearchType == ClubInformation.SEARCH_TYPE.DEFAULT) {
			this.clubInfo.ClubInfoData.SearchType = ClubInformation.SEARCH_TYPE.STRENGTHEN;
		} else if (this.clubInfo.ClubInfoData.SearchType == ClubInformation.SEARCH_TYPE.STRENGTHEN) {
			this.clubInfo.ClubInfoData.SearchType = ClubInformation.SEARCH_TYPE.DEFAULT;
		}
		// The button shows the new value before the server replies, and
		// OnReceiveClubSearchTypeChange only shows the returned message.
		SwitchStateSearchTypeButton(this.clubInfo.ClubInfoData.SearchType);

		//探しやすさを更新する
		HttpConnectionClubContents.ConnectionClubSearchTypeChange.SendParameter parameter = new HttpConnectionClubContents.ConnectionClubSearchTypeChange.SendParameter ();
		parameter.searchType = this.clubInfo.ClubInfoData.SearchType;
		HttpConnectionClubContents.ConnectionClubSearchTypeChange connectionClubSearchTypeChange = new HttpConnectionClubContents.ConnectionClubSearchTypeChange ();
		connectionClubSearchTypeChange.initSendData <HttpConnectionClubContents.ConnectionClubSearchTypeChange.SendParameter> (parameter);
		LayerConnection.ConnectionStart (connectionClubSearchTypeChange, OnReceiveClubSearchTypeChange);
	}

	/// <summary>
	/// クラブ探しやすさ更新の受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	private void OnReceiveClubSearchTypeChange (HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubSearchTypeChange receiveData = (HttpConnectionClubContents.ConnectionClubSearchTypeChange)i_connection;
		Dialog.start(this.gameObject, -1000, Dialog.STYLE.OK, receiveData.message);
	}

	/// <summary>
	/// クラブ探しやすさボタンのフォーカス切り替え
	/// </summary>
	/// <param name="i_searchType">設定する探しやすさタイプ</param>
	private void ChangeSearchTypeButton(ClubInformation.SEARCH_TYPE i_searchType)
	{
		// Plays the OK sound and updates only the button; nothing is sent to the server.
		SoundManager.playSe(SoundManager.SE.OK, 1);
		this.SwitchStateSearchTypeButton(i_searchType);
	}

	/// <summary>
	/// クラブ探しやすさボタンのフォーカス処理更新
	/// </summary>
	/// <param name="i_searchType">設定する探しやすさタイプ</param>
	private void SwitchStateSearchTypeButton(ClubInformation.SEARCH_TYPE i_searchType)
	{
		// If either button reference is not set, nothing is updated.
		if (this.searchTypeButtonSprite == null || this.searchTypeButtonLabel == null) {
			return;
		}
		// STRENGTHEN shows a red button labelled ON and DEFAULT a gray one labelled OFF. Any other
		// value leaves the button as it was.
		if (i_searchType == ClubInformation.SEARCH_TYPE.STRENGTHEN) {
			this.searchTypeButtonSprite.spriteName = "CommonButton195_98Red";
			this.searchTypeButtonLabel.text = "ON";
		}
		else if (i_searchType == ClubInformation.SEARCH_TYPE.DEFAULT) {
			this.searchTypeButtonSprite.spriteName = "CommonButton195_98Gray";
			this.searchTypeButtonLabel.text = "OFF";
		}
	}

	/// <summary>
	/// クラブ解散ボタンのプッシュハンドラ
	/// </summary>
	private void OnPushButtonClubDissolution(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1);
		
		// The callback is named as a string, so it must match CallBackClubDissolutionConfirm
		// exactly.
		Dialog.start(base.gameObject, -1000f, Dialog.STYLE.OK_NG, "クラブを解散しますか？", "CallBackClubDissolutionConfirm");
	}

	/// <summary>
	/// クラブ解散の確認結果による分岐
	/// </summary>
	/// <param name="i_button">確認結果</param>
	private void CallBackClubDissolutionConfirm(Dialog.BUTTON i_button)
	{
		switch (i_button) {
		case Dialog.BUTTON.OK: // OK
			
			HttpConnectionClubContents.ConnectionClubDissolutionExec connectionClubDissolutionExec = new HttpConnectionClubContents.ConnectionClubDissolutionExec ();
			// This request sends no parameters.
			connectionClubDissolutionExec.initSendData <ConnectionBase.SendParameterBase> (null);
			LayerConnection.ConnectionStart(connectionClubDissolutionExec, OnReceiveClubDissolutionExec);
			
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// クラブ解散実行受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	private void OnReceiveClubDissolutionExec(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubDissolutionExec receiveData = (HttpConnectionClubContents.ConnectionClubDissolutionExec)i_connection;
		if(receiveData.successFlag){
			// Only a successful dissolution names the callback that leaves this layer.
			Dialog.start (base.gameObject, -1000f, Dialog.STYLE.OK, receiveData.message, "CallBackClubDissolutionSuccess");
		}else{
			Dialog.start (base.gameObject, -1000f, Dialog.STYLE.OK, receiveData.message);
		}
	}

	/// <summary>
	/// クラブ解散成功メッセージ確認コールバック
	/// </summary>
	/// <param name="i_button">OK</param>
	private void CallBackClubDissolutionSuccess(Dialog.BUTTON i_button)
	{
		if (this.ClubScene == null || string.IsNullOrEmpty(this.ClubScene.layerNameClubTopNotJoin)) {
			return;
		}
		// Clears history, so the flow does not lead back to managing the dissolved club.
		this.SwitchLayer(this.ClubScene.layerNameClubTopNotJoin, false, false);
	}
}
