/*
 * Sends promote_key with the idfa to videoadgacha/promoteprepare and parses the reply into
 * RecievedParameter, a can_promote flag and an image path, replaced on each response.
 */
using System.Collections;

public class HttpConnectionVideoAdGachaPromotePrepare : HttpConnectionVideoAdGacha
{
    public class SendOptionalParameter : HttpConnectionVideoAdGacha.SendOptionalParameterBase
    {
        public string PromoteKey { get; set; }
    }
    public class RecievedParameter
    {
        public RecievedParameter(Hashtable i_parameterHash)
        {
            // True only for the exact string "1"; a missing key or any other value gives false.
            this.CanPromote =
                JsonUtility.getByHashtableToString(i_parameterHash, "can_promote", string.Empty) == "1"
                ;
            this.PromoteImagePath = JsonUtility.getByHashtableToString(i_parameterHash, "promote_image_path", string.Empty);
        }
        public bool CanPromote { get; private set; }
        public string PromoteImagePath { get; private set; }
    }

    public HttpConnectionVideoAdGachaPromotePrepare.RecievedParameter RecievedData { get; private set; }
    public override string getModuleUrl()
    {
        return "videoadgacha/promoteprepare";
    }
    protected override void addToForm(Hashtable i_form, HttpConnectionVideoAdGacha.SendOptionalParameterBase i_parameter)
    {
        // Called only when initSendData gets a parameter; it must be this class's
        // SendOptionalParameter, or the cast throws InvalidCastException.
        SendOptionalParameter httpParameter = (SendOptionalParameter)i_parameter;
        i_form.Add("promote_key", httpParameter.PromoteKey);
    }
    public override bool reciveResultData(Hashtable reciveData)
    {
        this.RecievedData = new HttpConnectionVideoAdGachaPromotePrepare.RecievedParameter(reciveData);
        return true;
    }
}
