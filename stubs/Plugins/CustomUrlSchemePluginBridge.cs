// Stand-in for the custom URL scheme plugin (no device): the app is never launched from a URL scheme.
public static class CustomUrlSchemePluginBridge
{
	public static bool isLaunchFromUrlSchemeUsePlayerPrefs()
	{
		return false;
	}

	public static void clearPrefsInformation()
	{
	}
}
