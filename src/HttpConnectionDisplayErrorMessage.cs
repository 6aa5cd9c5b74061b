/*
 * Posts an error code to the reward_entrance endpoint on the web side. On reply it asks the
 * scene's web view object to reload, and the reply's content itself is not read.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// エラーメッセージ表示用
/// </summary>
public class HttpConnectionDisplayErrorMessage : HttpConnectionScriptBase
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void initSendData(int i_errorCode)
	{
		// URLの生成
		setUrl(UtilityFunction.makeURL("web", "reward_entrance/errorMessageNoah"));

		// POST用パラメータの生成
		Hashtable inputData = new Hashtable();
		inputData.Add("error_code", i_errorCode);
		setFormData(inputData);
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// GameObject.Find looks up an active object by name. If none is found nothing happens;
		// otherwise SendMessage calls forceReload on the object's components.
		GameObject original = GameObject.Find("layerWebView");
		if (original != null)
		{
			original.SendMessage("forceReload");
		}

		return true;
	}
}
