// Stand-in for the unity web view plugin (the device's web view is not rebuilt): keeps the URL, post data, cookies, margins, visibility, alpha and callbacks set on it; loads and shows nothing, so no load callback fires.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url { get; private set; }
	public string PostData { get; private set; }
	public bool Visibility { get; private set; }
	public float Alpha { get; private set; } = 1f;
	/// <summary>Left, top, right, bottom.</summary>
	public int[] Margins { get; private set; } = new int[4];
	public string LastEvaluatedJS { get; private set; }
	public Dictionary<string, string> Cookies { get; private set; } = new Dictionary<string, string>();

	/// <summary>Called with the messages the page sends; no page, no message.</summary>
	public Action<string> Callback { get; private set; }

	public event Action<string> OnCallbackStartLoad;
	public event Action<string> OnCallbackFinishLoad;
	public event Action<string> OnCallbackSetCookieNotification;
	public event Action<string> OnCallbackCatchInAppScheme;

	public void Init(string url, Action<string> callback)
	{
		this.Url = url;
		this.Callback = callback;
	}

	public void LoadURL(string url)
	{
		this.Url = url;
	}

	public void SetPostData(string postData)
	{
		this.PostData = postData;
	}

	public void SetCookie(string cookie, string cookieName, string domain)
	{
		this.Cookies[domain + "/" + cookieName] = cookie;
	}

	public void EvaluateJS(string js)
	{
		this.LastEvaluatedJS = js;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		this.Margins = new int[] { left, top, right, bottom };
	}

	public void SetVisibility(bool visibility)
	{
		this.Visibility = visibility;
	}

	public void SetAlpha(float alpha)
	{
		this.Alpha = alpha;
	}
}
