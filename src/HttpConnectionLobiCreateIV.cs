/*
 * Calls the lobi/createIV endpoint with an empty form and stores three reply values: the IV
 * string, an external id, and whether that id is new.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionLobiCreateIV : HttpConnectionScriptBase
{
	public string IV { get; private set; }
	public string ExternalId { get; private set; }
	public bool IsNewExternalId { get; private set; }
	
	/// <summary>
	/// 初期化処理
	/// URLをセット、Formをセットしてる。
	/// </summary>
	public void initSendData()
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("game", "lobi/createIV"));
		
		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		setFormData(inputData);
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// CommonRequestProcessingから最後に呼ばれる関数。
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		IV = JsonUtility.getByHashtableToString(reciveData, "iv", string.Empty);
		ExternalId = JsonUtility.getByHashtableToString(reciveData, "externalId", string.Empty);
		// is_new is given "0" as its default. Only the exact text "0" gives false, so "1", "true"
		// or an empty string all give true.
		IsNewExternalId = (JsonUtility.getByHashtableToString(reciveData, "is_new", "0") == "0") ? false : true;
		// Both values are written to the Unity console on every reply.
		Debug.Log("IV : " + IV);
		Debug.Log("EXID : " + ExternalId);
		return true;
	}
}
