/*
 * Collects game-specific helpers as static members: label constants, converters from numeric horse
 * data (sex, hair colour, race record, weight, rank codes, breeding effect ids) to display strings
 * or sprite names, and texture swappers for a horse model. The converters are pure and independent
 * of one another, and no state is kept between calls. Each texture swapper builds a resource path
 * from a zero-padded number and loads it with Resources.Load. Only when both the texture and the
 * named child's Renderer exist does it write the texture into a shader slot. getHorseModelName
 * depends on getHorseAge, and getGenderString and SexString share the order set by the SEX_
 * constants.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class UtilityProject{
	// プロジェクト固有のユーティリティを纏めます
	
	// 単位系が複数
	public const string STRING_UNIT_YEN = "円";
	public const string STRING_UNIT_MAI = "枚";
	
	// タグ
	public const string STRING_GENDER_MALE		= "牡";
	public const string STRING_GENDER_FEMALE	= "牝";
	public const string STRING_GENDER_GELDING	= "セ";
	
	// 競争レースのタイトル
	public const string STRING_RACE_TITLE_NEW		= "新馬";
	public const string STRING_RACE_TITLE_NO_WIN	= "未勝利";
	public const string STRING_RACE_TITLE_PRIZE_500	= "500万以下";
	public const string STRING_RACE_TITLE_PRIZE_1000= "1000万以下";
	public const string STRING_RACE_TITLE_PRIZE_1600= "1600万以下";
	public const string STRING_RACE_TITLE_OP		= "OP";
	
	// ステータスのランク
	public const string STRING_STATUS_RANK_E		= "E";
	public const string STRING_STATUS_RANK_D		= "D";
	public const string STRING_STATUS_RANK_C		= "C";
	public const string STRING_STATUS_RANK_B		= "B";
	public const string STRING_STATUS_RANK_A		= "A";
	public const string STRING_STATUS_RANK_S		= "S";
	public const string STRING_STATUS_RANK_SS		= "SS";
	
	// 毛色
	public const string STRING_HORSE_HAIR_COLOR_TOCHIKUROGE	= "栃栗毛";
	public const string STRING_HORSE_HAIR_COLOR_KURIGE		= "栗毛";
	public const string STRING_HORSE_HAIR_COLOR_AOKAGE		= "青鹿毛";
	public const string STRING_HORSE_HAIR_COLOR_AOGE		= "青毛";
	public const string STRING_HORSE_HAIR_COLOR_KAGE		= "鹿毛";
	public const string STRING_HORSE_HAIR_COLOR_KUROKAGE	= "黒鹿毛";
	public const string STRING_HORSE_HAIR_COLOR_ASHIGE		= "芦毛";
	public const string STRING_HORSE_HAIR_COLOR_SHIROGE		= "白毛";
	
	/// <summary>
	/// 性別設定(Furlong-Data連携に合わせたもの)
	/// </summary>
	public const int SEX_STALLION	= 0;
	public const int SEX_MARE 		= 1;
	public const int SEX_GELDING 	= 2;

	/// <summary>
	/// getHorseAgeで求めた年齢
	/// </summary>
	public enum HORSE_AGE
	{
		NEW_BORN,
		ONE,
		TWO,
	}

	/// <summary>
	/// 状態の評価
	/// </summary>
	public enum QUALITY
	{
		BEST,
		GOOD,
		NORMAL,
		BAD,
	}
	
	/// <summary>
	/// 性別を表す文字を返します
	/// 　NOTE：
	/// 　現状不使用なので使用する場合はFurlong-Dataの型と比較してください
	/// </summary>
	/// <returns>
	/// 性別を表す文字(string)
	/// </returns>
	/// <param name='gender'>
	/// 性別(Furlong-Data型)※0:Stallion(牡), 1:Mare(牝), 2:Gelding(セ)
	/// </param>
	public static string getGenderString( int gender ) {
		// Only 0 and 2 are matched explicitly; every other value, 1 and any out-of-range number
		// alike, falls through to 牝.
		string genderString = string.Empty;
		if( gender == SEX_STALLION ){
			genderString = STRING_GENDER_MALE;
		}else if( gender == SEX_GELDING ){
			genderString = STRING_GENDER_GELDING;
		}else{
			genderString = STRING_GENDER_FEMALE;
		}
		return genderString;
	}
	
	/// <summary>
	/// 競走馬のレースタイトルを表す文字列を返します
	/// </summary>
	/// <returns>
	/// 競争馬の格付けを表すレースタイトル(String)
	/// </returns>
	/// <param name='runNum'>
	/// 走った回数
	/// </param>
	/// <param name='winNum'>
	/// 1着となった回数
	/// </param>
	/// <param name='totalPrize'>
	/// 獲得した賞金額
	/// </param>
	public static string getRaceTitleString(int runNum, int winNum, long totalPrize) {
		// Checks run in order and the first match wins, so runNum 0 gives 新馬 whatever winNum is,
		// and the prize tiers apply only once a horse has run and won. Each bound is inclusive:
		// totalPrize 5,000,000 gives 500万以下 and 5,000,001 gives 1000万以下. Example: runNum 6, winNum
		// 1, totalPrize 12,000,000 skips the first four branches and returns 1600万以下; anything
		// above 16,000,000 returns OP.
		string title = string.Empty;
		
		if( runNum == 0 ) {	
			title = STRING_RACE_TITLE_NEW;
			return title;
			
		}else if( runNum > 0 && winNum == 0 ) {
			title = STRING_RACE_TITLE_NO_WIN;
			return title;
			
		}else if( totalPrize <= 5000000 ) {
			title = STRING_RACE_TITLE_PRIZE_500;
			return title;
			
		}else if( totalPrize <= 10000000 ) {
			title = STRING_RACE_TITLE_PRIZE_1000;
			return title;
			
		}else if( totalPrize <= 16000000 ) {
			title = STRING_RACE_TITLE_PRIZE_1600;
			return title;
			
		}else {
			return STRING_RACE_TITLE_OP;
		}
	}
	
	/// <summary>
	/// 毛色の文字列を返します
	/// </summary>
	/// <returns>
	/// 毛色の文字列
	/// </returns>
	/// <param name='horseHairColor'>
	/// 毛色(Furlong-Data型)
	/// </param>
	public static string getHorseHairColor( int horseHairColor ) {
		// The input codes are not in display order: 1 栗毛, 2 栃栗毛, 3 鹿毛, 4 黒鹿毛, 5 青鹿毛, 6 青毛, 7 芦毛, 8
		// 白毛. Any other code, including 0, returns an empty string.
		string color = string.Empty;
		if( horseHairColor == 2 ){
			color = STRING_HORSE_HAIR_COLOR_TOCHIKUROGE;
		}else if( horseHairColor == 1 ){
			color = STRING_HORSE_HAIR_COLOR_KURIGE;
		}else if( horseHairColor == 5 ){
			color = STRING_HORSE_HAIR_COLOR_AOKAGE;
		}else if( horseHairColor == 6 ){
			color = STRING_HORSE_HAIR_COLOR_AOGE;
		}else if( horseHairColor == 3 ){
			color = STRING_HORSE_HAIR_COLOR_KAGE;
		}else if( horseHairColor == 4 ){
			color = STRING_HORSE_HAIR_COLOR_KUROKAGE;
		}else if( horseHairColor == 7 ){
			color = STRING_HORSE_HAIR_COLOR_ASHIGE;
		}else if( horseHairColor == 8 ){
			color = STRING_HORSE_HAIR_COLOR_SHIROGE;
		}
		
		return color;
	}
	
	/// <summary>
	/// 競走馬の体のテクスチャーを差し替えます
	/// 　注意：
	/// 　左右対称な模様は差し替わりません（鹿毛・栗毛・黒鹿毛）
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// 競走馬の毛色(Furlong-Data準拠)
	/// </param>
	public static void setHorseTextureBody( GameObject horseObject, int color ) {
		// The resource number is the colour code plus one, padded to two digits: colour 0 loads
		// horse_body_01 and colour 9 loads horse_body_10.
		string colorText = string.Format("{0:D2}",color+1);
		string texturePath = "textures/horseAdult/body/horse_body_"+colorText;
		// Resources.Load returns null for a missing path, and the Unity truthiness test on the
		// result turns a missing texture into a silent no-op.
		var body = Resources.Load(texturePath) as Texture;
		if(body) {
			// A child named body must exist directly under horseObject, since a null result from
			// transform.Find would make GetComponent throw.
			Renderer renderer = horseObject.transform.Find("body").GetComponent<Renderer>();
			if(renderer) {
				// Renderer.material gives this renderer its own material instance, so other horses
				// sharing the material asset keep their texture.
				renderer.material.SetTexture("_MainTex",body);
			}
		}
	}
	
	/// <summary>
	/// 競走馬の当歳（体・たてがみ）のテクスチャーを差し替えます
	/// 　注意：
	/// 　毛色の数字だと怪しい模様
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// 競走馬の毛色(Furlong-Data準拠)
	/// </param>
	public static void setHorseTextureBaby( GameObject horseObject, int color ) {
		// Uses the same colour plus one numbering as setHorseTextureBody, and the body and mane
		// files share that suffix, e.g. colour 2 loads horsebaby_body_03 and horsebaby_hair_03.
		string colorText = string.Format("{0:D2}",color+1);
		Texture body = Resources.Load("textures/horseBaby/body/horsebaby_body_"+colorText) as Texture;
		Texture mane = Resources.Load("textures/horseBaby/body/horsebaby_hair_"+colorText) as Texture;
		// Both textures must load or neither is applied, so the model never gets a body without
		// its matching mane.
		if(body && mane) {
			Renderer renderer = horseObject.transform.Find("Reference").GetComponent<Renderer>();
			if(renderer) {
				// The Reference renderer must have at least two material slots: slot 0 takes the
				// body texture and slot 1 the mane.
				renderer.materials[0].SetTexture("_MainTex",body);
				renderer.materials[1].SetTexture("_MainTex",mane);
			}
		}
	}
	
	/// <summary>
	/// 競走馬のメンコのテクスチャーを差し替えます
	/// 　注意：
	/// 　毛色の数字だとデカールの色が怪しい(鹿毛と青鹿毛など)
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// 毛色
	/// </param>
	public static void setHorseTextureMenko( GameObject horseObject, int color ) {
		// Unlike the body textures, the colour is used without adding one: colour 3 loads
		// horse_menko_03.
		string colorText = string.Format("{0:D2}",color);
		string texturePath = "textures/horseAdult/menko/horse_menko_"+colorText;
		var body = Resources.Load(texturePath) as Texture;
		if(body) {
			Renderer renderer = horseObject.transform.Find("menko_shadowroll").GetComponent<Renderer>();
			if(renderer) {
				// The menko goes into _DecalTex, while setHorseTextureShadowRoll writes _MainTex
				// on the same menko_shadowroll renderer, so the two calls layer on one material
				// instead of replacing each other.
				renderer.material.SetTexture("_DecalTex",body);
			}
		}
	}
	
	/// <summary>
	/// 競走馬のシャドーロールのテクスチャーを差し替えます
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// 競走馬の色(0-4)
	/// </param>
	public static void setHorseTextureShadowRoll( GameObject horseObject, int color ) {
		string colorText = string.Format("{0:D2}",color);
		// Colour 4, for example, loads textures/horseAdult/shadowroll/horse_ShadowRoll_04.
		string texturePath = "textures/horseAdult/shadowroll/horse_ShadowRoll_"+colorText;
		var body = Resources.Load(texturePath) as Texture;
		if(body) {
			Renderer renderer = horseObject.transform.Find("menko_shadowroll").GetComponent<Renderer>();
			if(renderer) {
				renderer.material.SetTexture("_MainTex",body);
			}
		}
	}
	
	/// <summary>
	/// 競走馬のバンテージのテクスチャーを差し替えます
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// バンテージの色
	/// </param>
	public static void setHorseTextureVantage( GameObject horseObject, int color ) {
		string colorText = string.Format("{0:D2}",color);
		// Colour 2, for example, loads textures/horseAdult/vantage/horse_bandage_02, which is
		// applied to the child named bantage.
		string texturePath = "textures/horseAdult/vantage/horse_bandage_"+colorText;
		var body = Resources.Load(texturePath) as Texture;
		if(body) {
			Renderer renderer = horseObject.transform.Find("bantage").GetComponent<Renderer>();
			if(renderer) {
				renderer.material.SetTexture("_MainTex",body);
			}
		}
	}
	
	/// <summary>
	/// 競走馬のゼッケンのテクスチャーを差し替えます
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// 競走馬の色(0-8)
	/// </param>
	public static void setHorseTextureSaddleCloth( GameObject horseObject, int color ) {
		string colorText = string.Format("{0:D2}",color);
		// The cloth colour goes into _MainTex of the zekken renderer; setHorseTextureZekkenNumber
		// puts the number into _DecalTex of that same renderer, so the two combine on one
		// material.
		string texturePath = "textures/horseAdult/zekken/horse_zekken_"+colorText;
		var body = Resources.Load(texturePath) as Texture;
		if(body) {
			Renderer renderer = horseObject.transform.Find("zekken").GetComponent<Renderer>();
			if(renderer) {
				renderer.material.SetTexture("_MainTex",body);
			}
		}
	}
	
	/// <summary>
	/// 競走馬のゼッケン番号のテクスチャーを差し替えます
	/// </summary>
	/// <param name='horseObject'>
	/// 競走馬のオブジェクト
	/// </param>
	/// <param name='color'>
	/// ゼッケンの色
	/// </param>
	/// <param name='number'>
	/// 競走馬のナンバー(0-16)
	/// </param>
	public static void setHorseTextureZekkenNumber( GameObject horseObject, int color, int number ) {
		// number is padded to two digits and colour picks a prefix: 2 gives B_, 1 gives W_, 5
		// gives Y_, anything else none. Example: colour 1, number 7 loads
		// textures/horseAdult/number/horse_numberW_07, while colour 0, number 12 loads
		// horse_number12.
		string numberText = string.Format("{0:D2}",number);
		string colorText = string.Empty;
		if(color == 2) {
			colorText = "B_";
			
		} else if(color == 1) {
			colorText = "W_";
			
		} else if(color == 5) {
			colorText = "Y_";
		}
		
		string texturePath = "textures/horseAdult/number/horse_number"+colorText+numberText;
		var body = Resources.Load(texturePath) as Texture;
		if(body) {
			Renderer renderer = horseObject.transform.Find("zekken").GetComponent<Renderer>();
			if(renderer) {
				renderer.material.SetTexture("_DecalTex",body);
			}
		}
	}
	
	/// <summary>
	/// 競走馬の体重を文字列で取得
	/// </summary>
	/// <param name="now">今の体重(kg)</param>
	/// <param name="best">ベスト体重(kg)</param>
	/// <param name="defaultColor">基本文字列(初期：白)</param>
	public static string getWeightString(int now, int best, string defaultColor = "FFFFFF"){
		// The sign and size of now minus best pick the suffix, and best 0 is treated as having no
		// reference, so it always shows ±0. A gap of 4 kg or more is wrapped in hex colour tags,
		// red for a gain and blue for a loss, and closed with defaultColor to restore the normal
		// text colour. Examples: 480 and 474 give 480kg([FF0000]+6[FFFFFF]); 470 and 473 give
		// 470kg(-3); 470 and 0 give 470kg(±0).
		string weightString = string.Empty + now + "kg";
		if(best == 0 || now == best){
			weightString += "(±0)";
		}else{
			if(Math.Abs(now - best) >= 4){
				if(now >= best){
					weightString += "([FF0000]+" + (now - best) + "[" + defaultColor + "])";
				}else{
					weightString += "([1E90FF]-" + (best - now) + "[" + defaultColor + "])";
				}
			}else{
				if(now >= best){
					weightString += "(+" + (now - best) + ")";
				}else{
					weightString += "(-" + (best - now) + ")";
				}
			}
		}
		return weightString;
	}

	/// <summary>
	/// Builds the same bracketed difference as getWeightString but without the leading weight and
	/// kg, e.g. now 470, best 476 gives ([1E90FF]-6[FFFFFF]).
	/// </summary>
	public static string getWeightPulsMinusString(int now, int best, string defaultColor = "FFFFFF") {
		var weightString = string.Empty;
		
		if(best == 0 || now == best){
			weightString += "(±0)";
		}else{
			if(Math.Abs(now - best) >= 4){
				if(now >= best){
					weightString += "([FF0000]+" + (now - best) + "[" + defaultColor + "])";
				}else{
					weightString += "([1E90FF]-" + (best - now) + "[" + defaultColor + "])";
				}
			}else{
				if(now >= best){
					weightString += "(+" + (now - best) + ")";
				}else{
					weightString += "(-" + (best - now) + ")";
				}
			}
		}
		return weightString;
	}

	/// <summary>
	/// 馬の状態と日付から使用モデル名を取得
	/// </summary>
	/// <returns>リソース内の馬のモデル名</returns>
	/// <param name="state">馬の状態</param>
	/// <param name="age">年齢</param>
	/// <param name="date">日数(使用しない)</param>
	public static string getHorseModelName(int state, int age, int date = 0)
	{
		// Starts from the adult model and switches to the baby model only for state 0 with a
		// computed year below 1, so every other state uses the adult model whatever the age.
		string name = "horseAdultHi";
		
		if(state == 0)         // 現役
		{
			// Through getHorseAge, ages 0 to 39 give year 0 and select horseBabyHi, while 40 and
			// above give 1 or more and keep the adult model.
			int year = getHorseAge(age, date);
			if(year < 1)                           // 1歳未満(Furlong生後8ヶ月から)
			{
				name = "horseBabyHi";

			}
		}

		
		return name;
	}
	
	/// <summary>
	/// 年齢・日数から馬の年齢を算出
	/// </summary>
	/// <param name="age">年齢</param>
	/// <param name="date">日数(使用しない)</param>
	/// <returns>馬の年</returns>
	public static int getHorseAge(int age, int date = 0)
	{
		// Integer division truncates: age 0 to 39 gives 0, 40 to 87 gives 1, and 88 gives 2. date
		// takes no part in the result.
		return (age + 8) / 48;
	}
	

	public static int getPlatformId()
	{

		return Define.PLATFORM_ID;	
	}

	/// <summary>
	/// 金額に単位を付けた文字列を返します
	/// </summary>
	/// <param name="shell">金額</param>
	/// <param name="unitFlag">単位を付けるかどうか</param>
	public static string getShellString(int shell, bool unitFlag = true)
	{
		// shell is split into 億 for each full 10000 and 万 for the remainder, and a zero remainder
		// is dropped. Examples: 12345 gives 1億2345万Ｇ, 20000 gives 2億Ｇ, 500 gives 500万Ｇ. Zero and
		// negative amounts give 0Ｇ because the shell > 0 test sends them to the 0 branch.
		string shellString = string.Empty;

		if(shell >= 10000)
		{
			shellString += (int)(shell / 10000);
			shellString += "億";
		}

		if(shell > 0)
		{
			if((shell % 10000) > 0)
			{
				shellString += (shell % 10000);
				shellString += "万";
			}
		}
		else
		{
			shellString += "0";
		}

		if(unitFlag)
		{
			shellString += "Ｇ";
		}

		return shellString;
	}

	/// <summary>
	/// ステータスDB内のライフランクからImageのSpriteを決定
	/// </summary>
	/// <returns>Spriteの名前</returns>
	/// <param name="status">ステータスDBを参照するクラス</param>
	public static string getClassSpriteName(HorseBase.STATUS status)
	{
		// Maps lifeRank 1 to 7 to class sprites and sends everything else to FarmStatusClassChild.
		// Unlike the int overload it has no case for 8 or 9, so those ranks show as Child here.
		string spriteName = string.Empty;
		switch(status.lifeRank)
		{
		case 1:        spriteName = "FarmStatusClassNew";  break;
		case 2:        spriteName = "FarmStatusClassNoWin";  break;
		case 3:        spriteName = "FarmStatusClass500";  break;
		case 4:        spriteName = "FarmStatusClass1000";  break;
		case 5:        spriteName = "FarmStatusClass1600";  break;
		case 6:        spriteName = "FarmStatusClassOpen";  break;
		case 7:        spriteName = "FarmStatusClassBreeding";  break;
		default:       spriteName = "FarmStatusClassChild"; break;
		}

		return spriteName;
	}

	/// <summary>
	/// ライフランクからImageのSpriteを決定
	/// </summary>
	/// <returns>Spriteの名前(例：FarmStatusClassNew)</returns>
	/// <param name="lifeRank">ライフランク</param>
	public static string getClassSpriteName(int lifeRank)
	{
		// Same table as the STATUS overload plus 8 for Stallion and 9 for Rental; 0, negatives and
		// anything above 9 fall to FarmStatusClassChild.
		string spriteName = string.Empty;
		switch(lifeRank)
		{
		case 1:        spriteName = "FarmStatusClassNew";  break;
		case 2:        spriteName = "FarmStatusClassNoWin";  break;
		case 3:        spriteName = "FarmStatusClass500";  break;
		case 4:        spriteName = "FarmStatusClass1000";  break;
		case 5:        spriteName = "FarmStatusClass1600";  break;
		case 6:        spriteName = "FarmStatusClassOpen";  break;
		case 7:        spriteName = "FarmStatusClassBreeding";  break;
		case 8:        spriteName = "FarmStatusClassStallion";  break;
		case 9:        spriteName = "FarmStatusClassRental";  break;
		default:       spriteName = "FarmStatusClassChild"; break;
		}

		return spriteName;
	}

	/// <summary>
	/// ランクからImageのSpriteを決定
	/// </summary>
	/// <returns>Spriteの名前</returns>
	/// <param name="rank">ランク</param>
	public static string getRankSpriteName(int rank)
	{
		// rank must equal one of the listed codes exactly, e.g. 11 gives DPlus and 42 gives AA;
		// any other value, such as 12 or 61, returns FarmStatusRankUnknown.
		string spriteName = string.Empty;
		switch(rank)
		{
		case 0:      spriteName = "FarmStatusRankP";      break;
		case 10:     spriteName = "FarmStatusRankD";      break;
		case 11:     spriteName = "FarmStatusRankDPlus";  break;
		case 20:     spriteName = "FarmStatusRankC";      break;
		case 21:     spriteName = "FarmStatusRankCPlus";  break;
		case 30:     spriteName = "FarmStatusRankB";      break;
		case 31:     spriteName = "FarmStatusRankBPlus";  break;
		case 40:     spriteName = "FarmStatusRankA";      break;
		case 41:     spriteName = "FarmStatusRankAPlus";  break;
		case 42:     spriteName = "FarmStatusRankAA";     break;
		case 50:     spriteName = "FarmStatusRankS";      break;
		case 51:     spriteName = "FarmStatusRankSPlus";  break;
		case 52:     spriteName = "FarmStatusRankSS";     break;
		case 53:     spriteName = "FarmStatusRankSSPlus"; break;
		case 60:     spriteName = "FarmStatusRankSSS";    break;
		default:     spriteName = "FarmStatusRankUnknown"; break;
		}

		return spriteName;
	}

	/// <summary>
	/// ランク数から能力判断コメント、ウィンドウネームを取得
	/// </summary>
	/// <returns>能力判断コメント</returns>
	/// <param name="rankCapacity">ランク数(2桁数)</param>
	/// <param name="windowName">アセットバンドルウィンドウ名</param>
	public static string getComment(int rankCapacity, out string windowName)
	{
		// NOTE：
		// Furlong内のResource/Text/data/comment.txtの「育成馬：能力コメント」に合わせてコメント追加

		string comment = string.Empty;
		// windowName is an out parameter, so it has to be assigned before returning; no case sets
		// it to anything but empty.
		windowName = string.Empty;
		// Only 50, 51 and 52 get their own text; 40 to 42, 30 to 31 and 20 to 21 share one
		// sentence per group, and 10, 11 and every unlisted value, including 53 and 60, share the
		// default sentence.
		switch(rankCapacity)
		{
		case 52:     comment += "空が、大地が、この馬の誕生を祝福しています！1000年に一度の奇跡の馬が誕生しました！";   break;
		case 51:     comment += "生まれながら王者の風格を備えています！この馬は間違いなく100年に一度の名馬です！";       break;
		case 50:     comment += "この気品、この風格！この馬は間違いなく10年に一度の名馬となるでしょう！";                 break;
		case 40:
		case 41:
		case 42:     comment += "溢れんばかりの才能を感じます！大舞台での活躍を期待しましょう！";                               break;
		case 30:
		case 31:     comment += "素晴らしい雰囲気を持っています。活躍が期待できそうですね！";                   break;
		case 20:
		case 21:     comment += "かなり期待ができそうです。大事に育てましょう！";                   break;
		case 10:
		case 11:
		default:     comment += "立派な競走馬に育って欲しいですね。";                   break;
		}

		return comment;
	}

	/// <summary>
	/// 配合相性効果IDからコメントを返却
	/// </summary>
	/// <returns>コメント</returns>
	/// <param name="i_breedEffectId">配合種類ID</param>
	/// <param name="i_inbreedHorseName">影響を与える先祖馬名</param>
	public static string getBreedComment(int i_breedEffectId, string i_inbreedHorseName)
	{
        string trimInbreedHorseName = string.Empty;
        if (i_inbreedHorseName != string.Empty)
        {
            // 半角スペースを全角スペースに変換
            trimInbreedHorseName = Regex.Replace(i_inbreedHorseName, " ", "　");
            trimInbreedHorseName = "「" + trimInbreedHorseName + "」";
        }

		// NOTE：
		// Furlong内のResource/Text/data/comment.txtの「育成馬：相性コメント」に合わせてコメント追加
		
		switch(i_breedEffectId)
		{
		case 301: return "スピードに非常に秀でた血統です。高いスピード能力が期待できそうですね。";
		case 302: return "スタミナに非常に秀でた血統です。豊富なスタミナが期待できそうですね。";
		case 303: return "瞬発力に非常に秀でた血統です。キレのある末脚を引き継いで欲しいですね。";
		case 304: return "闘争心が非常にあふれる血統です。根性のある子が生まれそうですね。";
		case 305: return "非常に落ち着いた血統です。素直な仔が生まれそうですね。";
		case 98: return "KGVI&QES馬同士の幻の配合ですよ！世界を震撼させる名馬の誕生を期待しましょう。";
		case 99: return "BCクラシック馬同士の恐るべき配合ですよ！究極のパワーと持久力を持つ産駒が期待できますね。";
		case 100: return "凱旋門賞馬同士の奇跡の配合ですよ！世界の競馬史を塗り替える名馬の誕生を期待しましょう。";
		case 101: return "三冠馬同士の夢の配合ですよ！この仔にも三冠の期待がかかりますね。";
		case 102: return "殿堂馬同士の期待の配合ですよ！これは楽しみですね。";
		case 103: return "極めて相性の良い配合です。大物が期待できますよ。";
		case 104: return "スプリンターの血統です。高いスピード能力が期待できそうですね。";
		case 105: return "重厚なステイヤーの血統です。豊富なスタミナが期待できそうですね。";
		case 106: return "瞬発力に秀でた血統です。キレのある末脚を引き継いで欲しいですね。";
		case 107: return "闘争心あふれる血統です。根性のある子が生まれそうですね。";
		case 108: return "完全なるダート血統です。ダート適性の高い子が期待できますよ。";
		case 109: return "代々続くエリート血統です。良血の期待にこたえて欲しいですね。";
		case 110: return "地に足のついた血統です。雑草魂を受け継ぎそうですね。";
		case 111: return "落ち着いた血統です。素直な仔が生まれそうですね。";
		case 112: return "丈夫な血統ですね。元気な仔が生まれそうですよ。";
		case 113: return "パワーに満ちた血統です。道悪も坂も苦にしない仔が生まれそうですね。";
		case 116: return trimInbreedHorseName + "の奇跡の血量ですね！大きな効果に期待しましょう。";
		case 117: return trimInbreedHorseName + "のインブリードが発生しますね。効果に期待しましょう。";
		case 118: return trimInbreedHorseName + "のインブリードがありますが、特に効果は無さそうですね。";
		case 114: return "おお、トリプルニックスが発生していますよ！これは非常に相性の良い配合ですよ。";
		case 115: return "ダブルニックスが発生していますね！これはなかなか相性の良い配合ですよ。";
		case 119: return "シングルニックスが発生しますね。そこそこ相性の良い配合ですよ。";
		case 120: return "アウトブリード配合ですね。元気な仔が生まれそうですね。";
		case 121: return "ラインブリードが発生しています。大物が出るかもしれませんよ！";
		case 122: return "極めて相性の良い配合です。切れ味のある大物が期待できますね。";
			// その他
		default: return string.Empty;
		}
	}
	
	// URLからロビーから試合へ進むかどうか
	public static bool ShouldLaunchOnlineRace(string i_url) {
		// Case-sensitive prefix test: a string starting with online returns true, while Online or
		// a leading space returns false. A null i_url throws NullReferenceException.
		return (i_url.StartsWith("online"));
	}
	
	/// <summary>
	/// 性別を表す文字
	/// </summary>
	public static string[] SexString = new string[]
	{
		"牡",
		"牝",
		"セ",
	};
}
