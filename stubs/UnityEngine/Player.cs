// Stand-in for the Unity engine (not rebuilt): the Unity player, the program's entry point. It does the first scene's part (the scenes are not written):
// it puts the game's SceneManager in the scene, asks it for the first scene as the game does, and runs frames.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		// dotnet run --project Game.csproj -- [scene] [frames]
		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : "sceneTitle";
			int frames = args.Length > 1 ? int.Parse(args[1]) : 300;
			Console.WriteLine("Player: start, scene " + scene + ", " + frames + " frames");
			Type managerType = typeof(Player).Assembly.GetType("SceneManager");
			if (managerType != null && typeof(MonoBehaviour).IsAssignableFrom(managerType))
			{
				GameObject host = new GameObject("SceneManager");
				Component manager = host.AddComponent(managerType);
				// The game goes to a scene by pushing it on its SceneManager, as webView.gotoTitle does after popAll.
				MethodInfo push = managerType.GetMethod("push", new Type[] { typeof(string), typeof(bool) });
				try
				{
					push.Invoke(manager, new object[] { scene, false });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
			else
			{
				Console.WriteLine("Player: the game's SceneManager is not in the build; running the frames without a scene");
			}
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
			PlayerLoop.SendApplicationQuit();
			Console.WriteLine("Player: end after " + ran + " frames" + (PlayerLoop.QuitRequested ? " (Application.Quit)" : string.Empty));
			return 0;
		}
	}
}
