using System.Collections;

/// <summary>
/// アセットバンドルのリストを取得する
/// </summary>
public class HttpConnectAssetBundleList : HttpConnectionScriptBase
{
	/// <summary>
	/// リスト本文. 1行1ファイルのカンマ区切り (改行はエスケープされたまま届く)
	/// </summary>
	public string listString = string.Empty;
	/// <summary>
	/// リストのバージョン (ダウンロードURLに付ける)
	/// </summary>
	public int assetBundleListVersion;
	/// <summary>
	/// 審査用フラグ
	/// </summary>
	public bool appleCheckFlag;

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="i_listVersion">手元にあるリストのバージョン ("0" なら全て)</param>
	public bool initSendData(string i_listVersion)
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "init/assetbundlelist"));

		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add("platform_id", ConnectionData.getInstance().getPlatformId());
		hashData.Add("resource_version", string.Empty + AssetBundleManager.GetCurrentResourceAssetBundleVersion());
		hashData.Add("list_version", i_listVersion);
		setFormData(hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		listString = JsonUtility.getByHashtableToString(reciveData, "list", string.Empty);
		assetBundleListVersion = JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "list_version", 0);
		// Only "1" sets the flag.
		appleCheckFlag = (JsonUtility.getByHashtableToString(reciveData, "apple_check_flag", "0") == "1");

		return true;
	}
}
