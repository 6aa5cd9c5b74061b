// Stand-in for the Android utility plugin (no device): there is no Android API level.
public static class UtililyAndroid
{
	public static int apiLevel
	{
		get { return 0; }
	}
}
