// Stand-in for the native clipboard plugin (no device): nothing is copied; the clipboard stays empty.
public static class ClipboardPlugin
{
	public static void SetText(string text)
	{
	}
}
