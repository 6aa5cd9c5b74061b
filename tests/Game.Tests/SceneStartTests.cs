using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneStartTests : EngineTest
{
	// Every scene with a class starts from the first scene as the game changes scene: the scene's prefab
	// carries its class (named after the scene, case aside), and its Awake/Start push the first layer,
	// whose prefab carries the layer's class, onto the scene's layer stack (SceneManager's switch waits
	// for it; the scenes that switch layers sideways add theirs too).
	[Theory]
	[InlineData("sceneTitle", "LayerTitle")]
	[InlineData("scenePrologue", "layerPrologue")]
	[InlineData("sceneTraining", "LayerTraining")]
	[InlineData("sceneTown", "LayerTown")]
	[InlineData("sceneBreeding", "layerBreedingMain")]
	[InlineData("sceneRaceMain", "LayerRaceMain")]
	[InlineData("sceneOfflineRaceMain", "LayerOfflineRaceInformation")]
	[InlineData("sceneOnlineRaceMain", "LayerOnlineRaceMain")]
	[InlineData("sceneRacingLottery", "LayerRacingLottery")]
	[InlineData("sceneVideoAdGachaTop", "LayerVideoAdGachaTop")]
	[InlineData("sceneStallionContents", "layerStallionContents")]
	[InlineData("sceneStallionAwakening", "layerAwakeningStallionSelect")]
	[InlineData("sceneStallionDecoration", "layerDecorationStallionSelect")]
	[InlineData("sceneSupportWidget", "layerSupportWidget")]
	[InlineData("sceneSetting", "LayerSettingFarmName")]
	[InlineData("sceneOption", "layerOption")]
	[InlineData("sceneTakeOver", "LayerTakeOver")]
	[InlineData("sceneWebView", "webView")]
	public void SceneStartsWithItsFirstLayer(string scene, string layerClass)
	{
		Type sceneType = typeof(SceneBase).Assembly.GetType("S" + scene.Substring(1), true);
		Type layerType = typeof(SceneBase).Assembly.GetType(layerClass, true);

		Player.LoadFirstScene(scene);

		Assert.True(RunUntil(() =>
		{
			GameObject sceneObject = GameObject.Find(scene + "(Clone)");
			if (sceneObject == null || sceneObject.GetComponent(sceneType) == null || !sceneObject.GetComponent<SceneBase>().hasLayer())
			{
				return false;
			}
			foreach (Transform layer in sceneObject.transform)
			{
				if (layer.GetComponent(layerType) != null)
				{
					return true;
				}
			}
			return false;
		}));
	}

	// Every scene the game names starts, with a server that answers each request with an error, and
	// runs a second with no exception: what its asset would hold (the scripts' fields, the children
	// the code finds) is there. The gacha receipt and merge, breeding effect and hall of fame scenes
	// start from what the scene before hands them, and are left out.
	[Theory]
	[InlineData("sceneTitle")]
	[InlineData("sceneTakeOver")]
	[InlineData("scenePrologue")]
	[InlineData("sceneSetting")]
	[InlineData("sceneFarm")]
	[InlineData("sceneRaceTitle")]
	[InlineData("scenePaddock")]
	[InlineData("sceneRaceIntro")]
	[InlineData("sceneRaceMain")]
	[InlineData("sceneOfflineRaceMain")]
	[InlineData("sceneOnlineRaceMain")]
	[InlineData("sceneRaceResult")]
	[InlineData("sceneMaintenance")]
	[InlineData("sceneTraining")]
	[InlineData("sceneBorn")]
	[InlineData("sceneOption")]
	[InlineData("sceneGachaCutscene")]
	[InlineData("sceneGachaTop")]
	[InlineData("sceneWebView")]
	[InlineData("sceneMiniWebView")]
	[InlineData("sceneMinusculeWebView")]
	[InlineData("sceneSupportWidget")]
	[InlineData("sceneTown")]
	[InlineData("sceneBreeding")]
	[InlineData("sceneStallionContents")]
	[InlineData("sceneStallionAwakening")]
	[InlineData("sceneStallionDecoration")]
	[InlineData("sceneVideoAdGachaTop")]
	[InlineData("sceneClub")]
	[InlineData("sceneRacingLottery")]
	[InlineData("sceneChat")]
	[InlineData("sceneCharacterTalk")]
	public void SceneStartsWithNoExceptionFromWhatItsAssetHolds(string scene)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			using (new LocalServer(path => "{\"connection_result\":\"4\",\"connection_message\":\"\"}"))
			{
				Player.LoadFirstScene(scene);
				RunUntil(() => false, 1);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.DoesNotContain("Exception: ", log.ToString());
	}
}
