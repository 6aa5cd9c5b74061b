using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The farm home (sceneFarm): what farm/get fills, a horse's panel, the calendar's advance and the
// order in which the events a reply names run.
public class FarmHomeTests : EngineTest
{
	private static string Sprite(string path)
	{
		return GameObject.Find(path).GetComponent<UISprite>().spriteName;
	}

	private static bool Pushed(string scene)
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.Contains(scene + "(Clone)");
	}


	// Start → farm: the header, the calendar and the icons from the reply; a racehorse's icon opens its
	// stable panel and switches to the stable; the calendar's button sends farm/get for the next month,
	// the calendar moves on and the login bonus the reply names opens.
	[Fact]
	public void FarmShowsTheReplyOpensAHorsesPanelAndAdvancesAWeek()
	{
		StartAtFarm("farm");
		Assert.Equal("120枚", Text("layerFarmMenu/medalLabel"));
		Assert.Equal("5", Text("layerFarmMenu/actionPoint/currentPointLabel"));
		Assert.Equal("FarmCalendarMonth03", Sprite("layerFarmMenu/monthSprite"));
		Assert.Equal("サンプルハナ", Text("FarmHorseIcon00/Label(HorseName)"));
		Assert.Equal("サンプルオー", Text("FarmHorseIcon01/Label(HorseName)"));

		UISprite month = GameObject.Find("layerFarmMenu/monthSprite").GetComponent<UISprite>();
		Tap("FarmHorseIcon01/Button");
		Assert.True(RunUntil(() => Text("FarmStatusStable/CommonHorseNameBar(Clone)/nameObj") == "牡2歳 サンプルオー"));
		Assert.True(RunUntil(() => GameObject.Find("World/farm/stableModel") != null && GameObject.Find("World/farm/farmModel") == null));
		Assert.Equal("480", Text("FarmStatusStable/InfoWindow/weight/labelGroup/value"));

		Tap("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => Pushed("sceneWebView")));
		Assert.Equal("FarmCalendarMonth04", month.spriteName);
		Assert.Equal("loginbonus/index", SingletonMonoBehaviour<DataManager>.Instance.webView.page);
	}

	// farm/get answers at the date asked with the test's events, the session's key encrypting its data
	// as the game's server does; other paths as the game-server stand-in would.
	private static string Reply(string path, string form, Func<string> events)
	{
		string replies = Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "replies");
		string file = Path.Combine(replies, path.TrimStart('/') + ".json");
		JSONObject reply = new JSONObject(File.Exists(file) ? File.ReadAllText(file) : "{\"connection_result\":\"1\"}");
		if (path == "/game/farm/get")
		{
			JSONObject data = reply.GetField("data");
			data.SetField("date", new JSONObject(JSONObject.Type.STRING) { str = form.Split('&').First(f => f.StartsWith("next_date=")).Substring(10) });
			JSONObject added = new JSONObject(events());
			for (int i = 0; i < added.Count; i++)
			{
				data.SetField(added.keys[i], added.list[i]);
			}
			reply.SetField("data", new JSONObject(JSONObject.Type.STRING) { str = UtilityFunction.tdesEncrypt(Uri.EscapeDataString(data.Print(false))) });
		}
		return reply.Print(false);
	}

	private static void Advance(LocalServer server, string events, ref string next)
	{
		int asked = server.Requests.Count;
		next = events;
		Tap("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => server.Requests.Skip(asked).Any(r => r.Contains("week=1"))));
	}

	// The events of one reply run in FarmEventManager's order: login events first, and they stop the
	// week's events; a login bonus the week names runs before the week's event; one week's event a
	// reply, in recvInformation's order (the secretary's reward before a trophy); the overseas
	// challenge only in a month with an overseas race; the trophy asks for its information and reports
	// its receipt; a renewal the server cancels (return code 4) shows the new contract, whose OK ends
	// the event.
	[Fact]
	public void WeekEventsRunInOrder()
	{
		StartAtFarm();
		string next = "{}";
		Func<string> events = () =>
		{
			string e = next;
			next = "{}";
			return e;
		};
		LocalServer server = null;
		using (server = new LocalServer(path => path == "/game/farm/gethomeextentioncontinue" ? "{\"connection_result\":\"1\",\"return_code\":\"4\"}"
			: FarmHomeTests.Reply(path, server.Requests.Last().Substring(path.Length + 1), events)))
		{
			Advance(server, "{\"login_bonus_events\":[6],\"event_array\":[5]}", ref next);
			Assert.True(RunUntil(() => Pushed("sceneWebView")));
			Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"pushButtonClose\"}");
			Assert.True(RunUntil(() => !Pushed("sceneWebView")));
			WaitForUser();
			Assert.DoesNotContain(server.Requests, r => r.Contains("farm/gettrophyinfo"));

			Advance(server, "{\"event_array\":[21]}", ref next);
			WaitForUser();
			Assert.Equal("FarmCalendarMonth05", Sprite("layerFarmMenu/monthSprite"));
			Assert.DoesNotContain(server.Requests, r => r.Contains("farm/getoversearaceinfo"));

			Advance(server, "{\"event_array\":[6,5]}", ref next);
			Assert.True(RunUntil(() => Pushed("sceneWebView")));
			Assert.DoesNotContain(server.Requests, r => r.Contains("farm/gettrophyinfo"));
			Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"pushButtonClose\"}");
			Assert.True(RunUntil(() => Text("CommonDialogTrophy(Clone)/Panel/Label(Name)") == "初勝利"));
			Tap("CommonDialogTrophy(Clone) pushButtonOK");
			Assert.True(RunUntil(() => server.Requests.Any(r => r.StartsWith("/game/farm/trophyfinish trophy_id=5001"))));
			Assert.True(RunUntil(() => GameObject.Find("CommonDialogTrophy(Clone)") == null));
			WaitForUser();

			Advance(server, "{\"event_array\":[7]}", ref next);
			Tap("CommonDialogExtension(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("CommonDialogExtension(Clone)/Anchor(Up)/CommentWindow/Label(Comment)").EndsWith("新しい契約をしました。")));
			int renewed = server.Requests.Count;
			Tap("CommonDialogExtension(Clone) pushButtonOK");
			Assert.True(RunUntil(() => GameObject.Find("CommonDialogExtension(Clone)") == null && server.Requests.Skip(renewed).Any(r => r.StartsWith("/game/farm/get"))));
			WaitForUser();

			int asked = server.Requests.Count;
			Advance(server, "{\"secretary_mission_reward\":\"1\",\"event_array\":[5]}", ref next);
			Assert.True(RunUntil(() => Text("CommonDialogSecretaryMission(Clone)/Panel/Label(Lv)") == "1"));
			Assert.DoesNotContain(server.Requests.Skip(asked), r => r.Contains("farm/gettrophyinfo"));
		}
	}
}
