/*
 * Support screen with close, 3D data repair, terms and inquiry actions. Start reads the saved
 * invite id, registers the upper anchor, starts an app version check and shows the loading
 * indicator, which the check's success callback hides. Update runs whichever StateFunction is
 * current. StateIdle handles the Android back key; StateCacheDownload waits for the downloader to
 * finish, ends loading and returns to idle. The web-view actions fill DataManager's webView
 * settings before pushing sceneWebView.
 */
using UnityEngine;
using System;

public class layerSupportWidget : LayerBase {
	
	private delegate void	StateFunction();

	/// <summary>
	/// Loaded from the INVITE_ID preference in Start. It is empty when nothing is stored, and the
	/// inquiry URL then carries an empty inviteid.
	/// </summary>
	private string			inviteId = string.Empty;

	private bool			isAttachedToRentatoId;

	private GameObject		anchorUp;

	private ComplateAssetBundleDownloader	complateAssetBundleDownloader;

	private StateFunction	stateFunction;
	
	void Start() 
	{
		this.complateAssetBundleDownloader = base.gameObject.GetComponent<ComplateAssetBundleDownloader>();
		// Repair needs this component on the same GameObject; when it is absent, that is only
		// reported to the log.
		if(this.complateAssetBundleDownloader == null) {
			Debug.Log("ComplateAssetBundleDownloader is not found.");
		}

		this.inviteId = PreviewLabs.PlayerPrefs.GetString("INVITE_ID", string.Empty);

		this.anchorUp = transform.Find("Anchor(Up)").gameObject;
		if(this.anchorUp != null) {
			ResolutionSupport.entryAnchorUp(this.anchorUp, false);
		}

		this.gameObject.GetComponent<AppVersionChecker>().CheckStart(this.gameObject,
		                                                             new System.Action(this.CallbackAppVersionCheckSuccess),
		                                                             null,
		                                                             false);

		// Ended by CallbackAppVersionCheckSuccess, the only callback given to CheckStart.
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

		// Update does nothing until this call sets the first state.
		SetStateFunction(new StateFunction(StateIdle));
	}

	void Update()
	{
		if(this.stateFunction != null) {
			this.stateFunction();
		}
	}

	void OnDestroy()
	{
		if(this.anchorUp != null) {
			ResolutionSupport.clearAnchorUp(this.anchorUp);
		}
	}

	private void CallbackAppVersionCheckSuccess()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
	}

	private void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE, 1.0f);

        // Both the close button and the Android back key in StateIdle use this.
        SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true, true);
	}

	private void OnPushButtonCacheRepair()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// YES on this dialog reaches OnCallbackDialogCacheRepairConfirmPrev by its method name.
		Dialog.start(base.gameObject, -30f, Dialog.STYLE.OK_NG, "3Dデータの再ダウンロードを行い、\n3Dデータの修復を開始します。\nデータ量が大きい為、\nWi-Fi環境下でお試しいただくことを\n推奨いたします。", "OnCallbackDialogCacheRepairConfirmPrev", null);
	}

	private void OnPushButtonTerms()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		string name = PreviewLabs.PlayerPrefs.GetString("NAME", string.Empty);

		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ヘルプ";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "help_title/termslist";

		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.cookie = false;

        SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneWebView", true, true, true);
	}

	private void OnPushButtonInquiryPageOpen()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		string name = PreviewLabs.PlayerPrefs.GetString("NAME", string.Empty);

		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ヘルプ";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		// The inquiry page receives the invite id and platform id through its query string, and
		// cookie is set to false just after.
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "help_title/contact?id=48&inviteid=" + this.inviteId + "&platformid=" + UtilityProject.getPlatformId() + "&ver=3.5.2";
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.cookie = false;

		// Unlike the terms button, this disables the current scene and pushes the web view in two
		// separate calls.
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
	}

	private void OnCallbackDialogCacheRepairConfirmPrev(Dialog.BUTTON i_result)
	{
		if(i_result == Dialog.BUTTON.YES) {
			this.complateAssetBundleDownloader.launchDownloaderWithCacheClear(this.gameObject);
		}
	}

	private void SetStateFunction(StateFunction i_stateFunction)
	{
		this.stateFunction = i_stateFunction;
	}

	private void StateIdle()
	{
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyUp(KeyCode.Escape)) {				
				this.OnPushButtonClose();
			}
		}
	}

	private void StateCacheDownload()
	{
		// Polled every frame while this state is current. Loading ends only once IsDownloadProcess
		// reports false.
		if(this.complateAssetBundleDownloader.IsDownloadProcess() == false) {
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();

			SetStateFunction(new StateFunction(StateIdle));
		}
	}
}
