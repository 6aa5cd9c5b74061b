/*
 * Requests a club search by conditions. The caller fills a SendParameter with four enum choices,
 * and addForm sends each one as its integer value after the base fields. The reply's
 * "club_data_array" is kept in clubArrayJson.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
public class ConnectionClubConditionSearch : ConnectionBase
{
	
	//クラブデータ連想配列
	public JSONObject clubArrayJson = null;

    public ConnectionClubConditionSearch() { }


	//送信パラメーターベース.
	public class SendParameter : SendParameterBase
	{
		//プレー時間タイプ
		public ClubInformation.PLAY_PEAK_TYPE playPeakType;

		//クラブ活動タイプ
		public ClubInformation.ACTIVITY_TYPE activityType;

		//クラブ参加パターン
		public ClubInformation.JOIN_RULE_TYPE joinRuleType;

		//リクエストタイプ
		public ClubInformation.REQUEST_TYPE requestType;


		/// <summary>
		/// All four enums start at their default value until the caller sets them.
		/// </summary>
		public SendParameter(){}
	}


    //モジュールURL取得.
    public override string getModuleUrl()
	{
		return "club/conditionSearch";
	}

    //送信するフォームを追加する（オーバーライド用）.
    protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
    {
        // Base fields go in first. Hashtable.Add throws if a key below was already added. The cast
        // that follows throws unless a SendParameter of this class is passed.
        base.addForm(i_form, i_parameter);
        
        //独自処理.
        SendParameter parameter = (SendParameter)i_parameter;
        
        //プレー時間タイプ
        i_form.Add("play_peak_type", (int)parameter.playPeakType);
        //クラブ活動タイプ
        i_form.Add("activity_type", (int)parameter.activityType);
        //クラブ参加パターン
        i_form.Add("join_rule_type", (int)parameter.joinRuleType);
        //リクエストタイプ
        i_form.Add("request_type", (int)parameter.requestType);
    }

    //受信データ処理.
    public override bool reciveResultData(Hashtable i_reciveData)
    {
        //クラブデータ連想配列
        this.clubArrayJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "club_data_array");
        // Success is reported even when the club array is absent from the reply.
        return true;
    }
}
}
