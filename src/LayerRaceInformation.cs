/*
 * Runs the pre-race information screens. Start builds a RaceSpeeds per horse, derives odds and
 * per-parameter rank lists, and writes rounded odds back into the shared race data. Update then
 * drives a small phase machine: changePhase clears phaseInitFlg, so the next frame runs that
 * phase's init method once. The title and newspaper phases serialize race and horse data to JSON
 * and open a web view, whose callback pushButton records the player's indication and picks the
 * next step; the paddock phase instantiates a prefab layer instead. Start needs layerRaceMain to
 * be assigned and its race data set beforehand.
 */
using UnityEngine;
using System.Collections;
using System;

public class LayerRaceInformation : LayerRaceBase {

	public enum PHASE{
		TITLE,
		PADDOCK,
		NEWSPAPER,
		RACE,
	}

	private int horseId;
	private LayerRaceInformation.PHASE nowPhase;
	private GameObject layerPaddockObject;
	/// <summary>
	/// These per-horse arrays are all sized to RaceUtility.HORSE_AMOUNT and indexed by the horse's
	/// position in horseDataList; Start fills them.
	/// </summary>
	private float[] oddsList = new float[RaceUtility.HORSE_AMOUNT];
	public OneRaceData oneRaceData;
	private int[] oddsRankList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsSpeedList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsStaminaList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsAccelateList = new int[RaceUtility.HORSE_AMOUNT];
	private int[] oddsSpiritList = new int[RaceUtility.HORSE_AMOUNT];
	/// <summary>
	/// Per-horse speed models; Start fills every slot before any ranking reads them, and the
	/// paddock layer receives this same array.
	/// </summary>
	private RaceSpeeds[] speedsList = new RaceSpeeds[RaceUtility.HORSE_AMOUNT];
	private GameObject anchorUpObj;

	private void changePhase (LayerRaceInformation.PHASE phase){
		// Clearing the flag makes the next Update run the new phase's init method once; without it
		// the phase would switch with no screen set up.
		this.phaseInitFlg = false;
		this.nowPhase = phase;
	}
	// Use this for initialization
	private void Start () {
		this.oneRaceData = layerRaceMain.getOneRaceData ();

		//ファンファーレ再生
		SoundManager.playEnv (SoundManager.ENV.BUZZ, 0);
		SoundManager.playRaceRankFanfareJingle (this.oneRaceData.raceData.race_id, 1);

		var loadCalcRaceBase = new LoadCalcRaceBase();
		loadCalcRaceBase.getCalcRaceBaseXml( this.oneRaceData.raceData.calcRaceBaseTextVersion );

		// horseDataList must hold at least HORSE_AMOUNT entries, each a OneRaceHorseData, because
		// every slot up to that count is read and cast here.
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
			this.speedsList [i] = new RaceSpeeds();
			this.speedsList[i].initializeOdds(i,this.oneRaceData.raceData,(OneRaceHorseData)this.oneRaceData.horseDataList[i]);
		}
		// Fills oddsList and oddsRankList from the speed models just built, so this call must come
		// after the loop above.
		RaceHorses.calcOddsRank( ref speedsList, ref oddsList, ref oddsRankList, RaceUtility.HORSE_AMOUNT);

