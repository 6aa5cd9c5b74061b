/*
 * Base for town content requests: initSendData builds the URL from the subclass's getModuleUrl,
 * fills a new form through addForm, then stores it as form data; reciveResultData succeeds by
 * default.
 */
using UnityEngine;
using System.Collections;

public abstract class ConnectionBase : HttpConnectionScriptBase
{
	public class SendParameterBase { };
	public abstract string getModuleUrl ();
	public virtual void initSendData<T> (T i_parameter = null) where T : ConnectionBase.SendParameterBase
	{
		setUrl (UtilityFunction.makeURL ("game", getModuleUrl ()));
		Hashtable data = new Hashtable ();
		addForm (data, i_parameter);
		setFormData (data);
	}

	protected virtual void addForm(Hashtable i_form, SendParameterBase i_parameter)
	{}

	public override bool reciveResultData (Hashtable i_reciveData)
	{
		return true;
	}
}
