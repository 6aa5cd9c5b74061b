// Stand-in for the native dialog plugin (no device): no dialog is shown; its text goes to the log.
using System;
using UnityEngine;

public static class NativeDiaLogObject
{
	public static void ShowDialog(string title, string message, string buttonLabel, Action onClose)
	{
		Debug.Log("NativeDiaLogObject (no device): " + title + ": " + message);
	}
}
