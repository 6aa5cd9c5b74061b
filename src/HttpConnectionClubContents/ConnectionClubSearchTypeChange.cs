/*
 * Changes how easily the club can be found by posting search_type, the int value of a
 * ClubInformation.SEARCH_TYPE, to club/searchTypeChange, and keeps the reply's message.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
/// <summary>
/// クラブの探しやすさを変更します
/// </summary>
public class ConnectionClubSearchTypeChange : ConnectionBase
{
	//結果メッセージ
	public string message = string.Empty;


	public ConnectionClubSearchTypeChange(){}


	//送信パラメーター.
	public class SendParameter : SendParameterBase
	{
		//探しやすさ
		public ClubInformation.SEARCH_TYPE searchType = ClubInformation.SEARCH_TYPE.NONE;

		public SendParameter(){}
	}


	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/searchTypeChange";
	}

	//送信するフォームを追加する（オーバーライド用）.
	protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
	{
		// If the caller never sets searchType, the int value of SEARCH_TYPE.NONE is sent.
		base.addForm(i_form, i_parameter);

		//独自処理.
		SendParameter parameter = (SendParameter)i_parameter;

		//探しやすさ
		i_form.Add("search_type", (int)parameter.searchType);
	}

	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//結果メッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// Always returns true; message falls back to empty.
		return true;
	}
}
}
