/*
 * Sends a public key as pk to session/create. From the reply it keeps the URL-decoded hash
 * together with a customer referral flag.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ブラウザ起動前にハッシュキーを作成する
/// </summary>
public class HttpConnectionScriptCreateHashKey : HttpConnectionScriptBase
{
	// 実行結果
	public string _resultString;
	public bool _isUseCustomerReferralsSystem;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData( string publicKey)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "session/create"));
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("pk", publicKey);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Percent-encoded sequences are decoded, so a%20b becomes a b. The hash key must be
		// present or .str throws.
		_resultString = WWW.UnEscapeURL(((JSONObject)reciveData["hash"]).str); // ログイン周りの情報が取れない(Hasyed:)ので encodeされてる文字をdecode
		string isUseCustomerReferralsSystem = ((JSONObject)reciveData["is_use_customer_referrals_system"]).str;
		// Only the exact text 1 turns the flag on; 0, true or an empty string leave it false, and
		// a missing key has already thrown on the line above.
		if (isUseCustomerReferralsSystem == "1")
		{
			_isUseCustomerReferralsSystem = true;
		}
		else
		{
			_isUseCustomerReferralsSystem = false;
		}
		return true;
	}
}
