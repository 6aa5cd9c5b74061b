/*
 * Uses the same request and complete pair as the billing classes, but against the purchase
 * endpoints. HttpConnectionPurchaseRequest posts lc and pdid to purchase/request and keeps the
 * sequence id and quantity. HttpConnectionPurchaseComplete posts pdid, rcpt and trid to
 * purchase/complete and keeps the product id, transaction id and purchase time.
 */
using System.Collections;

/// <summary>
/// 消費型アイテム購入処理リクエスト
/// </summary>
public class HttpConnectionPurchaseRequest : HttpConnectionScriptBase
{
	public string sequenceId = string.Empty;
	/// <summary>
	/// Starts at 1 and is replaced by the reply's quantity.
	/// </summary>
	public int quantity = 1;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string lc, string pdid)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "purchase/request"));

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
		// Both keys must be present; a missing one makes the cast give null and the field access
		// throw NullReferenceException.
		this.sequenceId = ((JSONObject)reciveData["sequence_id"]).str;
		// Casting the number to int drops the fraction, so 3.7 becomes 3.
		this.quantity = (int)((JSONObject)reciveData["quantity"]).n;

		return true;
	}
}

/// <summary>
/// 消費型アイテム購入処理完了
/// </summary>
public class HttpConnectionPurchaseComplete : HttpConnectionScriptBase
{
	public string productId = string.Empty;
	public string transactionId = string.Empty;
	public string purchaseAt = string.Empty;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string pdid, string rcpt, string trid)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "purchase/complete"));

		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		inputData.Add("pdid", pdid);
		inputData.Add("rcpt", rcpt);
		inputData.Add("trid", trid);
		setFormData (inputData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Only these three keys are read, and each must be present or .str throws
		// NullReferenceException.
		this.productId = ((JSONObject)reciveData["product_id"]).str;
		this.transactionId = ((JSONObject)reciveData["transaction_id"]).str;
		this.purchaseAt = ((JSONObject)reciveData["purchase_at"]).str;
		
		return true;
	}
}
