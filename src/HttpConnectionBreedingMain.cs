/*
 * Request script for breed/main. It sends the mare id, then reads from the reply the event-effect
 * flag, the brood mare object, the sire-select page cache size and the tutorial step list.
 */
using System.Collections;
using System.Collections.Generic;

public class HttpConnectionBreedingMain : HttpConnectionScriptBase
{
    public bool eventEffectFlag = false;			// トップ画面に戻ったらイベント演出を再生するかのフラグ
    public JSONObject broodmareData = null;
    public JSONObject sireData = null;
    public int breedingSelectPageCacheMaxNum = 0;
    public List<int> renewalTutorialStepList = null;


    public HttpConnectionBreedingMain()
        : base()
    {
    }

    public bool initSendData(int i_broodMareId)
    {
        setUrl(UtilityFunction.makeURL("game", "breed/main"));
        Hashtable formData = new Hashtable();
        setFormData(formData);
        formData.Add("mhid", i_broodMareId.ToString());
        setFormData(formData);
        return true;
    }

    public override bool reciveResultData(Hashtable reciveData)
    {

        // True only when the value parses to exactly 1; a missing key defaults to 0 and gives
        // false.
        eventEffectFlag = (JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "event_effect_flag", 0) == 1) ? true : false;
        broodmareData = (JSONObject)reciveData["broodmare_data"];
        // Read as text and parsed, so "20" becomes 20.
        breedingSelectPageCacheMaxNum = int.Parse(((JSONObject)reciveData["breeding_select_page_cache_max_num"]).str);

        renewalTutorialStepList = JsonUtility.getByHashTableToIntegerList(reciveData, "renewal_tutorial_step_array");

        return true;
    }

}
