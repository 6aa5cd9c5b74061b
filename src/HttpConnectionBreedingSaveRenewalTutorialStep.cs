/*
 * Request script for breed/saveRenewalTutorialStep: it posts the step number as a string and reads
 * no fields from the reply.
 */
using System.Collections;

public class HttpConnectionBreedingSaveRenewalTutorialStep : HttpConnectionScriptBase
{
	public HttpConnectionBreedingSaveRenewalTutorialStep () : base()
	{
	}

	public bool initSendData (int i_renewalTutorialStep)
	{
        setUrl(UtilityFunction.makeURL("game", "breed/saveRenewalTutorialStep"));
		Hashtable formData = new Hashtable ();
		setFormData (formData);
		formData.Add ("renewal_tutorial_step", i_renewalTutorialStep.ToString ());
		setFormData (formData);
		return true;
	}

	public override bool reciveResultData (Hashtable reciveData)
	{
		return true;
	}
}
