/*
 * Requests one item's table row from farm/getiteminfo by item id and flattens the reply's
 * item_info object into itemInfo as key-to-string pairs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アイテムテーブルの情報を取得
/// </summary>
public class HttpConnectionFarmGetItemInfo : HttpConnectionScriptBase
{
	public Hashtable itemInfo;

	public HttpConnectionFarmGetItemInfo()
	{
	}

	public bool initSendData(int itemId)
	{
		setUrl( UtilityFunction.makeURL("game","farm/getiteminfo"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("item_id", string.Empty + itemId);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		// A fresh Hashtable on each reply drops entries from earlier calls. Hashtable.Add throws
		// if the reply repeats a key.
		itemInfo = new Hashtable();

		// The item_info value is turned back into text and parsed again as a JSONObject so its
		// keys and children can be walked by index.
		JSONObject json = new JSONObject(reciveData["item_info"].ToString()); 
		for(int i = 0; i < json.Count; i++){
			string key = json.keys[i];
			string value = json.list[i].str;
			itemInfo.Add(key,value);
		}

		return true;
	}
}
