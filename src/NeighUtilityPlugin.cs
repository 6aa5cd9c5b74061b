/*
 * Static bridge to a Java plugin class through Unity's Android JNI wrappers. The application
 * context and the Java plugin object are each created on first use and cached in static fields.
 * init passes the context to the Java Awake method, and isAwakeFinish asks the Java side whether
 * that has finished. Every other getter forwards a no-argument call of the same name and returns
 * its string.
 */
using UnityEngine;

public class NeighUtilityPlugin: MonoBehaviour
{
	private static AndroidJavaObject neighUtilityPlugin = null;
	private static AndroidJavaObject context = null;
	
	private static AndroidJavaObject getContext()
	{
		if (context == null){
			// Reads UnityPlayer.currentActivity and keeps that activity's application context
			// rather than the activity itself.
			AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			context = jo.Call<AndroidJavaObject>("getApplicationContext");
		}
		return context;
	}
	
	
	private static AndroidJavaObject getNeighUtilityPlugin()
	{
		if (neighUtilityPlugin == null){
			// Built by fully qualified class name with no arguments, so that class must be present
			// in the Android build.
			neighUtilityPlugin = new AndroidJavaObject("jp.co.lorradex.neighutilityplugin.NeighUtilityPlugin");
		}
		return neighUtilityPlugin;
	}
	
	public static void init()
	{
		// Awake here is a method on the Java object, unrelated to Unity's MonoBehaviour.Awake.
		getNeighUtilityPlugin().Call("Awake", getContext());
	}

	public static bool isAwakeFinish()
	{
		return getNeighUtilityPlugin().Call<bool>("isAwakeFinish");
	}

	public static string getIDFA()
	{
		return getNeighUtilityPlugin().Call<string>("getIDFA");
	}

	public static string getLimitTrackingStatus()
	{
		return getNeighUtilityPlugin().Call<string>("getLimitTrackingStatus");
	}

	public static string getDeviceName()
	{
		return getNeighUtilityPlugin().Call<string>("getDeviceName");
	}

	public static string getOSVersion()
	{
		return getNeighUtilityPlugin().Call<string>("getOSVersion");
	}

	public static string getAppVersion()
	{
		return getNeighUtilityPlugin().Call<string>("getAppVersion");
	}

	public static string getLanguage()
	{
		return getNeighUtilityPlugin().Call<string>("getLanguage");
	}

	public static string getCountry()
	{
		return getNeighUtilityPlugin().Call<string>("getCountry");
	}

	public static string getCarrier()
	{
		return getNeighUtilityPlugin().Call<string>("getCarrier");
	}

	public static string getOSName()
	{
		return getNeighUtilityPlugin().Call<string>("getOSName");
	}
}
