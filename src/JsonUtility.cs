/*
 * Static helpers that pull typed values out of either a Hashtable whose values are JSONObjects or
 * the fields of a JSONObject. When the container is null, a JSON null, or the entry fails the
 * JSONObject bool test, they return a caller-supplied default, or null for objects and lists. The
 * parse variants go through the string getters and then parse the text. The list getters fetch the
 * field as a JSONObject and hand it to the convertJsonTo methods, which read each array element in
 * turn. The reverse direction builds a JSONObject holding one key whose value is array text
 * assembled by makeArrayString.
 */
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class JsonUtility {

	public static string getByHashtableToString(Hashtable hash, string fieldName, string defaultValue = "") {
		if (hash == null) {
			return defaultValue;
		}
		// A missing key makes the Hashtable indexer return null, which casts cleanly and then
		// fails the bool test below; a value that is not a JSONObject throws InvalidCastException
		// instead of falling back to the default.
		JSONObject jsonObject = (JSONObject)hash[fieldName];
		if (!jsonObject) {
			return defaultValue;
		}
		return jsonObject.str;
	}

	public static int getByHashtableToInteger(Hashtable hash, string fieldName, int defaultValue = 0) {
		if (hash == null) {
			return defaultValue;
		}
		JSONObject jsonObject = (JSONObject)hash[fieldName];
		if (!jsonObject) {
			return defaultValue;
		}
		// The cast drops any fractional part toward zero, so 3.9 gives 3 and -2.7 gives -2.
		return (int)jsonObject.n;
	}

	public static bool getByHashtableToBool(Hashtable hash, string fieldName, bool defaultValue = false) {
		if (hash == null) {
			return defaultValue;
		}
		JSONObject jsonObject = (JSONObject)hash[fieldName];
		if (!jsonObject) {
			return defaultValue;
		}
		return jsonObject.b;
	}

	public static JSONObject getByHashtableToJSONObject(Hashtable hash, string fieldName) {
		if (hash == null) {
			return null;
		}
		JSONObject jsonObject = (JSONObject)hash[fieldName];
		if (!jsonObject) {
			return null;
		}
		return jsonObject;
	}

	public static int getByHashtableToStringWithParseInteger(Hashtable hash, string fieldName, int defaultValue = 0) {
		string str = getByHashtableToString(hash, fieldName, string.Empty);
		// An absent field and an empty string both yield defaultValue; any other text must be a
		// whole number or int.Parse throws, so "42" gives 42 while "4.2" throws FormatException.
		return string.IsNullOrEmpty(str) ? defaultValue : int.Parse(str);
	}

	public static long getByHashtableToStringWithParseLong(Hashtable hash, string fieldName, long defaultValue = 0L) {
		string str = getByHashtableToString(hash, fieldName, string.Empty);
		return string.IsNullOrEmpty(str) ? defaultValue : long.Parse(str);
	}

	public static float getByHashtableToStringWithParseFloat(Hashtable hash, string fieldName, float defaultValue = 0f) {
		string str = getByHashtableToString(hash, fieldName, string.Empty);
		// The invariant culture reads the decimal point, whatever the device locale.
		return string.IsNullOrEmpty(str) ? defaultValue : float.Parse(str, CultureInfo.InvariantCulture);
	}

	public static List<string> getByHashTableToStringList(Hashtable hash, string fieldName) {
		return convertJsonToStringList(getByHashtableToJSONObject(hash, fieldName));
	}

	public static List<int> getByHashTableToIntegerList(Hashtable hash, string fieldName) {
		return convertJsonToIntegerList(getByHashtableToJSONObject(hash, fieldName));
	}

	public static List<int> getByHashTableToStringListWithParseInteger(Hashtable hash, string fieldName) {
		List<string> list = convertJsonToStringList(getByHashtableToJSONObject(hash, fieldName));
		// A missing field yields null rather than an empty list; each element must be integer
		// text, so ["1","2"] becomes [1,2] and one non-numeric element throws.
		return (list == null) ? null : list.Select(int.Parse).ToList();
	}

	public static string getByJsonToString(JSONObject json, string fieldName, string defaultValue = "") {
		// Both a C# null reference and a JSONObject representing JSON null are treated as no
		// container.
		if (json == null || json.IsNull) {
			return defaultValue;
		}
		JSONObject jsonObject = json.GetField(fieldName);
		if (!jsonObject) {
			return defaultValue;
		}
		return jsonObject.str;
	}

	public static int getByJsonToInt(JSONObject json, string fieldName, int defaultValue = 0) {
		if (json == null || json.IsNull) {
			return defaultValue;
		}
		JSONObject jsonObject = json.GetField(fieldName);
		if (!jsonObject) {
			return defaultValue;
		}
		return (int)jsonObject.n;
	}

	public static bool getByJsonToBool(JSONObject json, string fieldName, bool defaultValue = false) {
		if (json == null || json.IsNull) {
			return defaultValue;
		}
		JSONObject jsonObject = json.GetField(fieldName);
		if (!jsonObject) {
			return defaultValue;
		}
		return jsonObject.b;
	}

	public static int getByJsonToStringWithParseInteger(JSONObject json, string fieldName, int defaultValue = 0) {
		string str = getByJsonToString(json, fieldName, string.Empty);
		return string.IsNullOrEmpty(str) ? defaultValue : int.Parse(str);
	}

	public static long getByJsonToStringWithParseLong(JSONObject json, string fieldName, long defaultValue = 0L) {
		string str = getByJsonToString(json, fieldName, string.Empty);
		return string.IsNullOrEmpty(str) ? defaultValue : long.Parse(str);
	}

	public static float getByJsonToStringWithParseFloat(JSONObject json, string fieldName, float defaultValue = 0f) {
		string str = getByJsonToString(json, fieldName, string.Empty);
		return string.IsNullOrEmpty(str) ? defaultValue : float.Parse(str, CultureInfo.InvariantCulture);
	}

	public static JSONObject getByJsonToJSONObject(JSONObject json, string fieldName) {
		if (json == null || json.IsNull) {
			return null;
		}
		JSONObject jsonObject = json.GetField(fieldName);
		if (!jsonObject) {
			return null;
		}
		return jsonObject;
	}

	public static Dictionary<string, string> getByJsonToDictionary(JSONObject json, string fieldName) {
		if (json == null || json.IsNull) {
			return null;
		}
		// Reuses the field getter, so a missing field returns null instead of an empty dictionary.
		JSONObject jsonObject = getByJsonToJSONObject(json, fieldName);
		if (!jsonObject) {
			return null;
		}
		return jsonObject.ToDictionary();
	}

	public static int getByJsonToInteger(JSONObject json, string fieldName, int defaultValue = 0) {
		if (json == null || json.IsNull) {
			return defaultValue;
		}
		JSONObject jsonObject = json.GetField(fieldName);
		if (!jsonObject) {
			return defaultValue;
		}
		return (int)jsonObject.n;
	}

	public static float getByJsonToFloat(JSONObject json, string fieldName, float defaultValue = 0f) {
		if (json == null || json.IsNull) {
			return defaultValue;
		}
		JSONObject jsonObject = json.GetField(fieldName);
		if (!jsonObject) {
			return defaultValue;
		}
		// Returned without a cast, so unlike the integer getters the fraction is kept.
		return jsonObject.n;
	}

	public static List<string> getByJsonToStringList(JSONObject json, string fieldName) {
		return convertJsonToStringList(getByJsonToJSONObject(json, fieldName));
	}

	public static List<int> getByJsonToIntegerList(JSONObject json, string fieldName) {
		return convertJsonToIntegerList(getByJsonToJSONObject(json, fieldName));
	}

	public static List<float> getByJsonToFloatList(JSONObject json, string fieldName) {
		return convertJsonToFloatList(getByJsonToJSONObject(json, fieldName));
	}

	public static List<int> getByJsonToStringListWithParseInteger(JSONObject json, string fieldName) {
		List<string> list = convertJsonToStringList(getByJsonToJSONObject(json, fieldName));
		return (list == null) ? null : list.Select(int.Parse).ToList();
	}

	public static JSONObject convertHashtableToJsonObject(Hashtable hash) {
		// Every key and value must already be a string or the cast throws; a null hash makes Cast
		// throw ArgumentNullException rather than returning null.
		var dic = hash.Cast<DictionaryEntry>().ToDictionary(x => (string)x.Key, x => (string)x.Value);
		JSONObject retObj = new JSONObject(dic);
		return retObj;
	}

	public static List<string> convertJsonToStringList(JSONObject json) {
		if (json == null || json.IsNull) {
			return null;
		}
		List<string> retList = new List<string>();
		// Elements are copied in order, taking each one's str field; an empty array gives an empty
		// list, not null.
		json.list.Cast<JSONObject>().ToList().ForEach(i_json => retList.Add(i_json.str));
		return retList;
	}

	public static List<int> convertJsonToIntegerList(JSONObject json) {
		if (json == null || json.IsNull) {
			return null;
		}
		List<int> retList = new List<int>();
		// Each element's number is truncated to int, so [1.5, 2] becomes [1, 2].
		json.list.Cast<JSONObject>().ToList().ForEach(i_json => retList.Add((int)i_json.n));
		return retList;
	}

	public static List<float> convertJsonToFloatList(JSONObject json) {
		if (json == null || json.IsNull) {
			return null;
		}
		List<float> retList = new List<float>();
		json.list.Cast<JSONObject>().ToList().ForEach(i_json => retList.Add(i_json.n));
		return retList;
	}

	public static JSONObject convertListToArrayObject<T>(string key, List<T> list) where T : struct {
		// Value types go in unquoted through ToString, so a list of 1 and 2 becomes the text [1,2]
		// under the given key.
		List<string> array = list.Select(x => x.ToString()).ToList();
		var json = new JSONObject();
		// The array is handed to the JSONObject constructor as raw text rather than built element
		// by element.
		json.AddField(key, new JSONObject(makeArrayString(array), -2, false, false));
		return json;
	}
	public static JSONObject convertListToArrayObject(string key, List<string> list) {
		// Each string is wrapped in double quotes as it stands, so a and b become ["a","b"].
		List<string> array = list.Select(x => "\"" + x + "\"").ToList();
		var json = new JSONObject();
		json.AddField(key, new JSONObject(makeArrayString(array), -2, false, false));
		return json;
	}

	private static string makeArrayString(List<string> list) {
		string retString = string.Empty;
		retString += '[';
		// An empty list joins to nothing, giving [].
		retString += string.Join (",", list.ToArray ());
		retString += ']';
		return retString;
	}
}
