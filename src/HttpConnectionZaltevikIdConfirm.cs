/*
 * Request script for ateamid_title/index. It posts an invite id, the app version and a platform
 * id, then reads two flags from the reply, which isAttached and isAppleCheck report.
 */
using System.Collections;

public class HttpConnectionZaltevikIdConfirm : HttpConnectionScriptBase
{
    private bool atacched = false;
    private bool appleCheckFlag = false;
    private string inviteId = string.Empty;

    public HttpConnectionZaltevikIdConfirm()
    {
    }

    /**
     * @brief ID紐付け確認・送信初期化
     * @return void
     * @param	string	招待ID
     * @param	string	アプリバージョン
     * @param	int	プラットフォームID
     */
    public void initSendData(string i_inviteId, string i_appVersion, int i_platformId)
    {
        setUrl(UtilityFunction.makeURL("game", "ateamid_title/index"));

        Hashtable formData = new Hashtable();
        //	installdateの指定は、初回通信では不要。
		formData.Add("invite_id", i_inviteId );
		formData.Add("app_version", i_appVersion );
		// platform_id is added as an int, while the other two fields are strings.
		formData.Add("platform_id", i_platformId );

        setFormData(formData);
    }

    /**
     * @brief ZalteVikIdが既にログイン端末に紐付けられているかを取得するレスポンスをパース.
     * @return true
     * @param	Hashtable	レスポンス結果
     */
    public override bool reciveResultData(Hashtable reciveData)
    {
        // Each flag becomes true only when its field's text is exactly "1". Nothing sets either
        // flag back to false, so reusing this object keeps an earlier true.
        if (reciveData != null)
        {
            JSONObject atacched_json = (JSONObject)reciveData["zaltevik_id_attached"];
            if(atacched_json.str == "1")
            {
                atacched = true;
            }
            JSONObject appcheck_json = (JSONObject)reciveData["apple_check_flag"];
            if (appcheck_json.str == "1")
            {
                appleCheckFlag = true;
            }
        }
        return true;
    }

    /**
     * @brief ZalteVikIdが既にログイン端末に紐付けられているかを取得.
     * @return 紐付けられていればtrue
     */
    public bool isAttached()
    {
        return atacched;
    }
    /**
 * @brief apple_check_flagが立っているかを取得.
 * @return 立っていればtrue
 */
    public bool isAppleCheck()
    {
        return appleCheckFlag;
    }
}
