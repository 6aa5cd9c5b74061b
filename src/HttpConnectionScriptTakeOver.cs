/*
 * Transfers an account by sending the id, uiid, platform id and the market id from Define to
 * make/takeover, then stores the parsed success_flag. successCode holds -1 until a reply is
 * parsed; a non-numeric flag throws FormatException.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionScriptTakeOver : HttpConnectionScriptBase
{
	public int successCode = -1;
	
	public bool initSendData(string zaltevikId, string uiid, string platformId)
	{
		setUrl(UtilityFunction.makeURL("game", "make/takeover"));
		
		Hashtable sendForm = new Hashtable();
		sendForm.Add("zaltevik_id",zaltevikId);
		sendForm.Add("uiid",uiid);
		sendForm.Add("platform_id",platformId);
		// The market id is added from Define, unlike the otherwise identical form in
		// HttpConnectionScriptEntryZaltevikId.
		sendForm.Add("market_id",Define.MARKET_ID);
		this.setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		this.successCode = int.Parse(((JSONObject)reciveData["success_flag"]).str);
		return true;
	}
}
