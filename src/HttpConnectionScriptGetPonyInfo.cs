/*
 * Requests newborn horse details from born/ponyinfo and unpacks the reply. Flag and name fields
 * are kept as strings and eponymPos as an int. The horse array becomes a list of string-keyed
 * Hashtables, and the mother, father and owner names are URL-decoded.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 生まれた馬の情報を取得する
/// </summary>
public class HttpConnectionScriptGetPonyInfo : HttpConnectionScriptBase
{
	public string extensionFlag;
	public string eponym;
	public int eponymPos;
	public ArrayList horse;
	public string motherName = string.Empty;
	public string fatherName = string.Empty;
	public string ownerName = string.Empty;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData()
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "born/ponyinfo"));
	
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ("horse_id", -1);
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		extensionFlag = ((JSONObject)reciveData["extension_flag"]).str;
		
		eponym = ((JSONObject)reciveData["eponym"]).str;

		// eponym_pos arrives as text, and int.Parse throws FormatException on a non-numeric value
		// such as an empty string.
		eponymPos = int.Parse(((JSONObject)reciveData["eponym_pos"]).str);
		
		horse = new ArrayList();
		foreach(object o in ((JSONObject)reciveData["horse"]).list)
		{
			// A "null" entry is skipped, and parsing goes on with the next horse.
			if(o.ToString().CompareTo("null") == 0)
			{
				continue;
			}
			// Each entry is reparsed and its keys are paired by index with the values' str, so
			// {"id":"5","sex":"1"} becomes a Hashtable mapping id to "5" and sex to "1". A
			// repeated key makes Hashtable.Add throw.
			JSONObject j2 = new JSONObject( o.ToString() );
			Hashtable hash = new Hashtable();
			for(int j=0 ; j<j2.list.Count ; j++)
			{
				string key1 = (string)j2.keys[j];
				string val = (string)j2.list[j].str;
				hash.Add(key1, val);
			}
			horse.Add(hash);
		}

		// Names are URL-decoded, so %20 becomes a space. Each of the three keys must be present.
		motherName = WWW.UnEscapeURL(((JSONObject)reciveData["mother_name"]).str);
		
		fatherName = WWW.UnEscapeURL(((JSONObject)reciveData["father_name"]).str);
		
		ownerName = WWW.UnEscapeURL(((JSONObject)reciveData["owner_name"]).str);
		
		return true;
	}
}
