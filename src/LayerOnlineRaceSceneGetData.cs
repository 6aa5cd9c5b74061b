/*
 * Fetches the race data once, in Start, and uses the server's goto-scene value to send the main
 * layer either to the information screen or straight to the race. The setters must run before
 * Start, because the request is built from the fields as they stand then.
 */
using UnityEngine;

/**
 * オフラインレースシーンクラス(データ取得画面)
 */

public class LayerOnlineRaceSceneGetData : LayerOnlineRaceSceneBase
{
	private int open_id 			;	// オープンID
	private int race_unique_id 		;	// レースユニークＩＤ
	/// <summary>
	/// Only sent in the request; getOnlineRaceType lets other code read it back.
	/// </summary>
	private int online_race_type 	;	// オンラインレース種別（０：一般 １：フレンド）

	public void setOpenId(int i)
	{
		open_id = i;
	}
	
	public void setRaceUniqueId(int i)
	{
		race_unique_id = i;
	}
	
	public int getOnlineRaceType(){
		return online_race_type;
	}
	
	public void setOnlineRaceType(int i)
	{
		online_race_type = i;
	}

	// Use this for initialization
	void Start ()
	{
		// Runs once on the first frame; later setter calls do not resend anything.
		HttpConnectionScriptOnlineRaceGetData httpConnectionScript = new HttpConnectionScriptOnlineRaceGetData();
		
		httpConnectionScript.initSendData(open_id, race_unique_id, online_race_type, layerOnlineRaceMain.getOnlineRaceTypeId(), layerOnlineRaceMain.getOnlineRaceCommonId());
		
		HttpConnection.CallBack call_back = new HttpConnection.CallBack (raceGetDataCallBack);
		
		LayerConnection.ConnectionStart(httpConnectionScript, call_back);
	}
	
	// Update is called once per frame
	void Update ()
	{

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

		// 0 opens the information screen; 1 goes to the race with the paddock flag false; other
		// values change no phase.
		switch(get_data.getGotoScene())
		{
		case 0:
			layerOnlineRaceMain.changePhaseInformation(true);		// スキップ無し（新聞に遷移）
			break;
		case 1:
			layerOnlineRaceMain.changePhaseRace(true,false);			// スキップ有り（レースに遷移）
			break;
		}
	}

}
