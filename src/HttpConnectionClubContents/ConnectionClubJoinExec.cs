/*
 * Sends a join request for one club by posting club_id to club/clubJoinExec. The reply fills
 * successFlag and joinFlag, each true only for the value 1, plus the message. With successFlag
 * true, joinFlag tells apart a player who joined at once from one whose request was only filed.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
/// <summary>
/// クラブへの加入申請を送ります。クラブによってはそのまま加入になります（joinFlag）
/// </summary>
public class ConnectionClubJoinExec : ConnectionBase
{
	//成功フラグ
	public bool successFlag = false;

	//加入済みフラグ（申請ではなくそのまま加入した）
	public bool joinFlag = false;

	//結果メッセージ
	public string message = string.Empty;


	public ConnectionClubJoinExec(){}


	//送信パラメーター.
	public class SendParameter : SendParameterBase
	{
		//クラブID
		public long clubId = 0;

		public SendParameter(){}
	}


	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/clubJoinExec";
	}

	//送信するフォームを追加する（オーバーライド用）.
	protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
	{
		// The base fields go in first, and club_id is added to the same form.
		base.addForm(i_form, i_parameter);

		//独自処理.
		SendParameter parameter = (SendParameter)i_parameter;

		//クラブID
		i_form.Add("club_id", parameter.clubId);
	}

	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//成功フラグ
		this.successFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "success_flag", 0) == 1) ? true : false;

		//加入済みフラグ
		this.joinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "join_flag", 0) == 1) ? true : false;

		//結果メッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// Returns true even when success_flag is 0, so callers must check successFlag.
		return true;
	}
}
}
