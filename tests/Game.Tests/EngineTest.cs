using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the process: tests run one at a time, each on an empty scene
// with no connection or tap left queued by the test before, the game pointed at the game-server stand-in, no farm named.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		PlayerLoop.Reset();
		LayerConnection.connectionAllRemove();
		GameServer.Start();
		GameServer.Scenario = string.Empty;
		File.Delete(GameServer.FarmNamesFile);
	}

	// The start of a returning player (a device the game-server stand-in knows, on a fresh install) from
	// the title's Start button to the farm, the horses' icons shown and the farm's requests answered;
	// the server plays the sample farm's week named (GAME_SERVER_SCENARIO's value).
	protected static void StartAtFarm(string scenario = "")
	{
		GameServer.Scenario = scenario;
		PreviewLabs.PlayerPrefs.DeleteAll();
		PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", 1);
		File.WriteAllText(GameServer.DevicesFile, SingletonMonoBehaviour<PluginManager>.Instance.getUIID() + "\n");
		Player.LoadFirstScene("sceneTitle");
		Taps.Add("Default/Button(Start)");
		Assert.True(RunUntil(() => GameObject.Find("FarmHorseIcon03") != null, 30));
		WaitForUser();
	}

	// Runs until the game waits for the user: no request running, no loading screen.
	protected static void WaitForUser()
	{
		RunUntil(() => false, 0.3);
		Assert.True(RunUntil(() => !LayerConnection.isConnecting() && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading(), 30));
	}

	// A tap once the game waits for the user, as a player taps after the loading screen.
	protected static void Tap(string line)
	{
		WaitForUser();
		Taps.Add(line);
	}

	// The text of the label at the path; empty where there is none.
	protected static string Text(string path)
	{
		GameObject found = GameObject.Find(path);
		UILabel label = found != null ? found.GetComponent<UILabel>() : null;
		return label != null ? label.text : string.Empty;
	}

	// The scene is the only one on the SceneManager's stack.
	protected static bool OnlyScene(string scene)
	{
		return SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames.SequenceEqual(new[] { scene + "(Clone)" });
	}

	// What the program writes to the console while the action runs.
	protected static string Log(Action run)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(TextWriter.Synchronized(log));
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	// The form the game sent to the path, as the game-server stand-in logs it: its fields, sorted.
	protected static string[] Sent(string log, string path)
	{
		string line = log.Split('\n').Single(x => x.StartsWith("GameServer: " + path + " ")).Trim();
		return line.Substring(("GameServer: " + path + " ").Length).Split('&').OrderBy(x => x).ToArray();
	}

	// Runs frames, paced to the wall clock, until the condition holds or the seconds pass.
	protected static bool RunUntil(Func<bool> condition, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end)
			{
				return false;
			}
			PlayerLoop.RunFrame();
			Thread.Sleep(5);
		}
		return true;
	}
}
