using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The start from the title, through the game-server stand-in, with the taps a player gives.
public class StartTests : EngineTest
{
	private static string Comment()
	{
		GameObject label = GameObject.Find("CommonComment(Clone)/Panel/Label");
		return label != null ? label.GetComponent<UILabel>().text : string.Empty;
	}

	private static string DeviceId
	{
		get { return SingletonMonoBehaviour<PluginManager>.Instance.getUIID(); }
	}

	// A device that made its farm on an earlier run: Start goes through the version check, the
	// asset-bundle list and the session to the farm, and keeps the invite id the session hands back.
	[Fact]
	public void ReturningPlayerStartReachesTheFarm()
	{
		GameServer.Start();
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", 1);
		File.WriteAllText(GameServer.DevicesFile, DeviceId + "\n");
		Player.LoadFirstScene("sceneTitle");
		Taps.Add("Default/Button(Start)");

		Assert.True(RunUntil(() => OnlyScene("sceneFarm")));
		Assert.Equal("100001", PreviewLabs.PlayerPrefs.GetString("INVITE_ID"));
	}

	// A new device: terms, then no farm on the server, so the take-over screen, New, the prologue, the
	// owner name (one the font lacks refused, then one sent to make/permitname), the bridle and silks,
	// and OK make the farm on the server, which knows the device from then on and answers farm/get with its name.
	[Fact]
	public void NewPlayerCreatesTheFarm()
	{
		GameServer.Start();
		PreviewLabs.PlayerPrefs.DeleteAll();
		File.Delete(GameServer.DevicesFile);
		Player.LoadFirstScene("sceneTitle");
		foreach (string tap in new[] { "Default/Button(Start)", "CommonDialogTerms(Clone) pushButtonAgree", "layerTakeOver(Clone) pushButtonNew", "layerPrologue(Clone) touchEvent", "layerPrologue(Clone) OnPushSkipButton" })
		{
			Taps.Add(tap);
		}
		for (int i = 0; i < 7; i++)
		{
			Taps.Add("CommonComment(Clone)/Panel/windowButton");
		}
		Taps.Add("Input(FarmName)=Ab☃");
		Taps.Add("layerSettingFarmName(Clone) pushButtonNext");
		Assert.True(RunUntil(() => Comment().StartsWith("恐れ入りますが私には読めない"), 30));

		foreach (string tap in new[] { "Input(FarmName)=\b\b\bサクラ牧場", "layerSettingFarmName(Clone) pushButtonNext", "CommonComment(Clone)/Panel/windowButton", "CommonComment(Clone)/Panel/windowButton", "CommonComment(Clone)/Panel/windowButton", "SettingColorSelect(Clone)/Button(Red)", "SettingColorSelect(Clone)/Button(Next)", "CommonComment(Clone)/Panel/windowButton", "SettingDressSelect(Clone)/Button(Blue)", "SettingDressSelect(Clone)/Button(Next)", "CommonComment(Clone)/Panel/windowButton", "layerSettingConfirmation(Clone) pushButtonOK" })
		{
			Taps.Add(tap);
		}

		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 30));
		Assert.Equal(new[] { DeviceId }, File.ReadAllLines(GameServer.DevicesFile));
		Assert.True(RunUntil(() => PreviewLabs.PlayerPrefs.GetString("NAME") == "サクラ牧場"));
	}
}
