/*
 * Reports an SNS reward action to socialnetwork/index, sending the reward type as its int value.
 * From the reply it reads the unescaped result text, the reward, the share time and two optional
 * display flags.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionScriptSNS : HttpConnectionScriptBase
{

	#region 型

	/// <summary>
	/// SNS報酬タイプ
	/// </summary>
	public enum E_REWARD_TYPE
	{
		/// <summary>
		/// NONE is -1, so POST_SNS and POST_TWEETCAMPAIGN follow as 0 and 1; these ints are what
		/// the form sends.
		/// </summary>
		NONE = -1,				// なし
		POST_SNS,				// SNSミッション
		POST_TWEETCAMPAIGN,		// ツイートキャンペーン
	}

	#endregion

	#region 変数


	// レスポンス全体
	public string _resultString;

	// 獲得報酬
	public string reward;
	
	//ツイートキャンペーンの参加日時
	public string shareTime;

	/// <summary>
	/// 通信後のwebviewの再描画を行わない
	/// </summary>
	public bool ignoreClientDialog;
	
	public bool reloadWebView;

	#endregion

	#region HTTP通信

	public bool initSendData(E_REWARD_TYPE i_rewardType)
	{
		setUrl(UtilityFunction.makeURL("game", "socialnetwork/index"));
		
		Hashtable sendForm = new Hashtable();
		
		sendForm.Add("reward_type", (int)i_rewardType);

		setFormData(sendForm);
		
		return true;
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		_resultString = WWW.UnEscapeURL(((JSONObject)reciveData["connection_result"]).str);

		reward = ((JSONObject)reciveData["reward"]).str;
		shareTime = ((JSONObject)reciveData["shareTime"]).str;
		// Both flags are optional: when the key is absent, the field keeps its previous value. Any
		// text other than "0" counts as true.
		if(null!=reciveData["ignoreClientDialog"])
		{
			JSONObject jsonObject = (JSONObject)reciveData["ignoreClientDialog"];
			ignoreClientDialog = jsonObject.str=="0"?false:true;
		}
		if(null!=reciveData["reloadWebView"])
		{
			JSONObject jsonObject = (JSONObject)reciveData["reloadWebView"];
			reloadWebView = jsonObject.str=="0"?false:true;
		}
			
		return true;
	}

	#endregion

}
