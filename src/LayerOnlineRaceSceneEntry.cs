/*
 * Runs the online race entry as a per-frame phase machine: request race data, wait for the race to
 * be built, send the result, then hand a message id to the main layer. raceGetDataCallBack is
 * where the server data arrives. It stores the race, seeds the random generator, builds the race
 * through RaceAllManager and attaches the precomputed results to the horse data.
 * onlineRaceSendData later reads those results back and sends them. Its callback turns the
 * server's success id into a message id and moves the phase to RESULT.
 */
using UnityEngine;
using System.Collections;

public class LayerOnlineRaceSceneEntry : LayerOnlineRaceSceneBase
{
	/// <summary>
	/// Update advances these phases in declared order, except SEND_DATA_STAND, which only
	/// onlineRaceSendDataCallBack moves on to RESULT.
	/// </summary>
	public enum PHASE
	{
		// 初期化
		GET_DATA,
		// ロード
		LOADING,
		// 送信中
		SEND_DATA,
		// 送信中スタンド
		SEND_DATA_STAND,
		// メッセージの表示
		RESULT,
		// 終了
		END
	}

	private int open_id 			;	// オープンID
	private int race_unique_id 		;	// レースユニークＩＤ
	private int online_race_type 	;	// オンラインレース種別（０：一般 １：フレンド）

	private PHASE entryPhase;
	private RaceAllManager raceAllManager = null; // レース生成マネージャー

	private int messageId;	//メッセージId

	/// <summary>
	/// Set true when the data request starts; LOADING waits for it to be false, and nothing in this
	/// class sets it false.
	/// </summary>
	public bool mapLodingFlag;

	public void setOpenId(int i)
	{
		open_id = i;
	}

	public void setRaceUniqueId(int i)
	{
		race_unique_id = i;
	}

