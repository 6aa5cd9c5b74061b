/*
 * Requests videoadgacha/trans and records whether to move to the video ad.
 */
using System.Collections;

public class HttpConnectionVideoAdGachaTrans : HttpConnectionVideoAdGacha
{
    public bool ShouldTransVideoAd { get; private set; }

    #region ゲッター
    public override string getModuleUrl()
    {
        return "videoadgacha/trans";
    }
    #endregion

    #region 受信
    public override bool reciveResultData(Hashtable i_reciveData)
    {
        // Any value other than "0", including a missing key, sets ShouldTransVideoAd to true.
        bool shouldTransVideoAd = 
            !(JsonUtility.getByHashtableToString(i_reciveData, "trans_to_videoad", string.Empty) == "0")
            ;
        this.ShouldTransVideoAd = shouldTransVideoAd;
        return true;
    }
    #endregion
}
