/*
 * Request script for breed/useitem: it posts the horse id, item id and use type, and stores the
 * reply's ret_code for RetCode to return.
 */
using System.Collections;

public class HttpConnectionBreedingUseItem : HttpConnectionScriptBase
{
    int retCode = 0;

    public HttpConnectionBreedingUseItem()
        : base()
    {
    }

    public int RetCode()
    {
        return retCode;
    }

    public bool initSendData(int i_horseId, string i_itemId, int i_useType)
    {
        setUrl(UtilityFunction.makeURL("game", "breed/useitem"));
        Hashtable formData = new Hashtable();
        formData.Add("horse_id", i_horseId);
        formData.Add("item_id", i_itemId);
        formData.Add("use_type", i_useType);
        setFormData(formData);
        return true;
    }

    public override bool reciveResultData(Hashtable i_reciveData)
    {
        // A missing ret_code gives 0.
        retCode = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "ret_code", 0);
        return true;
    }

}
