/*
 * Holds the information page's two list-link buttons and its user-information view. Setting either
 * URL shows its button when the URL is non-empty and hides it otherwise. Each button handler plays
 * the OK sound and opens the stored URL in a mini web view titled with the list name, then sets
 * that view's local z to -10. UserInformations is passed on to the view.
 */
using UnityEngine;

/// <summary>
/// ガチャ：情報ページメニュー.
/// </summary>
public class GachaInformationMenu : UIScrollItem {

//---------------------------------------------------------
// メンバ変数（インスペクタ設定）.
//---------------------------------------------------------

	[SerializeField]
	/// <summary>出現馬一覧リンクボタン</summary>
	private UIButtonMessage adventListLinkButton = null;
	[SerializeField]
	/// <summary>注目馬一覧リンクボタン</summary>
	private UIButtonMessage featureListLinkButton = null;
	[SerializeField]
	/// <summary>ユーザ情報表示対象ビュー</summary>
	private GachaUserInformationView userInformationView = null;

	/// <summary>注目馬一覧リンク先URL</summary>
	private string featureListUrl = string.Empty;
	/// <summary>出現馬一覧リンク先URL</summary>
	private string adventListUrl = string.Empty;


//---------------------------------------------------------
// プロパティ.
//---------------------------------------------------------

	public string AdventListUrl {
		// Null or an empty string hides the button, so its handler can only be reached when a URL
		// is set.
		set {
			this.adventListUrl = value;
			if(string.IsNullOrEmpty(this.adventListUrl) == false) {
				this.adventListLinkButton.gameObject.SetActive(true);
			} else {
				this.adventListLinkButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Follows the same rule as AdventListUrl, for the feature-list button.
	/// </summary>
	public string FeatureListUrl {
		set {
			this.featureListUrl = value;
			if(string.IsNullOrEmpty(this.featureListUrl) == false) {
				this.featureListLinkButton.gameObject.SetActive(true);
			} else {
				this.featureListLinkButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// ユーザ情報.
	/// </summary>
	public UserInformations UserInformations {
		set {
			// With no view assigned, the information is dropped.
			if(this.userInformationView == null) {
				return;
			}
			this.userInformationView.SetUserInformations(value);
		}
	}


//---------------------------------------------------------
// メンバ関数：コールバック（UIイベント）.
//---------------------------------------------------------

	/// <summary>
	/// CB：出現馬一覧リンクボタン
	/// </summary>
	private void OnPushButtonAdventListLinkEvent() {

		// SE.
		SoundManager.playSe(SoundManager.SE.OK);

		// ページへ飛ばす.
		GameObject go = webView.Launch("sceneMiniWebView", "出現馬一覧", this.adventListUrl, true, true);

		// webViewをカメラに近づける.
		go.transform.SetLocalPositionZ(-10.0f);
	}

	/// <summary>
	/// CB：注目馬一覧リンクボタン
	/// </summary>
	private void OnPushButtonFeature() {
		
		// SE.
		SoundManager.playSe(SoundManager.SE.OK);
		
		// ページへ飛ばす.
		GameObject go = webView.Launch("sceneMiniWebView", "注目馬一覧", this.featureListUrl, true, true);

		// webViewをカメラに近づける.
		go.transform.SetLocalPositionZ(-10.0f);
	}
}
