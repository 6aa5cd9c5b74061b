/*
 * Builds a debug race in Start. Horse status XML from LoadHorseStatus is parsed. A OneRaceData is
 * filled from the inspector fields, a course ID found by which course object is active in the
 * scene, and RaceUtility.HORSE_AMOUNT horse records. It is then handed to the RaceAllManager on
 * the same GameObject through createRaceObj. Most race and horse fields are fixed at zero, and
 * only condition, weight and ability values come from the XML.
 */
using UnityEngine;
using System.Collections;

public class DebugTrackMain : MonoBehaviour {

	/// <summary>
	/// Copied unchanged into the race distance in Start, so set it in the inspector to match the
	/// course in the scene.
	/// </summary>
	public int courseLength = 2000;
	
	/// <summary>
	/// These three inspector ints go straight into ground, inout and race_type with no range check.
	/// </summary>
	public int grassdirt;
	public int inout;
	public int raceType;

	/// <summary>
	/// Fetched from this same GameObject in Start. If the component is absent, the createRaceObj
	/// call throws NullReferenceException.
	/// </summary>
	RaceAllManager raceAllManager;

	// Use this for initialization
	void Start () {
		//	レースマネージャーを通してレース生成
		LoadHorseStatus _loadHorseStatus = new LoadHorseStatus();
		_loadHorseStatus.setHorseData();
		string xml = _loadHorseStatus.getStatusXml();

		// The node index given to getNodeString selects a horseStatus entry, so index j reads
		// horse j's values.
		XMLStringParser xmlString = new XMLStringParser(xml, "/root/horseStatus");
		OneRaceData raceData = new OneRaceData();

		//レース情報のセット
		raceData.raceData = new OneRaceRaceData();
		// Returns -1 when no known course object is active, and that value is still stored as the
		// track ID.
		raceData.raceData.racetrack_id = dynamicRetrieval();	//コースID
		raceData.raceData.ground = grassdirt;	//対象地面
		raceData.raceData.inout = inout;		//内外ラチ
		raceData.raceData.distance = courseLength;	//コース距離
		raceData.raceData.race_type = raceType;	//レースタイプ
		raceData.raceData.weather = 0;	//天気
		raceData.raceData.open_id = 0;	//開催場ID
		raceData.raceData.race_id = 	0;	//開催場ごとのユニークID
		raceData.raceData.date = 0;//開催日
		raceData.raceData.number = 0;	//開催場での何日目開催か
		raceData.raceData.name = "DEBUG RACE";	//開催レース名
		raceData.raceData.rank = 0;	//レースにつけられているランク
		raceData.raceData.age_lower = 0;	//参加条件：年齢(下限)
		raceData.raceData.age_apper = 0;	//参加条件：年齢(上限)
		// All three track conditions read trackCondition from the first horse entry (index 0), so
		// one value sets the special, dirt and grass conditions alike. int.Parse throws on
		// non-numeric text, which stops Start before the race is created.
		raceData.raceData.special_condition = int.Parse(xmlString.getNodeString(0, "trackCondition"));	//特殊馬場状態
		raceData.raceData.dirt_condition =  int.Parse(xmlString.getNodeString(0, "trackCondition"));		//ダート馬場状態
		raceData.raceData.grass_condition = int.Parse(xmlString.getNodeString(0, "trackCondition"));		//芝馬場状態
		raceData.raceData.money = 0;	//賞金(円)
		//馬ごとのステータス情報のセット
		raceData.horseDataList = new ArrayList();

		// Creates one record per horse slot, so the XML must supply a horseStatus entry for every
		// index from 0 up to HORSE_AMOUNT minus one.
		for( int j = 0 ; j < RaceUtility.HORSE_AMOUNT ; ++j )
		{
			//	馬のステータス
			OneRaceHorseData horsedata = new OneRaceHorseData();
			// Only the first horse is flagged as the player's own.
			if (j == 0) {
			 	horsedata.mine_flg = true;
			} else {
				horsedata.mine_flg = false;
			}
			// Horse numbers start at 0 here because they equal the loop index.
			horsedata.number = j;	//馬番
			horsedata.horse_id = 0;	//馬ID
			horsedata.name = xmlString.getNodeString(j, "horseName");	//馬名
			horsedata.phylesis_id = 0;	//系統ID
			horsedata.sex = 0;			//性別
			horsedata.hair_color = 0;	//毛色
			horsedata.head_whitespot = 0;//頭部白斑の有無
			horsedata.leg_whitespot_fl = 0;//左前足の白斑の有無
			horsedata.leg_whitespot_fr = 0;//右前足の白斑の有無
			horsedata.leg_whitespot_bl = 0;//左後足の白斑の有無
			horsedata.leg_whitespot_br = 0;//右後足の白斑の有無
			horsedata.generation = 0;	//世代(第○世代)
			horsedata.all_money = 0;//全収得賞金
			horsedata.reception_money = 0;//連対継続する為の最低収得賞金
			// Each int.Parse in this block throws if its node text is not an integer, and that
			// aborts the whole setup.
			horsedata.running_style = int.Parse(xmlString.getNodeString(j, "runningStyle"));//脚色
			horsedata.age = 0;//年齢(現在の入厩からの月齢)
			horsedata.g1_win_count = 0;//G1勝利回数
			horsedata.mentality = int.Parse(xmlString.getNodeString(j, "condition"));//調子
			horsedata.tired = int.Parse(xmlString.getNodeString(j, "tired"));//疲労
			horsedata.old_weight = 0;//旧体重（オッズ計算用）
			horsedata.weight = int.Parse(xmlString.getNodeString(j, "nowWeight"));//体重
								
			horsedata.stamina = int.Parse(xmlString.getNodeString(j, "stamina"));//スタミナ	
			horsedata.distance = int.Parse(xmlString.getNodeString(j, "distance"));//距離適性
			horsedata.speed = int.Parse(xmlString.getNodeString(j, "speed"));//スピード
			horsedata.accelerate = int.Parse(xmlString.getNodeString(j, "accelerate"));//加速力
			horsedata.spirit = int.Parse(xmlString.getNodeString(j, "spirit"));//根性
			horsedata.temperament = int.Parse(xmlString.getNodeString(j, "temperament"));//気性
			horsedata.gate = int.Parse(xmlString.getNodeString(j, "gate"));//ゲート
			horsedata.fr = int.Parse(xmlString.getNodeString(j, "fr"));//先行力
			horsedata.stalker = int.Parse(xmlString.getNodeString(j, "stalker"));//追込力
			horsedata.sotp = int.Parse(xmlString.getNodeString(j, "sotp"));//粘力
			horsedata.offer = int.Parse(xmlString.getNodeString(j, "offer"));//差力
			horsedata.dirt = int.Parse(xmlString.getNodeString(j, "dirt"));//ダート
			horsedata.bad_track = int.Parse(xmlString.getNodeString(j, "badTrack"));//不良地面
			horsedata.small_turning_circle = int.Parse(xmlString.getNodeString(j, "smallTurningCircle"));//小回り
			horsedata.anti_clockwise = int.Parse(xmlString.getNodeString(j, "clockwise"));//右回り
			horsedata.clockwise = int.Parse(xmlString.getNodeString(j, "antiClockwise"));//左回り
			horsedata.slope = int.Parse(xmlString.getNodeString(j, "slope"));//坂
			horsedata.best_weight = int.Parse(xmlString.getNodeString(j, "bestWeight"));//万全の体重
			horsedata.good_distance = int.Parse(xmlString.getNodeString(j, "goodDistance"));//自分の一番得意な距離
			horsedata.growth_peak = 0;//成長ピーク
			horsedata.growth_duration = 0;//成長期間
			horsedata.health = 0;//丈夫
			
			// Records are added in loop order, so a record's position in the list equals its
			// number.
			raceData.horseDataList.Add(horsedata);
		}
		
		raceAllManager = base.GetComponent<RaceAllManager>();
		// Only the race data is passed in, and the other three arguments are null.
		raceAllManager.createRaceObj( raceData , null, null, null);
	}
	
