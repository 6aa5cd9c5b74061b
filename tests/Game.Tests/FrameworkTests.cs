using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's framework classes: the scene and layer stacks, a connection's reply codes, and race data
// encrypted with the session's hash key.
public class FrameworkTests : EngineTest
{
	// Runs a send's coroutine, as ChatSession runs its own.
	private class Host : MonoBehaviour
	{
	}

	// Asks for a change of scene and runs frames until SceneManager has made it.
	private static void Switch(Action change)
	{
		change();
		PlayerLoop.RunFrame();
		Assert.True(RunUntil(() => !SceneManager.Instance.IsSwitching()));
	}

	// Asks the server for the current race the way the game sends a request, in a coroutine, and waits
	// for the outcome.
	private static HttpConnection SendRaceGetData(out HttpConnectionScriptRaceGetData script)
	{
		script = new HttpConnectionScriptRaceGetData();
		script.initSendData();
		HttpConnection connection = new HttpConnection();
		connection.setScript(script);
		new GameObject("host").AddComponent<Host>().StartCoroutine(connection.SendStart(null));
		Assert.True(RunUntil(() => connection.getConnectionResult() != HttpConnection.E_CONNECTION_RESULT.NO));
		return connection;
	}

	// A scene pushed over another disables it, a pop enables it again, a pop-till goes back to the named
	// scene, a pop-with-push replaces the top and popAll empties the stack. The take-over scene sends no
	// request when it is enabled again (the town asks the server), so no switch waits for a server.
	[Fact]
	public void SceneManagerPushesDisablesAndPopsScenes()
	{
		Switch(() => Player.LoadFirstScene("sceneTakeOver"));
		SceneManager scenes = SceneManager.Instance;
		GameObject takeOver = scenes.peek();

		Switch(() => scenes.changeSceneDisableWithPush("sceneStallionContents"));
		GameObject stallion = scenes.peek();
		Assert.Equal(new[] { "sceneStallionContents(Clone)", "sceneTakeOver(Clone)" }, scenes.StackSceneNames);
		Assert.False(takeOver.activeSelf);
		Assert.True(stallion.activeSelf);

		Switch(() => scenes.changeScenePopWithEnable());
		Assert.Equal(new[] { "sceneTakeOver(Clone)" }, scenes.StackSceneNames);
		Assert.True(takeOver.activeSelf);
		Assert.True(stallion == null);

		Switch(() => scenes.changeSceneDisableWithPush("sceneStallionContents"));
		Switch(() => scenes.changeSceneDisableWithPush("sceneWebView"));
		Switch(() => scenes.changeScenePopTillWithEnable("sceneTakeOver(Clone)"));
		Assert.Equal(new[] { "sceneTakeOver(Clone)" }, scenes.StackSceneNames);
		Assert.True(takeOver.activeSelf);

		Switch(() => scenes.changeScenePopWithPush("sceneWebView"));
		Assert.Equal(new[] { "sceneWebView(Clone)" }, scenes.StackSceneNames);
		Assert.True(takeOver == null);

		scenes.popAll();
		Assert.Empty(scenes.StackSceneNames);
	}

	// A layer pushes the next one onto its scene and hides itself; when that one pops itself, the layer
	// under it is shown again.
	[Fact]
	public void SceneLayerStackShowsTheLayerBelowAfterAPop()
	{
		SceneBase scene = new GameObject("sceneSetting").AddComponent<SceneBase>();
		GameObject harness = scene.pushLayer("layerSetting/layerSettingHarness");
		LayerBase harnessLayer = harness.GetComponent<LayerBase>();
		Assert.Same(scene, harnessLayer.DependentScene);
		Assert.Same(scene.transform, harness.transform.parent);

		GameObject confirmation = harnessLayer.pushLayer("layerSetting/layerSettingConfirmation");
		harnessLayer.disableLayer();
		Assert.Same(confirmation, scene.getPeekLayer());

		confirmation.GetComponent<LayerBase>().popLayer();
		PlayerLoop.RunFrame();
		Assert.True(confirmation == null);
		Assert.Same(harness, scene.getPeekLayer());
		Assert.True(harness.activeSelf);
	}

