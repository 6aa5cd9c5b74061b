/*
 * Fetches pending UTP dialogs from utp/getdata and queues one CommonUtpDialogManager.UtpData for
 * each non-null entry of eventArray, in reply order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Utp
/// </summary>
public class HttpConnectionUtpGetData : HttpConnectionScriptBase
{
	public Queue utpDataQueue = null;

	public HttpConnectionUtpGetData()
	{
	}

	public bool initSendData()
	{
		ConnectionData instance =  ConnectionData.getInstance();
		setUrl(UtilityFunction.makeURL("game", "utp/getdata"));
		
		Hashtable dataHashtable = new Hashtable();
		setFormData( dataHashtable );
		
		
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		utpDataQueue = new Queue();
		foreach (object obj in ((JSONObject)reciveData["eventArray"]).list)
		{

			if (obj.ToString().CompareTo("null") != 0)
			{
				JSONObject json = new JSONObject(obj.ToString());
				Hashtable ht = new Hashtable();
				for (int i = 0; i < json.Count; ++i)
				{
					// Each child JSONObject is stored as is, keyed by name. Add throws if an entry
					// repeats a key.
					ht.Add(json.keys[i], json.list[i]);
				}

				// A missing dialogId makes the cast yield null, and reading .str then throws.
				string dialogId = ((JSONObject)ht["dialogId"]).str;
				if (dialogId == null)
				{
					// When dialogId has no string form, its number is used; for example, 12
					// becomes "12" and is then parsed to 12 below.
					dialogId = ((JSONObject)ht["dialogId"]).n.ToString();
				}
				
				string jsonString = ((JSONObject)ht["jsonString"]).str;
				if (jsonString == null)
				{
					// jsonString falls back to its number text in the same way, so it is non-null
					// whenever the key exists.
					jsonString = ((JSONObject)ht["jsonString"]).n.ToString();
				}

				CommonUtpDialogManager.UtpData utpData = new CommonUtpDialogManager.UtpData();
				utpData.dialogId = int.Parse(dialogId);
				utpData.jsonString = jsonString;

				utpDataQueue.Enqueue(utpData);
			}
		}

		return true;
	}
}