	//赤旗のドミノ倒しのステージ込みで動いている時だけ対応。
	//個別のコースパルールを入れたときはちゃんとした対応が必要。
	public int dynamicRetrieval(){
		// Courses are tested in a fixed order and the first active match wins. In a scene holding
		// two course objects, the one tested earlier decides the ID. GameObject.Find only sees
		// active objects with the exact name.
		if(GameObject.Find("courseChukyo")) {
			Debug.Log("course Chukyo");
			return 6;
		} else
		if(GameObject.Find("courseFukushima")) {
			Debug.Log("course Fukushima");
			return 2;
		} else
		if(GameObject.Find("courseHakodate")) {
			Debug.Log("course Hakodate");
			return 1;
		} else
		if(GameObject.Find("courseHanshin")) {
			Debug.Log("course Hanshin");
			return 8;
		} else
		if(GameObject.Find("courseKokura")) {
			Debug.Log("course Kokura");
			return 9;
		} else
		if(GameObject.Find("courseKyoto")) {
			Debug.Log("course Kyoto");
			return 7;
		} else
		if(GameObject.Find("courseLongChamp")) {
			Debug.Log("course LongChamp");
			return 12;
		} else
		if(GameObject.Find("courseMeydan")) {
			Debug.Log("course Meydan");
			return 11;
		} else
		if(GameObject.Find("courseNakayama")) {
			Debug.Log("course Nakayama");
			return 5;
		} else
		if(GameObject.Find("courseNiigata")) {
			Debug.Log("course Niigata");
			return 3;
		} else
		if(GameObject.Find("courseSapporo")) {
			Debug.Log("course Sapporo");
			return 0;
		} else
		if(GameObject.Find("courseTokyo")) {
			Debug.Log("course Tokyo");
			return 4;
		} else
		if(GameObject.Find("courseFunabashi")) {
			Debug.Log("course Funabashi");
			return 13;
		} else
		if(GameObject.Find("courseOi")) {
			Debug.Log("course Oi");
			return 14;
		} else
		if(GameObject.Find("courseKawasaki")) {
			Debug.Log("course Kawasaki");
			return 16;
		} else
		if(GameObject.Find("courseMorioka")) {
			Debug.Log("course Morioka");
			return 18;
		} else
		if(GameObject.Find("courseUrawa")) {
			Debug.Log("course Urawa");
			return 19;
		} else
		if(GameObject.Find("courseSeoul")) {
			Debug.Log("course Seoul");
			return 20;
		} else
		if(GameObject.Find("coursePusan")) {
			Debug.Log("course Pusan");
			return 21;
		} else
		if(GameObject.Find("courseJeju")) {
			Debug.Log("course Jeju");
			return 22;
		} else
		if(GameObject.Find("courseSantaanita")) {
			Debug.Log("course Santaanita");
			return 26;
		} else
		if(GameObject.Find("courseShatin")) {
			Debug.Log("course Shatin");
			return 27;
		} else
		if(GameObject.Find("courseAscot")) {
			Debug.Log("course Ascot");
			return 28;
		} else {
			// When nothing matches, the method logs an error and returns -1, and Start carries on
			// with that ID.
			Debug.LogError("You have not set a course prefab");
			return -1;
		}
	}
}
