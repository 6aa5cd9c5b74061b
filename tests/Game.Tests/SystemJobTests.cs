using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The system's jobs from the title, as a returning player taps them: the web view, the settings and options
// that pages push, the support widget, maintenance, asset bundles and notifications.
public class SystemJobTests : EngineTest, IDisposable
{
	private const string ShopButton = "layerFarmStableStatus(Clone)/layerFarmMenu/buttonGotoShopObject";

	public void Dispose()
	{
		GameServer.Scenario = string.Empty;
	}

	// A device the server knows, on a fresh install, from the title to the farm; the server plays the scenario named.
	private static void StartAtTheFarm(string scenario = "")
	{
		StartAtTheTitle(scenario);
		Taps.Add("Default/Button(Start)");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(new[] { "sceneFarm(Clone)" }) && Idle(), 30));
	}

	private static void StartAtTheTitle(string scenario = "", bool keepPrefs = false)
	{
		GameServer.Start();
		GameServer.Scenario = scenario;
		if (!keepPrefs)
		{
			PreviewLabs.PlayerPrefs.DeleteAll();
			PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", 1);
		}
		File.WriteAllText(GameServer.DevicesFile, SingletonMonoBehaviour<PluginManager>.Instance.getUIID() + "\n");
		Player.LoadFirstScene("sceneTitle");
	}

	private static bool Idle()
	{
		return !LayerConnection.isConnecting() && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading();
	}

	private static string[] Scenes
	{
		get { return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames; }
	}

	// What the open page sends when the user taps in it: a function of the web view's layer and its values.
	private static string Page(string function, string values)
	{
		return "web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"" + function + "\",\"__VALUES__\":" + values + "}";
	}

	private static string Text(string path)
	{
		GameObject label = GameObject.Find(path);
		return label != null ? label.GetComponent<UILabel>().text : null;
	}

	private static WebViewObject OpenPage()
	{
		webView layer = (webView)UnityEngine.Object.FindObjectOfType(typeof(webView));
		return layer != null && layer.myWebview != null && layer.myWebview.Visibility ? layer.myWebview : null;
	}

	private static bool PageLoaded(string page)
	{
		WebViewObject view = OpenPage();
		return view != null && view.Url.EndsWith("/web/" + page) && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading();
	}

	private static bool Picked(Func<SceneSetting, int[]> values, params int[] expected)
	{
		SceneSetting scene = (SceneSetting)UnityEngine.Object.FindObjectOfType(typeof(SceneSetting));
		return scene != null && values(scene).SequenceEqual(expected);
	}

	private static void TapAll(params string[] taps)
	{
		foreach (string tap in taps)
		{
			Taps.Add(tap);
		}
	}

	// The farm's shop button opens its page; the page names the title, moves on (the back button shows),
	// the header's reload asks the page to reload, back loads the page before, close returns to the farm.
	[Fact]
	public void WebViewFromTheFarm()
	{
		StartAtTheFarm();
		TapAll(ShopButton, Page("setTitle", "{\"title\":\"ショップ\"}"), Page("setUrlLog", "{\"url\":\"shop/item\",\"data\":\"\"}"));
		Assert.True(RunUntil(() => GameObject.Find("webViewButtonBack(Clone)/Button") != null));
		Assert.Equal("ショップ", Text("headerObject/Title/Label"));
		Assert.True(PageLoaded("shop/index"));

		TapAll("webViewButtonReload(Clone)/Button", "webViewButtonBack(Clone)/Button");
		Assert.True(RunUntil(() => OpenPage().LastEvaluatedJS == "$.reload();" && GameObject.Find("webViewButtonBack(Clone)/Button") == null));
		Assert.True(RunUntil(() => PageLoaded("shop/index")));

		Taps.Add("webViewButtonClose(Clone)/Button");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(new[] { "sceneFarm(Clone)" })));
	}

	// A page pushes the settings' silks (1): the design and its two colours picked, option/changedress, and
	// the owner information page; or the harness (2): three colours, option/changeharness, back to the page.
	[Fact]
	public void SettingsFromAPage()
	{
		StartAtTheFarm();
		TapAll(ShopButton, Page("callbackScenePush", "{\"scene\":\"sceneSetting\",\"arg\":\"1\"}"), "SettingDressSelect(Clone)/Button(Green)", "SettingDressSelect(Clone)/Button(Next)",
			"SettingColorSelect(Clone)/Button(Blue)", "SettingColorSelect(Clone)/Button(Next)", "SettingColorSelect(Clone)/Button(White)");
		Assert.True(RunUntil(() => Picked(s => new[] { s.DressDesign, s.DressColor, s.DressPatternColor }, 3, 4, 1)));
		Assert.Equal("勝負服柄部カラー", Text("layerSettingChangeDress(Clone)/Anchor(Up)/Label(Title)"));

		Taps.Add("SettingColorSelect(Clone)/Button(Next)");
		Assert.True(RunUntil(() => PageLoaded("status/ownerinformation")));
		Assert.Equal(new[] { "sceneWebView(Clone)", "sceneWebView(Clone)", "sceneFarm(Clone)" }, Scenes);

		TapAll("webViewButtonClose(Clone)/Button", Page("callbackScenePush", "{\"scene\":\"sceneSetting\",\"arg\":\"2\"}"), "SettingColorSelect(Clone)/Button(Red)", "SettingColorSelect(Clone)/Button(Next)",
			"SettingColorSelect(Clone)/Button(None)", "SettingColorSelect(Clone)/Button(Next)", "SettingColorSelect(Clone)/Button(Black)");
		Assert.True(RunUntil(() => Picked(s => new[] { s.MenkoColor, s.ShadowRollColor, s.BandageColor }, 3, 0, 2)));
		Assert.Equal("バンテージ", Text("layerSettingChangeHarness(Clone)/Anchor(Up)/Label(Title)"));

		Taps.Add("SettingColorSelect(Clone)/Button(Next)");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(new[] { "sceneWebView(Clone)", "sceneFarm(Clone)" }) && PageLoaded("shop/index")));
	}
}
