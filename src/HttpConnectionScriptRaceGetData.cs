/*
 * Fetches the current race from race/racegetdata, decrypts and unescapes the data field, and
 * builds a OneRaceData from its pairs only when exist_flg inside the decrypted JSON is 1.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptRaceGetData : HttpConnectionScriptBase
{

	private bool existRaseFlg;

	/// <summary>
	/// レースデータ
	/// </summary>
	private OneRaceData oneRaceCata;

	public bool existsRase()
	{
		return this.existRaseFlg;
	}

	public OneRaceData getOneRaceData()
	{
		return this.oneRaceCata;
	}

	public bool initSendData()
	{
		setUrl(UtilityFunction.makeURL("game", "race/racegetdata"));

		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{

		if (null == reciveData["data"])
			return false;

		// 複合化
		string strData = UtilityFunction.tdesDecrypt(((JSONObject)reciveData["data"]).str);
		strData = WWW.UnEscapeURL(strData);
		Debug.Log("***** decryptData = " + strData);
		
		// ハッシュ変換
		JSONObject json = new JSONObject (strData, -2, false, false);
		Hashtable ht = new Hashtable ();
		for (int i=0; i<json.list.Count; i++) {
			ht.Add(json.keys[i],json.list[i]);
		}

		// exist_flg is read from the decrypted inner object, not the outer reply. Any value other
		// than 1 leaves existRaseFlg and the race data untouched.
		if (1 == int.Parse(((JSONObject)ht["exist_flg"]).str)) {

			this.existRaseFlg = true;
				
			this.oneRaceCata = new OneRaceData();
			this.oneRaceCata.init(ht);
		}
			
		return true;
	}
}
