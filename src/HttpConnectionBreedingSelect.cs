/*
 * Request script for breed/sireselect. It sends the mare id, the page number and the sort and
 * filter choices from a HorseSortBox params object, then reads back the sire list and the total
 * count.
 */
using System.Collections;

public class HttpConnectionBreedingSelect : HttpConnectionScriptBase
{
    public JSONObject sireDataArray = null;
    public int totalHorseCount = 0;

    public HttpConnectionBreedingSelect()
        : base()
    {
    }

    public bool initSendData(int i_broodMareId, int page, HorseSortBox.HorseSortBoxPrefsParams sortParams)
    {
        setUrl(UtilityFunction.makeURL("game", "breed/sireselect"));
        Hashtable formData = new Hashtable();
        setFormData(formData);

        formData.Add("mhid", i_broodMareId);
        formData.Add("page", page);

        formData.Add("rarity", sortParams.RarityStr);
        formData.Add("aptitude", sortParams.AptitudeStr);
        formData.Add("order", sortParams.OrderType.ToString());
        formData.Add("sort", sortParams.SortType.ToString());
        formData.Add("measure_flag", sortParams.MeasureFlag.ToString());
        // The lock-only checkbox is sent as "1" when checked and "0" otherwise.
        formData.Add("lock_only", sortParams.IsCheckBoxChecked(HorseSortBox.CHECK_BOX_KIND.REFILE_LOCK_ONLY) ? "1" : "0");
        formData.Add("ability_flag", sortParams.AbilityFlag.ToString());
        formData.Add("search_name", sortParams.SearchName);

        setFormData(formData);
        return true;
    }

    public override bool reciveResultData(Hashtable reciveData)
    {

        // When the reply has no sire_data_array, sireDataArray keeps its previous value.
        if ((JSONObject)reciveData["sire_data_array"] != null) {
            sireDataArray = (JSONObject)reciveData["sire_data_array"];
        }

        // The count arrives as text and is parsed, so "42" becomes 42.
        totalHorseCount = int.Parse(((JSONObject)reciveData["total_horse_count"]).str);

        return true;
    }

}
