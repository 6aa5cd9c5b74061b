/*
 * Reads the club top screen for a player who is not in a club from club/topNotJoin and sends
 * nothing beyond the base form. Three flags are read, each true only for the value 1, and
 * club_data_array is kept as a raw JSONObject. clubEnrollFlag tells whether that array holds the
 * clubs the player has applied to.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
/// <summary>
/// クラブ未加入者のクラブTOP情報を受け取ります（おすすめ、または申請中のクラブ一覧）
/// </summary>
public class ConnectionClubTopNotJoin : ConnectionBase
{
	//クラブ加入フラグ
	public bool clubJoinFlag = false;

	//加入申請中フラグ（一覧が申請中のクラブ）
	public bool clubEnrollFlag = false;

	//チュートリアルフラグ
	public bool tutorialFlag = false;

	//クラブデータ連想配列
	public JSONObject clubArrayJson = null;

	//ポップアップメッセージ
	public string message = string.Empty;


	public ConnectionClubTopNotJoin(){}

	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/topNotJoin";
	}

	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//クラブ加入フラグ
		this.clubJoinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_join_flag", 0) == 1) ? true : false;

		//加入申請中フラグ
		this.clubEnrollFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_enroll_flag", 0) == 1) ? true : false;

		//チュートリアルフラグ
		this.tutorialFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "tutorial_flag", 0) == 1) ? true : false;

		//クラブデータ連想配列
		this.clubArrayJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "club_data_array");

		//ポップアップメッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// Always returns true; the flags and message keep their defaults when keys are missing.
		return true;
	}
}
}
