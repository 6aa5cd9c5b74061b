/*
 * Asks the server to dissolve the player's club through club/clubDissolutionExec and adds no form
 * fields of its own. successFlag is true only when success_flag reads as 1, and message defaults
 * to empty.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
/// <summary>
/// クラブを解散します。送るものはありません（サーバがプレイヤーから判断します）
/// </summary>
public class ConnectionClubDissolutionExec : ConnectionBase
{
	//成功フラグ
	public bool successFlag = false;

	//結果メッセージ
	public string message = string.Empty;


	public ConnectionClubDissolutionExec(){}


	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/clubDissolutionExec";
	}

	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//成功フラグ
		this.successFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "success_flag", 0) == 1) ? true : false;

		//結果メッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// True even on failure; callers read successFlag.
		return true;
	}
}
}
