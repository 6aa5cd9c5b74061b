using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Breeding and birth from the farm: the broodmare's mating in April ('breed' scenario) and the foal's
// birth the week's advance brings ('born' scenario).
public class BreedingTests : EngineTest
{
	private static new bool OnlyScene(string scene)
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.SequenceEqual(new[] { scene + "(Clone)", "sceneFarm(Clone)" }.Skip(scene == "sceneFarm" ? 1 : 0));
	}

	private static HorseStatusVisualizer.StatusData Stallion()
	{
		return UnityEngine.Object.FindObjectsOfType<BreedingStallion>().Single().GetStatus();
	}


	// April: the mare's mating opens sceneBreeding; the stallion list is asked on its first opening;
	// サンプルキング has no breeding left, so the recovery item (breed/getiteminfo, breed/useitem) and
	// breed/aiming give one; decide, both parents' highlighted abilities to choose from, breed/combine,
	// the breeding effect's comment and a tap back to the farm.
	[Fact]
	public void BroodmareIsBredFromTheStallionList()
	{
		StartAtFarm("breed");
		Tap("layerFarmMenu/advanceDateButtonObject");
		Tap("FarmHorseIcon00/Button");
		Tap("FarmStatusBreeding/Panel(Command)/Button(Copulation)");
		Assert.True(RunUntil(() => OnlyScene("sceneBreeding")));
		Tap("BreedingStallion(Clone)/SelectBoard/SelectButton");
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<FrameSireParam>().Any(f => f.gameObject.activeInHierarchy && f.GetStatus() != null && f.GetStatus().name == "サンプルキング")));

		Tap("FrameSireParam(Clone)/SelectButtonMessage");
		Tap("BreedingDecideButton(Clone)");
		Assert.True(RunUntil(() => Text("CommonDialogItemUseOrShop(Clone)/Panel/Label(ItemNum)") == "所持数: 2個"));
		Assert.Equal("0", Stallion().breedingCount);
		Tap("CommonDialogItemUseOrShop(Clone) pushButtonOK");
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "種付け回復を行いました。"));
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Stallion().breedingCount == "1"));

		Tap("BreedingDecideButton(Clone)");
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("CommonDialogAbilityInherit(Clone)/BroodmareButtonLabel") == "末脚一閃"));
		Assert.Equal("王者の風格", Text("CommonDialogAbilityInherit(Clone)/SireButtonLabel"));
		Tap("CommonDialogAbilityInherit(Clone) OnPushButtonBroodMare");
		Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label") == "種付けを行いました！\n来年3月が楽しみですね！"));
		Tap("CommonComment(Clone)/Panel/windowButton");
		Tap("layerBreedingEffect TouchEvent");
		Assert.True(RunUntil(() => OnlyScene("sceneFarm")));
	}

	// The week's advance brings the birth: the foal of サンプルハナ and サンプルキング, owned by サンプル牧場;
	// the eponym page and born/eponymname; a name the server refuses with the game's message, then one
	// it takes, the closing comment and the farm.
	[Fact]
	public void FoalIsBornAndNamed()
	{
		StartAtFarm("born");
		Tap("layerFarmMenu/advanceDateButtonObject");
		Assert.True(RunUntil(() => OnlyScene("sceneBorn") && Text("layerBorn/Anchor(Up)/Label(Name)") != string.Empty));
		Assert.Equal("牡0歳　栗毛　サンプルハナの1", Text("layerBorn/Anchor(Up)/Label(Name)"));
		Assert.Equal("サンプル牧場", UnityEngine.Object.FindObjectsOfType<LayerBorn>().Single().ownerName);
		Tap("CommonComment(Clone)/Panel/windowButton");
		Tap("CommonComment(Clone)/Panel/windowButton");
		Assert.True(RunUntil(() => Text("BornInput(Clone)/Label(CrownName)") == "サンプル"));
		Assert.Equal("馬名を付けてください。\n父：サンプルキング\n母：サンプルハナ", Text("CommonComment(Clone)/Panel/Label"));

		Tap("BornInput(Clone) pushButtonChange");
		Assert.True(RunUntil(() => SingletonMonoBehaviour<DataManager>.Instance.webView.page == "status/ownernamechange"));
		Tap("web {\"__FIND_PATH__\":\"./\",\"__GAME_OBJECT_NAME__\":\"\",\"__FUNCTION_NAME__\":\"pushButtonClose\"}");
		Assert.True(RunUntil(() => OnlyScene("sceneBorn")));

		Tap("BornInput(Clone)/Input=\b\b\b\b\b\b\b\b\bサンプルオー");
		Tap("BornInput(Clone) pushButtonOK");
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("CommonDialog(Clone)/Panel/Label") == "同じ馬名の馬がうちにいますよ。\nしっかりしてください。"));
		Tap("CommonDialog(Clone) pushButtonOK");
		Tap("BornInput(Clone)/Input=\b\b\b\b\b\b\b\b\bサンプルソラ");
		Tap("BornInput(Clone) pushButtonOK");
		Tap("CommonDialog(Clone) pushButtonOK");
		Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label") == "[00FF00]サンプルソラ[FFFFFF]ですか。\nいい名前ですね！"));
		Tap("CommonComment(Clone)/Panel/windowButton");
		Assert.True(RunUntil(() => OnlyScene("sceneFarm")));
	}
}
