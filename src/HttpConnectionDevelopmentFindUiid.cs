/*
 * Looks up a uiid from an invite id and a platform id. initSendData must run first to set the URL
 * and the form. The reply then fills Uiid.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionDevelopmentFindUiid : HttpConnectionScriptBase
{
	public HttpConnectionDevelopmentFindUiid()
	{
	}
	
	public string Uiid{get;set;}
	
	/////////////////// public methods //////////////////
	
	public void initSendData(string i_inviteId, int i_platformId)
	{
		this.setUrl(UtilityFunction.makeURL("game", "development/findUiid"));
		
		Hashtable form = new Hashtable();
		form.Add("invite_id", i_inviteId);
		// The platform id is sent as its decimal string.
		form.Add("platform_id", i_platformId.ToString());
		
		this.setFormData( form );
	}
	
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		// A null reply leaves Uiid at its previous value.
		if(i_reciveData != null)
		{
			Uiid = JsonUtility.getByHashtableToString(i_reciveData, "uiid", string.Empty);
		}
		
		return true;
	}
}