		// Each list ranks horses by a weighted sum of their speed-model values; for example the
		// speed list scores speed alone and the stamina list scores speed×3 + stamina.
		this.oddsSpeedList = this.sortParamRank(1,0,0,0,0,0);
		this.oddsStaminaList = this.sortParamRank(3,1,0,0,0,0);
		this.oddsAccelateList = this.sortParamRank(3,0,2,0,0,0);
		//オッズ計算では配分+点数が最大値32となるが、実際の計算でのスピリットは最大値40となるため補正
		this.oddsSpiritList = this.sortParamRank(3,0,0,0,1,1);

		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
			OneRaceHorseData data = (OneRaceHorseData)this.oneRaceData.horseDataList[i];
			// Odds are floored to one decimal, e.g. 3.47 → 34.7 → 34 → 3.4; the web pages later
			// receive this rounded value.
			data.odds = Mathf.Floor(oddsList[i]*10f) / 10;
			data.oddsRanking = oddsRankList[i];
		}

		// Set last, so the title init, which runs on the next Update, already sees the odds
		// written above.
		changePhase(LayerRaceInformation.PHASE.TITLE);
	}
	
	// Update is called once per frame
	private void Update () {
		// On the first frame after a phase change, the init runs once. RACE has no case here, so
		// entering it only sets the flag.
		if (!this.phaseInitFlg) {
			switch (this.nowPhase) {
			case LayerRaceInformation.PHASE.TITLE:
				initTitlePhase();
				break;
			case LayerRaceInformation.PHASE.PADDOCK:
				initPaddockPhase();
				break;
			case LayerRaceInformation.PHASE.NEWSPAPER:
				initNewspaperPhase();
				break;
			}
			this.phaseInitFlg = true;
		} else {

			// On later frames the per-phase update methods run, and all of them have empty bodies.
			switch (this.nowPhase) {
			case LayerRaceInformation.PHASE.TITLE:
				updateTitlePhase();
				break;
			case LayerRaceInformation.PHASE.PADDOCK:
				updatePaddockPhase();
				break;
			case LayerRaceInformation.PHASE.NEWSPAPER:
				updateNewspaperPhase();
				break;
			}
		}
	}
	
	private void initTitlePhase ()
	{
		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "競馬場";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		// These locals collect the player's own horse for the post data. They stay 0 if no horse
		// has mine_flg set, and if several do, the last one wins.
		int runningStyle = 0;

		int conditionId = 0;
		//グランド(0:芝/1:ダート/2:AW)
		if (oneRaceData.raceData.ground==0) {
			conditionId = oneRaceData.raceData.grass_condition;
		} else if (oneRaceData.raceData.ground==1) {
			conditionId = oneRaceData.raceData.dirt_condition;
		} else {
			conditionId = oneRaceData.raceData.aw_condition;
		}
		float odds=0;
		int oddsRank=0;
		int horseNum=0;
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		var raceData = this.layerRaceMain.getOneRaceData().raceData;//レース情報
		var horseDataList = this.layerRaceMain.getOneRaceData().horseDataList;//馬情報
		//レース情報
		json.AddField("open_id" , raceData.open_id);
		json.AddField("race_id" , raceData.race_id);
		json.AddField("track_name" , raceData.racetrack_id);
		json.AddField("round" , raceData.number);
		json.AddField("weather" , raceData.weather);
		json.AddField("distance" , raceData.distance);
		json.AddField("ground" , raceData.ground);
		if(raceData.ground==0){
			json.AddField("condition" , raceData.grass_condition);
		} else if (raceData.ground==1) {
			json.AddField("condition" , raceData.dirt_condition);
		} else {			
			json.AddField("condition" , raceData.aw_condition);
		}

		//馬情報
		int horseAmount = horseDataList.Count;
		// Keys below are suffixed with the list index (horse_name_0, horse_name_1, …), so the page
		// reads horse i from the _i fields.
		json.AddField("horse_amount" , horseAmount);

		int minOdds=99999;
		int minOddsHorseNum=0;
		// The loop runs to Count but indexes the HORSE_AMOUNT-sized rank arrays, so Count must not
		// exceed HORSE_AMOUNT. Null entries are skipped and leave gaps in the numbered keys.
		for (int i = 0; i < horseAmount; i++) {
			OneRaceHorseData oneRaceHorseData = null;//馬情報
			oneRaceHorseData = (OneRaceHorseData)horseDataList[i];
			if(oneRaceHorseData==null){continue;}
			if (oneRaceHorseData.mine_flg == true) {
				runningStyle = oneRaceHorseData.running_style;
				odds = oneRaceHorseData.odds;
				oddsRank = oneRaceHorseData.oddsRanking;
				horseNum = oneRaceHorseData.number;
			}
			json.AddField("mine_flag_" + i , oneRaceHorseData.mine_flg);
			json.AddField("horse_id_" + i , oneRaceHorseData.horse_id);
			json.AddField("horse_name_" + i , oneRaceHorseData.name);
			json.AddField("running_style_" + i , oneRaceHorseData.running_style);
			json.AddField("sex_" + i , oneRaceHorseData.sex);
			json.AddField("age_" + i , oneRaceHorseData.age);
			json.AddField("weight_" + i , oneRaceHorseData.weight);
			// Sent as current weight minus best weight; e.g. 480 and 476 give 4.
			json.AddField("bear_weight_" + i , oneRaceHorseData.weight - oneRaceHorseData.best_weight);
			json.AddField("owner_" + i , oneRaceHorseData.owner_name);
			json.AddField("jockey_" + i , oneRaceHorseData.jockey_short_name);

			int abilityExist=0;
			// A zero or negative abilityState is sent as 0.
			if(0<oneRaceHorseData.abilityState){
				abilityExist = oneRaceHorseData.abilityState;
			}

			json.AddField("ability_exist_"+ i , abilityExist);
			json.AddField("expect_speed_" + i , oddsSpeedList[i]);
			json.AddField("expect_stamina_" + i , oddsStaminaList[i]);
			json.AddField("expect_accelate_" + i , oddsAccelateList[i]);
			json.AddField("expect_spirit_" + i , oddsSpiritList[i]);
			// Sent one lower than the stored ranking.
			json.AddField("expect_odds_" + i , oneRaceHorseData.oddsRanking - 1);

			// Odds are sent as integer tenths, e.g. 3.4 → 34. The smallest value picks topRank,
			// and the strict comparison keeps the earliest index on ties.
			int odds10 = Mathf.FloorToInt(oneRaceHorseData.odds*10);
			json.AddField("odds_"  + i , odds10);
			if(minOdds>odds10){
				minOdds=odds10;
				minOddsHorseNum=i;
			}
		}

		// If every entry was null, topRank stays 0.
		json.AddField("topRank" , minOddsHorseNum);
		json.AddField("raceName" , raceData.name);

		string jsonPrint = json.Print(false);
		// Percent-encodes the JSON so its braces, quotes and ampersands don't break the
		// form-encoded post body built next.
		string encodedString = Uri.EscapeDataString(jsonPrint);

		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "race/racetitle";
		SingletonMonoBehaviour<DataManager>.Instance.webView.postData = "running_style=" + runningStyle + "&weather_id=" + oneRaceData.raceData.weather + "&racetrack_id=" + oneRaceData.raceData.racetrack_id + "&track_condition=" + conditionId + "&odds=" + odds + "&oddsRank=" + oddsRank + "&horseNum=" + horseNum + "&horseCount=" + oneRaceData.horseDataList.Count + "&json_string=" + encodedString;
		
		//チュートリアル中であれば、使用する対象ページにチュートリアル用の値をセットする.
		if( SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial != null && 
		    SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial.CompareTo( string.Empty ) != 0 ){
			// A tutorial page is replaced only when it is already set and non-empty; otherwise it
			// is left untouched.
			SingletonMonoBehaviour<DataManager>.Instance.webView.pageTutorial = "race/racetitle";
		}

		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
		// The web page's result comes back through pushButton, which decides the next phase.
		SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(this.pushButton);
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		// The current scene is disabled before the web view scene is pushed over it.
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView",false);
	}
	
	private void initPaddockPhase ()
	{
		// The paddock is an ordinary layer rather than a web view; its back button returns here
		// through callBackPaddockEnd.
		this.layerPaddockObject = UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerPaddock")) as GameObject;
		var script = this.layerPaddockObject.GetComponent<LayerPaddock>();
		script.transform.SetParentNormalize(this.DependentScene.transform);
		script.Initialize(this.oneRaceData, this.speedsList);
		script.OnPushBackButtonEvent += this.callBackPaddockEnd;
	}
	
	private void initNewspaperPhase ()
	{
		// Builds the same race and horse JSON as the title phase, minus the ability_exist fields,
		// and passes it in the page's query string instead of a post body.
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

		var raceData = this.layerRaceMain.getOneRaceData().raceData;//レース情報
		var horseDataList = this.layerRaceMain.getOneRaceData().horseDataList;//馬情報
		//レース情報
		json.AddField("open_id" , raceData.open_id);
		json.AddField("race_id" , raceData.race_id);
		json.AddField("track_name" , raceData.racetrack_id);
		json.AddField("round" , raceData.number);
		json.AddField("weather" , raceData.weather);
		json.AddField("distance" , raceData.distance);
		json.AddField("ground" , raceData.ground);
		if(raceData.ground==0){
			json.AddField("condition" , raceData.grass_condition);
		} else if (raceData.ground==1) {
			json.AddField("condition" , raceData.dirt_condition);
		} else {			
			json.AddField("condition" , raceData.aw_condition);
		}

		//馬情報
		int horseAmount = horseDataList.Count;
		json.AddField("horse_amount" , horseAmount);

		int minOdds=99999;
		int minOddsHorseNum=0;
		for (int i = 0; i < horseAmount; i++) {
			OneRaceHorseData oneRaceHorseData = null;//馬情報
			oneRaceHorseData = (OneRaceHorseData)horseDataList[i];
			if(oneRaceHorseData==null){continue;}

			json.AddField("mine_flag_" + i , oneRaceHorseData.mine_flg);
			json.AddField("horse_id_" + i , oneRaceHorseData.horse_id);
			json.AddField("horse_name_" + i , oneRaceHorseData.name);
			json.AddField("running_style_" + i , oneRaceHorseData.running_style);
			json.AddField("sex_" + i , oneRaceHorseData.sex);
			json.AddField("age_" + i , oneRaceHorseData.age);
			json.AddField("weight_" + i , oneRaceHorseData.weight);
			json.AddField("bear_weight_" + i , oneRaceHorseData.weight - oneRaceHorseData.best_weight);
			json.AddField("owner_" + i , oneRaceHorseData.owner_name);
			json.AddField("jockey_" + i , oneRaceHorseData.jockey_short_name);
			json.AddField("expect_speed_" + i , oddsSpeedList[i]);
			json.AddField("expect_stamina_" + i , oddsStaminaList[i]);
			json.AddField("expect_accelate_" + i , oddsAccelateList[i]);
			json.AddField("expect_spirit_" + i , oddsSpiritList[i]);
			json.AddField("expect_odds_" + i , oneRaceHorseData.oddsRanking - 1);
			// Truncates odds×10 to an int, which matches the title phase's floor for non-negative
			// odds, e.g. 2.5 → 25.
			json.AddField("odds_"  + i , (int)(oneRaceHorseData.odds*10));
			if(minOdds>(int)(oneRaceHorseData.odds*10)){
				minOdds=(int)(oneRaceHorseData.odds*10);
				minOddsHorseNum=i;
			}
		}

		json.AddField("topRank" , minOddsHorseNum);
		json.AddField("raceName" , raceData.name);

		string jsonPrint = json.Print(false);
		// Escaped because the JSON is appended to the page path as a query parameter.
		string encodedString = WWW.EscapeURL(jsonPrint);

		SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "競馬新聞";
		SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
		SingletonMonoBehaviour<DataManager>.Instance.webView.page = "race/racenewspaper?json_string=" + encodedString;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
		SingletonMonoBehaviour<DataManager>.Instance.webView.callBack = new DataManager.WebView.CallBack(this.pushButton);
		// The web view's back button calls changePhaseTitle, which returns to the title screen.
		SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBackCallBack = new DataManager.WebView.ButtonBackCallBack(this.changePhaseTitle);
		SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView",false);
	}
	
	// Title 
	private void updateTitlePhase ()
	{
	
	}	
	// Indication 
	private void updateIndicationPhase ()
	{
		
	}	
	// Paddock 
	private void updatePaddockPhase ()
	{
	}	
	// 新聞 
	private void updateNewspaperPhase ()
	{
	}
	


	public void callBackPaddockEnd ()
	{
		// Destroying the paddock object and going back to TITLE re-runs initTitlePhase, which
		// opens the title web view again.
		UnityEngine.Object.Destroy(this.layerPaddockObject);
		this.layerPaddockObject = null;
		changePhase(LayerRaceInformation.PHASE.TITLE);
	}
	
	public void pushButton (string result)
	{
		// result is the web page's JSON. Every phase other than 0 must also carry horse_id and
		// indication, because those fields are read without a null check.
		JSONObject json = new JSONObject(result);
		//phase：0-title,1-指示馬選択,2-新聞
		int phase = (int)json.GetField("phase").n;

		
		// Phase 0 returns before any indication is recorded.
		if (phase == 0) {
			changePhase(LayerRaceInformation.PHASE.TITLE);
			return;
		}

		int horseId = (int)json.GetField("horse_id").n;
		int indication = (int)json.GetField("indication").n;
		int param = 0;
		// param is optional. When present it is decrypted with tdesDecrypt, URL-unescaped and
		// parsed as an int, and int.Parse throws if the result is not numeric.
		if(json.GetField("param")!=null && json.GetField("param").str !=string.Empty){
			param = int.Parse ( WWW.UnEscapeURL( UtilityFunction.tdesDecrypt( json.GetField("param").str ) ) );
		}

		// The indication is stored on the shared race data before any phase switch, so it is kept
		// whichever of phases 1, 2 or 3 follows. Any other phase value stores it and stays in the
		// current phase.
		layerRaceMain.oneRaceData.addIndication(horseId, indication , param);
		
		if (phase == 3) {
			// Hands over to LayerRaceMain, which pops this layer and pushes the race layer.
			layerRaceMain.changePhaseRacePhase(true);
			return;
		}
		
		if (phase == 1) {
			changePhase(LayerRaceInformation.PHASE.PADDOCK);
			return;
		}
		
		if (phase == 2) {
			changePhase(LayerRaceInformation.PHASE.NEWSPAPER);
			return;
		}
	}
	
	public void changePhaseTitle ()
	{
		this.changePhase(LayerRaceInformation.PHASE.TITLE);
	}
	
	/// <summary>
	/// Returns each horse's rank, with 0 for the highest weighted sum of its speed-model values;
	/// the arguments are the weights.
	/// </summary>
	public int[] sortParamRank (int speedMultiply,int staminaMultiply,int accelarateMultiply,int spiritMultiply,int gateMultiply,int temperamentMultiply)
	{
		int[] betData = new int[RaceUtility.HORSE_AMOUNT];
		
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
			betData [i] = ((int)this.speedsList [i].nowSpeed * speedMultiply) + ((int)this.speedsList [i].nowStamina * staminaMultiply) + (this.speedsList [i].accelerate * accelarateMultiply) + (this.speedsList [i].spirit * spiritMultiply) + (this.speedsList [i].gate * gateMultiply) + (this.speedsList [i].temperament * temperamentMultiply);
		}
		int[] basicOddsList = new int[RaceUtility.HORSE_AMOUNT];
		betData.CopyTo (basicOddsList, 0);

		// Swaps larger values forward, leaving betData sorted high to low while basicOddsList
		// keeps the original order.
		for (int i = 0; i < betData.Length; i++) {
			for (int l = i; l < betData.Length; l++) {
				if (betData [i] < betData [l]) {
					int temp = betData [i];
					betData [i] = betData [l];
					betData [l] = temp;
				}
			}
		}
		int[] oddsRankList = new int[RaceUtility.HORSE_AMOUNT];
		ArrayList oddsList = new ArrayList ();
		// Each horse takes the sorted position of its first equal score, and ties get the next
		// unused ranks in index order. E.g. scores [5,9,5] sort to [9,5,5]: horse 1 gets 0, horse
		// 0 gets 1, and horse 2 finds 1 taken and gets 2.
		for (int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
			for (int j = 0; j < basicOddsList.Length; j++) {
				if (basicOddsList [i] == betData [j]) {
					if (oddsList.IndexOf (j) == -1) {
						oddsList.Add (j);
						oddsRankList [i] = j;
					} else {
						int s = 1;
						// Steps past ranks already handed out.
						while (oddsList.IndexOf (j + s) != -1) {
							s++;
						}
						oddsList.Add (j + s);
						oddsRankList [i] = j + s;
					}
					break;
				}
			}
		}
		return oddsRankList;
	}
}
