/*
 * Sends a platform id, a terms version and the device id to init/termscheckexec. Nothing from the
 * reply is read, and reciveResultData returns true.
 */
using System.Collections;

/// <summary>
/// 規約チェック
/// </summary>
public class HttpConnectionScriptTermsCheck : HttpConnectionScriptBase
{

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string platformId, int termsVersion)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "init/termscheckexec"));
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("platform_id", platformId);
		hashData.Add("terms_version", termsVersion);
		// The device id is fetched from the ConnectionData singleton at call time, while
		// termsVersion is added as an int rather than text.
		hashData.Add("device_id", ConnectionData.getInstance().getDeviceId());
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
