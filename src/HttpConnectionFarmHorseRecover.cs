/*
 * Requests recovery info for a mode from farm/gethorserecoverinfo, then reads horse_id,
 * weight_limit, an item_list of objects and first_flag. Each non-null item_list entry becomes a
 * Hashtable of key-to-string pairs in itemList, and firstFlag is true only when the server sends
 * 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// リカバリー競走馬の情報を取得
/// </summary>
public class HttpConnectionFarmHorseRecover : HttpConnectionScriptBase
{
	public int horseId;
	public int weightLimit;
	public ArrayList itemList;
	public bool firstFlag;

	public HttpConnectionFarmHorseRecover()
	{
	}

	public bool initSendData(int mode)
	{
		setUrl( UtilityFunction.makeURL("game","farm/gethorserecoverinfo"));

		Hashtable dataTable = new Hashtable();
		dataTable.Add("mode", string.Empty + mode);
		setFormData( dataTable );
		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{
		horseId = int.Parse(((JSONObject)reciveData["horse_id"]).str);
		weightLimit = int.Parse(((JSONObject)reciveData["weight_limit"]).str);
		// itemList is rebuilt on every reply, so items from an earlier call never linger.
		itemList = new ArrayList();
		foreach (object obj in ((JSONObject)reciveData["item_list"]).list) {
			// Entries whose text is "null" are skipped, so itemList may hold fewer items than the
			// reply's list.
			if (obj.ToString().CompareTo("null") != 0) {
				JSONObject json = new JSONObject(obj.ToString());
				Hashtable ht = new Hashtable();
				for (int i = 0; i < json.Count; i++) {
					string key = json.keys[i];
					string value = json.list[i].str;
					ht.Add(key, value);
				}
				itemList.Add(ht);
			}
		}	

		int flag = int.Parse(((JSONObject)reciveData["first_flag"]).str);
		// Any value other than 1, such as 0 or 2, leaves firstFlag false.
		firstFlag = false;
		if (flag == 1) {
			firstFlag = true;
		}
		
		return true;
	}
}
