/*
 * Asks race/raceEntryCheck, with no form data, whether an entry exists. isExists is true only when
 * join_flg is exactly "true", and it is reset to false before each parse.
 */
using System;
using System.Collections;

public class HttpConnectionScriptRaceEntryCheck : HttpConnectionScriptBase
{
	public bool _resultExistFlg = false;
	
	public bool isExists()
	{
		return _resultExistFlg;
	}

	public bool initSendData()
	{
		setUrl(UtilityFunction.makeURL("game", "race/raceEntryCheck"));
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		_resultExistFlg = false;
		if (null == reciveData["join_flg"])
		{
			return false;
		}

		string joinSccess = ((JSONObject)reciveData["join_flg"]).str;
		if (0 == joinSccess.CompareTo("true"))
		{
			_resultExistFlg = true;
		}
		
		return true;
	}
}
