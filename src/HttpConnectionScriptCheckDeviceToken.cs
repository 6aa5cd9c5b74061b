/*
 * Asks the server whether a device token and platform id are known, then copies the returned
 * account fields into public fields. initSendData must run first to set the make/checkDeviceToken
 * URL and the form; reciveResultData then reads every value from the reply.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionScriptCheckDeviceToken : HttpConnectionScriptBase
{
	
    public int uniformType;
    public int uniformColor;
    public int uniformPatternColor;
	
	/// <summary>
	/// Holds -1 until reciveResultData overwrites it from success_flag.
	/// </summary>
	public int successCode = -1;
	public string inviteId = string.Empty;
	public string name = string.Empty;
	public string eponym = string.Empty;
	public string date = string.Empty;
	public string lastPlayDate = string.Empty;
	public bool initSendData(string deviceToken, string platformId)
	{
		setUrl(UtilityFunction.makeURL("game", "make/checkDeviceToken"));
		
		Hashtable sendForm = new Hashtable();
		sendForm.Add("device_token",deviceToken);
		sendForm.Add("platform_id",platformId);
		this.setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Every key read here must be in the reply. A missing key casts to a null JSONObject, and
		// .str then throws NullReferenceException.
		this.successCode = int.Parse(((JSONObject)reciveData["success_flag"]).str);
		this.inviteId = ((JSONObject)reciveData["invite_id"]).str;
		this.name = ((JSONObject)reciveData["name"]).str;
		this.eponym = ((JSONObject)reciveData["eponym"]).str;
		this.date = ((JSONObject)reciveData["date"]).str;
		this.lastPlayDate = ((JSONObject)reciveData["last_play_date"]).str;

		this.uniformType = int.Parse(((JSONObject)reciveData["uniform_type"]).str);
		this.uniformColor = int.Parse(((JSONObject)reciveData["uniform_color"]).str);
		this.uniformPatternColor = int.Parse(((JSONObject)reciveData["uniform_pattern_color"]).str);
		return true;
	}
}
