/*
 * Request script for breed/aiming. initSendData puts the brood mare id (mhid) and the sire id
 * (fhid, 0 by default) into the form, and reciveResultData records whether the reply carried
 * sire_data.
 */
using System.Collections;

public class HttpConnectionBreedingAiming : HttpConnectionScriptBase
{
    // 馬が存在しているか
    public bool horseExistFlag = false;
    public JSONObject sireData = null;


    public HttpConnectionBreedingAiming()
        : base()
    {
    }

    public bool initSendData(int i_broodMareId, int i_sireId = 0)
    {
        setUrl(UtilityFunction.makeURL("game", "breed/aiming"));
        Hashtable formData = new Hashtable();
        setFormData(formData);
        formData.Add("mhid", i_broodMareId.ToString());
        formData.Add("fhid", i_sireId.ToString());
        setFormData(formData);
        return true;
    }

    public override bool reciveResultData(Hashtable reciveData)
    {

        // When sire_data is missing, only the flag is cleared; sireData keeps any value from an
        // earlier reply.
        if (!reciveData.ContainsKey("sire_data"))
        {
            horseExistFlag = false;
        }
        else
        {
            horseExistFlag = true;
            sireData = (JSONObject)reciveData["sire_data"];
        }

        return true;
    }

}
