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

	private StringWriter log;

	public void Dispose()
	{
		if (this.log != null)
		{
			Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		}
	}

	// What the program writes from here on (the game's own log lines).
	private StringWriter CaptureLog()
	{
		this.log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(this.log));
		return this.log;
	}

	// Read under the lock of the console's synchronized writer, which the server's thread writes through too.
	private static int Count(StringWriter log, string line)
	{
		lock (Console.Out)
		{
			return log.ToString().Split(Environment.NewLine).Count(l => l == line);
		}
	}

	// A device the server knows, at the title (a fresh install unless the prefs are kept); the server plays the scenario named.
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

	// The common dialog's text, null when none shows.
	private static string DialogText()
	{
		return GameObject.Find("CommonDialog(Clone)") != null ? Text("CommonDialog(Clone)/Panel/Label") : null;
	}

	private static string[] OnlyScenes(params string[] scenes)
	{
		return scenes.Select(scene => scene + "(Clone)").ToArray();
	}

	// Runs until the condition holds, keeping each text the download window's count label shows.
	private static bool RunWatchingDownloads(Func<bool> condition, System.Collections.Generic.List<string> counts, double seconds = 30)
	{
		return RunUntil(() =>
		{
			string count = Text("layerTitlePreLoadWindow(Clone)/Label(Count)");
			if (!string.IsNullOrEmpty(count) && !counts.Contains(count))
			{
				counts.Add(count);
			}
			return condition();
		}, seconds);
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
		StartAtFarm();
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
		StartAtFarm();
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

	private const string OptionPush = "{\"scene\":\"sceneOption\",\"arg\":\"\"}";

	private static string[] OptionLabels()
	{
		return new[] { "Bgm", "Se", "MonthTraining", "MonthRace", "RaceEffect", "BreedCommentAuto" }.Select(button => Text("Button(" + button + ")/Label")).ToArray();
	}

	// A page pushes the options (farm/optionread shows the breed comment's button too): BGM, SE, the two month
	// displays, the 3D quality, race effects and the breed comment toggled, kept in PlayerPrefs' file when the
	// options close, and shown as kept at the next start.
	[Fact]
	public void OptionsAreKeptForTheNextStart()
	{
		StartAtFarm();
		TapAll(ShopButton, Page("callbackScenePush", OptionPush));
		Assert.True(RunUntil(() => Text("Button(BreedCommentAuto)/Label") == "ON" && Idle()));
		Assert.Equal(new[] { "ON", "ON", "OFF", "OFF", "ON", "ON" }, OptionLabels());

		TapAll("Button(Bgm)", "Button(Se)", "Button(MonthTraining)", "Button(MonthRace)", "Button(QualityHeight)", "Button(RaceEffect)", "Button(BreedCommentAuto)", "layerOption(Clone) pushButtonClose");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(OnlyScenes("sceneWebView", "sceneFarm"))));
		string[] kept = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "PreviewLabsPlayerPrefs.txt"));
		foreach (string line in new[] { "SOUND_MANAGER_FLAG_BGM\ti\t1", "SOUND_MANAGER_FLAG_SE\ti\t1", "ADVANCES_MONTH_FLAG_TRAINING\ti\t0", "ADVANCES_MONTH_FLAG_RACE\ti\t0", "QUALITY_LV\ti\t2", "RACE_ABILITY_VIEW\ti\t1", "AUTO_BREED_COMMENT\ti\t1" })
		{
			Assert.Contains(line, kept);
		}

		PlayerLoop.Reset();
		StartAtTheTitle(keepPrefs: true);
		TapAll("Default/Button(Start)", ShopButton, Page("callbackScenePush", OptionPush));
		Assert.True(RunUntil(() => Text("Button(BreedCommentAuto)/Label") == "OFF" && Idle(), 30));
		Assert.Equal(new[] { "OFF", "OFF", "ON", "ON", "OFF", "OFF" }, OptionLabels());
		Assert.Equal("CommonButtonBlue", GameObject.Find("Button(QualityHeight)/Background").GetComponent<UISprite>().spriteName);
	}

	// The options' cache download: the list, every bundle it names with the count shown, the completion dialog.
	[Fact]
	public void CacheDownloadFromTheOptions()
	{
		StartAtFarm();
		TapAll(ShopButton, Page("callbackScenePush", OptionPush), "Button(ChacheLoad)");
		System.Collections.Generic.List<string> counts = new System.Collections.Generic.List<string>();
		Assert.True(RunWatchingDownloads(() => DialogText() == "キャッシュの読み込みが完了しました", counts));
		int all = SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadAssetListCount;
		Assert.Equal(all, SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadedAssetCount);
		Assert.Contains(counts, count => count.EndsWith("/" + all) && count != "0/" + all);
	}

	// The title's support button: the inquiry page with the invite id, the terms page, the cache repair (the
	// list, the cache cleared, every bundle downloaded again, the completion dialog), and close to the title.
	[Fact]
	public void SupportWidgetFromTheTitle()
	{
		StartAtTheTitle();
		PreviewLabs.PlayerPrefs.SetString("INVITE_ID", "100001");
		TapAll("layerTitle(Clone) pushButtonSupportWidget", "layerSupportWidget(Clone) OnPushButtonInquiryPageOpen");
		Assert.True(RunUntil(() => PageLoaded("help_title/contact?id=48&inviteid=100001&platformid=2&ver=3.5.2")));

		TapAll("webViewButtonClose(Clone)/Button", "layerSupportWidget(Clone) OnPushButtonTerms");
		Assert.True(RunUntil(() => PageLoaded("help_title/termslist")));

		TapAll("webViewButtonClose(Clone)/Button", "layerSupportWidget(Clone) OnPushButtonCacheRepair", "CommonDialog(Clone) pushButtonOK");
		System.Collections.Generic.List<string> counts = new System.Collections.Generic.List<string>();
		Assert.True(RunWatchingDownloads(() => DialogText() == "キャッシュの読み込みが完了しました", counts));
		Assert.Equal(SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadAssetListCount, SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadedAssetCount);
		Assert.NotEmpty(counts);

		TapAll("CommonDialog(Clone) pushButtonOK", "layerSupportWidget(Clone) OnPushButtonClose");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(OnlyScenes("sceneTitle"))));
	}

	// A server in maintenance (connection_result 3) answers the version check: the dialog, then the maintenance
	// scene and its page.
	[Fact]
	public void MaintenanceFromTheVersionCheck()
	{
		StartAtTheTitle("maintenance");
		Taps.Add("Default/Button(Start)");
		Assert.True(RunUntil(() => DialogText() == "メンテナンス中です！"));

		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => PageLoaded("maintenance/top")));
		Assert.Equal(OnlyScenes("sceneWebView", "sceneMaintenance"), Scenes);
		Assert.Equal("メンテナンス中", Text("headerObject/Title/Label"));
	}

	// The title brings the asset-bundle list up to date (isupdateassetbundlelist, assetbundlelist) before its
	// music loads, so no bundle is missing; Start downloads the pre-load bundles with their count to the farm.
	[Fact]
	public void AssetBundlesAtTheTitle()
	{
		StartAtTheTitle();
		AudioSource music = GameObject.Find("SoundManager/BgmLoop").GetComponent<AudioSource>();
		Assert.True(RunUntil(() => music.volume == 0.2f && Idle()));
		Assert.False(SingletonMonoBehaviour<AssetBundleManager>.Instance.IsError);
		Assert.Null(DialogText());

		Taps.Add("Default/Button(Start)");
		System.Collections.Generic.List<string> counts = new System.Collections.Generic.List<string>();
		Assert.True(RunWatchingDownloads(() => Scenes.SequenceEqual(OnlyScenes("sceneFarm")), counts));
		int preLoad = SingletonMonoBehaviour<AssetBundleManager>.Instance.PreDownloadAssetListCount;
		Assert.Equal(preLoad, SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadedAssetCount);
		Assert.Contains(counts, count => count.EndsWith("/" + preLoad));
	}

	// A list that does not name a bundle the farm loads (its music): AssetBundleManager's error dialog, and OK
	// goes back to the title.
	[Fact]
	public void ABundleMissingFromTheListGoesBackToTheTitle()
	{
		StartAtTheTitle("oldlist");
		Taps.Add("Default/Button(Start)");
		Assert.True(RunUntil(() => DialogText() == "[ff0000]エラー[000000]\n新しいデータがあります\n再取得を行います\n\n一度、タイトルへ戻ります", 30));

		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(OnlyScenes("sceneTitle")) && DialogText() == null));
	}

	// The terms dialog's page in the mini web view (a page message sets its title, its close returns to the
	// dialog); the farm's minuscule dialog page (week event 35), closed back to the farm.
	[Fact]
	public void MiniAndMinusculeWebViews()
	{
		StartAtTheTitle("minuscule");
		PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", 0);
		TapAll("Default/Button(Start)", "CommonDialogTerms(Clone) pushButtonTerms", Page("setTitle", "{\"title\":\"利用規約 第2条\"}"));
		Assert.True(RunUntil(() => Text("layerMiniWebView/headerObject/Title/Label") == "利用規約 第2条" && PageLoaded("help_title/termslist")));
		Assert.Equal(OnlyScenes("sceneMiniWebView", "sceneTitle"), Scenes);

		TapAll("layerMiniWebView pushButtonClose", "CommonDialogTerms(Clone) pushButtonAgree");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(OnlyScenes("sceneFarm")) && GameObject.Find("FarmHorseIcon03") != null, 30));

		Tap("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => PageLoaded("farm/showMinusculeDialog")));
		Assert.Equal(OnlyScenes("sceneMinusculeWebView", "sceneFarm"), Scenes);

		Taps.Add("layerMinusculeWebView(Clone) pushButtonClose");
		Assert.True(RunUntil(() => Scenes.SequenceEqual(OnlyScenes("sceneFarm"))));
	}

	// No push token (the NCMB stand-in: not available); the installation save fails and frees the next one (a
	// second start saves again); farm/get's local notifications and a page's reach the plugin; the options' push
	// page marks the installation ready to receive.
	[Fact]
	public void Notifications()
	{
		StringWriter log = CaptureLog();
		StartAtFarm("notification");
		TapAll(ShopButton, Page("setLocalNotification", "{\"type\":\"1\",\"comment\":\"セール開始\",\"time\":\"7200\",\"key_id\":\"5\"}"), Page("callbackScenePush", OptionPush), "Button(Push)",
			Page("updateToNCMBInstallationFieldIsReadyForReceive", "{\"isReadyForReceive\":\"1\"}"));
		NCMB.NCMBInstallation installation = NCMB.NCMBInstallation.getCurrentInstallation();
		Assert.True(RunUntil(() => installation.ContainsKey(MbaasManager.FIELD_KEY_IS_READY_FOR_RECEIVE) && true.Equals(installation[MbaasManager.FIELD_KEY_IS_READY_FOR_RECEIVE])));
		Assert.True(PageLoaded("option/notification"));
		string plugin = "AndroidJavaClass: no Android, jp.co.lorradex.derbyimpact.localnotification.LocalNotification.";
		Assert.Equal(2, Count(log, plugin + "sendLocalNotification not called"));
		Assert.Equal(1, Count(log, plugin + "deleteLocalNotification not called"));
		Assert.Equal(1, Count(log, "LayerTitle RequestGetDeviceToken : "));
		Assert.Equal(string.Empty, ConnectionData.getInstance().getDeviceToken());

		TapAll("webViewButtonClose(Clone)/Button", "layerOption(Clone) pushButtonClose", "webViewButtonClose(Clone)/Button", "layerFarmStableStatus(Clone) pushButtonBack", "CommonDialog(Clone) pushButtonOK", "Default/Button(Start)");
		Assert.True(RunUntil(() => Count(log, "InstallationSavingProcess : device regist failed.") == 2, 30));
	}
}
