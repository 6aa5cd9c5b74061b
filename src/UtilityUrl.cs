/*
 * Splits a URL's query into a key-to-value dictionary, and GetQueryValue looks up one key in it.
 * new Uri requires an absolute URL and throws UriFormatException otherwise.
 */
using System.Collections.Generic;

/// <summary>
/// URL関連の便利関数
/// </summary>
public class UtilityUrl
{
    /// <summary>
    /// URLのクエリパースする
    /// </summary>
    /// <param name="i_urlString">URL文字列</param>
    /// <returns>クエリのキーと値の辞書</returns>
    public static System.Collections.Generic.Dictionary<string, string> ParseQueryString(string i_urlString)
    {
        System.Collections.Generic.Dictionary<string, string> map = new System.Collections.Generic.Dictionary<string, string>();

        const char CONNECTOR = '=';
        System.Uri uri = new System.Uri(i_urlString);
        // The query is unescaped before splitting, so an encoded & or = inside a value (%26, %3D)
        // acts as a separator.
        string query = uri.GetComponents(System.UriComponents.Query, System.UriFormat.Unescaped);


        const char SEPARATOR1 = '&';
        const char SEPARATOR2 = ';';
        // Both & and ; separate pairs and empty segments are dropped, so ?a=1;;b gives a with 1
        // and b with an empty value.
        string[] param = query.Split(new char[] { SEPARATOR1, SEPARATOR2 }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach(string data in param)
        {
            // Only the first two parts count: a=b=c stores b under a.
            List<string> items = new List<string>(data.Split(CONNECTOR));
            if(items == null)
            {
                continue;
            }
            if(items.Count == 1)
            {
                items.Add(string.Empty);
            }
            // A duplicate key, such as "a=1&a=2", keeps the last value.
            map[items[0]] = items[1];
        }
        return map;
    }

    /// <summary>
    /// URLのクエリの値を取得する
    /// </summary>
    /// <returns>値文字列</returns>
    /// <param name="i_urlString">URL文字列</param>
    /// <param name="i_query">探したいクエリ</param>
    public static string GetQueryValue(string i_urlString, string i_query)
    {
        Dictionary<string, string> pair = ParseQueryString(i_urlString);
        string ret = string.Empty;
        // TryGetValue leaves ret null on a miss, so a miss returns string.Empty instead; a missing
        // key and a key with no value both give an empty string.
        if(pair.TryGetValue(i_query, out ret) == false)
        {
            return string.Empty;
        }
        return ret;
    }
}
