/*
 * Sends the club-create request and copies the reply into public fields: the join and tutorial
 * flags, the club JSON and the maximum symbol count. Integer values fall back to 0, so a missing
 * flag reads as false.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
public class ConnectionClubCreate : ConnectionBase
{
	//クラブ加入フラグ
	public bool clubJoinFlag = false;

	//クラブ作成時のチュートリアルフラグ
	public bool tutorialFlag = false;

	//クラブJSON
	public JSONObject clubJson = null;

	//シンボル取得最大数
	public int symbolMaxNum = 0;


	public ConnectionClubCreate(){}

	//モジュールURL取得.
	public override string getModuleUrl()
	{
		return "club/clubCreate";
	}
	
	//受信データ処理.
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		//クラブ加入フラグ
		this.clubJoinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_join_flag", 0) == 1) ? true : false;

		//クラブ作成時のチュートリアルフラグ
		this.tutorialFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "tutorial_flag", 0) == 1) ? true : false;

		//クラブJSON
		this.clubJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "club_data");

		//シンボル取得最大数
		this.symbolMaxNum = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "symbol_max_num", 0);


		// Success is reported whether or not any key was present.
		return true;
	}
}
}
