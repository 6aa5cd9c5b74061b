/*
 * Sends the platform id and app version to init/appversioncheck. From the reply it stores the
 * result code, two URLs, an optional help flag and the terms version.
 */
using System;
using System.Collections;

/// <summary>
/// アプリのバージョンをチェックする
/// </summary>
public class HttpConnectionScriptAppVersionCheck : HttpConnectionScriptBase
{
	public const int RESULT_TYPE_SUCCESS = 1;
	public const int RETULT_TYPE_ERROR_VERSION = 2;
	public int result_type;
	public int launchUpdateHelpFlag;
	public int termsVersion;
	public string url = string.Empty;
	public string resourceUrl = string.Empty;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string platformId, string appVersion)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "init/appversioncheck"));
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("platform_id", platformId);
		hashData.Add ("app_version", appVersion);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// result_type arrives as a string and int.Parse converts it. A non-numeric value throws
		// FormatException, and a missing key throws NullReferenceException, before url and
		// resourceUrl are read.
		result_type = int.Parse( ((JSONObject)reciveData["result_type"]).str );
		url = ((JSONObject)reciveData["url"]).str;
		resourceUrl = ((JSONObject)reciveData["resource_url"]).str;

        JSONObject launchUpdateHelpFlagJson = (JSONObject)reciveData["launch_update_help_flag"];
        // The help flag is optional. When the key is absent the field keeps its previous value,
        // which is 0 on a fresh instance.
        if (launchUpdateHelpFlagJson != null)
        {
            launchUpdateHelpFlag = Int32.Parse(launchUpdateHelpFlagJson.str);
        }

        // 規約のバージョンを他の情報と一緒に取得する
        termsVersion = JsonUtility.getByHashtableToInteger(reciveData, "terms_version", 0);

		return true;
	}
}
