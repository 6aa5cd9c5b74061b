/*
 * Animates and textures an adult horse in the stable scene, whatever the GameObject name. Start
 * plays the clip from getWaitAnime, at half speed when checkSyonnbori() is true. Update applies
 * pending texture changes, then runs the stable loop or, while statusMode is set,
 * updateStatusAnime. The stable loop uses the same countdown and return phases as the farm
 * version, but picks from hard-coded clip names rather than from animeList.
 */
using System;
using UnityEngine;

public class HorseStable : HorseBase {
	public const int ANIME_TIME_BEGIN = 100;					//!< 次のアニメーション変更までの最低時間
	public const int ANIME_TIME_END = 200;						//!< 次のアニメーション変更までの最大時間

	//---------------------------------------------
	// プロトタイプ宣言
	//---------------------------------------------
	//implements MonoBehaviour.
	void Start () {
		//馬の大人に対応したテクスチャを利用する
		babyFlag = false;
		updateTexture();

		//アニメーション
		Anime.playAnimationNow(getWaitAnime(), 0f, WrapMode.Loop);
		if(checkSyonnbori() == false) {
			Anime.speed = UnityEngine.Random.Range(0.75f,1.25f);
		}else{
			Anime.speed = 0.5f;
		}
		// Lower bound 0 for the first countdown; later countdowns use ANIME_TIME_BEGIN.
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
		
		if(!statusMode){
			updateStableAnime();
		}else{
			updateStatusAnime();
		}

	}
	
	/// <summary>
	/// 厩舎シーンでのアニメーション管理処理
	/// </summary>
	private void updateStableAnime(){
		// While checkSyonnbori() is true the whole loop is skipped, so the countdown and phase
		// stay frozen.
		if(checkSyonnbori()) {
			return;
		}
		if(animationPhase == ANIME_PHASE_DEFAULT){
			//何秒後にアニメーションを実行するか判定
			animationCount--;
			if(animationCount <= 0){
				//条件を満たしたら、アニメーションを実行
				Anime.crossFadeSpeed = 0.3f;
				
				// Rolls 0 to 4. Case 0 plays Standby once, and the return phase then restores it
				// as a loop.
				switch(UnityEngine.Random.Range(0,5)){
				case 0:
					Anime.changeAnimationNow("horseBodyStandby", WrapMode.Once);
					break;
				case 1:
					Anime.changeAnimationNow("horseBodyHidariMuki", WrapMode.Once);
					break;
				case 2:
					Anime.changeAnimationNow("horseBodyMigiAsiAge", WrapMode.Once);
					break;
				case 3:
					Anime.changeAnimationNow("horseBodyKubiBuruburu", WrapMode.Once);
					break;
				case 4:
					Anime.changeAnimationNow("horseBodyTailWhip", WrapMode.Once);
					break;
				}

				Anime.speed = UnityEngine.Random.Range(0.75f,1.25f);
				setAnimationPhase(ANIME_PHASE_RETURN);

			}
		}else if(animationPhase == ANIME_PHASE_RETURN){
			if(Anime.isAnimation() == false){
				//アニメーションが終わったら、状態を元に戻す
				Anime.crossFadeSpeed = 0.3f;
				Anime.changeAnimationNow("horseBodyStandby", WrapMode.Loop);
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
		
		animeList.Add("horseBodyStandby");
		animeList.Add("horseBodyKusa");
		animeList.Add("horseBodyHidariMuki");
		animeList.Add("horseBodyMigiAsiAge");
		animeList.Add("horseBodyKubiBuruburu");
		animeList.Add("horseBodyTailWhip");
		animeList.Add("horseBodyKubiNobasi");
		animeList.Add("horseBodyKubiSukosi");
		// A ninth entry, matched by ANIME_WAGGLE in the registration array below; the farm setup
		// does not register it.
		animeList.Add("horseBodySyonnbori");
		path = "animations/horse/horseBody/";
		
		string[] array = new string[]{
			animeList[ANIME_WAIT] as string,
			animeList[ANIME_GRASS] as string,
			animeList[ANIME_LEFT] as string,
			animeList[ANIME_FALL] as string,
			animeList[ANIME_SHAKE] as string,
			animeList[ANIME_TAIL] as string,
			animeList[ANIME_RAISE] as string,
			animeList[ANIME_SHAKE_RAIL] as string,
			animeList[ANIME_WAGGLE] as string
		};
		Anime.setAnimationEvent(array,path);
	}
	
	/// <summary>
	/// 描画情報の更新
	/// </summary>
	public override void setTexture(){
		//馬の大人に対応したテクスチャを利用する
		setMaterialHiAdultBody(Status.hairColor);
		// Always the HiAdult materials, matching babyFlag = false in Start.
		setMaterialHiAdultMark(
			Status.headWhitespot,
			Status.legWhitespotFR,
			Status.legWhitespotFL,
			Status.legWhitespotBR,
			Status.legWhitespotBL
		);
	}
	
}
