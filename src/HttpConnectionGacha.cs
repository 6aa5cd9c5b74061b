/*
 * Loads the gacha screen's opening data from gacha/index. initSendData copies any caller
 * parameters into the form. reciveResultData stores balances, storage counts, a launch URL and a
 * remaining-seconds value as raw strings, keeps the horse and gacha info arrays as unparsed
 * JSONObjects, and turns one flag into a bool.
 */
using System.Collections;

/// <summary>
/// ガチャ画面初期表示
/// </summary>
public class HttpConnectionGacha : HttpConnectionScriptBase
{
	public string money;
	public string medal;
	public string gachaPoint;
	public string cardStorage;
	public string cardStorageMax;
	public string launchUrl;
	public string newbieReminingSecond;
	public JSONObject horseInfoArray;
	public JSONObject gachaInfoArray;
	public bool whetherLoadLayoutSavingMemory;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(System.Collections.Generic.Dictionary<string, string> i_parameter)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "gacha/index"));
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		// A null dictionary is allowed and leaves only the fixed dummy entry in the form.
		if (i_parameter != null)
		{
			foreach (string k in i_parameter.Keys)
			{
				hashData.Add(k, i_parameter[k]);
			}
		}
 		// Hashtable.Add throws ArgumentException if the caller already passed a dummy key, so that
 		// key cannot come through i_parameter.
 		hashData.Add ("dummy", "0");
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// Every key read with a direct cast must be present; a missing one yields null and .str
		// throws NullReferenceException.
		money = ((JSONObject)reciveData["money"]).str;
		medal = ((JSONObject)reciveData["medal"]).str;
		gachaPoint = ((JSONObject)reciveData["gacha_point"]).str;
		cardStorage = ((JSONObject)reciveData["card_storage"]).str;
		cardStorageMax = ((JSONObject)reciveData["card_storage_max"]).str;
		launchUrl = ((JSONObject)reciveData["launch_url"]).str;
		newbieReminingSecond = ((JSONObject)reciveData["newbie_remining_second"]).str;
		horseInfoArray = (JSONObject)reciveData["horse_info_array"];
		gachaInfoArray = (JSONObject)reciveData["gacha_info_array"];
		// Only the exact string 1 gives true; 0, an empty string or any other text gives false.
		whetherLoadLayoutSavingMemory = JsonUtility.getByHashtableToString(reciveData, "load_layout_saving_memory", string.Empty) == "1";
		return true;
	}
}
