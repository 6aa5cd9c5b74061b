/*
 * Builds the online race top web page once the now-loading layer is gone and turns its callbacks
 * into phase changes on the main layer. createWebView picks the page from the race type, adding
 * messageId for types 0 to 2, and registers pushButton along with a close callback that goes to
 * the farm. pushButton parses the page's JSON and branches first on its page key, then on its
 * phase key.
 */
using UnityEngine;
using System.Collections;

public class LayerOnlineRaceSceneTop : LayerOnlineRaceSceneBase {

	public enum MESSAGE_ID{
          NO					= 0,	//何もなし
          ENTRY_SUCCESS		    = 1,	//新規エントリー成功
			ENTRY_ERROR_UNNOWN	= 2,	//新規エントリー失敗（原因不明）
			ENTRY_ERROR_POINT	= 3,	//新規エントリー失敗（ポイント不足）
			ENTRY_ERROR_ALREADY	= 4,	//新規エントリー失敗（すでにエントリー済）
          ENTRY_ERROR_TIME	= 5,	//新規エントリー失敗（エントリー期限切れ）
        
    };
    
    /// <summary>
    /// Appended to the page query for types 0, 1 and 2; stays 0 unless setMessageId is called.
    /// </summary>
    int messageId;

	public void setMessageId( int messageId_ ) {
		messageId = messageId_;
	}


	void Start() {
        // Stops all environment sounds with a 1.0 fade on entry to the top page.
        UtilityFunction.setSleepNever();

        SoundManager.stopEnvAll( 1.0f );
	}
	
	private void Update() {


		// phaseInitFlg limits createWebView to a single call per layer.
		if(!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && !phaseInitFlg) {

						createWebView();    

						phaseInitFlg = true;

		}	
	}

	public void createWebView(){

		SoundManager.playBgm( SoundManager.BGM.ONLINE , 1.0f , false ); 

		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "VSレース";

		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		// Race types not listed, such as 5, leave the shared webView's page as it was.
		switch ( layerOnlineRaceMain.getOnlineRaceType() ){
			case 0 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace/top?messageId=" + this.messageId; break;
			case 1 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "friendrace/top?messageId=" + this.messageId; break;
			case 2 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "ev_impact/top?messageId=" + this.messageId + "&type_id=" + layerOnlineRaceMain.getOnlineRaceTypeId() + "&common_id=" + layerOnlineRaceMain.getOnlineRaceCommonId(); break;
			case 3 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace2/landing"; break;
			case 4 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "adventrace/index";break;
			case 6 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "quickrace/top";break;
			case 7 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "adventrace/showMap";break;
			case 8 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "adventrace/raceselect";break;
			case 9 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championship/top";break;
			case 10 : SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championshipTeam/top";break;
            case 11: SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championship/index";break;
		}
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
		// The back button is enabled, but no back callback is assigned here, so the shared webView
		// keeps whatever it already holds.
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(pushButton);
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack = new DataManager.WebView.ButtonCloseCallBack(LayerOnlineRaceMain.gotoFarm);
				SingletonMonoBehaviour<DataManager>.Instance.webView.type = DataManager.WebView.TYPE.RED;
				SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
				SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
	}

	public void gotoTop(){
		layerOnlineRaceMain.changePhaseTopScene( true, 0 );
	}
	

	// WebViewでボタンを押されたときに呼ばれる関数リスト

	//webView上のボタン
	public void pushButton(string result) {
					
		
		System.Collections.Hashtable dic = UtilityFunction.jsonStringToHashtable( result );

		//フェイズ切り替え
		string page = dic["page"].ToString();

		// On the top page, change_phase_stand needs all three ids as integer strings; int.Parse
		// throws on a missing or non-numeric value.
		if(page.CompareTo("top") == 0) {

			string phase = dic["phase"].ToString();
			
			//フェーズ切り替え
			if(phase.CompareTo("change_phase_getdata") == 0) {
				layerOnlineRaceMain.changePhaseGetData( true, 0, 0, 0 );
			} else if(phase.CompareTo("change_phase_entryselect") == 0) {
				layerOnlineRaceMain.changePhaseEntrySelect( true );
			}else if(phase.CompareTo("change_phase_stand") == 0) {
				int open_id = int.Parse( dic["open_id"].ToString() );
				int race_unique_id = int.Parse( dic["race_unique_id"].ToString() );
				int online_race_type = int.Parse( dic["online_race_type"].ToString() );
				layerOnlineRaceMain.changePhaseEntry( true, open_id, race_unique_id, online_race_type );
			}
		}
		
		//openId
		if(page.CompareTo("watch_race_top") == 0) {
			int open_id = int.Parse( dic["open_id"].ToString() );
			int race_unique_id = int.Parse( dic["race_unique_id"].ToString() );
			int online_race_type = int.Parse( dic["online_race_type"].ToString() );

			if( dic.ContainsKey( "open_id" ) ) {
				open_id = int.Parse( dic["open_id"].ToString() );
			}
			if( dic.ContainsKey( "race_unique_id" ) ) {
				race_unique_id = int.Parse( dic["race_unique_id"].ToString() );
			}
			if( dic.ContainsKey( "online_race_type" ) ) {
				online_race_type = int.Parse( dic["online_race_type"].ToString() );
			}
						
			// type_id defaults to the string 0 and is stored before the phase is dispatched.
			string type_id = "0";
			if( dic.ContainsKey( "type_id" ) ) {
				type_id = dic["type_id"].ToString();
			}
			layerOnlineRaceMain.setOnlineRaceTypeId( type_id );
			string phase = dic["phase"].ToString();
			//フェーズ切り替え
			if(phase.CompareTo("info") == 0) {
				layerOnlineRaceMain.changePhaseGetData( true, open_id, race_unique_id, online_race_type );
			}
			//フェーズ切り替え
			if(phase.CompareTo("race") == 0) {
				layerOnlineRaceMain.changePhaseGetData( true, open_id, race_unique_id, online_race_type );
			}
      }
       
	}
}
