// Stand-in for the maio ad SDK (the ad service is not rebuilt): keeps the test-mode setting; it only takes part through MoPub's mediation, which never loads an ad.
public static class Maio
{
	public static bool AdTestMode { get; private set; }

	public static void SetAdTestMode(bool adTestMode)
	{
		AdTestMode = adTestMode;
	}
}
