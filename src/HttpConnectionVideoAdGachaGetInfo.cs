/*
 * Requests videoadgacha/getGachaInfo and parses the reply into ConnectionGetData: one LayoutData
 * per element of gacha_info plus the user's point totals from user_info. Each LayoutData reads its
 * display fields with empty-string or zero defaults and builds its webview button settings through
 * ConvertJsonToWebViewRunSettings. It keeps extras as raw JSON. GetData is replaced on every
 * response.
 */
using System.Collections;
using System.Collections.Generic;

public class HttpConnectionVideoAdGachaGetInfo : HttpConnectionVideoAdGacha
{
    /// <summary>
    /// レイアウトデータ
    /// </summary>
    public class LayoutData
    {
        /// <summary>
        /// Every string field falls back to an empty string and limited_count to 0 when its key is
        /// absent.
        /// </summary>
        public LayoutData(JSONObject i_json)
        {
            this.GachaKey = JsonUtility.getByJsonToString(i_json, "gacha_key", string.Empty);
            this.LimitedCount = JsonUtility.getByJsonToStringWithParseInteger(i_json, "limited_count", 0);
            this.AssetKey = JsonUtility.getByJsonToString(i_json, "asset_key", string.Empty);
            this.Term = JsonUtility.getByJsonToString(i_json, "term", string.Empty);

            this.Title = JsonUtility.getByJsonToString(i_json, "title", string.Empty);
            this.TabName = JsonUtility.getByJsonToString(i_json, "tab_name", string.Empty);
            this.ButtonPopSpriteName = JsonUtility.getByJsonToString(i_json, "button_pop_sprite", string.Empty);
            this.FeatureListUrl = JsonUtility.getByJsonToString(i_json, "feature_list_url", string.Empty);
            this.CautionUrl = JsonUtility.getByJsonToString(i_json, "caution_url", string.Empty);
            // CanCast is true only for the exact string "1"; a missing key or any other value
            // gives false.
            this.CanCast = JsonUtility.getByJsonToString(i_json, "can_cast", string.Empty) == "1";

            // Null when webview_run_settings is absent, otherwise one button setting per array
            // element.
            this.WebViewRunSettings = ConvertJsonToWebViewRunSettings(i_json, "webview_run_settings");
            
            this.ExtrasJson = JsonUtility.getByJsonToJSONObject(i_json, "extras");
        }

        // ガチャを区別するキー
        public string GachaKey { get; private set; }
        /// <summary>
        /// 1日の制限回数。-1のときは制限なし
        /// </summary>
        public int LimitedCount { get; private set; }
        // アセットを区別するキー
        public string AssetKey { get; private set; }
        /// <summary>
        /// 期間
        /// ex 2016/6/13 18:00~ 30日間
        /// </summary>
        public string Term { get; private set; }

        #region webview開いてもすぐ戻るタイプ

        /// <summary>
        /// 画面上部のTabのタイトル。
        /// </summary>
        public string Title { get; private set; }

        public string TabName { get; private set; }
        
        /// <summary>
        /// ポップアップボタンの画像
        /// </summary>
        public string ButtonPopSpriteName { get; private set; }

        /// <summary>
        /// 特徴一覧のURL
        /// </summary>
        public string FeatureListUrl { get; private set; }

        /// <summary>
        /// 注意事項のURL
        /// </summary>
        public string CautionUrl { get; private set; }

        /// <summary>
        /// キャスト（リワード受け取り）できるかどうか
        /// </summary>
        public bool CanCast { get; private set; }


        /// <summary>
        /// Button settings in the order the webview_run_settings array lists them.
        /// </summary>
        public List<UILayoutVideoAdGacha.WebViewRunButton.Settings> WebViewRunSettings { get; private set; }
	
        #endregion

        /// <summary>
        /// ガチャによって異なる情報が必要な場合は、
        /// Jsonで送ってきてもらい、ここで直接保持して、
        /// 必要とするクラスのコンストラクタで、パースしてもらう
        /// </summary>
        public JSONObject ExtrasJson { get; private set; }

        /// <summary>
        /// Only -1 counts as unlimited; a missing limited_count parses to 0, which is not
        /// unlimited.
        /// </summary>
        public bool IsUnlimitedCount { get { return this.LimitedCount == -1; } }

