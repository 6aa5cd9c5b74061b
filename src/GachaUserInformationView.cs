/*
 * Shows the player's currencies on the gacha screen. Awake finds the FP, Money and Medal child
 * objects, and the two Display methods switch between showing FP with money and showing medals
 * alone. SetUserInformations writes the given data into the inspector-assigned labels. The
 * add-medal button opens the shop page by filling in the shared web view settings and pushing the
 * web view scene.
 */
using UnityEngine;

/// <summary>
/// ガチャ：ユーザ情報ビュー.
/// </summary>
public class GachaUserInformationView : UIScrollItem {

//---------------------------------------------------------
// メンバ変数（インスペクタ設定）.
//---------------------------------------------------------

	private GameObject fpObject = null;
	private GameObject moneyObject = null;
	private GameObject medalObject = null;

	/// <summary>情報リスト</summary>
	private UserInformations userInformations = new UserInformations();

	/// <summary>ユーザ情報に必要なラベル</summary>
	public UserInformations.Labels userInformationLabels = new UserInformations.Labels();

//---------------------------------------------------------
// メンバ関数：Unity.
//---------------------------------------------------------

	private void Awake() {
		// The Display methods use these lookups, so they must be called after Awake.
		this.fpObject = this.gameObject.FindChildObject("FP");
		this.moneyObject = this.gameObject.FindChildObject("Money");
		this.medalObject = this.gameObject.FindChildObject("Medal");
	}

//---------------------------------------------------------
// メンバ関数.
//---------------------------------------------------------

	/// <summary>
	/// お金とFPを表示する.
	/// </summary>
	public void DisplayMoneyAndFP() {
		this.fpObject.SetActivateSafety(true);
		this.moneyObject.SetActivateSafety(true);
		this.medalObject.SetActivateSafety(false);
	}

	/// <summary>
	/// メダルを表示する.
	/// </summary>
	public void DisplayMedal() {
		this.fpObject.SetActivateSafety(false);
		this.moneyObject.SetActivateSafety(false);
		this.medalObject.SetActivateSafety(true);
	}

	/// <summary>
	/// ユーザ情報をセットする
	/// </summary>
	/// <param name="i_informations">ユーザ情報</param>
	public void SetUserInformations(UserInformations i_informations) {
		// The default instance is replaced by the one passed in, and the labels are refreshed
		// right away.
		this.userInformations = i_informations;
		this.userInformations.SetToLabels(this.userInformationLabels);
	}

//---------------------------------------------------------
// メンバ関数：コールバック（UIイベント）.
//---------------------------------------------------------

	/// <summary>
	/// CB：メダル追加ボタン押された
	/// </summary>
	private void OnPushButtonAddMedal() {

		// SE.
		SoundManager.playSe(SoundManager.SE.OK);
		
		// ショップページへ飛ばす.	
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ショップ";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "payment/index";
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
		
		// The web view settings above are written first; then the current scene is disabled and
		// sceneWebView is pushed.
		SingletonMonoBehaviour<SceneManager>.Instance.disable();
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView");
	}
}
