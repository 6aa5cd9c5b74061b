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
		EngineTest.StartAtFarm(GameServer.Scenario);
		foreach (string tap in taps)
		{
			Taps.Add(tap);
		}
	}

	private static string TopScene()
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.FirstOrDefault();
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
	// changes to the uniform that its data bank lists (town/changePartnerDress), and stays on after the
	// other partner is looked at; home goes back to the farm.
	[Fact]
	public void PartnerDressChange()
	{
		StartAtFarm("farmContentsDock/townButtonObject", "partnerObject/selectPageButtonMessage", "selectedPartnerMarkObject", "transformer/DressChangeButton", "DressSelectIcon(Clone)", "dressTransformer/decideDressButtonMessage");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "パートナー衣装を変更しました。"));

		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Taps.Add("PartnerSelectIcon(Clone)");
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
		StartAtFarm("farmContentsDock/townButtonObject", "partnerObject/selectPageButtonMessage", "PartnerSelectIcon(Clone)", "transformer/PartnerDecideButton", "CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "以下のパートナー効果が発生しています。\n\nレースの賞金が3%増えます。"));

		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Taps.Add("TownPartnerLayer(Clone)/closeButtonMessage");
		Assert.True(RunUntil(() => Text("menu/partnerObject/typewriter") == "カエデです。これからよろしくお願いします！"));
		Assert.Equal(2, GameObject.Find("menu/partnerObject").GetComponent<TownPartnerObject>().PartnerId);
	}

	// When town/index asks for the tutorial talk, the town tells the server it was seen and the talk
	// scene comes with the reply's talk id.
	[Fact]
	public void TownTutorialTalkOpensTheTalkScene()
	{
		GameServer.Scenario = "towntalk";
		StartAtFarm("farmContentsDock/townButtonObject");
		FieldInfo talkId = typeof(LayerCharacterTalk).GetField("talk_id", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True(RunUntil(() => GameObject.Find("sceneCharacterTalk(Clone)/layerCharacterTalk") != null));
		LayerCharacterTalk talk = GameObject.Find("sceneCharacterTalk(Clone)/layerCharacterTalk").GetComponent<LayerCharacterTalk>();
		Assert.True(RunUntil(() => (int)talkId.GetValue(talk) == 5001));
	}

	private static void InScenario(string scenario, System.Action job)
	{
		GameServer.Scenario = scenario;
		job();
	}

	// Not in a club: club/top sends to the not-joined top; the search by the conditions chosen in its
	// popups finds club/conditionSearch's club, then by name club/nameSearch's first page and, with the
	// pager, its second; joining that club (club/clubJoinExec) opens the joined top with club/topJoin's
	// club and notice, whose page buttons open their pages.
	[Fact]
	public void ClubSearchAndJoin()
	{
		string log = Log(() =>
		{
			StartAtFarm("farmContentsDock/clubButtonObject", "layerClubTopNotJoin(Clone)/Button(Search)",
				"Popup(ActivityType)/Button", "Popup(ActivityType)/Drop-down List/がっつり",
				"Popup(RequestType)/Button", "Popup(RequestType)/Drop-down List/GⅠ勝利100回以上", "Button(ConditionSearch)");
			Assert.True(RunUntil(() => Text("ClubInformation(Clone)/nameLabel") == "G1ハンターズ"));

			foreach (string tap in new[] { "Tab(Name)", "Input(ClubName)=サンプル", "Button(NameSearch)", "pager/buttonToNext" })
			{
				Taps.Add(tap);
			}
			Assert.True(RunUntil(() => Text("pager/pageLabel") == "2/2" && Text("ClubInformation(Clone)/nameLabel") == "サンプルクラブ"));
		});
		Assert.Equal(new[] { "activity_type=3", "join_rule_type=0", "play_peak_type=0", "request_type=3" }, Sent(log, "game/club/conditionSearch"));

		foreach (string tap in new[] { "ClubInformation(Clone)/joinButtonObject", "CommonDialog(Clone) pushButtonOK" })
		{
			Taps.Add(tap);
		}
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "サンプルクラブに加入しました！"));
		Taps.Add("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("layerClubTopJoin(Clone)/clubInfo/nameLabel") == "サンプルクラブ"));
		Assert.Equal("8 / 12", Text("layerClubTopJoin(Clone)/clubInfo/memberCountLabel"));
		Assert.Equal("サンプル牧場さんが加入しました！", Text("Notice0/noticeLabel"));

		Taps.Add("layerClubTopJoin(Clone)/Button(Mission)");
		Assert.True(RunUntil(() => TopScene() == "sceneWebView(Clone)"));
		Assert.Equal("club_mission/missionList", SingletonMonoBehaviour<DataManager>.Instance.webView.page);
	}

	// A pending request (club/topNotJoin lists the club as requested) is cancelled with
	// club/clubCancelExec, whose message is shown.
	[Fact]
	public void ClubRequestCancel()
	{
		InScenario("clubenrolled", () =>
		{
			StartAtFarm("farmContentsDock/clubButtonObject", "ClubInformation(Clone)/cancelButtonObject", "CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "G1ハンターズへの加入申請を取り消しました。"));
			Assert.Equal("申請中のクラブ", Text("clubSearchSectionLabel"));
		});
	}

	// Creating a club: the new club's reply has no activity type or join rule yet; with no name the
	// server refuses it; with a name, a message, a symbol and two types chosen, club/clubCreateExec
	// makes it and the joined top shows it.
	[Fact]
	public void ClubCreate()
	{
		InScenario("clubcreate", () =>
		{
			StartAtFarm("farmContentsDock/clubButtonObject", "layerClubTopNotJoin(Clone)/Button(Create)", "layerClubCreate(Clone)/Button(Create)", "CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "クラブ名を入力してください。"));

			foreach (string tap in new[] { "CommonDialog(Clone) pushButtonOK", "layerClubCreate(Clone)/clubInfo/Input(ClubName)=サクラ会", "layerClubCreate(Clone)/clubInfo/Input(ClubMessage)=いっしょに強い馬を育てましょう！",
				"layerClubCreate(Clone)/clubInfo/Button(Symbol)", "Symbol2", "okButtonObject", "layerClubCreate(Clone)/clubInfo/Popup(ActivityType)/Button", "layerClubCreate(Clone)/clubInfo/Popup(ActivityType)/Drop-down List/UILabel" })
			{
				Taps.Add(tap);
			}
			ClubInformation club = GameObject.Find("layerClubCreate(Clone)/clubInfo").GetComponent<ClubInformation>();
			Assert.True(RunUntil(() => club.ClubInfoData.ActivityType == ClubInformation.ACTIVITY_TYPE.HARD));
			Assert.Equal(new object[] { "サクラ会", "いっしょに強い馬を育てましょう！", 2 }, new object[] { club.ClubInfoData.Name, club.ClubInfoData.Message, club.ClubInfoData.SymbolNumber });

			Taps.Add("layerClubCreate(Clone)/Button(Create)");
			Taps.Add("CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label").StartsWith("クラブを作成しました！")));
			Taps.Add("CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("layerClubTopJoin(Clone)/clubInfo/nameLabel") == "サクラ会"));
		});
	}

	// The leader manages the club (club/clubManage, club/clubManageExec), turns the search setting
	// on (club/searchTypeChange) and dissolves it (club/clubDissolutionExec), back to the not-joined
	// top; a page button of the joined top opens its page.
	[Fact]
	public void ClubManageAndDissolve()
	{
		InScenario("clubleader", () =>
		{
			StartAtFarm("farmContentsDock/clubButtonObject", "layerClubTopJoin(Clone)/clubInfo/manageButtonObject", "layerClubManage(Clone)/clubInfo/Input(ClubMessage)=会員募集中です！", "layerClubManage(Clone)/Button(Manage)");
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "クラブ情報を変更しました。"));

			Taps.Add("CommonDialog(Clone) pushButtonOK");
			Taps.Add("layerClubManage(Clone)/Button(SearchType)");
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "強化募集を始めました。"));
			Assert.Equal("ON", Text("layerClubManage(Clone)/searchTypeButtonLabel"));

			foreach (string tap in new[] { "CommonDialog(Clone) pushButtonOK", "layerClubManage(Clone)/dissolutionViewObject/Button(Dissolution)", "CommonDialog(Clone) pushButtonOK" })
			{
				Taps.Add(tap);
			}
			Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "クラブを解散しました。"));
			Taps.Add("CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => Text("layerClubTopNotJoin(Clone)/clubSearchSectionLabel") == "おすすめクラブ"));
		});
	}

	// After the session the chat account (chat/getAccount) logs in on the chat server, whose room
	// list and the messages waiting for the account give 6 unread: the farm footer's chat badge and
	// the club's show them, and the club's chat button, then the footer's, open the chat scene.
	[Fact]
	public void ChatBadgesShowTheChatServersUnreadCount()
	{
		InScenario("clubleader", () =>
		{
			StartAtFarm();
			UIBadge footerBadge = GameObject.Find("layerFarmMenu/buttonGotoChatObject").GetComponent<UIBadge>();
			Assert.True(RunUntil(() => footerBadge.Count == 6));
			Assert.True(SingletonMonoBehaviour<ChatSession>.Instance.Client.IsLogin);

			Taps.Add("farmContentsDock/clubButtonObject");
			Assert.True(RunUntil(() => GameObject.Find("layerClubTopJoin(Clone)/chatBadge") != null && GameObject.Find("layerClubTopJoin(Clone)/chatBadge").GetComponent<UIBadge>().Count == 6));
			Taps.Add("layerClubTopJoin(Clone)/Button(Chat)");
			Taps.Add("ClubChatDock(Clone)/chatButtonObject");
			Assert.True(RunUntil(() => TopScene() == "sceneChat(Clone)"));
			WaitForUser();
		});

		PlayerLoop.Reset();
		StartAtFarm("layerFarmMenu/buttonGotoChatObject");
		Assert.True(RunUntil(() => TopScene() == "sceneChat(Clone)"));
	}

	// The farm's chat button opens the chat: chat/getChatSceneInfo, then the chat server's room list gives each room with its
	// unread count and last message. The club room, tapped, is entered and shows its log, and is read: the footer's badge drops
	// from 6 to the direct chat's 2. A text typed into the room goes to the room and comes back from it into the room's log.
	[Fact]
	public void ChatRoomMessageComesBackIntoItsLog()
	{
		StartAtFarm();
		UIBadge footerBadge = GameObject.Find("layerFarmMenu/buttonGotoChatObject").GetComponent<UIBadge>();
		Tap("layerFarmMenu/buttonGotoChatObject");
		Assert.True(RunUntil(() => Text("Room(501)") == "クラブ\n今夜は集まれますか？" && footerBadge.Count == 6));
		Assert.Equal(4, GameObject.Find("Room(501)").GetComponent<UIBadge>().Count);

		Tap("Room(501)");
		Assert.True(RunUntil(() => LastLogLine() == "100003：今夜は集まれますか？" && footerBadge.Count == 2));
		Tap("Input(Message)=今夜は行けます！");
		Assert.True(RunUntil(() => LastLogLine() == "サンプル牧場：今夜は行けます！"));
	}

	// The open chat room's last log line; empty where no room is open.
	private static string LastLogLine()
	{
		GameObject log = GameObject.Find("layerChat/room/log");
		return log != null ? log.transform.GetChild(log.transform.childCount - 1).GetComponent<UILabel>().text : string.Empty;
	}

	// A chat/getAccount that fails only logs: the farm comes with no chat login and no unread count.
	[Fact]
	public void FailedChatAccountOnlyLogs()
	{
		InScenario("chatdown", () =>
		{
			TextWriter console = System.Console.Out;
			StringWriter log = new StringWriter();
			System.Console.SetOut(log);
			try
			{
				StartAtFarm();
				PlayerLoop.RunFrames(30);
			}
			finally
			{
				System.Console.SetOut(console);
			}
			Assert.Contains("ChatSession could not get the chat account", log.ToString());
			Assert.False(SingletonMonoBehaviour<ChatSession>.Instance.Client.IsLogin);
			Assert.Equal(0, GameObject.Find("layerFarmMenu/buttonGotoChatObject").GetComponent<UIBadge>().Count);
		});
	}
}
