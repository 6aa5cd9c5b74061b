using System;
using UnityEngine;
using Xunit;

public class SceneStartTests : EngineTest
{
	// Every scene with a class starts from the first scene as the game changes scene: the scene's prefab
	// carries its class (named after the scene, case aside), and its Awake/Start push the first layer,
	// whose prefab carries the layer's class.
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
			if (sceneObject == null || sceneObject.GetComponent(sceneType) == null)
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
}
