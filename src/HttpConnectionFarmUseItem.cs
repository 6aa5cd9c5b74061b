/*
 * Uses a recovery item on a horse through farm/useitem, sending the horse id, item id and use
 * type. The ret_code from the reply is parsed into retCode for the caller to check.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リカバリアイテム使用
/// </summary>
public class HttpConnectionFarmUseItem : HttpConnectionScriptBase
{
	/// <summary>
	/// 処理終了コード(0:使用成功 1:ｽﾄｯｸ不足 2:馬情報取得失敗 3:重量超過 4:含水率限界超過
	/// </summary>
	public int retCode;

	public HttpConnectionFarmUseItem()
	{
	}

	public bool initSendData(int horseId, string itemId, int useType)
	{
		setUrl( UtilityFunction.makeURL("game","farm/useitem"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("horse_id", string.Empty + horseId);
		// itemId is already a string and is sent as is, while the two integer arguments are
		// converted to decimal text.
		dataTable.Add("item_id", itemId);
		dataTable.Add("use_type", string.Empty + useType);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		retCode = int.Parse(((JSONObject)reciveData["ret_code"]).str);

		return true;
	}
}
