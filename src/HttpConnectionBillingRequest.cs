/*
 * Handles billing in two classes. HttpConnectionBillingRequest posts lc and pdid to
 * billing/request and keeps the returned sequence id and quantity. HttpConnectionBillingComplete
 * posts signed in-app data and its signature to billing/complete, then keeps the sequence, product
 * and transaction ids and the purchase time from the reply. Each class fills its public fields
 * only in reciveResultData, so until a reply arrives they hold their initial values.
 */
using System.Collections;

/// <summary>
/// 消費型アイテム購入処理リクエスト
/// </summary>
public class HttpConnectionBillingRequest : HttpConnectionScriptBase
{
	public string sequenceId = string.Empty;
	public int quantity = 1;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string lc, string pdid)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "billing/request"));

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
		// Both keys must be in the reply. A missing one makes the cast yield null, and the .str or
		// .n access then throws NullReferenceException.
		this.sequenceId = ((JSONObject)reciveData["sequence_id"]).str;
		// Casting the number to int drops the fraction, so 2.9 would become 2.
		this.quantity = (int)((JSONObject)reciveData["quantity"]).n;

		return true;
	}
}

/// <summary>
/// 消費型アイテム購入処理完了
/// </summary>
public class HttpConnectionBillingComplete : HttpConnectionScriptBase
{
	public string sequenceId = string.Empty;
	public string productId = string.Empty;
	public string transactionId = string.Empty;
	public string purchaseAt = string.Empty;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(string inappSignedData, string inappSignature)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "billing/complete"));

		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		inputData.Add("inapp_signed_data", inappSignedData);
		inputData.Add("inapp_signature", inappSignature);
		setFormData (inputData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// All four keys are required and are stored as raw strings with no parsing, so purchase_at
		// stays in whatever text form the reply uses.
		this.sequenceId = ((JSONObject)reciveData["sequence_id"]).str;
		this.productId = ((JSONObject)reciveData["product_id"]).str;
		this.transactionId = ((JSONObject)reciveData["transaction_id"]).str;
		this.purchaseAt = ((JSONObject)reciveData["purchase_at"]).str;
		
		return true;
	}
}
