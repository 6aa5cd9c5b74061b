using UnityEngine;

/// <summary>
/// A button action that opens a web view with its settings' page when clicked: the full-screen
/// view or the mini view in front of the current scene.
/// </summary>
public class UIButtonActionLaunchWebView : UIButtonAction
{
	/// <summary>
	/// 起動するWebViewの設定
	/// </summary>
	public class WebViewSettings
	{
		/// <summary>WebViewの種類(サーバーからは数値で届く)</summary>
		public enum Type
		{
			Default = 0,	// 全画面
			Mini,			// ミニ
		}

		public WebViewSettings(Type i_type, string i_url, string i_pageTitle = "")
		{
			this.ViewType = i_type;
			this.Url = i_url;
			this.PageTitle = i_pageTitle;
		}

		public Type ViewType { get; private set; }
		public string Url { get; private set; }
		public string PageTitle { get; private set; }
	}

	/// <summary>起動するWebViewの設定(null なら何もしない)</summary>
	public WebViewSettings WebViewSetting { get; set; }

	protected override void OnInteractionButton(GameObject i_target)
	{
		base.OnInteractionButton(i_target);

		if (this.WebViewSetting == null)
		{
			return;
		}

		SoundManager.playSe(SoundManager.SE.OK);
		if (this.WebViewSetting.ViewType == WebViewSettings.Type.Mini)
		{
			// In front of the scene, as the other mini web views are placed.
			webView.LaunchMiniWebView(this.WebViewSetting.PageTitle, this.WebViewSetting.Url, -10f);
		}
		else
		{
			webView.Launch("sceneWebView", this.WebViewSetting.PageTitle, this.WebViewSetting.Url, true, true, true);
		}
	}
}
