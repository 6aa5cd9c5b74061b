/*
 * Builds the pre-race information screen. Start scores every horse with RaceSpeeds, turns the
 * scores into odds and odds ranks, and builds four weighted parameter rankings with sortParamRank.
 * It also writes the odds, rounded down to one decimal, into each horse's data. Update runs one
 * init per phase change: TITLE pushes a web view loaded with the race and horse data as JSON, and
 * PADDOCK creates the paddock layer. The web view reports back through pushButton, which picks
 * paddock, title, race or pop. The paddock's back event returns to TITLE.
 */
using UnityEngine;
using System;
using System.Collections;
/**
 * オンライン新聞レースシーンクラス
 */
public class LayerOnlineRaceSceneInformation : LayerOnlineRaceSceneBase
{

	/**
	* Phase(状態)を表す列挙型
	*/
	public enum PHASE
	{
		TITLE     ,		// タイトル画面		
		PADDOCK   ,		// パドック画面
		NEWSPAPER ,		// 新聞画面
		RACE,			// レース画面
	}
	
	/// <summary>
	/// Set only through changePhase, which also clears phaseInitFlg so the new phase is initialised
	/// on the next Update.
	/// </summary>
	private PHASE nowPhase;							// 現在の画面状態
	
	private GameObject layerPaddockObject;			// パドック
	public OneRaceData oneRaceData = null;			// 1レース情報
	
	private GameObject anchorUpObj;

	/// <summary>
	/// Each array has one entry per horse slot, RaceUtility.HORSE_AMOUNT long, indexed the same way
	/// as horseDataList.
	/// </summary>
	private float[] oddsList = new float[RaceUtility.HORSE_AMOUNT];
	private int[] oddsRankList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsSpeedList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsStaminaList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsAccelateList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsSpiritList = new int[RaceUtility.HORSE_AMOUNT];
	private RaceSpeeds[] speedsList = new RaceSpeeds[RaceUtility.HORSE_AMOUNT];
	
	/// <summary>
	/// Passed to changePhaseRace on skip; it starts false.
	/// </summary>
	private bool lookedPadockFlg = false;
	
	/**
	 * フェーズ変更
	 * @param phase フェーズ
	 */
	private void changePhase(PHASE phase)
	{
		phaseInitFlg = false;					// シーンチェンジ用関数は終了したのでfalse
		nowPhase = phase;
	}
	
	/**
	 * 初期化
	 */
	void Start ()
	{
		// スリープ設定を通常に戻す
		UtilityFunction.setSleepDefault();

		Debug.Log ("LayerRaceInformation start");
		
		oneRaceData = layerOnlineRaceMain.getOneRaceData();
		
		// BGM停止
		SoundManager.stopBgm(1.0f);
		// ガヤ再生
		SoundManager.playEnv(SoundManager.ENV.BUZZ ,0.0f);
		
		// 特別JRAファンファーレの再生
		SoundManager.playRaceRankFanfareJingle(oneRaceData.raceData.race_id , 1.0f);
		
		// The calculation base is loaded before the odds loop, which reads it through RaceSpeeds.
		LoadCalcRaceBase loadCalcRaceBase = new LoadCalcRaceBase();
		
		// 計算用ファイルをダウンロードして読み， FinalParamLevelList に格納
		loadCalcRaceBase.getCalcRaceBaseXml(oneRaceData.raceData.calcRaceBaseTextVersion);

		//レースのスピードなどを計算して、それをもとにオッズを計算する。
		// ---------- オッズ計算 ----------
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			//レーススピード
			speedsList[i] = new RaceSpeeds();

			// The `as` cast yields null for an entry that is not OneRaceHorseData.
			speedsList[i].initializeOdds(i , oneRaceData.raceData , oneRaceData.horseDataList[i] as OneRaceHorseData);
		}

