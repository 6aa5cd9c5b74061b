/*
 * Fetches web-view settings from farm/getwebviewurl: the title, apps and page strings plus two
 * button flags.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionGetWebViewUrl : HttpConnectionScriptBase
{
	public string titleName;
	public string apps;
	public string page;
	public bool btnClose;
	public bool btnBack;

	public HttpConnectionGetWebViewUrl()
	{
	}

	public bool initSendData()
	{
		setUrl(UtilityFunction.makeURL( "game", "farm/getwebviewurl") );

		Hashtable dataTable = new Hashtable();
		dataTable.Add( "dummy", "0" );
		setFormData( dataTable );

		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{

		titleName = ((JSONObject)reciveData["titl_name"]).str;
		apps = ((JSONObject)reciveData["apps"]).str;
		page = ((JSONObject)reciveData["page"]).str;
		btnClose = false;

		// The flag is true only when the reply text is exactly "1". "0", "true" or any other text
		// leaves it false, and the same rule applies to btnBack.
		if(((JSONObject)reciveData["btn_close"]).str.CompareTo("1") == 0){
			btnClose = true;
		}

		btnBack = false;
		if(((JSONObject)reciveData["btn_back"]).str.CompareTo("1") == 0){
			btnBack = true;
		}

		return true;
	}
}
