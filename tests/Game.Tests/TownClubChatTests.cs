using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The town, the club and the chat, each from the title's Start on a known device, with the taps a player gives.
public class TownClubChatTests : EngineTest
{
	// The returning player's start to the farm, then the taps given, delivered in order.
	private static void StartAtFarm(params string[] taps)
	{
		GameServer.Start();
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", 1);
		File.WriteAllText(GameServer.DevicesFile, SingletonMonoBehaviour<PluginManager>.Instance.getUIID() + "\n");
		Player.LoadFirstScene("sceneTitle");
		Taps.Add("Default/Button(Start)");
		Assert.True(RunUntil(() => TopScene() == "sceneFarm(Clone)", 20));
		foreach (string tap in taps)
		{
			Taps.Add(tap);
		}
	}

	private static string TopScene()
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.FirstOrDefault();
	}

	private static string Text(string path)
	{
		GameObject found = GameObject.Find(path);
		UILabel label = found != null ? found.GetComponent<UILabel>() : null;
		return label != null ? label.text : string.Empty;
	}

	// The town shows town/index's facilities at their levels and the partner's comment; a facility
	// that opens a layer shows its level and town/LayerFacilityVSTower's bonus, and its button the page.
	[Fact]
	public void TownFacilityOpensItsLayerAndPage()
	{
		StartAtFarm("farmContentsDock/townButtonObject", "Facility(VSRaceTower)/buttonObject");
		Assert.True(RunUntil(() => Text("TownVSTowerLayer(Clone)/lvLabel") == "Lv3"));
		Assert.Equal(3, GameObject.Find("Facility(VSRaceTower)").GetComponent<TownFacilityObject>().LV);
		Assert.True(RunUntil(() => Text("menu/partnerObject/typewriter") == "サンプル牧場のみなさん、今週もがんばりましょう！"));

		Taps.Add("TownVSTowerLayer(Clone)/vsRaceTownerRoomButtonMessage");
		Assert.True(RunUntil(() => TopScene() == "sceneWebView(Clone)"));
		Assert.Equal("town/vsTowerRoom", SingletonMonoBehaviour<DataManager>.Instance.webView.page);
	}

	// A facility that can level up asks town/FacilityLvUp and, after the effect, tells the new level
	// and its bonus; tapped again it opens its layer.
	[Fact]
	public void FacilityLevelUpShowsTheNewLevel()
	{
		StartAtFarm("farmContentsDock/townButtonObject", "Facility(Trophy)/buttonObject");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "LV3\n\nトロフィーの展示数が3つ増えます。"));
		Assert.Equal(3, GameObject.Find("Facility(Trophy)").GetComponent<TownFacilityObject>().LV);

		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Taps.Add("Facility(Trophy)/buttonObject");
		Assert.True(RunUntil(() => Text("TownTrophyLayer(Clone)/lvLabel") == "Lv3"));
	}

	// The partner page lists town/LayerPartner's partners, the town's partner chosen; its dress
	// changes to the uniform that its data bank lists (town/changePartnerDress); home goes back to the farm.
	[Fact]
	public void PartnerDressChange()
	{
		StartAtFarm("farmContentsDock/townButtonObject", "partnerObject/selectPageButtonMessage", "selectedPartnerMarkObject", "transformer/DressChangeButton", "DressSelectIcon(Clone)", "dressTransformer/decideDressButtonMessage");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "パートナー衣装を変更しました。"));

		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Taps.Add("TownPartnerLayer(Clone)/closeButtonMessage");
		TownPartnerObject partner = GameObject.Find("menu/partnerObject").GetComponent<TownPartnerObject>();
		Assert.True(RunUntil(() => partner.DressId == 1));
		Taps.Add("menu/LeftSideMenu/Home");
		Assert.True(RunUntil(() => TopScene() == "sceneFarm(Clone)"));
	}

	// A farm with no partner chosen: the one partner town/LayerPartner lists becomes the partner
	// (town/PartnerDecide), its bonus is told, and back in town its comment is asked for with its id.
	[Fact]
	public void PartnerDecide()
	{
		GameServer.Scenario = "newpartner";
		try
		{
			StartAtFarm("farmContentsDock/townButtonObject", "partnerObject/selectPageButtonMessage", "PartnerSelectIcon(Clone)", "transformer/PartnerDecideButton", "CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "以下のパートナー効果が発生しています。\n\nレースの賞金が3%増えます。"));

			Taps.Add("CommonDialog(Clone) pushButtonOK");
			Taps.Add("TownPartnerLayer(Clone)/closeButtonMessage");
			Assert.True(RunUntil(() => Text("menu/partnerObject/typewriter") == "カエデです。これからよろしくお願いします！"));
			Assert.Equal(2, GameObject.Find("menu/partnerObject").GetComponent<TownPartnerObject>().PartnerId);
		}
		finally
		{
			GameServer.Scenario = string.Empty;
		}
	}

	// When town/index asks for the tutorial talk, the town tells the server it was seen and the talk
	// scene comes with the reply's talk id.
	[Fact]
	public void TownTutorialTalkOpensTheTalkScene()
	{
		GameServer.Scenario = "towntalk";
		try
		{
			StartAtFarm("farmContentsDock/townButtonObject");
			FieldInfo talkId = typeof(LayerCharacterTalk).GetField("talk_id", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.True(RunUntil(() => GameObject.Find("sceneCharacterTalk(Clone)/layerCharacterTalk") != null));
			LayerCharacterTalk talk = GameObject.Find("sceneCharacterTalk(Clone)/layerCharacterTalk").GetComponent<LayerCharacterTalk>();
			Assert.True(RunUntil(() => (int)talkId.GetValue(talk) == 5001));
		}
		finally
		{
			GameServer.Scenario = string.Empty;
		}
	}
}
