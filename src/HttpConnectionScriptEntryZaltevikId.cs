/*
 * Registers an id together with uiid and platform id at make/entryateamid, and keeps the server's
 * entry_result text exactly as returned, with no parsing.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionScriptEntryZaltevikId : HttpConnectionScriptBase
{
	public string entryResult = string.Empty;
	public bool initSendData(string zaltevikId, string uiid, string platformId)
	{
		setUrl(UtilityFunction.makeURL("game", "make/entryateamid"));
		
		Hashtable sendForm = new Hashtable();
		sendForm.Add("zaltevik_id",zaltevikId);
		sendForm.Add("uiid",uiid);
		sendForm.Add("platform_id",platformId);
		this.setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		entryResult = ((JSONObject)reciveData["entry_result"]).str;
		return true;
	}
}
