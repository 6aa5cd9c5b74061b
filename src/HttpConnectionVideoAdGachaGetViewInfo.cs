/*
 * Requests videoadgacha/getviewinfo and reads the nested view_info object into the time until the
 * next view, the remaining view count and whether a cast is allowed.
 */
using System.Collections;
using System;

/// <summary>
/// ビデオ視聴ガチャの残り回数を取得する
/// </summary>
public class HttpConnectionVideoAdGachaGetViewInfo : HttpConnectionVideoAdGacha
{

    /// <summary>
    /// 次の視聴までの残り時間
    /// </summary>
    public TimeSpan RestTime { get; private set; }

    /// <summary>
    /// 残り視聴回数
    /// </summary>
    public int RestCount{ get; private set; }

    /// <summary>
    /// キャスト可能かどうか
    /// </summary>
    public bool CanCast { get; private set; }

    #region ゲッター
	/// <summary>
	/// hasiruのモジュールのURLを取得する
	/// </summary>
	/// <returns>The module URL.</returns>
    public override string getModuleUrl()
    {
        return "videoadgacha/getviewinfo";
    }
    #endregion

    #region 受信
    public override bool reciveResultData(Hashtable i_reciveData)
    {
        JSONObject viewInfoJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "view_info");
        string intervalTime = JsonUtility.getByJsonToString(viewInfoJson, "interval_time", string.Empty);
        // interval_time uses TimeSpan.Parse format, so "01:30:00" becomes 1 hour 30 minutes; a
        // missing or empty value gives TimeSpan.Zero, and a malformed one throws FormatException.
        this.RestTime = !string.IsNullOrEmpty(intervalTime) ? TimeSpan.Parse(intervalTime) : default(TimeSpan);
        this.RestCount = JsonUtility.getByJsonToStringWithParseInteger(viewInfoJson, "video_count", 0);
        // CanCast is true only when status is exactly "0".
        this.CanCast = 
            JsonUtility.getByJsonToString(viewInfoJson, "status", string.Empty) == "0"
            ;
        return true;
    }
    #endregion
}
