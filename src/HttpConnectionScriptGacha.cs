/*
 * Points the request at gacha/index with no form data. The reply is accepted without reading any
 * field, so invitationCode and postMessage stay unset.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptGacha : HttpConnectionScriptBase
{

	public string invitationCode;
	public string postMessage;

	public bool initSendData()
	{
		setUrl(UtilityFunction.makeURL("game","gacha/index"));
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
}
