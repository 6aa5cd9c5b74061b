// Stand-in for the Unity player (the host program, not rebuilt): the program's entry point.
namespace UnityEngine
{
	public static class Player
	{
		public static int Main(string[] args)
		{
			return 0;
		}
	}
}
