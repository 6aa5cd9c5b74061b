/*
 * Requests honor achievement data from the farm/achieveHonor endpoint with an empty form. When the
 * reply arrives, reciveResultData keeps its image string and count on two read-only properties.
 */
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// 名誉レース達成情報を取得する
/// </summary>
public class HttpConnectionAchieveHonor : HttpConnectionScriptBase
{
    /// <summary>
    /// 初期化処理
    /// </summary>
    public bool initSendData()
    {
        // URLの生成
        setUrl(UtilityFunction.makeURL("game", "farm/achieveHonor"));
        
        // POST用パラメータの生成
        Hashtable inputData = new Hashtable();
        setFormData(inputData);
        return true;
    }

    /// <summary>
    /// 応答データの受け取り処理
    /// </summary>
    public override bool reciveResultData(Hashtable reciveData)
    {
        // Regex.Unescape turns escape sequences in the img value into plain characters, so a\/b
        // becomes a/b. The helper is given string.Empty as its default.
        this.Img = Regex.Unescape(JsonUtility.getByHashtableToString(reciveData, "img", string.Empty));
        // The helper is given 0 as the default for count.
        this.Count = JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "count", 0);
        
        
        return true;
    }

    public string Img { get; private set; }
    public int Count { get; private set; }
}
