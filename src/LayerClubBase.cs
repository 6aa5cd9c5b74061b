/*
 * A base layer for club scenes. It exposes the owning scene as SceneClub, wraps layer switching,
 * and runs two dialog-driven flows: applying to join a club and withdrawing a join application. In
 * each flow the club ID is kept in selectedClubId while an OK/NG dialog is open. The dialog then
 * calls back by method name, the callback reads and clears the ID and sends the request through
 * LayerConnection, and the receive handler shows the server's message. A follow-up callback named
 * with that message moves to the joined or not-joined club top layer, or refreshes the current
 * layer if it already is that one.
 */
using UnityEngine;

/// <summary>
/// クラブ関連シーン クラブ基底レイヤー
/// </summary>
public class LayerClubBase : ScrollViewLayer {

	/// <summary>
	/// クラブIDの保持
	/// </summary>
	protected long selectedClubId;

	public SceneClub ClubScene {
		get {
			// This is a direct cast, so a DependentScene that is not a SceneClub throws
			// InvalidCastException, while a null scene gives null.
			return (SceneClub)DependentScene;
		}
	}

	/// <summary>
	/// レイヤー切り替え
	/// </summary>
	/// <param name="layerName">切り替え先レイヤー名</param>
	/// <param name="i_appendHistory">履歴追加フラグ</param>
	/// <param name="i_immediately">即時フラグ</param>
	public void SwitchLayer(string layerName, bool i_appendHistory, bool i_immediately)
	{
		if (this.ClubScene == null) {
			return;
		}
		// When no history is to be appended, the scene's layer history is deleted first. Every
		// call in these files passes false.
		if (i_appendHistory == false) {
			this.ClubScene.DeleteLayerHistory();
		}
		this.ClubScene.SwitchLayer(layerName, i_appendHistory, i_immediately);
	}



	#region クラブ参加

	/// <summary>
	/// クラブ参加申請の確認
	/// </summary>
	/// <param name="i_clubId">クラブID</param>
	/// <param name="i_clubName">クラブ名</param>
	public void ConfirmClubJoin(long i_clubId, string i_clubName)
	{
		// The ID is kept in a field because the dialog callback receives only the pressed button.
		this.selectedClubId = i_clubId;
		string confirmMessage = "クラブに加入申請しますか？\n\n" +
								"クラブ名：" + i_clubName;
		// The callback is named as a string, so renaming CallBackConfirmClubJoin breaks the
		// dialog's result silently.
		Dialog.start(base.gameObject, -1000f, Dialog.STYLE.OK_NG, confirmMessage, "CallBackConfirmClubJoin");
	}

	/// <summary>
	/// クラブ参加申請の確認結果による分岐
	/// </summary>
	/// <param name="i_ret">確認結果</param>
	protected void CallBackConfirmClubJoin(Dialog.BUTTON i_ret)
	{
		// The ID is read and then cleared whatever the button, so pressing NG also discards it.
		long tmpClubId = this.selectedClubId;
		this.selectedClubId = 0;

		switch (i_ret) {
			case Dialog.BUTTON.OK: // OK

				HttpConnectionClubContents.ConnectionClubJoinExec.SendParameter parameter = new HttpConnectionClubContents.ConnectionClubJoinExec.SendParameter ();
				parameter.clubId = tmpClubId;
				HttpConnectionClubContents.ConnectionClubJoinExec connectionClubJoinExec = new HttpConnectionClubContents.ConnectionClubJoinExec ();
				connectionClubJoinExec.initSendData <HttpConnectionClubContents.ConnectionClubJoinExec.SendParameter> (parameter);
				LayerConnection.ConnectionStart(connectionClubJoinExec, OnReceiveClubJoinExec);

				break;

			default:
				break;
		}
	}

	/// <summary>
	/// クラブ参加申請受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	public void OnReceiveClubJoinExec(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubJoinExec receiveData = (HttpConnectionClubContents.ConnectionClubJoinExec)i_connection;
		// If the request fails, the name stays empty and the dialog shows the message without
		// naming either follow-up callback.
		string strCallBackMethodName = string.Empty;
		if (receiveData.successFlag) {
			// When joinFlag is true the player is already a member and goes to the joined top
			// layer. Otherwise the application is pending and the flow leads to the not-joined top
			// layer.
			if (receiveData.joinFlag) {
				strCallBackMethodName = "CallBackFinishDialogClubJoin";
			} else {
				strCallBackMethodName = "CallBackFinishDialogClubEnroll";
			}
		}

