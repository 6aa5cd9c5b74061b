/*
 * Fetches login-bonus events from loginbonus/index with an empty form and sorts each entry of
 * eventArray by its isUtp flag. Entries with isUtp 1 are queued in utpDataQueue in reply order.
 * Any other entry becomes the web-view data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Utp
/// </summary>
public class HttpConnectionLoginBonus2 : HttpConnectionScriptBase
{
	public Queue utpDataQueue = null;
	public LoginBonus2Manager.WebViewData webVewData = null;

	public HttpConnectionLoginBonus2()
	{
	}

	public bool initSendData()
	{
		ConnectionData instance =  ConnectionData.getInstance();
		setUrl(UtilityFunction.makeURL("game", "loginbonus/index"));
		
		Hashtable dataHashtable = new Hashtable();
		setFormData( dataHashtable );
				
		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		// A new queue is made on each reply, so events from earlier calls are dropped.
		utpDataQueue = new Queue();

		JSONObject eventArray = JsonUtility.getByHashtableToJSONObject(reciveData, "eventArray");
		foreach (JSONObject json in eventArray.list) {
			// Null entries in the array are skipped.
			if (json == null) {
				continue;
			}
			
			bool isUtp = JsonUtility.getByJsonToInteger(json, "isUtp", 0) == 1 ? true : false;
			if (isUtp)			// UTP
			{
				int dialogId = JsonUtility.getByJsonToInteger(json, "dialogId", 0);
				JSONObject jsonString = JsonUtility.getByJsonToJSONObject(json, "jsonString");
				
				LoginBonus2Manager.UtpData utpData = new LoginBonus2Manager.UtpData();
				utpData.dialogId = dialogId;
				// A missing jsonString becomes an empty string, so queued data never holds null
				// there.
				utpData.jsonString = (jsonString == null) ? string.Empty : jsonString.ToString();
				utpDataQueue.Enqueue(utpData);
			}
			else				// Web
			{
				// webVewData is replaced for each web entry, so only the last one is kept. It
				// stays null when the reply has no web entry.
				webVewData = new LoginBonus2Manager.WebViewData();
				string url = JsonUtility.getByJsonToString(json, "url", string.Empty);
				JSONObject jsonString = JsonUtility.getByJsonToJSONObject(json, "jsonString");
				webVewData.url = url;
				webVewData.jsonString = (jsonString == null) ? string.Empty : jsonString.ToString();
			}
		}

		return true;
	}
}
