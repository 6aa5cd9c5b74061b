/*
 * Sends the club-manage request and copies the reply into public fields: the join flag, the club
 * JSON and the maximum symbol count. A missing flag or count falls back to 0, so the flag reads as
 * false.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
    public class ConnectionClubManage : ConnectionBase
    {
        //クラブ加入フラグ
        public bool clubJoinFlag = false;

        //クラブJSON
        public JSONObject clubJson = null;

        //シンボル取得最大数
        public int symbolMaxNum = 0;


        public ConnectionClubManage() { }

        //モジュールURL取得.
        public override string getModuleUrl()
        {
            return "club/clubManage";
        }
        
        //受信データ処理.
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            //クラブ加入フラグ
            this.clubJoinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_join_flag", 0) == 1) ? true : false;

            //クラブJSON
            this.clubJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "club_data");

            //シンボル取得最大数
            this.symbolMaxNum = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "symbol_max_num", 0);

            // Success is reported whether or not any key was present.
            return true;
        }
    }
}
