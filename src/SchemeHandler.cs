/*
 * Runs a small state machine that reacts to a launch flag reported by CustomUrlSchemePluginBridge.
 * Update reads the top scene each frame and runs the current state; Idle either shows a login
 * dialog on the title scene or sends the game back to the title, the dialog's OK starts the title
 * flow, and once the title scene is left the backup page opens and the flag is cleared.
 */
using UnityEngine;

public class SchemeHandler : MonoBehaviour {
  private delegate void StateFunction ( );

  private StateFunction stateFunction;

  private GameObject sceneGameObject;

  private GameObject dialog;

  private bool dialogShowLoginDialogResultOK;

  private void Awake ( ) {

    SetStateFunction (new StateFunction(StateIdle));
  }

  public void Update() {

    // The top scene is cached for the states and the dialog callback.
    sceneGameObject = SingletonMonoBehaviour<SceneManager>.Instance.peek();
    // The state machine pauses while the support widget scene is on top.
    if ( sceneGameObject != null && sceneGameObject.name == "sceneSupportWidget(Clone)" ) { return; }

    if ( stateFunction != null ) {
      stateFunction();
    }
  }

  #region CallBack

  /// <summary>
  /// The result counts only while the title scene is on top.
  /// </summary>
  private void OnCallbackDialogShowLoginDialogResult ( Dialog.BUTTON i_result) {

    if (sceneGameObject.name != "sceneTitle(Clone)") {
      return;
    }

    if (i_result == Dialog.BUTTON.OK) {
      dialogShowLoginDialogResultOK = true;
    }
  }

  #endregion CallBack

  #region State

  private void StateIdle ( ) {

    // With no launch flag, Idle does nothing each frame.
    if (CustomUrlSchemePluginBridge.isLaunchFromUrlSchemeUsePlayerPrefs()) {

      if (sceneGameObject.name == "sceneTitle(Clone)") {
        SetParent( sceneGameObject);
        // This handler is placed under the title scene and is the dialog's callback target by
        // method name.
        dialog = Dialog.start ( gameObject , -80f , Dialog.STYLE.OK , "引き継ぎ登録\nまだ引き継ぎ登録が完了していません。\nゲームに「ログイン」後、\n引き継ぎ登録ページを表示します。", "OnCallbackDialogShowLoginDialogResult" , null );
        SetStateFunction(new StateFunction(StateShowLoginDialog));
      }
      else {
        // Outside the title, connections are dropped and the scene stack is replaced by the title;
        // the state stays Idle, so the next frames check again.
        if (LayerConnection.isConnecting()) {
          LayerConnection.connectionAllRemove();
        }
        SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();
        SingletonMonoBehaviour<SceneManager>.Instance.popAll();
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle" , false );
      }
    }
  }

  private void StateShowLoginDialog ( ) {

    // Waits until the dialog object is gone.
    if (dialog != null) {
      return;
    }

    if(dialogShowLoginDialogResultOK) {
      LayerTitle layerTitle = GameObject.Find("layerTitle(Clone)").GetComponent<LayerTitle>();
      if ( layerTitle != null ) {
        layerTitle.OnPushButtonStart ( null);
      }

      // shcemaハンドラの親を変更
      dialogShowLoginDialogResultOK = false;
      // Resets the flag and detaches this handler from the title scene before moving on.
      ClearParent();

      SetStateFunction(new StateFunction(StateLogin));
    }
  }

  private void StateLogin ( ) {

    // Waits until the title scene is no longer on top.
    if (sceneGameObject.name == "sceneTitle(Clone)") {
      return;
    }

    SetStateFunction(new StateFunction(StateLaunchWebView));
  }

  private void StateLaunchWebView ( ) {

    SingletonMonoBehaviour<DataManager>.Instance.zaltevikIdBridge.openBackupHome ( true );
    // The prefs are cleared after opening the page so Idle does not trigger again.
    CustomUrlSchemePluginBridge.clearPrefsInformation();

    SetStateFunction(new StateFunction(StateIdle));
  }

  #endregion State

  #region Utility

  private void SetStateFunction ( StateFunction i_state ) {

    // A null state is ignored, keeping the current one.
    if (i_state == null) {
      return;
    }

    stateFunction = i_state;
  }

  private void SetParent(GameObject i_parent){

    gameObject.transform.parent = i_parent.transform;
    // Scale is reset to 1 after each parent change.
    gameObject.transform.localScale = new Vector3(1f,1f,1f);
  }

  private void ClearParent(){

    gameObject.transform.parent = null;
    gameObject.transform.localScale = new Vector3(1f,1f,1f);
  }

  #endregion Utility
}
