/*
 * Fetches one horse's hall-of-fame record from halloffame/index by horse id. It flattens the reply
 * into hashtables of URL-unescaped strings: one for the horse and one per entry in race_list, plus
 * the jockey name. Each nested JSON object is re-parsed from its text form before its keys and
 * values are copied.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptHallOfFame : HttpConnectionScriptBase
{
	public Hashtable horseData;
	public string jockeyName;
	public Hashtable[] raceListData;
	
	public bool initSendData(string horseID)
	{
		setUrl(UtilityFunction.makeURL("game", "halloffame/index"));
		Hashtable sendForm = new Hashtable();
		sendForm.Add("horse_id",(string.Empty + horseID));
		this.setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		this.horseData = new Hashtable();
		JSONObject horse_data_json = new JSONObject(reciveData["horse_data"].ToString(), -2, false, false);
		// keys and list are parallel, so entry i of keys names entry i of list. Add throws if a
		// key repeats.
		for(int i=0; i < horse_data_json.list.Count; i++) {
			string key = horse_data_json.keys[ i ];
			string str = WWW.UnEscapeURL(horse_data_json.list[ i ].str);
			this.horseData.Add(key, str);
		}
		
		JSONObject json = new JSONObject(reciveData["race_list"].ToString(), -2, false, false);
		this.raceListData = new Hashtable[json.list.Count];
		for(int i=0; i<json.list.Count; i++) {
			JSONObject raceDataJson = new JSONObject(json[i].ToString(),-2,false,false);
			this.raceListData[i] = new Hashtable();
			for(int j=0; j<raceDataJson.list.Count; j++) {
				// Indexer assignment here, unlike Add above, lets a repeated key overwrite the
				// earlier value.
				this.raceListData[i][raceDataJson.keys[j]] = WWW.UnEscapeURL(raceDataJson.list[j].str);
			}
		}
		
		// The jockey name is taken without URL-unescaping, unlike the horse and race values.
		jockeyName = ((JSONObject)reciveData["jockey_name"]).str;
		return true;
	}
	
}
