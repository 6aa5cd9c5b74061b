/*
 * Static helpers that read one named field of a JSONObject and return string.Empty, 0 or null when
 * the field is absent.
 */
using UnityEngine;

public class GachaJSON : MonoBehaviour {

	public static string getByJsonToString(JSONObject json, string fieldname){
		JSONObject _json = json.GetField(fieldname);
		if(_json){
			return _json.str;
		}
		return string.Empty;
	}

	public static int getByJsonToInteger(JSONObject json, string fieldname){
		JSONObject _json = json.GetField(fieldname);
		if(_json){
			// int.Parse throws FormatException when the field's str is not an integer.
			return int.Parse( _json.str );
		}
		return 0;
	}


	public static JSONObject getByJsonToJSONObject(JSONObject json, string fieldname){
		JSONObject _json = json.GetField(fieldname);
		if(_json){
			return _json;
		}
		return null;
	}


}
