using UnityEngine;

namespace VideoAd.View
{
	/// <summary>
	/// ビデオアド画面.
	/// </summary>
	public abstract class AdViewContents
	{
		/// <summary>
		/// 表示パラメーター.
		/// </summary>
		public class ViewParameter
		{
			public ViewParameter()
			{

			}
		}

		/// <summary>
		/// ビューの作成.
		/// </summary>
		/// <param name="i_parameter">I parameter.</param>
		public abstract void CreateView(ViewParameter i_parameter);

		/// <summary>
		/// ビューの情報の更新.
		/// </summary>
		public abstract void Refresh();

		/// <summary>
		/// ビューのボタンのOn/Offを切り替える.
		/// </summary>
		/// <param name="i_enable">If set to <c>true</c> i_enable.</param>
		public abstract void EnableViewButtons(bool i_enable);

		/// <summary>
		/// ポップアップNoAdの表示.
		/// </summary>
		public abstract void ShowPopupNoAd();

		/// <summary>
		/// ポップアップErrorの表示.
		/// </summary>
		public abstract void ShowPopupError(string i_errorCode);
	}

	/// <summary>
	/// Aスイロ画面.
	/// </summary>
	public class AdViewContentsASuiro : AdViewContents
	{
		/// <summary>
		/// Aスイロビュー用のパラメータ情報.
		/// </summary>
		public class ASuiroViewParameter : ViewParameter
		{
			/// <summary>
			/// IDFA.
			/// </summary>
			/// <value>The IDFA.</value>
			public string IDFA { get; set; }

			public ASuiroViewParameter() : base()
			{

			}
		}

		private webView webView;

		/// <summary>
		/// ビュー作成.
		/// </summary>
		/// <param name="i_parameter">パラメータ.</param>
		public override void CreateView(ViewParameter i_parameter)
		{
			var parameter = i_parameter as ASuiroViewParameter;

			// The IDFA is placed in the query string as is, with no escaping.
			string url = string.Format ("videoadgacha/index?idfa={0}", parameter.IDFA);

			GameObject webViewObject = global::webView.Launch ("sceneWebView", "動画抽選", url, true, false, true);
			webView = webViewObject.transform.GetComponentInChildren<webView> ();
		}

		/// <summary>
		/// ビューの内容の更新.
		/// </summary>
		public override void Refresh()
		{
			if(webView == null)
			{
				return;
			}

			// Calls a function in the loaded page to refresh the lottery after a reward.
			webView.myWebview.EvaluateJS ("complete_adgen();");
		}

		/// <summary>
		/// ビューのボタンの有効/無効を切り替える.
		/// </summary>
		/// <param name="i_enable">If set to <c>true</c> i_enable.</param>
		public override void EnableViewButtons(bool i_enable)
		{
			if(webView == null)
			{
				return;
			}

			// Back, close and reload are disabled together while an ad plays, so the page cannot
			// be left or reloaded mid-ad.
			webView.ButtonBack.Enable(i_enable, true);
			webView.ButtonClose.Enable(i_enable, true);
			webView.ButtonReload.Enable(i_enable, true);
		}

		/// <summary>
		/// ポップアップNoAdダイアログボックスの表示.
		/// </summary>
		public override void ShowPopupNoAd()
		{
			if(webView == null)
			{
				return;
			}

			webView.myWebview.EvaluateJS ("load_failed();");
		}

		/// <summary>
		/// ポップアップエラーを表示.
		/// </summary>
		/// <param name="i_errorCode">I error message.</param>
		public override void ShowPopupError(string i_errorCode)
		{
			if(webView != null)
			{
				// The error code is inserted into the script unquoted. The codes "0" and "1" used
				// by the mobile platform become numeric arguments.
				webView.myWebview.EvaluateJS (string.Format("load_failed({0});", i_errorCode));
			}
		}
	}
}
