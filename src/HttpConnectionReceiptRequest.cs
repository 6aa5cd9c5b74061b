/*
 * A receipt-based version of the request and complete pair. HttpConnectionReceiptRequest posts lc
 * and pdid to receipt/request and keeps the returned sequence id and quantity.
 * HttpConnectionReceiptComplete posts an in-app token, sku and user id to receipt/complete, then
 * keeps the sequence id, sku, transaction id and purchase time from the reply.
 */
using System.Collections;

/// <summary>
/// 消費型アイテム購入処理リクエスト
/// </summary>
public class HttpConnectionReceiptRequest : HttpConnectionScriptBase
{
	public string sequenceId = string.Empty;
	public int quantity = 1;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string lc, string pdid)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "receipt/request"));

		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		inputData.Add("lc", lc);
		inputData.Add("pdid", pdid);
		setFormData (inputData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Both keys are required. quantity keeps only the integer part of the number, so 5.0 gives
		// 5 and 1.9 gives 1.
		this.sequenceId = ((JSONObject)reciveData["sequence_id"]).str;
		this.quantity = (int)((JSONObject)reciveData["quantity"]).n;

		return true;
	}
}

/// <summary>
/// 消費型アイテム購入処理完了
/// </summary>
public class HttpConnectionReceiptComplete : HttpConnectionScriptBase
{
	public string sequenceId = string.Empty;
	public string sku = string.Empty;
	public string transactionId = string.Empty;
	public string purchaseAt = string.Empty;
	public string userId = string.Empty;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string inappToken, string inappSku, string inappUserId)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "receipt/complete"));

		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		// The three arguments go into the form exactly as passed; a null argument is stored as a
		// null value, which Hashtable.Add accepts.
		inputData.Add("inapp_token", inappToken);
		inputData.Add("inapp_sku", inappSku);
		inputData.Add("inapp_user_id", inappUserId);
		setFormData (inputData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// All four keys must be in the reply, or the cast yields null and .str throws
		// NullReferenceException.
		this.sequenceId = ((JSONObject)reciveData["sequence_id"]).str;
		this.sku = ((JSONObject)reciveData["sku"]).str;
		this.transactionId = ((JSONObject)reciveData["transaction_id"]).str;
		this.purchaseAt = ((JSONObject)reciveData["purchase_at"]).str;
	
		return true;
	}
}
