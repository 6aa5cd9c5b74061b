// Stand-in for the Unity engine (not rebuilt): the Unity player, the program's entry point. It does the first scene's part (the scenes are not written):
// it puts the scene's objects and the game's SceneManager in the scene, asks it for the first scene as the game does, and runs frames.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		// What the first scene holds, in the form of Resources' views: the cameras, the sound objects with their sources and the SNS listeners.
		// The UI is NGUI's: its root scaled to the screen's pixels (2 / Screen.height), seen by an orthographic camera whose clip planes lie either side of it.
		private static readonly string[] firstScene =
		{
			"Camera(3D): Camera, AudioListener, SuperCamera",
			"Camera(2D): Camera",
			"Camera(2D): Transform.localScale = 0.0017605634, 0.0017605634, 0.0017605634",
			"Camera(2D)/Anchor(Up)",
			"Camera(2D)/Camera(GUI): Camera, UICamera, ResolutionSupport, Fade",
			"Camera(2D)/Camera(GUI): Camera.orthographic = true",
			"Camera(2D)/Camera(GUI): Camera.nearClipPlane = -10",
			"Camera(2D)/Camera(GUI): Camera.farClipPlane = 10",
			"SoundManager/BgmIntr: AudioSource",
			"SoundManager/BgmLoop: AudioSource",
			"SoundManager/Se: AudioSource",
			"SoundManager/Jingle: AudioSource",
			"SoundManager: SoundManager",
			"SceneManager: SceneManager",
			"SNSListener/TwitterEventListener: SNTwitterEventListener",
			"SNSListener/FacebookEventListener: SNFacebookEventListener",
		};

		// The first scene's objects that the game's code finds by name or tag, then its SceneManager, asked for the scene as the game changes scene.
		public static void LoadFirstScene(string scene)
		{
			Resources.BuildView(null, Player.firstScene);
			// The cameras are tagged after their names, as the game finds them by tag too.
			GameObject.Find("Camera(3D)").tag = "Camera(3D)";
			GameObject.Find("Camera(2D)/Camera(GUI)").tag = "Camera(GUI)";
			// The scene sets the sound effects' clips on the SoundManager: blank clips here, one a sound effect.
			SoundManager soundManager = SingletonMonoBehaviour<SoundManager>.Instance;
			soundManager.seList = new AudioClip[Enum.GetValues(typeof(SoundManager.SE)).Length];
			for (int i = 0; i < soundManager.seList.Length; i++)
			{
				soundManager.seList[i] = new AudioClip();
			}
			Console.WriteLine("Player: SceneManager pushes " + scene);
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush(scene);
		}

		// dotnet run --project Game.csproj -- [scene] [frames] < taps
		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : "sceneTitle";
			int frames = args.Length > 1 ? int.Parse(args[1]) : 300;
			Console.WriteLine("Player: start, scene " + scene + ", " + frames + " frames");
			GameServer.Start();
			Player.LoadFirstScene(scene);
			Taps.ReadFrom(Console.In);
			// Frames are paced to the wall clock at the fixed step, so network answers arrive as they would in the player.
			Stopwatch clock = Stopwatch.StartNew();
			int ran = 0;
			for (; ran < frames && !PlayerLoop.QuitRequested; ran++)
			{
				PlayerLoop.RunFrame();
				int wait = (int)((ran + 1) * Time.FixedFrameStep * 1000 - clock.ElapsedMilliseconds);
				if (wait > 0)
				{
					Thread.Sleep(wait);
				}
			}
			Console.WriteLine("Player: scenes on the SceneManager's stack: " + string.Join(", ", SingletonMonoBehaviour<SceneManager>.Instance.StackSceneNames));
			PlayerLoop.SendApplicationQuit();
			Console.WriteLine("Player: end after " + ran + " frames" + (PlayerLoop.QuitRequested ? " (Application.Quit)" : string.Empty));
			return 0;
		}
	}
}
