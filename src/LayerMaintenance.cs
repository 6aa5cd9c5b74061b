/*
 * On start, sets up the shared web view to show the maintenance page with a fixed title, no cookie
 * and no close or back buttons, then disables the scene manager and pushes the web view scene.
 */
using UnityEngine;

public class LayerMaintenance : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "メンテナンス中";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.cookie = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "maintenance/top";
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
