/*
 * Runs the login bonus flow once. Init stores the layer and sends a request. The response supplies
 * a queue of dialog entries and optional web page data. Queued dialogs are shown one at a time,
 * each close callback pulling the next. When the queue is empty, it either opens the web view
 * scene with the page data or tells the layer to run its next event, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBonus2Manager : MonoBehaviour {
    public Queue utpDataQueue;
    public WebViewData webVewData;

    private GameObject layerGameObject;
    private FarmEventManager farmEventManager;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Init(GameObject _layerGameObject,FarmEventManager _farmEventManager)
    {
        layerGameObject = _layerGameObject;
        farmEventManager = _farmEventManager;
        // The flow starts only here; Start and Update do nothing.
        LoginBonusConnection();
    }
    private void LoginBonusConnection()
    {
        HttpConnectionLoginBonus2 script = new HttpConnectionLoginBonus2();
        script.initSendData();
        HttpConnection.CallBack callback = LoginBonusConnectionCallBack;
        LayerConnection.ConnectionStart(script, callback);
    }
    public void LoginBonusConnectionCallBack(HttpConnectionScriptBase script)
    {
        HttpConnectionLoginBonus2 httpConnectionLoginBonus = (HttpConnectionLoginBonus2)script;
        utpDataQueue = httpConnectionLoginBonus.utpDataQueue;
        webVewData = httpConnectionLoginBonus.webVewData;
        DialogUtpCheck();        
    }

    private void DialogUtpCheck()
    {
        // Each dialog's close callback returns to this check, so dialogs appear one after another
        // in queue order.
        if (0 < utpDataQueue.Count)
        {
            DialogUtpConnection((UtpData)utpDataQueue.Dequeue());
        }
        else
        {            
            WebViewCreate();
        }
    }

    private void DialogUtpConnection(UtpData utpData)
    {
        GameObject dialog = DialogUtp.start(layerGameObject, -180, utpData.dialogId, utpData.jsonString);
        DialogUtp dialogUtp = dialog.GetComponent<DialogUtp>();
        dialogUtp.name = "CommonDialogUtp-" + utpData.dialogId + "(Clone)";
        // The callback is given as this object plus a method name string, so the string must match
        // DialogUtpConnectionCallBack.
        dialogUtp.setCallBack(gameObject, "DialogUtpConnectionCallBack");

    }
    public void DialogUtpConnectionCallBack()
    {
        DialogUtpCheck();
    }
    private void WebViewCreate()
    {
        if (webVewData != null)
        {     
            SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ログインボーナス";
            SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
			// The JSON is URL-escaped and appended as a jsonString query parameter to the url as
			// given.
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = webVewData.url + "?jsonString=" + WWW.EscapeURL(webVewData.jsonString);
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
            SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
            SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
        }
        else
        {
            // Without web data, control returns to the layer through its executeNextEvent message.
            layerGameObject.SendMessage("executeNextEvent");
        }
        // In both branches, this manager destroys its own object when the flow ends.
        Close();
    }

    private void Close()
    {
        Destroy(gameObject);
    }

	public class UtpData{
		public int dialogId;
		public string jsonString;
	}
	public class WebViewData{
		public string url;
		public string jsonString;
	}
}
