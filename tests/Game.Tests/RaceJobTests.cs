using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The races, each from the title: the week's race (sceneRaceMain), the offline race with the renewed
// newspaper (sceneOfflineRaceMain) and an online race from the farm's VS menu (sceneOnlineRaceMain).
public class RaceJobTests : EngineTest
{
	// A fresh start's field: the race tests before may have left another race's horse count.
	public RaceJobTests()
	{
		RaceUtility.HORSE_AMOUNT = 12;
	}

	private static string Page
	{
		get { return SingletonMonoBehaviour<DataManager>.Instance.webView.page; }
	}

	private static bool Pushed(string scene)
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.Contains(scene + "(Clone)");
	}

	// The week's race: farm/get's event 1 opens sceneRaceMain with race/racegetdata's race; the
	// title page's messages open the paddock (each horse's comment) and the newspaper; the race's fast
	// pass ranks the reply's twelve horses, race/raceresult receives that order, the skip ends the
	// race on the result-board page; the week's next race follows, and with no race left the farm.
	[Fact]
	public void WeeksRaceSendsTheFinishOrderItComputes()
	{
		StartAtFarm("race");
		Tap("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => Page == "race/racetitle" && Pushed("sceneWebView"), 20));

		Tap("web {\"__VALUES__\":{\"phase\":1,\"horse_id\":1001,\"indication\":1}}");
		string comment = "layerPaddock(Clone)/faceCommentWindow/commentTypewriter";
		Assert.True(RunUntil(() => Text(comment) == "馬体が寂しく、ガレて見えますね。スタミナ面が心配されます。"));
		Tap("layerPaddock(Clone)/rightArrowButtonMessage");
		Assert.True(RunUntil(() => Text(comment) == "足の運びはしっかりしています。気合も乗って状態は万全ですね。"));
		Tap("layerPaddock(Clone)/rightArrowButtonMessage");
		Assert.True(RunUntil(() => Text(comment) == "明らかに太いですね。足取りも重そうです。"));
		Tap("layerPaddock(Clone)/backButtonMessage");
		Assert.True(RunUntil(() => GameObject.Find("layerPaddock(Clone)") == null && Pushed("sceneWebView")));

		Tap("web {\"__VALUES__\":{\"phase\":2,\"horse_id\":1001,\"indication\":1}}");
		Assert.True(RunUntil(() => Page.StartsWith("race/racenewspaper?json_string=") && Pushed("sceneWebView")));
		Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"setUrlLog\",\"__VALUES__\":{\"url\":\"race/racenewspaper\"}}");
		Tap("webViewButtonBack(Clone)/Button");
		Assert.True(RunUntil(() => Page == "race/racetitle" && Pushed("sceneWebView")));

		Tap("web {\"__VALUES__\":{\"phase\":3,\"horse_id\":1001,\"indication\":1}}");
		Assert.True(RunUntil(() => GameServer.RaceResult.Length > 0, 20));
		int[] order = GameObject.Find("horses").GetComponent<RaceManager>().raceHorses.resultRanking;
		JSONObject result = new JSONObject(GameServer.RaceResult);
		Assert.Equal(new[] { 1, 7, 5, 0, 11, 4, 3, 10, 8, 9, 2, 6 }, order);
		Assert.Equal(Enumerable.Range(0, 12), order.Select(number => int.Parse(result.GetField(number.ToString()).GetField("ranking").str)));

		Tap("cameraControlsContainer/ButtonSwitch");
		Tap("OfflineRaceInformationHeader/action");
		Tap("OfflineRaceInformationHeader/action");
		Assert.True(RunUntil(() => Page == "race/raceresultboard" && Pushed("sceneWebView"), 20));
		Tap("web {\"__VALUES__\":{}}");

		// The week's next race (exist_flg 1), サンプルカゼ told to come from behind (差し).
		Assert.True(RunUntil(() => Page == "race/racetitle" && Pushed("sceneWebView"), 20));
		Tap("web {\"__VALUES__\":{\"phase\":3,\"horse_id\":1002,\"indication\":2}}");
		Assert.True(RunUntil(() => GameServer.RaceResult.Contains("\"horse_id\":\"1002\",\"ranking\""), 20));
		Assert.Equal("2", new JSONObject(GameServer.RaceResult).GetField("0").GetField("running_style").str);
		Tap("cameraControlsContainer/ButtonSwitch");
		Tap("OfflineRaceInformationHeader/action");
		Tap("OfflineRaceInformationHeader/action");
		Assert.True(RunUntil(() => Page == "race/raceresultboard" && Pushed("sceneWebView"), 20));
		Tap("web {\"__VALUES__\":{}}");
		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 20));
	}
	// The offline race: farm/get's renewed-newspaper flag opens sceneOfflineRaceMain; the newspaper's
	// running style (差し from the popup) goes into the fast pass and the result race/raceresult
	// receives, the paddock opens from it and the start button runs the race; left to run, the race's
	// camera sensor takes the player's horse past the goal to the result board, whose tap ends on the
	// result page, and the farm comes back.
	[Fact]
	public void OfflineRaceSendsTheRunningStyleChosenInTheNewspaper()
	{
		StartAtFarm("offlinerace");
		Tap("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => Text("OwnerIndication/horseNameLabel") == "サンプルオー", 20));

		Tap("OwnerIndication/runningStylePopupListController/buttonMessage");
		Tap("Drop-down List/差し");
		Assert.True(RunUntil(() => Text("OwnerIndication/jockeyCommentLabel") == "中団で脚をためて、最後に差し切ります。"));
		Tap("OwnerIndication/paddockButtonMessage");
		Assert.True(RunUntil(() => Text("layerPaddock(Clone)/faceCommentWindow/commentTypewriter") == "馬体が寂しく、ガレて見えますね。スタミナ面が心配されます。", 20));
		// The race's header (its skip button) is loaded by now and stays hidden until the race runs.
		Assert.Null(GameObject.Find("OfflineRaceInformationHeader"));
		Tap("layerPaddock(Clone)/backButtonMessage");

		Tap("RaceStartButton");
		Assert.True(RunUntil(() => GameServer.RaceResult.Length > 0, 20));
		RaceManager race = GameObject.Find("horses").GetComponent<RaceManager>();
		int[] order = race.raceHorses.resultRanking;
		JSONObject mine = new JSONObject(GameServer.RaceResult).GetField("0");
		Assert.Equal("2", mine.GetField("running_style").str);
		Assert.Equal(Array.IndexOf(order, 0).ToString(), mine.GetField("ranking").str);

		for (int frame = 0; frame < 6000 && !race.raceEndFlg; frame++)
		{
			PlayerLoop.RunFrame();
		}
		Assert.True(race.raceEndFlg);
		Assert.True(RunUntil(() => GameObject.Find("andraceresultboard(Clone)/boardResultSet/boardDecided") != null, 20));
		Assert.Equal("race_result_board_place_" + (order[0] + 1), GameObject.Find("andraceresultboard(Clone)/boardRank1").GetComponent<UISprite>().spriteName);
		Tap("andraceresultboard(Clone) pushDisplay");
		Assert.True(RunUntil(() => Page == "race/raceresultboard" && Pushed("sceneWebView"), 20));
		Tap("web {\"__VALUES__\":{}}");
		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 20));
	}
	// An online race from the farm's VS menu (type 3, onlinerace2): the top page's stand message enters
	// it (onlinerace2/getdata, the fast pass, onlinerace2/raceresult with that finish order); watching
	// it opens the information page, then the race, which finishes in the order sent; the skip ends on
	// the result-board page, back to the top page, whose close button goes to the farm.
	[Fact]
	public void OnlineRaceWatchedFinishesInTheOrderTheEntrySent()
	{
		StartAtFarm();
		Tap("layerFarmMenu/farmContentsDock/vsButtonObject");
		Tap("layerFarmMenu/farmOnlineMenu/vsButtonObject");
		Assert.True(RunUntil(() => Page == "onlinerace2/landing" && Pushed("sceneWebView"), 20));

		Tap("web {\"__VALUES__\":{\"page\":\"top\",\"phase\":\"change_phase_stand\",\"open_id\":11,\"race_unique_id\":1,\"online_race_type\":3}}");
		Assert.True(RunUntil(() => GameServer.RaceResult.Length > 0, 20));
		JSONObject result = new JSONObject(GameServer.RaceResult);
		int[] sent = Enumerable.Range(0, 12).OrderBy(number => int.Parse(result.GetField(number.ToString()).GetField("ranking").str)).ToArray();
		Assert.Equal(Enumerable.Range(0, 12), sent.Select(number => int.Parse(result.GetField(number.ToString()).GetField("ranking").str)));

		Tap("web {\"__VALUES__\":{\"page\":\"watch_race_top\",\"phase\":\"info\",\"open_id\":11,\"race_unique_id\":1,\"online_race_type\":3}}");
		Assert.True(RunUntil(() => Page.StartsWith("onlinerace2/information") && Pushed("sceneWebView"), 20));
		Tap("web {\"__VALUES__\":{\"phase\":3}}");
		Assert.True(RunUntil(() => GameObject.Find("cameraControlsContainer/ButtonSwitch") != null, 20));
		Assert.Equal(sent, GameObject.Find("horses").GetComponent<RaceManager>().raceHorses.resultRanking);

		Tap("cameraControlsContainer/ButtonSwitch");
		Tap("OfflineRaceInformationHeader/action");
		Tap("OfflineRaceInformationHeader/action");
		Assert.True(RunUntil(() => Page == "onlinerace2/raceresultboard" && Pushed("sceneWebView"), 20));
		Tap("web {\"__VALUES__\":{}}");
		Assert.True(RunUntil(() => Page == "onlinerace2/landing" && Pushed("sceneWebView"), 20));
		Tap("webViewButtonClose(Clone)/Button");
		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 20));
	}
}
