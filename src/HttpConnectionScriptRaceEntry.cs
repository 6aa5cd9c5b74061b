/*
 * Enters a horse into a race through race/raceEntry and reports whether it succeeded, plus any
 * error text from the server.
 */
using System;
using System.Collections;

public class HttpConnectionScriptRaceEntry : HttpConnectionScriptBase
{
	public bool _resultJoinSccessFlg = false;
	public string _errorText = "エラー";
	
	public bool isJoinSccess()
	{
		return _resultJoinSccessFlg;
	}
	
	public string getErrorText()
	{
		return _errorText;
	}

	public bool initSendData(int race_id, int horse_id)
	{
		setUrl(UtilityFunction.makeURL("game", "race/raceEntry"));
		Hashtable sendForm = new Hashtable();
		sendForm.Add("race_id",race_id);
		sendForm.Add("horse_id", horse_id);
		this.setFormData(sendForm);

		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Reset first, so a rejected reply never reports a success left over from an earlier call.
		_resultJoinSccessFlg = false;
		if (null == reciveData["join_sccess_flg"])
		{
			return false;
		}

		string joinSccess = ((JSONObject)reciveData["join_sccess_flg"]).str;
		// Only the exact text "true" counts as success. "error" replaces the error text with the
		// error key's value, and any other value keeps the previous text.
		if (0 == joinSccess.CompareTo("true"))
		{
			_resultJoinSccessFlg = true;
		}
		else if (0 == joinSccess.CompareTo("error")){
			_errorText = ((JSONObject)reciveData["error"]).str;
		}
		
		return true;
	}
}
