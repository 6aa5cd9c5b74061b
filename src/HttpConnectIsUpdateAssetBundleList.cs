using System.Collections;

/// <summary>
/// アセットバンドルのリストが更新されているかを問い合わせる
/// </summary>
public class HttpConnectIsUpdateAssetBundleList : HttpConnectionScriptBase
{
	/// <summary>
	/// 手元のリストより新しいリストがあるか
	/// </summary>
	public bool IsUpdated { get; private set; }

	/// <summary>
	/// 初期化処理. 手元にあるリストのバージョンを送る
	/// </summary>
	public bool initSendData()
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "init/isupdateassetbundlelist"));

		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add("platform_id", ConnectionData.getInstance().getPlatformId());
		hashData.Add("list_version", string.Empty + SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetBundleListVersion);
		setFormData(hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// A missing is_update reads as not updated.
		IsUpdated = (JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "is_update", 0) == 1);

		return true;
	}
}
