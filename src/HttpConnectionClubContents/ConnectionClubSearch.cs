/*
 * Requests club search data and keeps only the join flag, which is true just when "club_join_flag"
 * parses to 1. A missing value falls back to 0, which gives false.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
    public class ConnectionClubSearch : ConnectionBase
    {
        //クラブ加入フラグ
        public bool clubJoinFlag = false;


        public ConnectionClubSearch() { }

        //モジュールURL取得.
        public override string getModuleUrl()
        {
            return "club/clubSearch";
        }


        //受信データ処理.
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            //クラブ加入フラグ
            this.clubJoinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_join_flag", 0) == 1) ? true : false;

            return true;
        }
    }
}
