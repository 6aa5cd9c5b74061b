/*
 * Moves an account to a device token by sending the invite id, device token, platform id and uiid
 * to make/takeOverDeviceToken. It then parses success_flag into successCode, which holds -1 until
 * a reply arrives.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionScriptTakeOverDeviceToken : HttpConnectionScriptBase
{
	public int successCode = -1;
	
	public bool initSendData(string inviteId, string deviceToken, string platformId, string uiid)
	{
		setUrl(UtilityFunction.makeURL("game", "make/takeOverDeviceToken"));
		
		Hashtable sendForm = new Hashtable();
		sendForm.Add("invite_id",inviteId);
		sendForm.Add("device_token",deviceToken);
		sendForm.Add("platform_id",platformId);
		sendForm.Add("uiid",uiid);
		this.setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		this.successCode = int.Parse(((JSONObject)reciveData["success_flag"]).str);
		return true;
	}
}
