/*
 * Request for club/top that reads club_join_flag from the reply and sets clubJoinFlag to true only
 * when the value parses to 1.
 */
using System.Collections;

namespace HttpConnectionClubContents
{
    /// <summary>
    /// クラブ関連情報を取得するAPIです（クラブ加入しているかどうか等）
    /// </summary>
    /// // 結構ユーザーによってボリューム値がかさんでくる場合があるので要注意
    public class ConnectionClubTop: ConnectionBase
    {
        // クラブ加入済みか
        public bool clubJoinFlag = false;

        public ConnectionClubTop() :base(){
        
        }

        public override string getModuleUrl()
        {
            return "club/top";
        }

        public override bool reciveResultData(Hashtable i_reciveData)
        {
            // A missing flag defaults to 0, so clubJoinFlag becomes false.
            clubJoinFlag = (JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "club_join_flag", 0) == 1) ? true : false;
            return true;
        }
    }
}