	public void setOnlineRaceType(int i)
	{
		online_race_type = i;
	}
	// Use this for initialization
	void Start ()
	{
		entryPhase = PHASE.GET_DATA;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// All phase work, including the result hand-off, pauses while any layer is loading.
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() == false) {
			switch(entryPhase)
			{
			case PHASE.GET_DATA :
				// The black layer created here is removed in OnDestroy.
				layerOnlineRaceMain.createLayerBlack();
				mapLodingFlag = true;
				// The phase moves on at once; the response arrives later through
				// raceGetDataCallBack.
				getDataStart();
				entryPhase = PHASE.LOADING;
				break;
			case PHASE.LOADING:
				// Relies on raceAllManager, which is assigned only in raceGetDataCallBack.
				if (mapLodingFlag == false && raceAllManager.IsReadyCutinLwf && SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() == false) {
					entryPhase = PHASE.SEND_DATA;
				}
				break;

			case PHASE.SEND_DATA:
				onlineRaceSendData();
				// Moving to SEND_DATA_STAND right away means the result is sent only once.
				entryPhase = PHASE.SEND_DATA_STAND;
				break;
			case PHASE.SEND_DATA_STAND:
				break;

			case PHASE.RESULT:
				// The phase stays RESULT, so this call repeats on every frame that no layer is
				// loading.
				layerOnlineRaceMain.changePhaseTopScene(true,messageId);
				break;
			}
		}
	}

	void OnDestroy()
	{
		// Unity's object test; the button, menu anchor and race objects are cleaned up before the
		// component itself is destroyed.
		if (raceAllManager) {
			raceAllManager.deleteButton();
			raceAllManager.cleanupMenuAnchor();
			raceAllManager.cleanup();
			Destroy(raceAllManager);
			raceAllManager = null;
		}

		layerOnlineRaceMain.deleteLayerBlack();
	}

	/**
	* レース開始の通信
	*/
	private void getDataStart()
	{
		HttpConnectionScriptOnlineRaceGetData httpConnectionScript = new HttpConnectionScriptOnlineRaceGetData();
		
		// The type id and common id come from the main layer, not from this class's fields.
		httpConnectionScript.initSendData(open_id, race_unique_id,online_race_type,layerOnlineRaceMain.getOnlineRaceTypeId(),layerOnlineRaceMain.getOnlineRaceCommonId());
		
		HttpConnection.CallBack call_back = new HttpConnection.CallBack (raceGetDataCallBack);

		LayerConnection.ConnectionStart(httpConnectionScript, call_back);	

	}
	
	/**
	* レース開始のコールバック
	* @param object script 受け取ったレース開始情報
	*/
	public void raceGetDataCallBack(HttpConnectionScriptBase script)
	{		
		HttpConnectionScriptOnlineRaceGetData get_data = (HttpConnectionScriptOnlineRaceGetData)script;
		
		//オフラインレース情報を格納
		layerOnlineRaceMain.setOneRaceData(get_data.getOneRaceData());
		
		// The 3D camera is parked at (-1000,-1000,0) with zero rotation both before and after
		// createRaceObj, so it ends there whatever race creation does to it.
		GameObject cameraObj = GameObject.Find("Camera(3D)").gameObject;
		cameraObj.transform.position = new Vector3(-1000.0f,-1000.0f,0.0f);
		cameraObj.transform.rotation = Quaternion.Euler(0,0,0);
		
		//乱数初期化
		MyRand.getInstance().setSeed(layerOnlineRaceMain.getOneRaceData().raceData.randSeed);
		
		// The seed is set before createRaceObj, so any MyRand draws during race creation follow
		// the server's randSeed.
		raceAllManager = GetComponent<RaceAllManager>();
		
		// レースを作る
		raceAllManager.createRaceObj(layerOnlineRaceMain.getOneRaceData(),null,null,null);
		
		cameraObj = GameObject.Find("Camera(3D)").gameObject;
		cameraObj.transform.position = new Vector3(-1000.0f,-1000.0f,0.0f);
		cameraObj.transform.rotation = Quaternion.Euler(0,0,0);
		
		// The precomputed outcome is merged into the horse data, where getResultData reads it when
		// the result is sent.
		Hashtable result = raceAllManager.getPriorCalculationArray();
		
		layerOnlineRaceMain.getOneRaceData().addResultDataToOneRaceHorseData(result);
	}
	
	/**
	* 結果送信
	**/
	private void onlineRaceSendData()
	{
		HttpConnectionScriptOnlineRaceResultSend httpConnectionScript = new HttpConnectionScriptOnlineRaceResultSend();
		
		string result = layerOnlineRaceMain.getOneRaceData().getResultData();
		
		httpConnectionScript.initSendData(open_id, race_unique_id,result,layerOnlineRaceMain.getOneRaceData().raceData.online_race_type,layerOnlineRaceMain.getOnlineRaceTypeId(),layerOnlineRaceMain.getOnlineRaceCommonId());
		
		HttpConnection.CallBack call_back = new HttpConnection.CallBack (onlineRaceSendDataCallBack);

		LayerConnection.ConnectionStart(httpConnectionScript, call_back);	
		
	}
	
	/**
	* 結果送信
	* @param object script 受け取った結果送信情報
	*/
	public void onlineRaceSendDataCallBack(HttpConnectionScriptBase script)
	{
		
		HttpConnectionScriptOnlineRaceResultSend get_data = (HttpConnectionScriptOnlineRaceResultSend)script;

		// Success id 0 gives message 2 and 1 gives message 1; ids 2 to 4 each map to id plus one.
		// Any other id leaves messageId unchanged.
		switch(get_data.getSuccessId()){
		case 0:
			messageId = 2;		// 勝ち
			break;
		case 1:
			messageId = 1;		// 負け
			break;
		case 2:
			messageId = 3;	//連勝
			break;
		case 3:
			messageId = 4;	//連敗
			break;
		case 4:
			messageId = 5;	//引き分け
			break;
		}
		
		entryPhase = PHASE.RESULT;
	}

}
