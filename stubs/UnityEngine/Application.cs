// Stand-in for the Unity engine (not rebuilt): Application, the running player: a Linux desktop player with its data folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		// This program is not the player as it was built and signed, so the integrity check the game reports does not pass.
		public static bool genuine
		{
			get { return false; }
		}

		// The one scene of the player; the game's own scenes are prefabs pushed by its SceneManager.
		public static string loadedLevelName
		{
			get { return "SceneMain"; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The loop ends after the current frame.
		public static void Quit()
		{
			PlayerLoop.QuitRequested = true;
		}

		// No browser here: the request is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
