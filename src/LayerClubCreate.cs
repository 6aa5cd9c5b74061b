/*
 * A club creation layer. onFocus requests the base creation data. If the player is already in a
 * club, the receive handler switches to the joined top layer. Otherwise it fills clubInfo,
 * refreshes the edit view, passes on the symbol maximum, sets the guide comment and allows focus.
 * The create button checks that the name and the message can be displayed, then asks for
 * confirmation. On OK, clubInfo's data is sent, and a successful reply leads through a message
 * dialog to the joined top layer.
 */
using UnityEngine;

/// <summary>
/// クラブ作成レイヤー
/// </summary>
public class LayerClubCreate : LayerClubBase {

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
	/// クラブ作成ボタンオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject createButtonObject;
	/// <summary>
	/// クラブ作成の説明コメント
	/// </summary>
	[SerializeField]
	private UILayoutFaceCommentWindow faceCommentWindow;

	/// <summary>
	/// クラブ作成に関する基礎データを取得する
	/// </summary>
	public override void onFocus() {
		HttpConnectionClubContents.ConnectionClubCreate connectionClubCreate = new HttpConnectionClubContents.ConnectionClubCreate();
		// This request sends no parameters.
		connectionClubCreate.initSendData<ConnectionBase.SendParameterBase> (null);
		LayerConnection.ConnectionStart(connectionClubCreate, OnReceiveClubCreate);
	}

	/// <summary>
	/// クラブ作成受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	private void OnReceiveClubCreate(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubCreate receiveData = (HttpConnectionClubContents.ConnectionClubCreate)i_connection;
		if (receiveData.clubJoinFlag) {
			if(this.ClubScene!= null && !string.IsNullOrEmpty(this.ClubScene.layerNameClubTopJoin)) {
				// The switch is immediate and clears history, since a player who already belongs
				// to a club has no use for this screen.
				this.SwitchLayer(this.ClubScene.layerNameClubTopJoin, false, true);
			}
			// Returning here leaves isReadyFocus unset on this layer.
			return;
		}

		// clubJson is passed by reference into ApplyData, which fills clubInfo. ApplyView then
		// runs after it so the view shows the new data.
		this.clubInfo.ApplyData(ref receiveData.clubJson);
		this.clubInfoChanger.ApplyView();
		this.clubInfoChanger.SymbolMaxNum = receiveData.symbolMaxNum;

		//TUTORIAL
		if (receiveData.tutorialFlag == true) {
			// In the tutorial the guide shows three lines; otherwise it shows only the first.
			string[] commentList = new string[] 
				{
					"オーナー！クラブを作成しましょう！",
					"オーナーご自身が会長となり、会員を募集することになります。",
					"クラブ作成時に必要な項目を埋めて、クラブを作成してくださいね♪"
				};
			this.faceCommentWindow.SetComment (commentList);
		}
		else {
			this.faceCommentWindow.SetComment ("オーナー！クラブを作成しましょう！");
		}

		//フォーカス可能化
		isReadyFocus = true;
	}

	/// <summary>
	/// クラブ作成実行ボタンのプッシュハンドラ
	/// </summary>
	public void OnPushButtonClubCreate(GameObject i_object)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1);

		//表示文字数の確認
		if (! this.clubInfoChanger.CheckDisplayableName()) {
			// The name is checked first, and only the first failing check is reported.
			Dialog.start(this.gameObject, -1000, Dialog.STYLE.OK, "クラブ名に表示できない文字があります。");
			return;
		}
		if (! this.clubInfoChanger.CheckDisplayableMessage()) {
			Dialog.start(this.gameObject, -1000, Dialog.STYLE.OK, "募集コメントに表示できない文字があります。");
			return;
		}

		//クラブ作成をする
		Dialog.start(base.gameObject, -1000f, Dialog.STYLE.OK_NG, "クラブを作成します。\nよろしいですか？" + "\n[FF0000]※クラブ作成後、クラブ名は変更できません。[-]", "CallBackClubCreateConfirm", gameObject);
	}

	/// <summary>
	/// クラブ作成の確認結果による分岐
	/// </summary>
	/// <param name="i_button">確認結果</param>
	private void CallBackClubCreateConfirm(Dialog.BUTTON i_button)
	{
		switch (i_button) {
			case Dialog.BUTTON.OK: // OK
				HttpConnectionClubContents.ConnectionClubCreateExec.SendParameter parameter = new HttpConnectionClubContents.ConnectionClubCreateExec.SendParameter ();
				// Sends the ClubInfoData that clubInfo holds at the moment OK is pressed.
				parameter.clubData = this.clubInfo.ClubInfoData;
				HttpConnectionClubContents.ConnectionClubCreateExec connectionClubCreateExec = new HttpConnectionClubContents.ConnectionClubCreateExec ();
				connectionClubCreateExec.initSendData <HttpConnectionClubContents.ConnectionClubCreateExec.SendParameter> (parameter);
				LayerConnection.ConnectionStart(connectionClubCreateExec, OnReceiveClubCreateExec);

				break;
			default:
				break;
		}
	}

	/// <summary>
	/// クラブ作成実行受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	public void OnReceiveClubCreateExec(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubCreateExec receiveData = (HttpConnectionClubContents.ConnectionClubCreateExec)i_connection;
		if(receiveData.successFlag){
			// Only a successful creation names the callback that leaves this layer. After a
			// failure the player stays here and can try again.
			Dialog.start (base.gameObject, -1000f, Dialog.STYLE.OK, receiveData.message, "CallBackClubCreateSuccess", base.gameObject);
		}else{
			Dialog.start (base.gameObject, -1000f, Dialog.STYLE.OK, receiveData.message);
		}
	}

	/// <summary>
	/// クラブ作成成功メッセージ確認コールバック
	/// </summary>
	private void CallBackClubCreateSuccess()
	{
		if (this.ClubScene == null || string.IsNullOrEmpty(this.ClubScene.layerNameClubTopJoin)) {
			return;
		}
		// Clears history, so the flow does not lead back into the creation screen.
		this.SwitchLayer(this.ClubScene.layerNameClubTopJoin, false, false);
	}
}
