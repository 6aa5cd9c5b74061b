using System.Linq;
using UnityEngine;
using Xunit;

// The stable's jobs from the title, through the game-server stand-in, with the taps a player gives:
// training, the stallion contents, the hall of fame and the character talk.
public class StableJobTests : EngineTest
{
	// The taps in order, each delivered once its object is there.
	private static void TapInOrder(params string[] taps)
	{
		foreach (string tap in taps)
		{
			Taps.Add(tap);
		}
	}



	// A racehorse's panel, training: the menu shows training/trainingSelect's points; the wheels turned by
	// hand to ダート, 併せ and 一杯 (the course wheel stops at the two courses open), Start sends them to
	// training/index, whose partner the secretary names while the result panel fills, then the farm.
	[Fact]
	public void TrainingRunsAndReturnsToTheFarm()
	{
		string log = Log(() =>
		{
			StartAtFarm();
			TapInOrder("FarmHorseIcon01/Button", "Panel(Command)/Button(Training)");
			Assert.True(RunUntil(() => Text("trainingSelect/actionPointsLabel") == "5", 20));
			Assert.Equal("1", Text("trainingSelect/usePointsLabel"));

			TapInOrder("slot1>0,400", "slot2>0,80", "slot3>0,160", "ButtonStartRace");
			Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label").StartsWith("サンプル牧場のサンプルホシが併せ馬に"), 20));
		});
		Assert.Equal(new[] { "horse_id=1001", "item=1", "order=2", "run=1" }, Sent(log, "game/training/index"));
		Assert.NotNull(GameObject.Find("statusWindow"));
		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 60));
	}

	// Too few action points (the 'noap' week): training/index answers with the recovery item, which the
	// item dialog offers; OK uses it through farm/useitem and reports it.
	[Fact]
	public void TrainingWithTooFewActionPointsOffersTheRecoveryItem()
	{
		StartAtFarm("noap");
		TapInOrder("FarmHorseIcon01/Button", "Panel(Command)/Button(Training)", "ButtonOmakase", "ButtonStartRace");
		Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label") == "行動ポイントが足りません\n行動ポイント回復薬を使用しますか？", 20));
		Assert.Equal("0", Text("trainingSelect/actionPointsLabel"));

		TapInOrder("CommonDialogItemUse(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label") == "行動ポイント回復薬を使いました。", 20));

		// The item is used: its dialog ignores NG (a tap or the back key) until the report is dismissed,
		// whose OK sends the training again.
		PlayerLoop.RunFrames(61);
		TapInOrder("CommonDialogItemUse(Clone) pushButtonNG");
		PlayerLoop.RunFrames(30);
		Assert.NotNull(GameObject.Find("CommonDialogItemUse(Clone)/CommonDialog(Clone)"));
		string log = Log(() =>
		{
			TapInOrder("CommonDialogItemUse(Clone)/CommonDialog(Clone) pushButtonOK");
			Assert.True(RunUntil(() => GameObject.Find("CommonDialogItemUse(Clone)/CommonDialog(Clone)") == null && !LayerConnection.isConnecting(), 20));
		});
		Assert.Contains("GameServer: game/training/index ", log);
	}

	// The labels under a layer, e.g. the ability plates' rates of the awakening confirmation.
	private static string[] Labels(string layer, string name)
	{
		return GameObject.Find(layer).findInChildren<UILabel>().Where(label => label.name == name).Select(label => label.text).ToArray();
	}

	// The footer's stallion button, awakening: the stallion of awakening/awakeningHorseSelect, its
	// confirmation with the materials it uses and holds, OK sends awakening/awakeningExec, and a tap after
	// the effect shows the new level, the ability's rate from the reply and the materials left; Next shows
	// the next level's materials from the reply.
	[Fact]
	public void StallionAwakensFromTheStallionMenu()
	{
		StartAtFarm();
		TapInOrder("buttonGotoStallionObject", "stallionAwakeningAction", "FrameEnhanceStallionBase(Clone)/selectButton");
		Assert.True(RunUntil(() => Labels("layerAwakeningConfirm(Clone)", "nameLabel").Contains("サンプルキング"), 20));
		Assert.Equal(new[] { "5", "3" }, Labels("layerAwakeningConfirm(Clone)", "hasMaterialCountLabel"));
		Assert.Equal(new[] { "2", "1" }, Labels("layerAwakeningConfirm(Clone)", "useMaterialCountLabel"));

		TapInOrder("ScrollList/frameDecideButton/Decide", "CommonDialog(Clone) pushButtonOK", "CommonTouchScreen(Clone)");
		Assert.True(RunUntil(() => Labels("layerAwakeningConfirm(Clone)", "invokedRateLabel").Contains("発動率：15%"), 30));
		Assert.Contains("1", Labels("layerAwakeningConfirm(Clone)", "enhanceCurrentLevelLabel"));
		Assert.Equal(new[] { "3", "2" }, Labels("layerAwakeningConfirm(Clone)", "hasMaterialCountLabel"));

		TapInOrder("ScrollList/frameDecideButton/Next");
		Assert.True(RunUntil(() => Labels("layerAwakeningEnhanceConfirm(Clone)", "hasMaterialCountLabel").SequenceEqual(new[] { "3", "2" }), 20));
		Assert.Equal(new[] { "3", "2" }, Labels("layerAwakeningEnhanceConfirm(Clone)", "useMaterialCountLabel"));
	}

	// Decoration: decoration/decorationHorseSelect's fully awakened stallion, decoration/decorationConfirm's
	// horse on the after tab, the before tab, OK sends decoration/decorationExec, and a tap after the effect
	// leaves Next (and Return) where Decide was.
	[Fact]
	public void StallionIsDecoratedFromTheStallionMenu()
	{
		StartAtFarm();
		TapInOrder("buttonGotoStallionObject", "stallionDecorationAction", "FrameEnhanceStallionBase(Clone)/selectButton");
		Assert.True(RunUntil(() => Labels("layerDecorationConfirm(Clone)", "nameLabel").Contains("サンプルキング"), 20));
		Assert.Contains("真・豪脚", Labels("layerDecorationConfirm(Clone)", "nameLabel"));
		Assert.Equal(new[] { "2", "4" }, Labels("layerDecorationConfirm(Clone)", "hasMaterialCountLabel"));

		TapInOrder("uiTabScript/Before", "uiTabScript/After", "ScrollList/frameDecideButton/Decide", "CommonDialog(Clone) pushButtonOK", "CommonTouchScreen(Clone)");
		Assert.True(RunUntil(() => GameObject.Find("ScrollList/frameDecideButton/Next") != null, 30));
		Assert.Null(GameObject.Find("ScrollList/frameDecideButton/Decide"));
	}

	// An open page's callHallOfFame (the stallion list page here) opens sceneHallOfFame, whose info panel
	// shows halloffame/index's horse, record, earnings and races; the slider zooms, back closes it.
	[Fact]
	public void HallOfFameShowsTheHorseFromAPage()
	{
		StartAtFarm();
		TapInOrder("buttonGotoStallionObject", "stallionListAction", "web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"callHallOfFame\",\"__VALUES__\":{\"horse_id\":3001}}");
		Assert.True(RunUntil(() => Text("info/Label (horse_name)") == "サンプルキング", 20));
		Assert.Equal("牡 鹿毛", Text("info/Label (genderAndColour)"));
		Assert.Equal("成績：12戦7勝", Text("info/Label (wins)"));
		Assert.Equal("総賞金：2億3400万G", Text("info/Label (winnings)"));
		Assert.Equal("右芝：03 01 00 01", Text("info/Label (rightGrass)"));
		Assert.Equal(new[] { "サンプルステークス", "サンプルダービー", "サンプルカップ" }, Labels("sceneHallOfFame(Clone)", "Label (race)"));

		TapInOrder("zoomSlider/Slider=0.5");
		Assert.True(RunUntil(() => GameObject.Find("Camera(3D)").GetComponent<SuperCamera>().zoom == 22f));
		TapInOrder("Button (back)");
		Assert.True(RunUntil(() => SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.First() == "sceneWebView(Clone)"));
	}

	// Farm/get's week event 29 (the 'talk' week) asks charactertalk/gettalkid and opens sceneCharacterTalk,
	// whose charactertalk/index shows the secretary (her atlas bundle's sprite) and types her lines out, a
	// line a tap; the backlog holds the lines shown, and skip pops back to the farm.
	[Fact]
	public void CharacterTalkFromTheWeekEvent()
	{
		StartAtFarm("talk");
		TapInOrder("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => Text("textTypewriter") == "オーナー、今週もお疲れさまです。", 20));
		Assert.Equal("秘書", Text("characterNameLabel"));
		Assert.Equal("サンプル牧場の秘書", Text("titleLabel"));
		Assert.Equal("secretary_normal", GameObject.Find("CharacterObject_secretary_normal").GetComponent<UISprite>().spriteName);

		TapInOrder("layerCharacterTalk touchEvent");
		Assert.True(RunUntil(() => Text("textTypewriter") == "サンプルオーの調子は上々ですよ。"));
		TapInOrder("backlogButtonMessage");
		Assert.True(RunUntil(() => Text("backlogView/logLabel") == "秘書\nオーナー、今週もお疲れさまです。\n\n秘書\nサンプルオーの調子は上々ですよ。"));

		TapInOrder("closeButtonMessage", "layerCharacterTalk OnPushSkipButton");
		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 20));
	}
}
