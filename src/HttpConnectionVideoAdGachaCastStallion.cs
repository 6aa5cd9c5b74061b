/*
 * Cast request whose reply is parsed into RecievedParameter: the base ret_code and gacha key plus
 * the raw gacha_status object, replaced on each response.
 */
using System.Collections;

public class HttpConnectionVideoAdGachaCastStallion : HttpConnectionVideoAdGachaCast
{
    public class RecievedParameter : HttpConnectionVideoAdGachaCast.RecievedParameterBase
    {
        public RecievedParameter(Hashtable i_parameterHash) : base(i_parameterHash)
        {
            this.Status = JsonUtility.getByHashtableToJSONObject(i_parameterHash, "gacha_status");
        }
        public JSONObject Status { get; private set; }
    }
    public override bool reciveResultData(Hashtable i_reciveData)
    {
        this.Recieved = new HttpConnectionVideoAdGachaCastStallion.RecievedParameter(i_reciveData);
        return true;
    }

    /// <summary>
    /// Null until the first reply is parsed.
    /// </summary>
    public HttpConnectionVideoAdGachaCastStallion.RecievedParameter Recieved { get; private set; }
}
