using System.Linq;
using UnityEngine;
using Xunit;

// The gacha, video-ad gacha, shop and SNS jobs, each from the title through the farm with the taps and page
// messages a player gives, against the game-server stand-in.
public class GachaShopTests : EngineTest
{
	private static string Top
	{
		get { return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.FirstOrDefault(); }
	}


	// The open web view once it shows the page.
	private static WebViewObject Page(string path)
	{
		string url = "http://" + GameServer.Domain + "/web/" + path;
		WebViewObject page = null;
		Assert.True(RunUntil(() => (page = Object.FindObjectsOfType<WebViewObject>().FirstOrDefault(x => x.Url == url)) != null, 30));
		return page;
	}

	// The footer's gacha with the renewed layout: gacha/index's campaigns as tabs and the balances, the
	// medal draw confirmed with the balance after it, gacha/cast, the lever of the cut scene, the drawn
	// stallion, and a tap back to the gacha top.
	[Fact]
	public void GachaTopDrawsThroughTheCutscene()
	{
		StartAtFarm();
		Tap("layerFarmStableStatus(Clone)/layerFarmMenu/buttonGotoGachaObject");
		Assert.True(RunUntil(() => GameObject.Find("Button(Draw)") != null, 30));
		Assert.Equal("120枚", Text("UserInformation/Medal/Label"));
		Assert.Equal("300FP", Text("UserInformation/FP/Label"));
		Assert.Equal(new[] { "プレミアム種抽選", "FP種抽選" }, ((UIHorizontalScrollTab)Object.FindObjectOfType(typeof(UIHorizontalScrollTab))).TabButtons.Select(x => x.Object.transform.Find("Label").GetComponent<UILabel>().text));

		Tap("Button(Draw)");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label").Contains("Dメダル 120枚 ⇒ [ff0000]70枚"), 30));
		Tap("CommonDialog(Clone) pushButtonOK");
		Tap("Lever/Collision");
		Assert.True(RunUntil(() => Text("layerGachaCutscene/Result/Label") == "サンプルキング", 60));
		Tap("layerGachaCutscene/Result");
		Assert.True(RunUntil(() => Top == "sceneGachaTop(Clone)", 30));
	}

