/*
 * Request script for breed/getiteminfo: it sends an item id and flattens the reply's item_info
 * object into a Hashtable that ItemInfo returns.
 */
using System.Collections;

public class HttpConnectionBreedingGetItemInfo : HttpConnectionScriptBase
{
    private Hashtable itemInfo;

    public HttpConnectionBreedingGetItemInfo()
        : base()
    {
    }

    public Hashtable ItemInfo()
    {
        return itemInfo;
    }

    public bool initSendData(int itemId)
    {
        setUrl(UtilityFunction.makeURL("game", "breed/getiteminfo"));

        // Formデータ作成
        Hashtable formData = new Hashtable();
        formData.Add("item_id", itemId);
        setFormData(formData);
        return true;
    }

    public override bool reciveResultData(Hashtable reciveData)
    {
        // Each reply replaces the table. Values are taken from str, so every field is kept as
        // text, and a duplicate key would make Add throw.
        itemInfo = new Hashtable();

        JSONObject itemInfoJson = JsonUtility.getByHashtableToJSONObject(reciveData, "item_info");
        for (int i = 0; i < itemInfoJson.list.Count; i++)
        {
            string key = itemInfoJson.keys[i];
            string value = itemInfoJson.list[i].str;
            itemInfo.Add(key, value);
        }

        return true;
    }
}
