/*
 * Requests an invitation code and a post message from socialnetwork/inivitationcode with no form
 * data, and URL-unescapes both strings from the reply into public fields.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptInivitationCode : HttpConnectionScriptBase
{

	public string invitationCode;
	public string postMessage;

	public bool initSendData()
	{
		setUrl(UtilityFunction.makeURL("game","socialnetwork/inivitationcode"));
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		invitationCode = WWW.UnEscapeURL(((JSONObject)reciveData["invitation_code"]).str);
		postMessage = WWW.UnEscapeURL(((JSONObject)reciveData["post_message"]).str);
		return true;
	}
}
