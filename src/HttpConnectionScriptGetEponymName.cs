/*
 * Requests an eponym and its position from born/eponymname, sending a single dummy field of -1 as
 * the form.
 */
using UnityEngine;
using System.Collections;

public class HttpConnectionScriptGetEponymName : HttpConnectionScriptBase {
	public string eponym;
	public int eponymPos=0;
	
	public bool initSendData () {
		this.setUrl(UtilityFunction.makeURL("game","born/eponymname"));
		Hashtable sendForm = new Hashtable();
		sendForm.Add("dummy", -1);
		this.setFormData(sendForm);
		return true;
	}
	public override bool reciveResultData (Hashtable reciveData) {
		this.eponym = ((JSONObject)reciveData["eponym"]).str;
		// eponym_pos arrives as a string and is parsed to an int; a non-numeric value throws
		// FormatException.
		this.eponymPos = int.Parse(((JSONObject)reciveData["eponym_pos"]).str);
		return true;
	}	
}
