/*
 * Routes a click on a slide banner to a game screen or a web page, based on the banner's URL text.
 * The constructor fills a table that maps URL prefixes to static handlers. OnClickAction plays the
 * confirm sound, then GetActionMethod looks for a key that matches the start of the URL. A match
 * writes setup values into DataManager and pushes a scene. Otherwise the URL opens in an in-game
 * web view, or in the device browser when it begins with "http".
 */
using UnityEngine;
using System.Collections.Generic;


public class FarmBannerReception : UISlideBanner.Reception
{
	private Dictionary<string, System.Action<UIBanner.ActionParameter>> actionMethodTable;

	public FarmBannerReception(UISlideBanner i_slideBanner) : base(i_slideBanner)
	{
		// Keys are matched as prefixes, not as whole strings, so "gacha" also catches a URL such
		// as "gacha?id=1" and passes the whole parameter to OpenGacha.
		Dictionary<string, System.Action<UIBanner.ActionParameter>> table = new Dictionary<string, System.Action<UIBanner.ActionParameter>>();
		table.Add("gacha"		, OpenGacha);
		table.Add("online"		, OpenOnlineRace);
		table.Add("advent"		, OpenAdventRace);
		
		this.actionMethodTable = table;
	}

	override protected void OnClickAction(UIBanner.ActionParameter i_actionParameter)
	{
		base.OnClickAction(i_actionParameter);

		SoundManager.playSe(SoundManager.SE.OK, 1f);

		// An empty URL still plays the sound but opens nothing.
		if(i_actionParameter.url == string.Empty){ return; }

		System.Action<UIBanner.ActionParameter> action = this.GetActionMethod(i_actionParameter.url);
		// Traces: "online?x=1" matches the "online" key and runs OpenOnlineRace. A URL beginning
		// with "https" matches no key and starts with "http", so it goes to the device browser.
		// "ateamid/page" matches no key and does not start with "http", so it goes to OpenWebView.
		if(action == null){
			if(!i_actionParameter.url.StartsWith("http")){
				this.OpenWebView(i_actionParameter);
			}else{
				this.OpenNativeBrowser(i_actionParameter);
			}
		}else{
			action(i_actionParameter);
		}
	}

	private System.Action<UIBanner.ActionParameter> GetActionMethod(string i_url)
	{
		// Returns the first key that the URL starts with. None of the three keys is a prefix of
		// another, so any URL can match at most one of them.
		foreach(KeyValuePair<string, System.Action<UIBanner.ActionParameter>> item in this.actionMethodTable){
			if(!i_url.StartsWith(item.Key)){ continue; }
			return item.Value;
		}
		return null;
	}

	static private void OpenGacha(UIBanner.ActionParameter i_actionParameter)
	{
		SingletonMonoBehaviour<DataManager>.Instance.gachaTopInfo.SetGotoSceneParameter(i_actionParameter.queryJson);

    	SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
    	SingletonMonoBehaviour<SceneManager>.Instance.push("sceneGachaTop", false);
	}

	static private void OpenOnlineRace(UIBanner.ActionParameter i_actionParameter)
	{
		// The online and advent handlers differ only in this race type value. The id fields and
		// the skip flag are reset here, so values left by an earlier race entry are replaced
		// before the scene is pushed.
		SingletonMonoBehaviour<DataManager>.Instance.online_race_type = 2;
		SingletonMonoBehaviour<DataManager>.Instance.online_race_type_id = "";
		SingletonMonoBehaviour<DataManager>.Instance.online_race_common_id = "";
		SingletonMonoBehaviour<DataManager>.Instance.online_race_result_skip_flg = false;
		
    	SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
    	SingletonMonoBehaviour<SceneManager>.Instance.push("sceneOnlineRaceMain", false);
	}

	static private void OpenAdventRace(UIBanner.ActionParameter i_actionParameter)
	{
		SingletonMonoBehaviour<DataManager>.Instance.online_race_type = 4;
		SingletonMonoBehaviour<DataManager>.Instance.online_race_type_id = "";
		SingletonMonoBehaviour<DataManager>.Instance.online_race_common_id = "";
		SingletonMonoBehaviour<DataManager>.Instance.online_race_result_skip_flg = false;
		
    	SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
    	SingletonMonoBehaviour<SceneManager>.Instance.push("sceneOnlineRaceMain", false);
	}

	private void OpenWebView(UIBanner.ActionParameter i_actionParameter)
	{
		// For "ateamid" URLs, the stored INVITE_ID preference (an empty string if unset) is
		// appended as a gameUserId query before UtilityFunction.makeURL builds the address.
		if(i_actionParameter.url.StartsWith("ateamid")){
			string receiveId = PreviewLabs.PlayerPrefs.GetString("INVITE_ID", "");
			SingletonMonoBehaviour<DataManager>.Instance.zaltevikIdBridge.lunchWebView(i_actionParameter.title, false, UtilityFunction.makeURL("web", i_actionParameter.url+"?gameUserId="+receiveId), null, null);
		}else{
			webView.Launch("sceneWebView", i_actionParameter.title, i_actionParameter.url, true, true, true);
		}
	}

	private void OpenNativeBrowser(UIBanner.ActionParameter i_actionParameter)
	{
		Application.OpenURL(i_actionParameter.url);
	}
}
