/*
 * Opens the stand web page for one race once the now-loading layer is gone, and turns that page's
 * callbacks into moves in the online race flow: on to data fetch, to entry select, back to the
 * top, to the farm, or closing the page.
 */
using UnityEngine;
using System.Collections;

public class LayerOnlineRaceSceneStand : LayerOnlineRaceSceneBase {
    
	/// <summary>
	/// Fallback id for the page, used only when the main layer has no race data.
	/// </summary>
	int open_id;
	int online_race_type;

	public void setOpenId( int i ){
		open_id = i;
	}
	
	public void setOnlineRaceType( int i ){
	    online_race_type = i;
	}

	void Start() {
	}

	private void Update() {
				

		if(!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading()) {

			// One-time setup; phaseInitFlg keeps later frames from pushing the web view again.
			if(!phaseInitFlg){

				phaseInitFlg = true;

				Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!set!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");

				SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "VSレース";
				
				SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
				// The page prefix follows DataManager's online_race_type: 3 selects onlinerace2,
				// any other value selects onlinerace.
				if(SingletonMonoBehaviour<DataManager>.Instance.online_race_type == 3) {
					SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace2/stand?open_id="+open_id;
				}else{
					SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace/stand?open_id="+open_id;	
				}
				
				//情報があったら、こっちで上書き
				if( layerOnlineRaceMain.getOneRaceData() != null ) {
					//一端、open_idを上書き記述している
					if(SingletonMonoBehaviour<DataManager>.Instance.online_race_type == 3) {
						SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace2/stand?open_id=" + layerOnlineRaceMain.getOneRaceData().raceData.open_id;
					}else{
						SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace/stand?open_id=" + layerOnlineRaceMain.getOneRaceData().raceData.open_id;
					}
				}
				

				SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
				SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
				SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack = new DataManager.WebView.ButtonCloseCallBack(LayerOnlineRaceMain.gotoFarm);
				SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = new DataManager.WebView.ButtonBackCallBack(pushBackButton);
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(pushButton);
				SingletonMonoBehaviour<DataManager>.Instance.webView.type = DataManager.WebView.TYPE.RED;
				SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
				SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
			}
	 
		}
	}

	// WebViewでボタンを押されたときに呼ばれる関数リスト

	//webView上のボタン
	public void pushButton(string result) {

		Debug.Log("LayerOnlineRaceSceneStand pushButton = "+result );

		// The JSON must contain a phase key; next goes to data fetch with zero ids, entry goes to
		// entry select.
		System.Collections.Hashtable dic = UtilityFunction.jsonStringToHashtable( result );
		
		string phase = dic["phase"].ToString();

		//進む
		if(phase.CompareTo("next") == 0) {
			layerOnlineRaceMain.changePhaseGetData( true, 0, 0, 0 );
			return;
		}

		//新規エントリー
		if(phase.CompareTo("entry") == 0) {
			layerOnlineRaceMain.changePhaseEntrySelect( true );
			return;
		}
	
		//戻る
		SingletonMonoBehaviour<SceneManager>.Instance.pop( false );
		SingletonMonoBehaviour<SceneManager>.Instance.enable(false);

	}

	public void pushBackButton(){
		layerOnlineRaceMain.changePhaseTopScene(true, 0 );
	}

}
