using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The outside libraries at work: JSON replies read into the values the game uses, and PreviewLabs'
// PlayerPrefs file read again the way a later start reads it.
public class JsonReplyTests : EngineTest
{
	// Drops PlayerPrefs' values from memory, so the next read loads the file as a new start would.
	private static void ReloadPrefs()
	{
		typeof(PreviewLabs.PlayerPrefs).GetField("values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// A guest's version check at the title: the reply's domains become the game's, its terms version (a
	// JSON number) matches the version 1 the check stores for a guest, and that version is in the file
	// after a reload.
	[Fact]
	public void VersionCheckReplySetsTheDomainsAndAGuestsTermsVersionOutlivesAReload()
	{
		LayerConnection.connectionAllRemove();
		new GameObject("Camera(GUI)").transform.SetParent(new GameObject("Camera(2D)").transform);
		PreviewLabs.PlayerPrefs.SetString("INVITE_ID", "guest");
		PreviewLabs.PlayerPrefs.DeleteKey("TERMS_VERSION");
		bool passed = false;
		using (LocalServer server = new LocalServer(path => "{\"connection_result\":\"1\",\"result_type\":\"1\",\"url\":\"api.example/neigh\",\"resource_url\":\"static.example\",\"terms_version\":1}"))
		{
			new GameObject("checker").AddComponent<AppVersionChecker>().CheckStart(new GameObject("layerTitle"), () => passed = true, null, true);
			Assert.True(RunUntil(() => passed));
			Assert.Equal("/game/init/appversioncheck", server.Requests.Single().Split(' ')[0]);
			Assert.Equal("api.example/neigh", ConnectionData.getInstance().getBaseDomain());
			Assert.Equal("static.example", ConnectionData.getInstance().getResourceBaseDomein());
		}
		ConnectionData.getInstance().setResourceBaseDomein(Define.EVN_DOMAIN);
		ReloadPrefs();
		Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt("TERMS_VERSION"));
		PreviewLabs.PlayerPrefs.DeleteKey("INVITE_ID");
		PreviewLabs.PlayerPrefs.DeleteKey("TERMS_VERSION");
		PreviewLabs.PlayerPrefs.Flush();
	}

	// The awakening select reply's horse list: a horse is found by its id, and its materials are listed
	// in its own order with the counts the player holds.
	[Fact]
	public void AwakeningSelectFindsAHorseInTheHorseList()
	{
		JSONObject reply = new JSONObject("{\"horse_data\":[{\"horse_id\":\"12\",\"awakening_items\":{\"31\":\"1\"}},"
			+ "{\"horse_id\":\"34\",\"awakening_items\":{\"33\":\"3\",\"31\":\"2\"}}],\"item_data\":{\"33\":5}}");
		Hashtable data = new Hashtable();
		for (int i = 0; i < reply.Count; i++)
		{
			data.Add(reply.keys[i], reply.list[i]);
		}
		HttpConnectionAwakeningSelect select = new HttpConnectionAwakeningSelect();
		select.reciveResultData(data);

		Assert.Same(reply["horse_data"][1], select.FindHorseJsonData(34));
		Assert.Null(select.FindHorseJsonData(56));
		var materials = select.CreateMaterialInformationListByHorseId(34);
		Assert.Equal(new[] { "item_LCcup_03", "item_LCcup_01" }, materials.Select(m => m.baseSpriteName));
		Assert.Equal(new[] { 3, 2 }, materials.Select(m => m.useCount));
		Assert.Equal(new[] { 5, 0 }, materials.Select(m => m.hasCount));
	}

	// This build is a production one (AppEnvSettings.IsProdEnv): an environment override left in the
	// prefs file is not taken after a reload, nor is a new one written, so the URLs stay on the server's
	// domain.
	[Fact]
	public void ProductionBuildTakesNoEnvironmentOverrideAfterAReload()
	{
		PreviewLabs.PlayerPrefs.SetString("ENV_NAME", "dev1");
		PreviewLabs.PlayerPrefs.Flush();
		ReloadPrefs();
		AppEnvSettings.EnvName = "dev2";
		ReloadPrefs();

		Assert.Equal("dev1", PreviewLabs.PlayerPrefs.GetString("ENV_NAME"));
		Assert.Equal(string.Empty, AppEnvSettings.EnvName);
		Assert.Equal("http://" + ConnectionData.getInstance().getBaseDomain() + "/game/race/racegetdata", UtilityFunction.makeURL("game", "race/racegetdata"));
		AppEnvSettings.ResetEnvName();
		PreviewLabs.PlayerPrefs.Flush();
	}
}
