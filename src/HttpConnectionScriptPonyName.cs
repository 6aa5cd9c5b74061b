/*
 * Sends a horse id, a chosen name and a breeding flag to born/ponyname, and keeps the integer
 * result number from the reply.
 */
using System.Collections;

/// <summary>
/// 生まれた馬に名前をつける
/// </summary>
public class HttpConnectionScriptPonyName : HttpConnectionScriptBase
{
	public int resultNo;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData( int horseId, string name, bool breedingRecoverFlag)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "born/ponyname"));
	
	
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("horse_id", horseId);
		hashData.Add ("name", name);
		// The bool goes out as 1 for true and 0 for false.
		if(breedingRecoverFlag)
		{
			hashData.Add ("breeding", 1);
		}
		else 
		{
			hashData.Add ("breeding", 0);
		}

		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// -1 marks no result. It stays when result_no is absent, and the method then returns
		// false; a present but non-numeric value makes int.Parse throw.
		resultNo = -1;
		if(reciveData["result_no"] == null)	return false;
		
		resultNo = int.Parse(((JSONObject)reciveData["result_no"]).str);
		return true;
	}
}
