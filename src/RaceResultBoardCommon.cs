/*
 * Builds the race result board and reveals it in steps. The static init parents a board object
 * under the race scene's bottom anchor, adds this component and calls initialize. initialize finds
 * the child sprites and sets their images for track condition, the top five horses, the margins
 * between them, the winner's time and the 4F and 3F times, then hides them all. StartTurnOnLight
 * reveals the places one per second and then the rest, while pushDisplay either shows everything
 * at once or, once all is shown, sets showAll and destroyFlag. getMargin turns a time gap into a
 * margin name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// BOARDのデータ
public class RaceResultBoardCommon : MonoBehaviour {
	/// <summary>
	/// Set true by a pushDisplay call after the board is fully shown; read through showAll.
	/// </summary>
	private bool _showAll = false;
	private GameObject[] boardObjects;
	private GameObject boardResultSet;
	private GameObject[] boardMargeObjects;
	/// <summary>
	/// Rows are finish time (minutes, tens, seconds, tenths), 4F and 3F (tens, seconds, tenths);
	/// the fourth slot of the last two rows is null.
	/// </summary>
	private GameObject[,] boardResultSetObjects;
	private GameObject boardLamp;
	private GameObject boardDecided;
	private GameObject boardGrassCondition;
	private GameObject boardDirtCondition;
	/// <summary>
	/// Modes for getMargin: sprite-name suffix or Japanese display text.
	/// </summary>
	public const int GET_MARGIN_MODE_PICT=0;
	public const int GET_MARGIN_MODE_STR=1;

	/// <summary>
	/// False until the reveal finishes or pushDisplay runs; decides what the next pushDisplay does.
	/// </summary>
	private bool showNext = false;
	private bool _winFlag = true;
	/// <summary>
	/// Set true only by a pushDisplay call made after the board is fully shown.
	/// </summary>
	public bool destroyFlag = false;

	private string jsonString;
	private TouchScreenSign touchScreenSign;
	private Coroutine turnOnLightCoroutine;
	
	public void Awake(){
	}
	// Use this for initialization
	void Start () {
		// touchScreenSign is only assigned here, so pushDisplay and the end of turnOnLight need
		// Start to have run first.
		var touchScreenCommon = (GameObject)Instantiate (Resources.Load ("prefabs/Common/CommonTouchScreen"));
		touchScreenCommon.transform.parent = this.transform;
		touchScreenCommon.transform.localScale = new Vector3 (1, 1, 1);
		touchScreenCommon.transform.localPosition = new Vector3 (0, 0, -100);
		touchScreenSign = touchScreenCommon.GetComponent<TouchScreenSign>();
		UtilityNGUI.ReattachShaderInUISprites (gameObject);
	}
	
	// Update is called once per frame
	void Update () {

	}

	// Initialize.

	public static GameObject init(GameObject obj, float z, BoardDataCommon boardData){

		GameObject boardObject = (GameObject)obj;

		// The offline race scene path is tried first, then the online one; if neither exists null
		// is returned and obj is left unparented and without this component.
		GameObject anchor = GameObject.Find ("sceneRaceMain(Clone)/layerRaceRace(Clone)/Anchor(Bottom)");

		if (anchor == null) {
			anchor = GameObject.Find ("sceneOnlineRaceMain(Clone)/layerOnlineRaceSceneRace(Clone)/Anchor(Bottom)");
		}

		if (anchor == null) {
			return null;
		}

		boardObject.transform.parent = anchor.transform;
		boardObject.transform.localScale = new Vector3(1,1,1);
		// Only the depth comes from the caller; x and y are zeroed under the anchor.
		boardObject.transform.localPosition = new Vector3(0,0,z);

		// initialize runs right away, before this component's Start, which runs later.
		RaceResultBoardCommon cs = boardObject.AddComponent<RaceResultBoardCommon> ();
		
		cs.initialize(boardData);

		return boardObject;
	}

	public void initialize(BoardDataCommon boardData){
	

        // Every child named below must exist; a missing one makes .gameObject throw.
        boardObjects = new GameObject[5];
		boardMargeObjects = new GameObject[4];
		
		for(int i=0 ; i<5 ; i++){
			boardObjects[i] = transform.Find("boardRank"+(i+1).ToString()).gameObject;
		}
		boardResultSet = transform.Find("boardResultSet").gameObject;
		for(int i=0 ; i<4 ; i++){
			boardMargeObjects[i] = boardResultSet.transform.Find("boardMargin"+(i+1).ToString()).gameObject;
		}
		boardLamp = boardResultSet.transform.Find("boardLamp").gameObject;
		boardDecided = boardResultSet.transform.Find("boardDecided").gameObject;
		boardResultSetObjects = new GameObject[,]{{ transform.Find("boardTimeFinishMinute").gameObject,
													transform.Find("boardTimeFinish10s").gameObject,
													transform.Find("boardTimeFinishSeconds").gameObject,
													transform.Find("boardTimeFinishMillisecond").gameObject
												  },{
													transform.Find("boardTime4F10s").gameObject,
													transform.Find("boardTime4FSeconds").gameObject,
													transform.Find("boardTime4FMillisecond").gameObject,
													null
												    },{
													transform.Find("boardTime3F10s").gameObject,
													transform.Find("boardTime3FSeconds").gameObject,
													transform.Find("boardTime3FMillisecond").gameObject,
													null
												    }
												 };

        boardGrassCondition = this.transform.Find("boardSurfaceGrass").gameObject;
        boardDirtCondition = this.transform.Find("boardSurfaceDirt").gameObject;

        // Condition values select the sprite directly, e.g. conditionGrass 2 gives
        // "race_result_board_surface_2".
        NGUISupport.changeSpriteImage(boardGrassCondition, "race_result_board_surface_" + boardData.conditionGrass.ToString(),null);
        NGUISupport.changeSpriteImage(boardDirtCondition, "race_result_board_surface_" + boardData.conditionDirt.ToString(), null);

        // ranking holds zero-based horse indices in finishing order, so index 0 shows the
        // "place_1" sprite; at least five entries are required.
        NGUISupport.changeSpriteImage(boardObjects[0], "race_result_board_place_"+(boardData.ranking[0]+1).ToString(),null);
		NGUISupport.changeSpriteImage(boardObjects[1], "race_result_board_place_"+(boardData.ranking[1]+1).ToString(),null);
		NGUISupport.changeSpriteImage(boardObjects[2], "race_result_board_place_"+(boardData.ranking[2]+1).ToString(),null);
		NGUISupport.changeSpriteImage(boardObjects[3], "race_result_board_place_"+(boardData.ranking[3]+1).ToString(),null);
		NGUISupport.changeSpriteImage(boardObjects[4], "race_result_board_place_"+(boardData.ranking[4]+1).ToString(),null);

		// finishTime is in finishing order and each time is floored to hundredths before
		// subtracting, e.g. 94.567 and 94.612 give (9461-9456)/100 = 0.05, a neck.
		NGUISupport.changeSpriteImage(boardMargeObjects[0], "race_result_board_margin_"+getMargin((Mathf.Floor(boardData.finishTime[1]*100)-Mathf.Floor(boardData.finishTime[0]*100))/100),null);
		NGUISupport.changeSpriteImage(boardMargeObjects[1], "race_result_board_margin_"+getMargin((Mathf.Floor(boardData.finishTime[2]*100)-Mathf.Floor(boardData.finishTime[1]*100))/100),null);
		NGUISupport.changeSpriteImage(boardMargeObjects[2], "race_result_board_margin_"+getMargin((Mathf.Floor(boardData.finishTime[3]*100)-Mathf.Floor(boardData.finishTime[2]*100))/100),null);
		NGUISupport.changeSpriteImage(boardMargeObjects[3], "race_result_board_margin_"+getMargin((Mathf.Floor(boardData.finishTime[4]*100)-Mathf.Floor(boardData.finishTime[3]*100))/100),null);

		// Digit split of the winner's time, e.g. 94.567: minute 1, remainder 34.567, tens 3,
		// seconds 4, tenths 5, shown as 1:34.5.
		float timeFinishMinute = Mathf.Floor(boardData.finishTime[0]/60);
		float timeFinishSecond = boardData.finishTime[0]-(timeFinishMinute*60);
		float timeFinish10sNumber = Mathf.Floor(timeFinishSecond*0.1f);
		float timeFinishSecondsNumber = Mathf.Floor(timeFinishSecond)-(timeFinish10sNumber*10);
		float timeFinishMillisecondNumber = Mathf.Floor((timeFinishSecond-Mathf.Floor(timeFinishSecond))*10);
		NGUISupport.changeSpriteImage(boardResultSetObjects[0,0], "race_result_board_time_"+timeFinishMinute,null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[0,1], "race_result_board_time_"+timeFinish10sNumber,null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[0,2], "race_result_board_time_"+timeFinishSecondsNumber,null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[0,3], "race_result_board_time_"+timeFinishMillisecondNumber,null);

		// Same split without minutes, e.g. 47.83: tenths 8, whole 47, seconds 7, tens 4.
		float time4FMillisecondNumber = Mathf.Floor((boardData.time4F-Mathf.Floor(boardData.time4F))*10);
		float time4F = Mathf.Floor(boardData.time4F);	
		float time4FSeconds = time4F-(Mathf.Floor(time4F*0.1f)*10);
		float time410sNumer =  Mathf.Floor((time4F-time4FSeconds)*0.1f);
		NGUISupport.changeSpriteImage(boardResultSetObjects[1,0], "race_result_board_time_"+Mathf.Floor(time410sNumer),null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[1,1], "race_result_board_time_"+Mathf.Floor(time4FSeconds),null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[1,2], "race_result_board_time_"+time4FMillisecondNumber,null);

		float time3F = boardData.time3F;

		Debug.Log("================== ");
		Debug.Log("calcRaceBaseTextVersion = " + boardData.calcRaceBaseTextVersion);

		// The version string must parse as an integer or int.Parse throws; from version 6 on, the
		// 3F time is adjusted before display.
		if(int.Parse(boardData.calcRaceBaseTextVersion) >= 6) {
			Debug.Log("AdjustmentDisplayTime3F origin = " + boardData.time3F);
			time3F = AdjustmentDisplayTime3F(boardData.time3F);
			Debug.Log("AdjustmentDisplayTime3F adjusment = " + time3F);
		}

		// Same digit split as the 4F time, applied to the possibly adjusted value.
		float time3FMillisecondNumber = Mathf.Floor((time3F-Mathf.Floor(time3F))*10);
		float time3FNum = Mathf.Floor(time3F);	
		float time3FSeconds = time3FNum-(Mathf.Floor(time3FNum*0.1f)*10);
		float time310sNumer =  Mathf.Floor((time3FNum-time3FSeconds)*0.1f);
		NGUISupport.changeSpriteImage(boardResultSetObjects[2,0], "race_result_board_time_"+Mathf.Floor(time310sNumer),null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[2,1], "race_result_board_time_"+Mathf.Floor(time3FSeconds),null);
		NGUISupport.changeSpriteImage(boardResultSetObjects[2,2], "race_result_board_time_"+time3FMillisecondNumber,null);
	
		// Everything starts hidden until turnOnLight or pushDisplay shows it.
		for(int i=0 ; i<5 ; i++){
			boardObjects[i].SetActive(false);
		}
		for(int i=0 ; i<4 ; i++){
			boardMargeObjects[i].SetActive(false);
		}
		for(int i=0 ; i<3 ; i++){
			for(int j=0 ; j<3 ; j++){
				boardResultSetObjects[i,j].SetActive(false);
			}
		}
		// Slot [0,3] is outside the 3x3 loops because rows 1 and 2 hold null there.
		boardResultSetObjects[0,3].SetActive(false);
		boardLamp.SetActive(false);
		boardDecided.SetActive(false);
	}

	public void StartTurnOnLight ()
	{
		// Stops any reveal already running so that two coroutines never overlap.
		StopTurnOnLight ();
		turnOnLightCoroutine = StartCoroutine ("turnOnLight");
	}

	public void StopTurnOnLight ()
	{
		// Null when no reveal has been started.
		if (turnOnLightCoroutine == null)
			return;
		StopCoroutine (turnOnLightCoroutine);
	}

	/// <summary>
	/// A 3F time of 31 or less is replaced by 310 plus MyRand's draw, divided by 10; a draw of 4
	/// gives 31.4. Larger times pass through unchanged.
	/// </summary>
	public float AdjustmentDisplayTime3F (float time){
		float result = time;

		if( result <= 31 ){
			int random = MyRand.getInstance ().rand (10);

			int margin = 310 + random;
			result = (float)margin / 10.0f;
		}
		return result;
	}

	/// <summary>
	/// Waits one second before each of the five places (five seconds), one more second, then shows
	/// all other parts at once.
	/// </summary>
	private IEnumerator turnOnLight ()
	{
		for (int i=0; i<5; i++) {
			yield return new WaitForSeconds (1.0f);
			boardObjects [i].SetActive (true);
		}
	
		yield return new WaitForSeconds (1.0f);

		for (int i=0; i<4; i++) {
			boardMargeObjects [i].SetActive (true);
		}
		for (int i=0; i<3; i++) {
			for (int j=0; j<3; j++) {
				boardResultSetObjects [i, j].SetActive (true);
			}
		}
		boardResultSetObjects [0, 3].SetActive (true);
		boardLamp.SetActive (true);
		boardDecided.SetActive (true);
		// Marks the board fully shown so the next pushDisplay sets showAll and destroyFlag instead
		// of revealing again.
		showNext = true;
		touchScreenSign.StartSign(3);
	}

	/// <summary>
	/// Same end state as turnOnLight but at once, without waits, and without changing showNext or
	/// the sign.
	/// </summary>
	private void showAllBoard () {

		for (int i=0; i<5; i++) {
			boardObjects [i].SetActive (true);
		}

		for (int i=0; i<4; i++) {
			boardMargeObjects [i].SetActive (true);
		}
		for (int i=0; i<3; i++) {
			for (int j=0; j<3; j++) {
				boardResultSetObjects [i, j].SetActive (true);
			}
		}
		boardResultSetObjects [0, 3].SetActive (true);

		boardLamp.SetActive (true);
		boardDecided.SetActive (true);

	}

	/// <summary>
	/// The first call before the reveal ends skips to the full board; a call after that sets
	/// showAll and destroyFlag. Both restart the sign.
	/// </summary>
	public void pushDisplay () {
		if (!showNext) {
			showAllBoard ();
		} else {
			showAll = true;
			destroyFlag = true;
		}
		showNext = true;
		touchScreenSign.StartSign(3);
	}

	public bool showAll{
		get {
			return _showAll;
		}
		set {
			_showAll = value;
		}
	}

	public bool winFlag{
		get {
			return _winFlag;
		}
		set {
			_winFlag = value;
		}
	}

	// 静的メソッド
	// 着差を文字列化した物を返すメソッド

	public static string getMargin(float marginTime, int mode=GET_MARGIN_MODE_PICT){
		// Thresholds are upper-inclusive and the first match wins, e.g. 0.05 gives neck and 0.25
		// gives 1 1/4; PICT mode returns underscore sprite suffixes and STR mode returns display
		// text.
		if(marginTime <= 0.02f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "nose";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "ハナ";
			}
		}else if(marginTime <= 0.04f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "head";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "アタマ";
			}
		}else if(marginTime <= 0.1f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "neck";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "クビ";
			}
		}else if(marginTime <= 0.16f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "1_2";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "1/2";
			}
		}else if(marginTime <= 0.2f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "3_4";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "3/4";
			}
		}else if(marginTime <= 0.22f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "1";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "1";
			}
		}else if(marginTime <= 0.28f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "1_1_4";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "1 1/4";
			}
		}else if(marginTime <= 0.30f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "1_1_2";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "1 1/2";
			}
		}else if(marginTime <= 0.32f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "1_3_4";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "1 3/4";
			}
		}else if(marginTime <= 0.4f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "2";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "2";
			}
		}else if(marginTime <= 0.5f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "2_1_2";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "2 1/2";
			}
		}else if(marginTime <= 0.6f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "3";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "3";
			}
		}else if(marginTime <= 0.7f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "3_1_2";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "3 1/2";
			}
		}else if(marginTime <= 0.8f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "4";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "4";
			}
		}else if(marginTime <= 0.9f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "5";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "5";
			}
		}else if(marginTime <= 1.1f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "6";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "6";
			}
		}else if(marginTime <= 1.2f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "7";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "7";
			}
		}else if(marginTime <= 1.4f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "8";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "8";
			}
		}else if(marginTime <= 1.5f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "9";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "9";
			}
		}else if(marginTime <= 1.7f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "10";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "10";
			}
		}else if(marginTime > 1.7f){
			if(mode == GET_MARGIN_MODE_PICT){
				return "distance";
			}else if(mode == GET_MARGIN_MODE_STR){
				return "大差";
			}
		}
		// Reached for a mode other than the two constants or a NaN gap, both of which fall through
		// every branch.
		return "nose";
	}

}
