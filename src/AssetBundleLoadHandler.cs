/*
 * Wraps a caller's callback in an AssetBundleManager.LoadedCallback by storing it in the parameter
 * dictionary under a reserved key. When the handler runs, it takes the callback back out and calls
 * it with the remaining parameters.
 */
using System;
using System.Collections.Generic;

public class AssetBundleLoadHandler : SingletonMonoBehaviour<AssetBundleLoadHandler>
{
	public delegate void Callback(Dictionary<string, object> i_parameter);

	private const string ParameterKeyNotify = "ToNotify";

	public AssetBundleManager.LoadedCallback Register(Callback i_callback)
	{
		return Register(new Dictionary<string, object>(), i_callback);
	}

	public AssetBundleManager.LoadedCallback Register(Dictionary<string, object> i_parameter, Callback i_callback)
	{
		// Dictionary.Add throws if the caller's dictionary already holds "ToNotify", so that key
		// is reserved for this class.
		i_parameter.Add("ToNotify", i_callback);
		// The handler is passed as this object plus a method name rather than as a delegate, so
		// the method name must stay in step with OnLoadedCallbackHandling.
		AssetBundleManager.LoadedCallback loadedCallback = new AssetBundleManager.LoadedCallback(base.gameObject, new Action<Dictionary<string, object>>(OnLoadedCallbackHandling).Method.Name, i_parameter);
		return loadedCallback;
	}

	private void OnLoadedCallbackHandling(Dictionary<string, object> i_parameter)
	{
		Callback callback = i_parameter["ToNotify"] as Callback;
		if (callback != null)
		{
			// The key is removed before the call, so the callback sees only the caller's own
			// entries.
			i_parameter.Remove("ToNotify");
			callback(i_parameter);
		}
	}
}
