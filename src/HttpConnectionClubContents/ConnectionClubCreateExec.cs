/*
 * Creates a club from a ClubInformation.ClubData by posting its name, message, symbol and four
 * type enums to club/clubCreateExec, with each enum sent as its int value. The reply sets
 * successFlag only when success_flag parses to 1, so a missing or other value leaves it false. The
 * message is kept as returned, or empty when absent.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
/// <summary>
/// 入力したクラブ情報でクラブを作成します
/// </summary>
public class ConnectionClubCreateExec : ConnectionBase
{
	//成功フラグ
	public bool successFlag = false;

	//結果メッセージ
	public string message = string.Empty;


	public ConnectionClubCreateExec(){}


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
		return "club/clubCreateExec";
	}

	//送信するフォームを追加する（オーバーライド用）.
	protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
	{
		// parameter.clubData must be non-null, because every field below is read from it.
		base.addForm(i_form, i_parameter);

		//独自処理.
		SendParameter parameter = (SendParameter)i_parameter;

		//クラブ名
		i_form.Add("name", parameter.clubData.Name);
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
		//成功フラグ
		this.successFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "success_flag", 0) == 1) ? true : false;

		//結果メッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// Returns true whether or not the creation succeeded, so callers must check successFlag.
		return true;
	}
}
}
