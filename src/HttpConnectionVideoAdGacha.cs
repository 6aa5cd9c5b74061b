/*
 * Base for video-ad gacha requests. initSendData sets the URL from the subclass's getModuleUrl and
 * puts the given identifier under "idfa". It calls addToForm only when a parameter is passed, then
 * stores the form.
 */
using System.Collections;

public abstract class HttpConnectionVideoAdGacha : HttpConnectionScriptBase
{
    /// <summary>
    /// 送信情報の基底クラス
    /// モジュールによって異なる送信情報が必要な場合は、この継承クラスを派生して使う
    /// </summary>
	public class SendOptionalParameterBase
    {
    }
    public abstract string getModuleUrl();
    public void initSendData(string i_adfa, SendOptionalParameterBase i_parameter = null)
    {
        setUrl(UtilityFunction.makeURL("game", getModuleUrl()));
        Hashtable form = new Hashtable();
        form.Add("idfa", i_adfa);
        if (i_parameter != null)
        {
            addToForm(form, i_parameter);
        }
        setFormData(form);
    }
    protected virtual void addToForm(Hashtable i_form, SendOptionalParameterBase i_parameter)
    { 
    }
}
