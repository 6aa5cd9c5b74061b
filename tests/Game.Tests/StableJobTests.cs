using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stable's jobs from the title, through the game-server stand-in, with the taps a player gives:
// training, the stallion contents, the hall of fame and the character talk.
public class StableJobTests : EngineTest
{
	// A returning player taps Start and waits for the farm's horse icons (the week's scenario given).
	private static void FromTheTitleToTheFarm(string scenario = "")
	{
		GameServer.Start();
		GameServer.Scenario = scenario;
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", 1);
		File.WriteAllText(GameServer.DevicesFile, SingletonMonoBehaviour<PluginManager>.Instance.getUIID() + "\n");
		Player.LoadFirstScene("sceneTitle");
		Taps.Add("Default/Button(Start)");
		Assert.True(RunUntil(() => GameObject.Find("FarmHorseIcon03") != null, 30));
	}

	private static void Tap(params string[] taps)
	{
		foreach (string tap in taps)
		{
			Taps.Add(tap);
		}
	}

	private static string Text(string path)
	{
		GameObject label = GameObject.Find(path);
		return label != null ? label.GetComponent<UILabel>().text : string.Empty;
	}

	private static bool OnlyScene(string scene)
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.SequenceEqual(new[] { scene + "(Clone)" });
	}

	// A racehorse's panel, training: the menu shows training/trainingSelect's points; Omakase and Start
	// send training/index, whose partner the secretary names while the result panel fills, then the farm.
	[Fact]
	public void TrainingRunsAndReturnsToTheFarm()
	{
		FromTheTitleToTheFarm();
		Tap("FarmHorseIcon01/Button", "Panel(Command)/Button(Training)");
		Assert.True(RunUntil(() => Text("trainingSelect/actionPointsLabel") == "5", 20));
		Assert.Equal("1", Text("trainingSelect/usePointsLabel"));

		Tap("ButtonOmakase", "ButtonStartRace");
		Assert.True(RunUntil(() => Text("CommonComment(Clone)/Panel/Label").StartsWith("サンプル牧場のサンプルホシが併せ馬に"), 20));
		Assert.NotNull(GameObject.Find("statusWindow"));
		Assert.True(RunUntil(() => OnlyScene("sceneFarm"), 60));
	}
}
