/*
 * Builds web pages for the ZaltevikID account service and opens them in the app's web view scene.
 * Each public entry passes a game-server page either directly or wrapped in an OAuth authorize URL
 * built from the client ID and redirect URI. lunchWebView deletes any stored access token, and
 * saves the redirect URL without its query in apiSettingRedirectURL, which getAuthorizeUrl later
 * reads back. It then fills DataManager's webView settings and pushes "sceneWebView".
 */
using System;
using UnityEngine;
using PreviewLabs;


public class ZaltevikIDBridge {
    public delegate void WebViewClosedCallback();

    /// <summary>
    /// PlayerPrefs key under which an access token may be stored; it is deleted each time a web
    /// view is launched.
    /// </summary>
    private const string PLAYERPREFS_ACCESSTOKEN_KEY = "ZaltevikId_AccessToken";
    /// <summary>
    /// Used as the first path segment in makeURL.
    /// </summary>
    private const string DOMAIN_APP_VERSION_ALIAS = "neigh_ateamid";
    /// <summary>
    /// Null until lunchWebView first runs, so getAuthorizeUrl returns null before that.
    /// </summary>
    private string apiSettingRedirectURL;

    // biz
    private const string ATEAMID_BASEURL_LOCAL = "http://admin.auth-local.example";
    private const string CLIENT_ID_LOCAL = "YOUR_CLIENT_ID_LOCAL";
    // stg
    private const string ATEAMID_BASEURL_STAGING = "http://staging.auth.example";
    private const string CLIENT_ID_STAGING = "YOUR_CLIENT_ID_STAGING";
    // prod
    private const string ATEAMID_BASEURL_PROD = "https://auth.example";
    private const string CLIENT_ID_PROD = "YOUR_CLIENT_ID_PROD";

    public ZaltevikIDBridge() {
    }

    public void openZaltevikIdHome() {
        // The home page opens at the service base URL directly, without the authorize wrapping.
        this.lunchWebView("ZaltevikID", false, this.getBaseUrl(), null);
    }

    public void registToZaltevikID(ZaltevikIDBridge.WebViewClosedCallback i_callback = null){
        // /ateamid/syncwithdevice
        var url = this.makeURL("web", "ateamid/syncwithdevice");
        this.lunchWebView("ZaltevikID登録", true, url, null, i_callback);
    }

    public void transferAccount(ZaltevikIDBridge.WebViewClosedCallback i_callback = null) {
        var url = this.makeURL("web", "ateamid/syncwithserver");
        // Device identification (uiid and platform_id) is sent as a JSON object in the escaped
        // "parameter" query value.
        var parameter = this.createJsonObjectDeviceIdentificationParameter();
        this.lunchWebView("ZaltevikID引き継ぎ", true, url, parameter, i_callback);
    }

    public void openBackupHome(bool i_fromSchemed = false) {
        // Built with UtilityFunction.makeURL rather than this class's makeURL, and opened directly
        // without authorization.
        var url = UtilityFunction.makeURL("web", "ateamid/backuphome");
        if (i_fromSchemed) {
            url += "?fromurlscheme=1";
        }

        this.lunchWebView("データバックアップ", false, url, null);
    }

    // WebViewを立ち上げます
    public void lunchWebView(string i_title, bool i_whetherOpenAuthorizePage, string i_redirectApiURL, JSONObject i_parameterJsonObject = null, ZaltevikIDBridge.WebViewClosedCallback i_callback = null) {
        // Chooses either the page itself or an authorize URL that redirects back to it.
        string api = null;
        if (!i_whetherOpenAuthorizePage){
            api = i_redirectApiURL;
        }else{
            api = this.createAuthorizeUrl(i_redirectApiURL);
        }

        string parameter = string.Empty;
        // Escaping keeps the api URL's own "?" and "&" from splitting the outer query string of
        // ateamid/apirequest.
        parameter += "?api=" + WWW.EscapeURL(api);

        if (i_parameterJsonObject != null){
            parameter += "&parameter=" + WWW.EscapeURL(i_parameterJsonObject.ToString());
        }

        // アクセストークンが保存してあったら削除します
        this.deleteAccessTokenFromPlayerPrefs();

        // Pluginのメソッド名　redirect_api_url
        string setting_redirect_url = i_redirectApiURL;
        // The query is stripped before saving, so ".../backuphome?fromurlscheme=1" is stored as
        // ".../backuphome". createAuthorizeUrl above received the full URL with its query.
        var queryStartIndex = i_redirectApiURL.IndexOf('?');
        if (queryStartIndex != -1){
            setting_redirect_url = i_redirectApiURL.Substring(0, queryStartIndex);
        }
        this.apiSettingRedirectURL = setting_redirect_url;

        // All webView fields are assigned before the scene calls below.
        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName        = i_title;
        SingletonMonoBehaviour<DataManager>.Instance.webView.apps            = "web";
        SingletonMonoBehaviour<DataManager>.Instance.webView.page            = "ateamid/apirequest" + parameter;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose     = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack      = true;

        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
    }

    private JSONObject createJsonObjectDeviceIdentificationParameter() {
        var parameter = new JSONObject(JSONObject.Type.OBJECT);
        parameter.AddField("uiid", SingletonMonoBehaviour<PluginManager>.Instance.getUIID());
        parameter.AddField("platform_id", UtilityProject.getPlatformId());

        return parameter;
    }

    // 認可ページへのURLを返します。
    public string getAuthorizeUrl() {
        if (this.apiSettingRedirectURL == null)
            return null;
        return this.createAuthorizeUrl(this.apiSettingRedirectURL);
    }

    // PlayerPrefs内のアクセストークンを削除します。
    private void deleteAccessTokenFromPlayerPrefs() {
        string result = PreviewLabs.PlayerPrefs.GetString(PLAYERPREFS_ACCESSTOKEN_KEY);
        if (!string.IsNullOrEmpty(result)){
            PreviewLabs.PlayerPrefs.DeleteKey(PLAYERPREFS_ACCESSTOKEN_KEY);
        }
    }

    // 認可画面URLを生成
    private string createAuthorizeUrl(string i_redirectGameServerURL) {
        // This gives
        // base/oauth/authorize?client_id=...&response_type=code&state=a&scope=&redirect_uri=...&dummy=N,
        // with the redirect appended unescaped.
        var url = this.getBaseUrl() + "/oauth/authorize";
        var clientId = "?client_id=" + this.getClientId();
        var other1 = "&response_type=code&state=a&scope=";
        var redirect = "&redirect_uri=" + i_redirectGameServerURL;

        return url + clientId + other1 + redirect + this.createDummyParameter();
    }

    // ダミーパラメータを生成
    private string createDummyParameter() {
        // Random.Range with floats includes both ends, so the floored value is an integer from 0
        // to 1000000; successive URLs usually differ.
        int dmmyId = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 1000000f));

        return "&dummy=" + dmmyId.ToString();
    }

    // URLを生成
    public string makeURL(string i_appname,string i_page) {
        // The host is fixed, so every URL from this method goes to the same game server.
        var url = "http://game.example";
        var params_string = url + "/"
            + ZaltevikIDBridge.DOMAIN_APP_VERSION_ALIAS       + "/"
            + i_appname     + "/"
            + i_page;

        return params_string;
    }

    private string getClientId() {
        // Always the PROD constant, so every authorize URL carries the same client ID.
        return ZaltevikIDBridge.CLIENT_ID_PROD;
    }

    private string getBaseUrl() {
        // Always the PROD base URL, used both for the home page and for the authorize endpoint.
        return ZaltevikIDBridge.ATEAMID_BASEURL_PROD;
    }
}
