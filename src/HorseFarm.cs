/*
 * Animates a horse in the farm scene and textures it by its GameObject name. Start plays the wait
 * loop and arms a countdown. Each Update applies any pending texture change, then runs
 * updateFarmAnime, or updateStatusAnime while statusMode is set. updateFarmAnime has two phases:
 * the default phase counts down once per frame and then plays one random one-shot clip, and the
 * return phase waits for that clip to end, restores the looping first entry of animeList and
 * rearms the countdown. setUpAnime fills animeList and registers the clip names and folder path
 * with Anime.
 */
using System;
using UnityEngine;
public class HorseFarm : HorseBase {
	public const int ANIME_TIME_BEGIN = 100;					//!< 次のアニメーション変更までの最低時間
	public const int ANIME_TIME_END = 200;						//!< 次のアニメーション変更までの最大時間

	//---------------------------------------------
	// プロトタイプ宣言
	//---------------------------------------------
	//implements MonoBehaviour.
	void Start () {
		updateTexture();

		//アニメーション
		Anime.playAnimationNow(animeList[ANIME_WAIT] as string, 0f, WrapMode.Loop);
		// Playback rate is drawn from 0.75 to 1.25 here and again on every later clip change.
		Anime.speed = UnityEngine.Random.Range(0.75f,1.25f);
		// The first countdown uses 0 as its lower bound instead of ANIME_TIME_BEGIN.
		setAnimationRunCount(0, ANIME_TIME_END);
		setAnimationPhase(ANIME_PHASE_DEFAULT);
	}
	
	//implements MonoBehaviour.
	void Update () {
		//ステータスに依存する描画情報の更新
		if(updateTextureFlag){
			updateTextureFlag = false;
			setTexture();
		}
		
		// While statusMode is set, the farm countdown is not decremented, so it resumes where it
		// stopped.
		if(!statusMode){
			updateFarmAnime();
		}else{
			updateStatusAnime();
		}

	}
	
	/// <summary>
	/// 牧場シーンでのアニメーション管理処理
	/// </summary>
	private void updateFarmAnime(){
		if(animationPhase == ANIME_PHASE_DEFAULT){
			//何秒後にアニメーションを実行するか判定
			animationCount--;
			if(animationCount <= 0){
				//条件を満たしたら、アニメーションを実行
				Anime.crossFadeSpeed = 0.3f;
				
				// Random.Range with ints excludes the maximum, so this rolls 0 to 4 and plays
				// animeList entries 1 to 5 once; a roll of 2 plays entry 3. Entries 6 and 7 are
				// never picked here.
				switch(UnityEngine.Random.Range(0,5)){
				case 0:
					Anime.changeAnimationNow(animeList[1] as string, WrapMode.Once);
					break;
				case 1:
					Anime.changeAnimationNow(animeList[2] as string, WrapMode.Once);
					break;
				case 2:
					Anime.changeAnimationNow(animeList[3] as string, WrapMode.Once);
					break;
				case 3:
					Anime.changeAnimationNow(animeList[4] as string, WrapMode.Once);
					break;
				case 4:
					Anime.changeAnimationNow(animeList[5] as string, WrapMode.Once);
					break;
				}

				Anime.speed = UnityEngine.Random.Range(0.75f,1.25f);
				setAnimationPhase(ANIME_PHASE_RETURN);

			}
		}else if(animationPhase == ANIME_PHASE_RETURN){
			if(Anime.isAnimation() == false){
				//アニメーションが終わったら、状態を元に戻す
				Anime.crossFadeSpeed = 0.3f;
				// Entry 0 is the Standby clip that setUpAnime adds first.
				Anime.changeAnimationNow(animeList[0] as string, WrapMode.Loop);
				Anime.speed = UnityEngine.Random.Range(0.75f,1.25f);
				setAnimationRunCount(ANIME_TIME_BEGIN, ANIME_TIME_END);
				setAnimationPhase(ANIME_PHASE_DEFAULT);
			}
		}
	}
	
	/// <summary>
	/// アニメーションの初期化処理
	/// </summary>
	override protected void setUpAnime(){
		string path = string.Empty;
		// Substring(0,9) throws if the name is shorter than nine characters. A name starting with
		// none of the prefixes adds no clips and leaves path empty.
		string type = this.gameObject.name.Substring(0,9);
		
		if(type.CompareTo("horseBody") == 0 || type.CompareTo("horseAdul") == 0){
			animeList.Add("horseBodyStandby");
			animeList.Add("horseBodyKusa");
			animeList.Add("horseBodyHidariMuki");
			animeList.Add("horseBodyMigiAsiAge");
			animeList.Add("horseBodyKubiBuruburu");
			animeList.Add("horseBodyTailWhip");
			animeList.Add("horseBodyKubiNobasi");
			animeList.Add("horseBodyKubiSukosi");
			path = "animations/horse/horseBody/";
			babyFlag = false;
		}else if(type.CompareTo("horseBaby") == 0){
			animeList.Add("horseBabyStandby");
			animeList.Add("horseBabyKusa");
			animeList.Add("horseBabyHidariMuki");
			animeList.Add("horseBabyMigiAsiAge");
			animeList.Add("horseBabyKubiBuruburu");
			animeList.Add("horseBabyTailWhip");
			animeList.Add("horseBabyKubiNobasi");
			animeList.Add("horseBabyKubiSukosi");
			path = "animations/horse/horseBaby/";
			babyFlag = true;
		}
		
		string[] array = new string[]{
			animeList[ANIME_WAIT] as string,
			animeList[ANIME_GRASS] as string,
			animeList[ANIME_LEFT] as string,
			animeList[ANIME_FALL] as string,
			animeList[ANIME_SHAKE] as string,
			animeList[ANIME_TAIL] as string,
			animeList[ANIME_RAISE] as string,
			animeList[ANIME_SHAKE_RAIL] as string
		};
		Anime.setAnimationEvent(array,path);
	}
	
	/// <summary>
	/// 描画情報の更新
	/// </summary>
	public override void setTexture(){
		string type = this.gameObject.name.Substring(0,9);
		
		// Each of the three prefixes selects its own material set; "horseAdul" shares the body
		// clips in setUpAnime but uses the HiAdult materials here.
		if(type.CompareTo("horseBody") == 0){
			setMaterialNakedBody(Status.hairColor);
			setMaterialNakedMark(
				Status.headWhitespot,
				Status.legWhitespotFR,
				Status.legWhitespotFL,
				Status.legWhitespotBR,
				Status.legWhitespotBL
			);
		}else if(type.CompareTo("horseBaby") == 0){
			setMaterialBabyBody(Status.hairColor);
			setMaterialBabyMark(
				Status.headWhitespot,
				Status.legWhitespotFR,
				Status.legWhitespotFL,
				Status.legWhitespotBR,
				Status.legWhitespotBL
			);
		}else if(type.CompareTo("horseAdul") == 0){
			setMaterialHiAdultBody(Status.hairColor);
			setMaterialHiAdultMark(
				Status.headWhitespot,
				Status.legWhitespotFR,
				Status.legWhitespotFL,
				Status.legWhitespotBR,
				Status.legWhitespotBL
			);
		}
	}
	
}
