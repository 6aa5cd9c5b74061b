/*
 * Sends a videoadgacha/cast request whose form holds the idfa and the gacha key from
 * SendOptionalParameter. RecievedParameterBase turns a reply into a
 * HttpConnectionGachaCast.RET_CODE plus gacha key, and IsError maps that code to a user message.
 */
using System.Collections;

public class HttpConnectionVideoAdGachaCast : HttpConnectionVideoAdGacha
{
    protected override void addToForm(Hashtable i_form, SendOptionalParameterBase i_parameter)
    {
        base.addToForm(i_form, i_parameter);
        // A parameter of another type becomes null here, and reading GachaKey then throws
        // NullReferenceException.
        SendOptionalParameter parameter = i_parameter as SendOptionalParameter;
        i_form.Add("gacha_key", parameter.GachaKey);
    }

    public override string getModuleUrl()
    {
        return "videoadgacha/cast";
    }

    public class SendOptionalParameter : HttpConnectionVideoAdGacha.SendOptionalParameterBase
    {
        public string GachaKey { get; set; }
    }

    public class RecievedParameterBase
    {
        public RecievedParameterBase(Hashtable i_parameterHash)
        {
            this.RetCode = (HttpConnectionGachaCast.RET_CODE)JsonUtility.getByHashtableToStringWithParseInteger(i_parameterHash, "ret_code", (int)HttpConnectionGachaCast.RET_CODE.UNEXPECT_ERROR);
            this.Gachakey = JsonUtility.getByHashtableToString(i_parameterHash, "gacha_key", string.Empty);
        }
        /// <summary>
        /// 受け取りを試みた結果のコード
        /// </summary>
        public HttpConnectionGachaCast.RET_CODE RetCode { get; private set; }

        public string Gachakey { get; private set; }
        /// <summary>
        /// SUCCESS returns false with an empty message; PRESENTBOX_FILL and every other code return
        /// true, the latter embedding the number, so code 5 gives "(E5)".
        /// </summary>
        public bool IsError(out string o_message)
        {
            o_message = string.Empty;
            switch(this.RetCode)
            {
                case HttpConnectionGachaCast.RET_CODE.SUCCESS:
                    return false;
                case HttpConnectionGachaCast.RET_CODE.PRESENTBOX_FILL:
                    o_message = "プレゼントボックスが一杯です。";
                    return true;
                default:
                    o_message = string.Format("エラーが発生しました(E{0})", (int)this.RetCode);
                    return true;
            }
        }
    }
}
