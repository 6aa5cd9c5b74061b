// Stand-in for the unity web view plugin (the device's web view is not rebuilt): loads its URL over HTTP (the page is not shown) and reports
// the start and the finish of each load through its events on the following frames, as the device's web view does; keeps the post data,
// cookies, margins, visibility, alpha and callbacks set on it. What the page sends when the user taps in it comes from a tap (Taps, "web {json}").
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private static readonly HttpClient client = new HttpClient();
	private static readonly List<WebViewObject> views = new List<WebViewObject>();

	private string startingUrl;
	private Task loading;

	public string Url { get; private set; }
	public string PostData { get; private set; }
	public bool Visibility { get; private set; }
	public float Alpha { get; private set; } = 1f;
	/// <summary>Left, top, right, bottom.</summary>
	public int[] Margins { get; private set; } = new int[4];
	public string LastEvaluatedJS { get; private set; }
	public Dictionary<string, string> Cookies { get; private set; } = new Dictionary<string, string>();

	/// <summary>Called with the messages the page sends.</summary>
	public Action<string> Callback { get; private set; }

	public event Action<string> OnCallbackStartLoad;
	public event Action<string> OnCallbackFinishLoad;
	public event Action<string> OnCallbackSetCookieNotification;
	public event Action<string> OnCallbackCatchInAppScheme;

	// The web view on top: the newest one shown.
	internal static WebViewObject Open()
	{
		WebViewObject open = null;
		foreach (WebViewObject view in WebViewObject.views)
		{
			if (view != null && view.Visibility && view.Callback != null)
			{
				open = view;
			}
		}
		return open;
	}

	public void Init(string url, Action<string> callback)
	{
		this.Url = url;
		this.Callback = callback;
		WebViewObject.views.Add(this);
	}

	void OnDestroy()
	{
		WebViewObject.views.Remove(this);
	}

	// The page is asked for now; its start is reported on the next frame, its finish once it has come (a failed load finishes too).
	public void LoadURL(string url)
	{
		this.Url = url;
		this.startingUrl = url;
		this.loading = WebViewObject.Fetch(url, this.PostData);
		this.PostData = null;
	}

	void Update()
	{
		if (this.startingUrl != null)
		{
			string url = this.startingUrl;
			this.startingUrl = null;
			if (this.OnCallbackStartLoad != null)
			{
				this.OnCallbackStartLoad(url);
			}
		}
		else if (this.loading != null && this.loading.IsCompleted)
		{
			this.loading = null;
			if (this.OnCallbackFinishLoad != null)
			{
				this.OnCallbackFinishLoad(this.Url);
			}
		}
	}

	private static async Task Fetch(string url, string postData)
	{
		try
		{
			HttpResponseMessage response = postData == null
				? await WebViewObject.client.GetAsync(url)
				: await WebViewObject.client.PostAsync(url, new StringContent(postData, Encoding.UTF8, "application/x-www-form-urlencoded"));
			await response.Content.ReadAsStringAsync();
		}
		catch (Exception e)
		{
			Debug.Log("WebViewObject: " + url + " could not be loaded: " + e.Message);
		}
	}

	public void SetPostData(string postData)
	{
		this.PostData = postData;
	}

	public void SetCookie(string cookie, string cookieName, string domain)
	{
		this.Cookies[domain + "/" + cookieName] = cookie;
	}

	// The page is not run here: the script asked for is kept and logged.
	public void EvaluateJS(string js)
	{
		this.LastEvaluatedJS = js;
		Debug.Log("WebViewObject: the page is asked to run " + js);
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
