/*
 * Runs the startup check against the server. CheckStart sends the platform id and a fixed app
 * version string, and recvAppVersionCheck picks the outcome. Result type 2 calls the failure
 * callback and shows a dialog whose OK calls openAppUpdateSite, which opens the store URL directly
 * or through the in-app web view scene, depending on launchUpdateHelpFlag. Any other result stores
 * the server and resource domains, then compares the server's terms version with the locally saved
 * one. On a mismatch with the check enabled, the failure callback runs and the terms dialog is
 * shown, given the name TermsVersionCheck, whose reply saves the version and repeats the whole
 * version check.
 */
using System;
using UnityEngine;

/// <summary>
/// Appバージョンチェッククラス
/// </summary>
public class AppVersionChecker : MonoBehaviour
{
    private Action CheckSuccessAction;
    private Action CheckFailureAction;
    /// <summary>
    /// Copied from the reply when an update is required; 0 opens the store URL directly, any other
    /// value goes through the web view.
    /// </summary>
    private int launchUpdateHelpFlag = 0;
    /// <summary>
    /// Store URL from the same reply, read by openAppUpdateSite when the dialog button is pressed.
    /// </summary>
    private string appVersionUpdateUrl = string.Empty;
    private bool termsVersionCheckFlag;
    /// <summary>
    /// Server terms version from the latest reply; sent by TermsVersionCheck and saved after its
    /// reply.
    /// </summary>
    private int termsVersion = 0;

    public AppVersionChecker()
    { }

    /// <summary>
    /// チェック開始
    /// </summary>
    public void CheckStart(GameObject i_parent, Action i_successAction, Action i_failureAction, bool termsVersionFlag)
    {
        // The object is placed under i_parent, and this.gameObject is then passed to the dialogs
        // below as their owner.
        this.gameObject.transform.SetParent(i_parent.transform);

        CheckSuccessAction = i_successAction;
        CheckFailureAction = i_failureAction;
        termsVersionCheckFlag = termsVersionFlag;

        string appVer = "3.5.2";
		//アプリのバージョンをチェック
		HttpConnectionScriptAppVersionCheck script = new HttpConnectionScriptAppVersionCheck();
        script.initSendData(ConnectionData.getInstance().getPlatformId(), appVer);

        // The reply comes back through recvAppVersionCheck when LayerConnection completes the
        // request.
        HttpConnection.CallBack CallBackAction = new HttpConnection.CallBack(recvAppVersionCheck);
        LayerConnection.ConnectionStart(script, CallBackAction);
    }

    private void recvAppVersionCheck(HttpConnectionScriptBase script)
    {
        HttpConnectionScriptAppVersionCheck conn = (HttpConnectionScriptAppVersionCheck)script;

        int resultType = conn.result_type;
        string url = conn.url;
        string resourecUrl = conn.resourceUrl;
        termsVersion = (int)conn.termsVersion;

        // Result type 2 is handled as a required update; the domains are not stored in this
        // branch.
        if (resultType == 2)
        {
            if (CheckFailureAction != null)
            {
                CheckFailureAction();
            }
            // Set before the dialog is shown, so openAppUpdateSite has the URL and flag when OK is
            // pressed.
            appVersionUpdateUrl = url;
            launchUpdateHelpFlag = conn.launchUpdateHelpFlag;
            // The string names the method this object runs when the dialog's OK is pressed.
            Dialog.start(this.gameObject, -120, Dialog.STYLE.OK, "ストアに新しいバージョンがあります。\n最新バージョンにアップデートしてください。", "openAppUpdateSite", null);
        }
        else
        {
            ConnectionData.getInstance().setBaseDomain(url);
            ConnectionData.getInstance().setResourceBaseDomein(resourecUrl);

            var termsVersion_local = PreviewLabs.PlayerPrefs.GetInt("TERMS_VERSION"); //利用規約に同意したバージョンを格納する
            //ゲストプレイ開始時点で利用規約バージョン1を保存（FB連携時の利用規約URL切り替え用）
            string inviteCodeKey = PreviewLabs.PlayerPrefs.GetString("INVITE_ID");
            // A stored invite id with no saved terms version marks a guest, who is recorded as
            // having agreed to version 1; if the server then reports version 1, no terms dialog
            // appears.
            if (inviteCodeKey != string.Empty && termsVersion_local == 0)
            {
                termsVersion_local = 1;//guest playのときはversion=1固定で保存しておく
                PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", termsVersion_local);
                PreviewLabs.PlayerPrefs.Flush();
            }

            // With the terms check disabled, a differing version still goes on to the success
            // callback.
            if (termsVersionCheckFlag == true && termsVersion != termsVersion_local)
            {
                if (CheckFailureAction != null)
                {
                    CheckFailureAction();
                }
                DialogTerms.start(this.gameObject, -120, "TermsVersionCheck", this.gameObject);
            }
            else
            {
                //Resource読み込み処理へ
                if (CheckSuccessAction != null)
                {
                    CheckSuccessAction();
                }
            }
        }
    }

    private void openAppUpdateSite()
    {
        if (launchUpdateHelpFlag == 0)
        {
            Application.OpenURL(appVersionUpdateUrl);
        }
        else
        {
            SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "アプリの更新について";
            SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
            // The store URL is passed to the help page as its store query parameter.
            SingletonMonoBehaviour<DataManager>.Instance.webView.page = "update_help/index?store=" + appVersionUpdateUrl;
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonReload = true;
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
            // The current scene is disabled before the web view scene is pushed on top of it.
            SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
        }
    }

    /// <summary>
    /// 利用規約バージョンチェック
    /// </summary>
    private void TermsVersionCheck()
    {
        //利用規約チェック
        HttpConnectionScriptTermsCheck script = new HttpConnectionScriptTermsCheck();
        script.initSendData(ConnectionData.getInstance().getPlatformId(), termsVersion);

        HttpConnection.CallBack CallBackAction = new HttpConnection.CallBack(recvTermsVersionCheck);
        LayerConnection.ConnectionStart(script, CallBackAction);
    }
    private void recvTermsVersionCheck(HttpConnectionScriptBase script)
    {
        //利用規約バージョン保存
        PreviewLabs.PlayerPrefs.SetInt("TERMS_VERSION", termsVersion);
        PreviewLabs.PlayerPrefs.Flush();

        string appVer = "3.5.2";
        //アプリのバージョンをチェック
        HttpConnectionScriptAppVersionCheck checkScript = new HttpConnectionScriptAppVersionCheck();
        checkScript.initSendData(ConnectionData.getInstance().getPlatformId(), appVer);

        HttpConnection.CallBack CallBackAction = new HttpConnection.CallBack(recvAppVersionCheck);
        LayerConnection.ConnectionStart(checkScript, CallBackAction);
    }
}
