/*
 * Searches clubs by name one page at a time. The caller sets the name and page in a SendParameter,
 * and addForm appends them after the base fields. The reply gives the page's club array and the
 * total number of matching clubs.
 */
using System.Collections;


namespace HttpConnectionClubContents
{
    public class ConnectionClubNameSearch : ConnectionBase
    {
        //クラブデータ連想配列
        public JSONObject clubArrayJson = null;

        //検索でヒットしたクラブ数
        public int totalClubCount = 0;

        public ConnectionClubNameSearch() { }


        //送信パラメーターベース.
        public class SendParameter : SendParameterBase
        {
            //クラブ名
            public string name = string.Empty;

            //ページ番号
            public int page = 0;

            /// <summary>
            /// The name starts empty and the page starts at 0 until the caller sets them.
            /// </summary>
            public SendParameter() { }
        }


        //モジュールURL取得.
        public override string getModuleUrl()
        {
            return "club/nameSearch";
        }

        //送信するフォームを追加する（オーバーライド用）.
        protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
        {
            // Base fields go in first. Hashtable.Add throws on a key that is already present. The
            // cast below throws unless this class's SendParameter is passed.
            base.addForm(i_form, i_parameter);

            //独自処理.
            SendParameter parameter = (SendParameter)i_parameter;

            //クラブ名
            i_form.Add("name", parameter.name);
            //ページ番号
            i_form.Add("page", parameter.page);
        }

        //受信データ処理.
        public override bool reciveResultData(Hashtable i_reciveData)
        {
            //クラブデータ連想配列
            this.clubArrayJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "club_data_array");

            //検索でヒットしたクラブ数
            this.totalClubCount = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "total_club_count", 0);

            return true;
        }
    }
}