        /// <summary>
        /// WebViewSettings配列コンバーター
        /// </summary>
        private List<UILayoutVideoAdGacha.WebViewRunButton.Settings> ConvertJsonToWebViewRunSettings(JSONObject i_json, string i_key)
        {
			// Returns null both when the row itself and when its settings array is absent, so
			// WebViewRunSettings can be null rather than empty.
			if (i_json == null) {
				return null;
			}
            List<UILayoutVideoAdGacha.WebViewRunButton.Settings> setting = new List<UILayoutVideoAdGacha.WebViewRunButton.Settings>();
            JSONObject json = JsonUtility.getByJsonToJSONObject(i_json, i_key);
            if (json == null)
            {
                return null;
            }
            // An element {type:"1",url:U,page_title:"Help",button_title:"Open"} becomes
            // WebViewSettings((Type)1, U, "Help") wrapped with button title "Open"; a missing type
            // casts 0 to the enum.
            for (int index = 0; index < json.Count; index++)
            {
                UIButtonActionLaunchWebView.WebViewSettings webviewSettings
                    = new UIButtonActionLaunchWebView.WebViewSettings(
                        (UIButtonActionLaunchWebView.WebViewSettings.Type)JsonUtility.getByJsonToStringWithParseInteger(json[index], "type", 0),
                        JsonUtility.getByJsonToString(json[index], "url", string.Empty),
                        JsonUtility.getByJsonToString(json[index], "page_title", string.Empty));
                string buttonTitle = JsonUtility.getByJsonToString(json[index], "button_title", string.Empty);
                setting.Add(new UILayoutVideoAdGacha.WebViewRunButton.Settings(webviewSettings, buttonTitle));
            }
            return setting;
        }
    }

    /// <summary>
    /// ユーザー情報
    /// </summary>
    public class UserInformation
    {
        /// <summary>
        /// Point and MaxPoint are kept as the strings the server sent, empty when absent, and are
        /// not parsed to numbers.
        /// </summary>
        public UserInformation(JSONObject i_json)
        {
            this.Point = JsonUtility.getByJsonToString(i_json, "point", string.Empty);
            this.MaxPoint = JsonUtility.getByJsonToString(i_json, "max_point", string.Empty);
        }
        public string Point { get; private set; }
        public string MaxPoint { get; private set; }
    }

    public class ConnectionGetData
    {
        /// <summary>
        /// LayoutDataList is never null: it is empty when gacha_info is absent, else it has one
        /// entry per element, in order.
        /// </summary>
        public ConnectionGetData(Hashtable i_hash)
        {
            //データ表示用のリスト
            this.LayoutDataList = new List<HttpConnectionVideoAdGachaGetInfo.LayoutData>();
            JSONObject json = JsonUtility.getByHashtableToJSONObject(i_hash, "gacha_info");
            if (json != null)
            {
                for (int index = 0; index < json.Count; index++)
                {
                    this.LayoutDataList.Add(new HttpConnectionVideoAdGachaGetInfo.LayoutData(json[index]));
                }
            }
            JSONObject userInformationJson = JsonUtility.getByHashtableToJSONObject(i_hash, "user_info");
            // UserInformation is built even when user_info is absent, passing that lookup result
            // straight to its constructor.
            this.UserInformation = new HttpConnectionVideoAdGachaGetInfo.UserInformation(userInformationJson);
        }
        public List<HttpConnectionVideoAdGachaGetInfo.LayoutData> LayoutDataList { get; private set; }

        public HttpConnectionVideoAdGachaGetInfo.UserInformation UserInformation { get; private set; }
    }

    #region ゲッター
    /// <summary>
    /// Null until reciveResultData parses the first reply.
    /// </summary>
    public HttpConnectionVideoAdGachaGetInfo.ConnectionGetData GetData { get; private set; }

    public override string getModuleUrl()
    {
        return "videoadgacha/getGachaInfo";
    }
    #endregion

    #region 受信
    public override bool reciveResultData(Hashtable i_reciveData)
    {
        this.GetData = new HttpConnectionVideoAdGachaGetInfo.ConnectionGetData(i_reciveData);
        return true;
    }
    #endregion

}
