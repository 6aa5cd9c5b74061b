/*
 * Reads the club top screen data for a club member from club/topJoin and sends nothing beyond the
 * base form. The reply's club_data and event_icon are kept as raw JSONObjects for the caller to
 * read, and notice_text_array becomes a string list. enroll_num is the number of join requests, or
 * 0 when missing. club_join_flag is true only for the value 1.
 */
using System.Collections;
using System.Collections.Generic;


namespace HttpConnectionClubContents
{
/// <summary>
/// クラブ加入者のクラブTOP情報を受け取ります（クラブ、イベントアイコン、加入申請数、お知らせ）
/// </summary>
public class ConnectionClubTopJoin : ConnectionBase
{
	//クラブ加入フラグ
	public bool clubJoinFlag = false;

	//クラブJSON
	public JSONObject clubJson = null;

	//イベントアイコンJSON（url, key）
	public JSONObject eventIconJson = null;

	//加入申請数
	public int enrollNum = 0;

	//お知らせカットインの文言
	public List<string> noticeTextList = null;

	//ポップアップメッセージ
	public string message = string.Empty;


	public ConnectionClubTopJoin(){}

	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/topJoin";
	}

	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//クラブ加入フラグ
		this.clubJoinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_join_flag", 0) == 1) ? true : false;

		//クラブJSON
		this.clubJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "club_data");

		//イベントアイコンJSON
		this.eventIconJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "event_icon");

		//加入申請数
		this.enrollNum = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "enroll_num", 0);

		//お知らせカットインの文言
		this.noticeTextList = JsonUtility.getByHashTableToStringList(i_reciveData, "notice_text_array");

		//ポップアップメッセージ
		this.message = JsonUtility.getByHashtableToString(i_reciveData, "message", string.Empty);

		// Returns true without checking clubJoinFlag; the caller decides what a value of false
		// means.
		return true;
	}
}
}