		Dialog.start (base.gameObject, -1000f, Dialog.STYLE.OK, receiveData.message, strCallBackMethodName);
	}

	/// <summary>
	/// クラブ参加完了メッセージ確認コールバック
	/// </summary>
	/// <param name="i_ret">OK</param>
	protected void CallBackFinishDialogClubJoin(Dialog.BUTTON i_ret)
	{
		if (this.ClubScene == null || string.IsNullOrEmpty(this.ClubScene.layerNameClubTopJoin)) {
			return;
		}
		this.SwitchLayer(this.ClubScene.layerNameClubTopJoin, false, false);
	}

	/// <summary>
	/// クラブ参加申請完了メッセージ確認コールバック
	/// </summary>
	/// <param name="i_ret">OK</param>
	protected void CallBackFinishDialogClubEnroll(Dialog.BUTTON i_ret)
	{
		if (this.ClubScene == null || string.IsNullOrEmpty(this.ClubScene.layerNameClubTopNotJoin)) {
			return;
		}
		// If this layer is itself the not-joined top layer, it reloads through onFocus instead of
		// switching to itself.
		if (this.name == this.ClubScene.layerNameClubTopNotJoin) {
			this.onFocus();
		} else {
			this.SwitchLayer(this.ClubScene.layerNameClubTopNotJoin, false, false);
		}
	}

	#endregion


	#region クラブ参加申請取り消し

	/// <summary>
	/// クラブ参加申請取消の確認
	/// </summary>
	/// <param name="i_clubId">クラブID</param>
	/// <param name="i_clubName">クラブ名</param>
	public void ConfirmClubCancel(long i_clubId, string i_clubName)
	{
		this.selectedClubId = i_clubId;
		string confirmMessage = "クラブへの加入申請を解除しますか？\n\n" +
								"クラブ名：" + i_clubName;
		Dialog.start(base.gameObject, -1000f, Dialog.STYLE.OK_NG, confirmMessage, "CallBackConfirmClubCancel");
	}

	/// <summary>
	/// クラブ参加申請取消確認返却処理
	/// </summary>
	/// <param name="i_ret">確認結果</param>
	protected void CallBackConfirmClubCancel(Dialog.BUTTON i_ret)
	{
		// Follows the same read-then-clear order as the join flow, so NG also discards the stored
		// ID.
		long tmpClubId = this.selectedClubId;
		this.selectedClubId = 0;
		
		switch (i_ret) {
			case Dialog.BUTTON.OK: // OK
				
				HttpConnectionClubContents.ConnectionClubCancelExec.SendParameter parameter = new HttpConnectionClubContents.ConnectionClubCancelExec.SendParameter ();
				parameter.clubId = tmpClubId;
				HttpConnectionClubContents.ConnectionClubCancelExec connectionClubCancelExec = new HttpConnectionClubContents.ConnectionClubCancelExec ();
				connectionClubCancelExec.initSendData <HttpConnectionClubContents.ConnectionClubCancelExec.SendParameter> (parameter);
				LayerConnection.ConnectionStart(connectionClubCancelExec, OnReceiveClubCancelExec);

				break;
				
			default:
				break;
		}
	}

	/// <summary>
	/// クラブ参加申請取消受信ハンドラ
	/// </summary>
	/// <param name="i_connection"></param>
	public void OnReceiveClubCancelExec(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionClubContents.ConnectionClubCancelExec receiveData = (HttpConnectionClubContents.ConnectionClubCancelExec)i_connection;

		// The follow-up callback is named whether or not the server reports success, so the player
		// always returns to the not-joined top layer.
		Dialog.start (base.gameObject, -1000f, Dialog.STYLE.OK, receiveData.message, "CallBackFinishDialogClubCancel");
	}

	/// <summary>
	/// クラブ参加申請取消完了メッセージ確認コールバック
	/// </summary>
	/// <param name="i_ret">OK</param>
	protected void CallBackFinishDialogClubCancel(Dialog.BUTTON i_ret)
	{
		if (this.ClubScene == null || string.IsNullOrEmpty(this.ClubScene.layerNameClubTopNotJoin)) {
			return;
		}
		// Compares the GameObject name with the layer name, so that layer's name must equal its
		// GameObject name for the refresh path to be taken.
		if (this.name == this.ClubScene.layerNameClubTopNotJoin) {
			this.onFocus();
		} else {
			this.SwitchLayer(this.ClubScene.layerNameClubTopNotJoin, false, false);
		}
	}

	#endregion

}
