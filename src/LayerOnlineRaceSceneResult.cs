/*
 * Shows the race result as a web page. Once the now-loading layer is gone, Update runs
 * initRankingPhase once, guarded by the inherited phaseInitFlg, and afterwards calls the empty
 * updateRankingPhase every frame. initRankingPhase picks the result-board page from
 * online_race_type, posts the race's encrypted result string, pushes the web view scene and plays
 * a victory jingle when the player's horse won. The page's callback returns to the top phase and
 * fades out the cheering and the jingle.
 */
using UnityEngine;

public class LayerOnlineRaceSceneResult : LayerOnlineRaceSceneBase
{
	/// <summary>
	/// RANKING is the only phase.
	/// </summary>
	public enum  PHASE {
		RANKING,
	}

	private PHASE now_phase;

	private void changePhase(LayerOnlineRaceSceneResult.PHASE phase) {
		phaseInitFlg = false;
		now_phase = phase;
	}

	 void Start() {
		UtilityFunction.systemLog("LayerRaceResult Start");

		//奥行を修正
		GameObject mainCamera;
		// Fixed camera pose for the result screen; the camera is looked up by name.
		mainCamera = GameObject.Find("Camera(3D)").gameObject;
		mainCamera.transform.position  = new Vector3(0,-1f,0);
		mainCamera.transform.rotation = Quaternion.Euler(335,0,0);

		// webViewの初期化開始

		changePhase(LayerOnlineRaceSceneResult.PHASE.RANKING);
	}

	private void Update() {
					
		if(!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading()) {

			if(!phaseInitFlg) {
						
						switch(now_phase) {
						case PHASE.RANKING:
								initRankingPhase();
								break;
						}
						phaseInitFlg = true;

			}else {
						switch(now_phase) {
						case PHASE.RANKING:
								updateRankingPhase ();
								break;
						}
			}

		}

	}


	private void initRankingPhase() {

		Debug.Log("initRankingPhase");

		OneRaceData race_data = layerOnlineRaceMain.getOneRaceData();
		// Generated before the switch and sent later as the page's postData.
		string results = race_data.GenerateEncryptStringForOnlineResultBoard();



		// Types other than those listed leave page and callBack as the shared webView already
		// holds them, while the remaining settings below are still applied.
		switch( race_data.raceData.online_race_type ) {

			case 0:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 1:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "friendrace/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 2: 

					//レースリザルトスキップ
					if( layerOnlineRaceMain.isOnlineRaceResultSkip() ) {

						//フォームに戻る。
						LayerOnlineRaceMain.gotoFarm();
						return;
					}

					// The page carries the type and common ids as query parameters.
					SingletonMonoBehaviour<DataManager>.Instance.webView.page = "ev_impact/raceresultboard?type_id=" + layerOnlineRaceMain.getOnlineRaceTypeId() + "&common_id=" + layerOnlineRaceMain.getOnlineRaceCommonId();
					SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 3:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace2/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 4:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "adventrace/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 6:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "quickrace/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 9:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championship/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
			case 10:
				SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championshipTeam/raceresultboard";
				SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(rankingPhaseCallBack);
				break;
		}

		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "レース結果";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		// The encrypted result string is posted as the single field json_string.
		SingletonMonoBehaviour<DataManager>.Instance.webView.postData = "json_string=" + results;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.type = DataManager.WebView.TYPE.RED;
		// The current scene is disabled before the web view scene is pushed over it.
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);

		// The jingle starts after the push, so it plays while the page is showing.
		playerWinnersCircleJingle();
	}


	// WebViewでボタンを押されたときに呼ばれる関数リスト

	public void pushBackButton() {
		layerOnlineRaceMain.changePhaseTopScene(true, 0 );
	}

	private void updateRankingPhase() {
	}


	/// <summary>
	/// Any result string leads back to the top; the string itself is not read.
	/// </summary>
	public void rankingPhaseCallBack( string result ){

		Debug.Log("rankingPhaseCallBack");
		layerOnlineRaceMain.changePhaseTopScene( true, 0 );
        SoundManager.stopEnv(SoundManager.ENV.WINNING_CHEER ,3.0f ); 
        Debug.LogWarning("Stop cheer");
        SoundManager.stopJingle(3.0f);
        Debug.LogWarning("Stop jingle (3f)");
	}






	//--------------------------
	public void playerWinnersCircleJingle(){

		Debug.Log("playerWinnersCircleJingle=============================1");
			bool palyerFlg = false;
			for(int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
				OneRaceData oneRaceData = layerOnlineRaceMain.getOneRaceData(); 
				OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
				
				if(oneRaceHorseData.ranking == 0 && oneRaceHorseData.mine_flg) {
					palyerFlg = true;
					break;
				}
			}
			
			//一位ならジングル流す。
			if( palyerFlg ) {

				SoundManager.JINGLE rankJingle;

			// Chooses the jingle by race rank: 6, 7, 9 and 10 give VICTORY_SPECIAL, 8, 11 and 12
			// give VICTORY_G1, and any other value gives VICTORY_GENERAL.
			switch ( layerOnlineRaceMain.getOneRaceData().raceData.rank ) {
			default:
					rankJingle = SoundManager.JINGLE.VICTORY_GENERAL;
					break;
			case 6:
			case 7:
			case 9:
			case 10:
				rankJingle = SoundManager.JINGLE.VICTORY_SPECIAL;
					break;
			case 8:
			case 11:
			case 12:
					rankJingle = SoundManager.JINGLE.VICTORY_G1;
					break;
			}

				SoundManager.playJingle( rankJingle , 1.0f ); 
			}
		Debug.Log("playerWinnersCircleJingle=============================2");
	}
}
