/*
 * Sends the idfa plus two names, ssp_name and ssp_name_passback, to videoadgacha/ssplog.
 */
using System.Collections;

/// <summary>
/// ビデオ視聴ガチャのssp_logを取得する
/// </summary>
public class HttpConnectionVideoAdGachaSspLog : HttpConnectionVideoAdGacha
{
    public class SendOptionalParameter : HttpConnectionVideoAdGacha.SendOptionalParameterBase
    {
        public string RemoteCongigSspName { get; set; }
        public string PassbackSspName { get; set; }
    }

    public override string getModuleUrl()
    {
        return "videoadgacha/ssplog";
    }

    /// <summary>
    /// The parameter must be this class's SendOptionalParameter; a null name is still added, stored
    /// under its key as null.
    /// </summary>
    protected override void addToForm(Hashtable i_form, HttpConnectionVideoAdGacha.SendOptionalParameterBase i_parameter)
    {
        SendOptionalParameter httpParameter = (SendOptionalParameter)i_parameter;
        i_form.Add("ssp_name", httpParameter.RemoteCongigSspName);
        i_form.Add("ssp_name_passback", httpParameter.PassbackSspName);
    }
}
