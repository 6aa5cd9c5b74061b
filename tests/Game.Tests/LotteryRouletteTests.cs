using System.Linq;
using UnityEngine;
using Xunit;

// The racing lottery, from a page's message, and the login roulette, from farm/get's login events, each
// from the title's Start button, through the game-server stand-in.
public class LotteryRouletteTests : EngineTest
{
	private const string Spin = "layerRoulette(Clone)/spinButtonMessage";


	private static bool Stack(params string[] scenes)
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.SequenceEqual(scenes.Select(s => s + "(Clone)"));
	}


	// The event page's CallRacingLottery (gold) opens the lottery, whose racing_lottery/lottery reply puts
	// its horses on the layer's list: each runs to its last position, the one ranked first is named at the
	// goal, and the lotteryResult page follows.
	[Fact]
	public void PageMessageRunsTheLotteryToItsResultPage()
	{
		StartAtFarm();
		Tap("layerFarmStableStatus(Clone)/layerFarmMenu/farmContentsDock/eventListButtonObject");
		Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"CallRacingLottery\",\"__VALUES__\":{\"lottery_type\":\"2\"}}");

		Assert.True(RunUntil(() => Text("layerRacingLottery(Clone)/commentaryLabel") == "「サンプルオーが1着でゴールイン！」", 40));
		Assert.Equal(new[] { 180f, 300f, 240f }, new[] { 1, 2, 3 }.Select(i => GameObject.Find("horsesObject/Horse" + i).transform.localPosition.x));
		Assert.True(RunUntil(() => Stack("sceneWebView", "sceneFarm") && SingletonMonoBehaviour<DataManager>.Instance.webView.page == "racing_lottery/lotteryResult"));
	}

	// farm/get's login event 30 opens the roulette (roulette/get); Start sends roulette/spin, Stop turns
	// the board to the reply's hit angle, the prize dialog shows item_get_message, and its OK closes the
	// layer, which hands the farm its next login event, the login bonus page.
	[Fact]
	public void LoginRouletteSpinsToThePrizeAndHandsOnTheNextEvent()
	{
		StartAtFarm("roulette");
		Tap(Spin);
		Tap(Spin);
		Tap("CommonTouchScreen(Clone)");

		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "「育成の書」を3個獲得しました！\nプレゼントボックスに送りました。", 20));
		Roulette roulette = (Roulette)Object.FindObjectOfType(typeof(Roulette));
		Assert.InRange(roulette.GetComponentInChildren<UISprite>().transform.localEulerAngles.z, 120f, 121f);
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Stack("sceneWebView", "sceneFarm") && SingletonMonoBehaviour<DataManager>.Instance.webView.page == "loginbonus/index"));
		Assert.Null(Object.FindObjectOfType(typeof(LayerRoulette)));
	}

	// A jackpot plays its effect before the dialog, and the dialog's OK goes to the gacha.
	[Fact]
	public void JackpotOkGoesToTheGacha()
	{
		StartAtFarm("jackpot");
		Tap(Spin);
		Tap(Spin);
		Tap("CommonTouchScreen(Clone)");

		Assert.True(RunUntil(() => (Text("CommonDialog(Clone)/Panel/Label") ?? string.Empty).StartsWith("ジャックポット！"), 20));
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Stack("sceneGachaTop", "sceneFarm")));
	}
}
