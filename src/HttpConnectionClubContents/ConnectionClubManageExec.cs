/*
 * Sends edited club settings to club/clubManageExec. It posts the same fields as club creation
 * except the name, with the four type enums sent as ints. Only the message text is read from the
 * reply, so this request reports no success flag.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
/// <summary>
/// クラブ情報の変更を送ります（クラブ名は作成後に変えられないので送りません）
/// </summary>
public class ConnectionClubManageExec : ConnectionBase
{
	//結果メッセージ
	public string message = string.Empty;


	public ConnectionClubManageExec(){}


	//送信パラメーター.
	public class SendParameter : SendParameterBase
	{
		//クラブ情報
		public ClubInformation.ClubData clubData = null;

		public SendParameter(){}
	}


	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/clubManageExec";
	}

	//送信するフォームを追加する（オーバーライド用）.
	protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
	{
		// parameter.clubData must be non-null; its Name is not sent.
		base.addForm(i_form, i_parameter);

		//独自処理.
		SendParameter parameter = (SendParameter)i_parameter;

		//募集コメント
		i_form.Add("message", parameter.clubData.Message);
		//シンボル
		i_form.Add("symbol_number", parameter.clubData.SymbolNumber);
		//プレー時間タイプ
		i_form.Add("play_peak_type", (int)parameter.clubData.PlayPeakType);
		//クラブ活動タイプ
		i_form.Add("activity_type", (int)parameter.clubData.ActivityType);
		//クラブ参加パターン
		i_form.Add("join_rule_type", (int)parameter.clubData.JoinRuleType);
		//リクエストタイプ
		i_form.Add("request_type", (int)parameter.clubData.RequestType);
	}

	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//結果メッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// Returns true without any success flag; message is empty when the reply has none.
		return true;
	}
}
}
