/*
 * Request script for breed/combine: it sends the mare and sire ids, the special-ability
 * inheritance value and the advised flag, and reads no fields from the reply.
 */
using System.Collections;

public class HttpConnectionBreedingCombine : HttpConnectionScriptBase
{
    public HttpConnectionBreedingCombine()
        : base()
    {
    }

    public bool initSendData(int i_broodMareId, int i_sireId, 
        int i_spAbilityInherit, int advised_flag)
    {
        setUrl(UtilityFunction.makeURL("game", "breed/combine"));
        Hashtable formData = new Hashtable();
        setFormData(formData);

        formData.Add("mhid", i_broodMareId.ToString());
        formData.Add("fhid", i_sireId.ToString());
        // This value goes into the form as an int, not converted with ToString like the fields
        // around it.
        formData.Add("sp_ability_inherit", i_spAbilityInherit);
        formData.Add("advised_flag", advised_flag.ToString());

        return true;
    }

    public override bool reciveResultData(Hashtable reciveData)
    {
        return true;
    }

}