		// Fills oddsList and oddsRankList from the per-horse speeds just computed.
		RaceHorses.calcOddsRank(ref speedsList, ref oddsList, ref oddsRankList, RaceUtility.HORSE_AMOUNT);
		// Arguments are speed, stamina, accelerate, spirit, gate, temperament. The weightings are:
		// speed alone; speed×3+stamina; speed×3+accelerate×2; and for the spirit list,
		// speed×3+gate+temperament.
		oddsSpeedList = sortParamRank(1,0,0,0,0,0);
		oddsStaminaList = sortParamRank(3,1,0,0,0,0);
		oddsAccelateList = sortParamRank(3,0,2,0,0,0);
		oddsSpiritList = sortParamRank(3,0,0,0,1,1);
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++)
		{
			OneRaceHorseData one_horse_data = oneRaceData.horseDataList[i] as OneRaceHorseData;
			// Rounds down to one decimal: 3.47 becomes 3.4.
			one_horse_data.odds = Mathf.Floor(oddsList[i] * 10.0f) / 10.0f;
			one_horse_data.oddsRanking = oddsRankList[i];
		}
		// ---------- オッズ計算 ----------

		changePhase(PHASE.TITLE);	
	}
	
	/**
	 * 更新
	 */
	void Update ()
	{
		// ロード中は抜ける
		if(SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading()) return;
		// 初期化が完了したらUpdateを処理する
		if(phaseInitFlg == true) return;
		
		// After the early returns only the init path runs. Phases without a case here, NEWSPAPER
		// and RACE, are just marked initialised.
		if(phaseInitFlg == false){
			
			switch(nowPhase){
			case PHASE.TITLE 	   :	initTitlePhase();		break;
			case PHASE.PADDOCK	   :	initPaddockPhase(); 	break;
			}
			
			phaseInitFlg = true;					// シーンチェンジ用関数は終了
		}
		else{
			switch(nowPhase){
			case PHASE.TITLE 	   :	updateTitlePhase();			break;
			case PHASE.PADDOCK	   : 	updatePaddockPhase();		break;
			}
		}
	}

	void OnDestroy()
	{
		// Start restored normal sleep; leaving this screen sets sleep back to never.
		UtilityFunction.setSleepNever();
	}
	
	/**
	 * タイトルフェーズの初期化
	 */
	private void initTitlePhase(){
		//Scene表示
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName 	= "VSレース";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps 		= "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.type 		= DataManager.WebView.TYPE.RED;
		
		
		// These stay 0 when no horse has mine_flg set.
		int running_style = 0;
        int track_condition = 0;
		float odds = 0;
		int oddsRank = 0;
		int horseNum = 0;
		// Ground 0 reads grass condition, 1 dirt, and anything else the aw condition.
		if ( oneRaceData.raceData.ground == 0 ) track_condition = oneRaceData.raceData.grass_condition;
		else if ( oneRaceData.raceData.ground == 1 ) track_condition = oneRaceData.raceData.dirt_condition;
		else track_condition = oneRaceData.raceData.aw_condition;
		
		// Per-horse keys end in the list index, e.g. horse_name_0, odds_0.
		JSONObject jsonData = new JSONObject(JSONObject.Type.OBJECT);
		OneRaceRaceData raceData = layerOnlineRaceMain.getOneRaceData().raceData;
		ArrayList horseDataList = layerOnlineRaceMain.getOneRaceData().horseDataList;
		jsonData.AddField("open_id",raceData.open_id);
		jsonData.AddField("race_id",raceData.race_id);
		jsonData.AddField("track_name",raceData.racetrack_id);
		jsonData.AddField("round",raceData.number);
		jsonData.AddField("weather",raceData.weather);
		jsonData.AddField("distance",raceData.distance);
		jsonData.AddField("ground",raceData.ground);
		if ( raceData.ground == 0 ) jsonData.AddField("condition",raceData.grass_condition);
		else if ( raceData.ground == 1 ) jsonData.AddField("condition",raceData.dirt_condition);
		else jsonData.AddField("condition",raceData.aw_condition);
		
		// The loop uses horseDataList.Count, while the expect_* arrays hold HORSE_AMOUNT entries.
		int horse_amount = horseDataList.Count;
		jsonData.AddField("horse_amount",horse_amount);
		// topRank ends as the index with the lowest odds in tenths; ties keep the earlier index,
		// so odds 2.3 at index 1 and index 4 give topRank 1.
		int highestOdds = 99999;
		int topRank = 0;
		for(int i=0;i<horse_amount;i++){
			OneRaceHorseData horse;
			horse = null;
			horse = (OneRaceHorseData)horseDataList[i];
			if ( horse == null ) continue;
			
			if ( horse.mine_flg == true ) {
				running_style = horse.running_style;
				odds = horse.odds;
				oddsRank = horse.oddsRanking;
				horseNum = horse.number;
			}
			jsonData.AddField("mine_flag_"+i,horse.mine_flg);
			jsonData.AddField("horse_id_"+i,horse.horse_id);

			jsonData.AddField("horse_name_"+i,horse.name);
			jsonData.AddField("running_style_"+i,horse.running_style);
			jsonData.AddField("sex_"+i,horse.sex);
			jsonData.AddField("age_"+i,horse.age);
			jsonData.AddField("weight_"+i,horse.weight);
			// Sent as the difference from best weight: 480 against a best of 470 gives 10.
			jsonData.AddField("bear_weight_"+i, horse.weight - horse.best_weight);
			jsonData.AddField("owner_"+i,horse.owner_name);
			jsonData.AddField("jockey_"+i,horse.jockey_short_name);
			int abilityFlag = 0;
			// Negative ability states are sent as 0.
			if ( horse.abilityState > 0 ) abilityFlag = horse.abilityState;
			jsonData.AddField("ability_exist_"+i,abilityFlag);
			jsonData.AddField("expect_speed_"+i,oddsSpeedList[i]);
			jsonData.AddField("expect_stamina_"+i,oddsStaminaList[i]);
			jsonData.AddField("expect_accelate_"+i,oddsAccelateList[i]);
			jsonData.AddField("expect_spirit_"+i,oddsSpiritList[i]);
			// Rank shifted to zero-based: ranking 1 is sent as 0.
			jsonData.AddField("expect_odds_"+i,horse.oddsRanking - 1);
			// Odds sent as integer tenths: 4.5 becomes 45.
			jsonData.AddField("odds_"+i,(int)(horse.odds*10));
			
			if(highestOdds > (int)(horse.odds*10)){
				highestOdds = (int)(horse.odds*10);
				topRank = i;
			}
		}
		jsonData.AddField("topRank",topRank);
		jsonData.AddField("raceName",raceData.name);
		
		string json = jsonData.Print(false);
		int onlineRaceType = oneRaceData.raceData.online_race_type;
		// Types without a case leave webView.page as it was.
		switch (onlineRaceType){
		case 0:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace/information";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 1:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "friendrace/information";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 2:
			// Only types 2 and 3 add query parameters to the page.
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "ev_impact/information?type_id="+layerOnlineRaceMain.getOnlineRaceTypeId()+"&common_id="+layerOnlineRaceMain.getOnlineRaceCommonId();
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 3:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "onlinerace2/information?type_id="+layerOnlineRaceMain.getOnlineRaceTypeId();
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 4:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "adventrace/information";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 6:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "quickrace/information";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 9:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championship/information";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		case 10:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page = "championshipTeam/information";
			SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = pushBackButton;
			break;
		}

		// The JSON is escaped because it is appended as one value of the form-style postData
		// string.
		string escJson = System.Uri.EscapeDataString(json);
		SingletonMonoBehaviour<DataManager>.Instance.webView.postData 	= "running_style="+running_style+"&weather_id="+oneRaceData.raceData.weather+"&racetrack_id="+oneRaceData.raceData.racetrack_id+"&track_condition="+track_condition+"&odds="+odds+"&oddsRank="+oddsRank+"&horseNum="+horseNum+"&horseCount="+oneRaceData.horseDataList.Count+"&json_string="+escJson;

		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		
		// A back button is shown here, and pushBackButton handles it.
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.callBack 	= pushButton;
		
		// The current scene is disabled under the pushed web view; pushButton's fallback branch
		// pops it and enables the scene again.
		SingletonMonoBehaviour<SceneManager>.Instance.disable();
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView");
	}

	/**
	 * ボタン押したから戻る
	 */
	public void pushBackButton(){
		// Leaves the race flow for the top scene.
		layerOnlineRaceMain.changePhaseTopScene(true);
	}
	
	/**
	 * パドックフェーズの初期化
	 */
	private void initPaddockPhase(){
		
		layerPaddockObject = Instantiate(Resources.Load("prefabs/layers/layerPaddock")) as GameObject;
		LayerPaddock layerPaddock = layerPaddockObject.GetComponent<LayerPaddock>();
		
		// Scene直下の場合はこれが必要
		layerPaddock.transform.SetParentNormalize( DependentScene.transform );

		// Reuses the speedsList built in Start, so the paddock shows the same values the odds came
		// from.
		layerPaddock.Initialize(oneRaceData,speedsList);
		
		// callBackPaddockEnd destroys this layer and returns to TITLE.
		layerPaddock.OnPushBackButtonEvent+=callBackPaddockEnd;
	}
	
	/**
	 * タイトルフェーズ更新
	 */
	private void updateTitlePhase(){ }
	/**
	 * 指標フェーズ更新
	 */
	private void updateIndicationPhase(){}
	/**
	 * パドックフェーズ更新
	 */
	private void updatePaddockPhase(){ }
	/**
	 * 新聞フェーズ更新
	 */
	private void updateNewspaperPhase(){ }
	
	private void OnGUI()
	{
	}
	
	/**
	 * パドック画面終了
	 */
	public void callBackPaddockEnd()
	{
		Destroy(layerPaddockObject);
		layerPaddockObject = null;
		
		// タイトルへ戻す
		changePhase(PHASE.TITLE);
	}	
	
	/**
	 * コールバック関数
	 * @param String result レスポンスで来たデータ
	 */
	public void pushButton(string result){
		
		// The web view's result must hold a numeric "phase": 3 goes to the race, 1 to the paddock,
		// 0 back to the title, and anything else pops the web view.
		Hashtable json = UtilityFunction.jsonStringToHashtable(result);
		
		string phaseString = json["phase"].ToString();
		// int.Parse throws if phase is missing or not numeric.
		int phase = int.Parse(phaseString);
		
		Debug.Log ("LayerRaceInformation button ===================!!!!!!!!!!!!!========= " + phase);
		
		//スキップ
		if(phase == 3){
			layerOnlineRaceMain.changePhaseRace(true,lookedPadockFlg);
		}
		//パドック
		else if(phase == 1){
			Debug.Log("!!!!!!!!!!! PADDOCK !!!!!!!!!!!!");
			
			// The paddock is created on the next Update, not here.
			changePhase(PHASE.PADDOCK);
		}
		//戻る
		else if(phase == 0){
			Debug.Log("!!!!!!!!!!! TITLE !!!!!!!!!!!!");
			
			changePhase(PHASE.TITLE);
		}
		//それ以外(戻り先お好み)
		else{
			SingletonMonoBehaviour<SceneManager>.Instance.pop();
			SingletonMonoBehaviour<SceneManager>.Instance.enable();
		}
	}

	/**
	 * タイトルフェーズに移行
	 */
	public void changePhaseTitle(){
		changePhase(PHASE.TITLE);
	}
	
	/**
	 * DataManagerを更新する関数
	 */
	private void createRaceTitleWebView()
	{
		//Scene表示
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName 	= "VSレース";
		// Unlike initTitlePhase, this sets no postData, hides the back button, and gives type 3 no
		// type_id.
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps 		= "web";
		
		switch (oneRaceData.raceData.online_race_type){
		case 0:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "onlinerace/information";
			break;
		case 1:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "friendrace/information";
			break;
		case 2:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "ev_impact/information?type_id="+layerOnlineRaceMain.getOnlineRaceTypeId()+"&common_id="+layerOnlineRaceMain.getOnlineRaceCommonId();
			break;
		case 3:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "onlinerace2/information";
			break;
		case 4:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "adventrace/information";
			break;
		case 6:
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "quickrace/information";
			break;
		case 9:// チャンピオンレース（個人）
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "championship/information";
			break;

		case 10:// チャンピオンレース（団体）
			SingletonMonoBehaviour<DataManager>.Instance.webView.page 		= "championshipTeam/information";
			break;
		}

		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose 	= false;
		
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack 	= false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.callBack 		= pushButton;
		SingletonMonoBehaviour<DataManager>.Instance.webView.type 			= DataManager.WebView.TYPE.RED;
		
		SingletonMonoBehaviour<SceneManager>.Instance.disable();
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView");
	}

	/// <summary>
	/// Ranks horses by a weighted sum of speed, stamina, accelerate, spirit, gate and temperament,
	/// with 0 as the highest sum. Equal sums take consecutive ranks in slot order. For sums
	/// [50,80,50] the sorted list is [80,50,50], so slot 1 gets 0, slot 0 gets 1, and slot 2 finds
	/// 1 taken and gets 2.
	/// </summary>
	public int[] sortParamRank(int speedMultiply, int staminaMultiply, int accelarateMultiply, int spiritMultiply, int gateMultiply, int temperamentMultiply)
	{
		int[] tmpBasic = new int[RaceUtility.HORSE_AMOUNT] ; // 重み付けに使う
		for(int i = 0 ; i < RaceUtility.HORSE_AMOUNT ; i ++)
		{
			// nowSpeed and nowStamina are truncated to int before weighting.
			tmpBasic[i] = (int)speedsList[i].nowSpeed * speedMultiply + (int)speedsList[i].nowStamina * staminaMultiply + 
				speedsList[i].accelerate * accelarateMultiply + speedsList[i].spirit * spiritMultiply
					+ speedsList[i].gate * gateMultiply + speedsList[i].temperament * temperamentMultiply ;
		}
		
		int[] tmpSortA = new int[RaceUtility.HORSE_AMOUNT] ;
		tmpBasic.CopyTo(tmpSortA,0) ;
		
		// An exchange sort into descending order; tmpBasic keeps the original slot order for the
		// lookup below.
		for(int i = 0 ; i < tmpSortA.Length; i ++)
		{
			for(int j = i; j < tmpSortA.Length; j ++)
			{
				if(tmpSortA[i]<tmpSortA[j])
				{
					int temp = tmpSortA[i] ;
					
					tmpSortA[i] = tmpSortA [j] ;
					tmpSortA [j] = temp ;
				}
			}
		}
		
		int[] paramRank = new int[RaceUtility.HORSE_AMOUNT] ;
		ArrayList nowIndex = new ArrayList() ;
		for(int i = 0 ; i < RaceUtility.HORSE_AMOUNT ; i ++)
		{
			for(int j = 0 ; j < tmpSortA.Length; j ++)
			{
				// Takes the first sorted position holding this slot's sum.
				if(tmpBasic[i] == tmpSortA[j])
				{
					if(nowIndex.IndexOf(j) == -1){
						nowIndex.Add(j);
						paramRank[i] = j;
					}else{
						int tmpIndex = 1;
						// Steps past ranks already given to earlier slots with the same sum.
						for(;nowIndex.IndexOf(j+tmpIndex) != -1;tmpIndex++){}
						nowIndex.Add(j+tmpIndex);
						paramRank[i] = j+tmpIndex;
					}
					break;
				}
			}
		}
		return paramRank;
	}
}
