/*
 * Sets up a layout screen. Awake turns on tablet support and registers the child "Anchor(Up)" and
 * "Anchor(Down)" objects with ResolutionSupport. The close handler plays the close sound, calls
 * changeScenePopWithEnable and unregisters the anchors. The gacha handler configures DataManager's
 * webView for page "gacha/cast" and pushes "sceneWebView".
 */
using UnityEngine;

/// <summary>
/// レイアウト作成用
/// </summary>
public class GachaLayoutTest : MonoBehaviour {
	GameObject anchorUpObj;
	GameObject anchorDownObj;
	void Awake(){

		ResolutionSupport.Instance().changeTabletSupport(true, false);
		anchorUpObj = this.transform.Find ("Anchor(Up)").gameObject;
		anchorDownObj = this.transform.Find ("Anchor(Down)").gameObject;

		ResolutionSupport.entryAnchorUp(anchorUpObj, false);
		ResolutionSupport.entryAnchorBottom(anchorDownObj, false);

	}
	void pushButtonClose(){
		ResolutionSupport.Instance().changeTabletSupport(true, false);
		SoundManager.playSe(SoundManager.SE.CLOSE, 1f);
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable (true, true, true);

		// These calls undo the anchor registrations made in Awake.
		ResolutionSupport.clearAnchorUp(anchorUpObj);
		ResolutionSupport.clearAnchorBottom(anchorDownObj);

	}

	void pushButtonGacha(){
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "種抽選";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "gacha/cast";
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonReload = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
		// The webView fields are set before the push so that the pushed scene opens with them
		// already in place.
		SingletonMonoBehaviour<SceneManager>.Instance.disable( false );
		SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneWebView", false );
	}

}