	// Without the renewed layout the gacha is the gacha/index page; its callGachaEffect plays the draw's
	// reveal (sceneGachaReceipt) and its callFusionEffect the fusion (sceneGachaMerge), each to its end,
	// after which the scene pops and the page is told to show itself again.
	[Fact]
	public void GachaPageRevealAndFusionGoBackToThePage()
	{
		StartAtFarm("gachapage");
		Tap("layerFarmStableStatus(Clone)/layerFarmMenu/buttonGotoGachaObject");
		WebViewObject page = Page("gacha/index");

		string horse = "{\"horse_id\":\"1001\",\"name\":\"サンプルオー\",\"horse_rank\":\"42\",\"hair_color\":\"1\"}";
		Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"callGachaEffect\",\"__VALUES__\":{\"price_type\":\"1\",\"status\":[" + horse + "]}}");
		Assert.True(RunUntil(() => Top == "sceneGachaReceipt(Clone)", 30));
		Assert.True(RunUntil(() => Top == "sceneWebView(Clone)" && page.LastEvaluatedJS == "toggleDisplay();", 60));

		Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"callFusionEffect\",\"__VALUES__\":{\"status\":[" + horse + ",{\"horse_id\":\"1002\"}]}}");
		Assert.True(RunUntil(() => Top == "sceneGachaMerge(Clone)", 30));
		Assert.True(RunUntil(() => Top == "sceneWebView(Clone)" && page.Visibility, 60));
	}

	// The farm's video-ad button: videoadgacha/trans allows no ad, so the video-ad gacha top, whose tabs and
	// points come from getGachaInfo; the stallion draw plays the cut scene, the broodmare draw lists its
	// result in a dock.
	[Fact]
	public void VideoAdGachaDrawsAStallionAndABroodmare()
	{
		StartAtFarm();
		Tap("RightSideMenu/VideoAd");
		Tap("Button(Run)");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label").StartsWith("「動画種牡馬抽選」を行います。"), 30));
		Assert.Equal("あと[FFFFFF]3[-]回", Text("UserInformation/Remaining"));
		UIHorizontalScrollTab tab = (UIHorizontalScrollTab)Object.FindObjectOfType(typeof(UIHorizontalScrollTab));
		GameObject broodmareTab = tab.TabButtons[1].Object;
		Tap("CommonDialog(Clone) pushButtonOK");
		Tap("Lever/Collision");
		Assert.True(RunUntil(() => Text("layerGachaCutscene/Result/Label") == "サンプルキング", 60));
		// Back on the top, which asks getGachaInfo again and rebuilds its tabs.
		Tap("layerGachaCutscene/Result");
		Assert.True(RunUntil(() => Top == "sceneVideoAdGachaTop(Clone)" && tab.TabButtons[1].Object != broodmareTab && !tab.ButtonPushLock && !SceneManager.Instance.hasLayerNowLoading(), 30));

		Tap("TabButton(Clone)");
		Tap("Button(Run)");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label").StartsWith("「動画繁殖牝馬抽選」を行います。"), 30));
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("ItemListDock(Clone)/Title") == "抽選結果", 30));
		Assert.Equal("サンプルハナ", Text("ItemListDock(Clone)/ScrollView/ScrollList/FrameVideoAdGachaBroodmare(Clone)/Name"));
	}

	// The footer's shop page lists the product it asks the store for; its purchase message goes to the
	// purchase manager, which asks billing/request; the store never takes payment, so the purchase fails
	// with the game's message and no billing/complete is sent.
	[Fact]
	public void ShopPurchaseIsRefusedAndNotCompleted()
	{
		string log = Log(() =>
		{
			StartAtFarm();
			Tap("layerFarmStableStatus(Clone)/layerFarmMenu/buttonGotoShopObject");
			WebViewObject page = Page("shop/index");
			Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"inapp\",\"__FUNCTION_NAME__\":\"setProductData\",\"__VALUES__\":{\"product\":[\"medal_120\"]}}");
			Assert.True(RunUntil(() => page.LastEvaluatedJS == "stopNowLoading();", 30));
			Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"inapp\",\"__FUNCTION_NAME__\":\"requestProductPurchase\",\"__VALUES__\":{\"product\":\"medal_120\",\"currencyCode\":\"JPY\"}}");
			Assert.True(RunUntil(() => page.LastEvaluatedJS == "errorPurchaseConnection(2);", 30));
			RunUntil(() => false, 1);
		});
		Assert.Contains("GameServer: game/billing/request", log);
		Assert.Contains("通信エラー: 通信に失敗しました。電波状況を確認して再度お試しください。(PE03)", log);
		Assert.DoesNotContain("billing/complete", log);
	}

	// A page's sendDirectTweet goes to the web view's Twitter accesser, which asks for a sign-in the
	// Twitter stand-in refuses; the page's social bar gets its post text from socialnetwork/inivitationcode,
	// and its buttons meet the same refusal (Twitter) or the game's notice that Facebook is not supported.
	[Fact]
	public void SnsPostsMeetTheSignInRefusal()
	{
		SNTwitterAccesser twitter = null;
		string log = Log(() =>
		{
			StartAtFarm();
			Tap("layerFarmStableStatus(Clone)/layerFarmMenu/buttonGotoShopObject");
			Page("shop/index");
			Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"sendDirectTweet\",\"__VALUES__\":{\"post_message\":\"サンプルオーが勝ちました！\",\"reward_type\":\"1\"}}");
			Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"changeDisplayMode\",\"__VALUES__\":{\"neigh_displaymode\":\"2\"}}");
			Assert.True(RunUntil(() => (twitter = Object.FindObjectsOfType<SNTwitterAccesser>().FirstOrDefault(x => x.invitationCode == "100001")) != null, 30));
			Tap("socialNetworkingUI/buttonTwitter");
			Tap("socialNetworkingUI/buttonFacebook");
			Assert.True(RunUntil(() => Text("socialNetworkingAfterPostMessage(Clone)/confirmTitle") == "Facebook投稿機能はご利用できません", 30));
		});
		Assert.Equal("サンプル牧場で最強馬を育成中！", twitter.postMessage);
		Assert.Equal(2, log.Split("Twitter login failed: Twitter not available").Length - 1);
	}
}
