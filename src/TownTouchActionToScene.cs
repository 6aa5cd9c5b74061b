/*
 * Sends a touch to one of four destinations chosen by the serialized type. These are a full or
 * mini web view using the inspector title and URL, the online race top scene, or a sign-up on a
 * launcher component. Awake fills a table from SceneType to handler, and Action looks up the
 * current type in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TownTouchActionToScene : TownTouchActionBase
{
	[Serializable]
	public class WebviewSetting
	{
		public String title = String.Empty;
		public String url = String.Empty;
	}

	public enum SceneType
	{
		Webview,
		MiniWebView,
		SPRaceTop,
		Lobi,
	}

	[SerializeField]
	private SceneType type = SceneType.Webview;

	[SerializeField]
	private WebviewSetting webviewSetting;

	private Dictionary<SceneType, Action> actionMethodTable = new Dictionary<SceneType, Action>();

	protected override void Awake()
	{
		base.Awake();

		this.actionMethodTable.Add(SceneType.Webview, this.ToSwitchWebview);
		this.actionMethodTable.Add(SceneType.MiniWebView, this.ToAddMiniWebview);
		this.actionMethodTable.Add(SceneType.SPRaceTop, this.ToSwitchSPRaceTop);
		this.actionMethodTable.Add(SceneType.Lobi, this.ToLobi);
	}

	public override void Action(TownObjectBase i_actionObject)
	{
		Action method = null;
		// A type with no table entry makes Action return without doing anything.
		if (!this.actionMethodTable.TryGetValue(this.type, out method))
		{
			return;
		}

		method();
	}

	private void ToSwitchWebview()
	{
		webView.Launch("sceneWebView", this.webviewSetting.title, this.webviewSetting.url, true, true, true);
	}

	private void ToAddMiniWebview()
	{
		// Differs from ToSwitchWebview only in the scene name passed to webView.Launch.
		webView.Launch("sceneMiniWebView", this.webviewSetting.title, this.webviewSetting.url, true, true, true);
	}

	private void ToSwitchSPRaceTop()
	{
		// The DataManager race fields are written before the scene is pushed: type 2, empty type
		// and common ids, and result skipping off.
		DataManager dm = DataManager.Instance;
		dm.online_race_type = 2;
		dm.online_race_type_id = string.Empty;
		dm.online_race_common_id = string.Empty;
		dm.online_race_result_skip_flg = false;

		SceneManager.Instance.disable(false);
		SceneManager.Instance.push("sceneOnlineRaceMain", false);
	}

	private void ToLobi()
	{
		// The launcher component is reused if present, otherwise added, before SignUp is called.
		var lobiLauncher = this.GetComponent<LobiLauncher>();
		if (lobiLauncher == null)
		{
			lobiLauncher = this.gameObject.AddComponent<LobiLauncher>();
		}
		lobiLauncher.SignUp();
	}
}