	// connection_result 2, 3 and 4 end a send as a session error, maintenance, and a normal error that
	// carries the server's message.
	[Fact]
	public void ConnectionResultCodesReachTheirOutcomes()
	{
		string code = null;
		HttpConnectionScriptRaceGetData script;
		using (new LocalServer(path => "{\"connection_result\":\"" + code + "\",\"connection_message\":\"只今混雑しています\"}"))
		{
			code = "2";
			Assert.Equal(HttpConnection.E_CONNECTION_RESULT.ERROR_SESSION, SendRaceGetData(out script).getConnectionResult());
			code = "3";
			Assert.Equal(HttpConnection.E_CONNECTION_RESULT.ERROR_MAINTENANCE, SendRaceGetData(out script).getConnectionResult());
			code = "4";
			HttpConnection connection = SendRaceGetData(out script);
			Assert.Equal(HttpConnection.E_CONNECTION_RESULT.ERROR_NORMAL, connection.getConnectionResult());
			Assert.Equal("只今混雑しています", connection.getConnectionMessage());
		}
	}

	private const string RaceKeys = "open_id race_id date number rank number_color racetrack_id ground course_inout age_lower age_apper special_condition money weather grass_condition dirt_condition aw_condition skip_time exist_flg";
	private const string HorseKeys = "mine_flg original_number number horse_id phylesis_id sex hair_color head_whitespot leg_whitespot_fl leg_whitespot_fr leg_whitespot_bl leg_whitespot_br generation all_money reception_money running_style age race_count race_win_count race_win_combo g1_win_count mentality tired old_weight weight stamina distance speed accelerate spirit temperament gate fr stalker sotp offer dirt bad_track small_turning_circle anti_clockwise clockwise slope best_weight good_distance growth_peak growth_duration health open_status uniform_type uniform_color uniform_pattern_color hood_color shadowroll_color bandage_color jockey_id jockey_full_name jockey_short_name jockey_excite_invalidity owner_name pointerType";

	// Every key "1" but the named ones.
	private static string Fields(string keys, string named)
	{
		return string.Join(",", keys.Split(' ').Select(key => "\"" + key + "\":\"1\"")) + named;
	}

	// The race the server encrypts with the session's hash key (its text URL-escaped first) is decrypted
	// and read into the race and its horses.
	[Fact]
	public void EncryptedRaceDataIsReadBack()
	{
		string savedKey = ConnectionData.getInstance().getHashKey();
		ConnectionData.getInstance().setHashKey("k3Vq8ZpL2xWc7RmT4yHb9NsD");
		string race = "{" + Fields(RaceKeys, ",\"distance\":\"2400\",\"name\":\"" + Uri.EscapeDataString("日本ダービー") + "\",\"horse_array\":[{")
			+ Fields(HorseKeys, ",\"name\":\"" + Uri.EscapeDataString("テストホース") + "\"}]}");
		string data = UtilityFunction.tdesEncrypt(Uri.EscapeDataString(race));
		try
		{
			HttpConnectionScriptRaceGetData script;
			using (new LocalServer(path => "{\"connection_result\":\"1\",\"data\":\"" + data + "\"}"))
			{
				Assert.Equal(HttpConnection.E_CONNECTION_RESULT.SUCCESS, SendRaceGetData(out script).getConnectionResult());
			}
			Assert.True(script.existsRase());
			OneRaceData oneRace = script.getOneRaceData();
			Assert.Equal("日本ダービー", oneRace.raceData.name);
			Assert.Equal(2400, oneRace.raceData.distance);
			Assert.Equal("テストホース", ((OneRaceHorseData)Assert.Single(oneRace.horseDataList)).name);
		}
		finally
		{
			ConnectionData.getInstance().setHashKey(savedKey);
		}
	}
}
