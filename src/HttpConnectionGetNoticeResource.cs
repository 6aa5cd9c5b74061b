/*
 * Fetches notice images from a caller-given path under the game URL and stores the unescaped
 * strings in noticeImages.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// 告知リソース
/// </summary>
public class HttpConnectionGetNoticeResource : HttpConnectionScriptBase
{
	public string[] noticeImages = null;
		
	public HttpConnectionGetNoticeResource()
	{
	}

	public bool initSendData(string i_url, bool i_onLoginBonus = false)
	{
		// アクセスURLをセットする
		setUrl( UtilityFunction.makeURL("game", i_url));
		
		// 送信データを確保
		Hashtable dataHashtable = new Hashtable();

		dataHashtable.Add( "dummy", 1);
		// The bool is sent as an integer: true becomes 1 and false becomes 0.
		dataHashtable.Add("onLoginBonus", i_onLoginBonus ? 1 : 0);
		
		// 送信データをセット
		setFormData( dataHashtable );

		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{		
		JSONObject noticeImagesJson = (JSONObject)reciveData ["notice"];
		// If the reply has no notice entry, noticeImages keeps its previous value, which is null
		// on a fresh instance.
		if (noticeImagesJson != null)
		{
			noticeImages = new string[noticeImagesJson.Count];
			for (int i = 0; i < noticeImages.Length; ++i)
			{
				// Regex.Unescape removes backslash escapes from each string; for example, \n
				// becomes a newline.
				noticeImages[i] = Regex.Unescape(noticeImagesJson.list[i].str);
			}				
		}
		
		return true;
	}
}
