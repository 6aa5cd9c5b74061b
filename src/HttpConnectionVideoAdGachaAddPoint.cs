/*
 * Requests videoadgacha/addpoint with only the idfa in the form; the reply is not read and the
 * result is always true.
 */
using System.Collections;

/// <summary>
/// ポイントを加算する
/// </summary>
public class HttpConnectionVideoAdGachaAddPoint : HttpConnectionVideoAdGacha
{
    #region ゲッター
    public override string getModuleUrl()
    {
        return "videoadgacha/addpoint";
    }
    #endregion
    
    #region 受信
    public override bool reciveResultData(Hashtable i_reciveData)
    {
        return true;
    }
    #endregion
}
