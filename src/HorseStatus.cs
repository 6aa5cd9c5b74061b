/*
 * Shows a horse on the status screen and plays a short reaction when strokeFlag is raised. A name
 * starting with "horseAdul" selects the adult clips and materials; every other name selects the
 * baby set and sets babyFlag, which also picks the neigh sound. Start registers four clips and
 * loops the wait clip. Each Update restarts the wait loop when nothing plays in the default phase,
 * applies texture changes, runs the stroke reaction and ticks the delayed neigh timer.
 */
using System;
using UnityEngine;

public class HorseStatus : HorseBase {
	//---------------------------------------------
	// プロトタイプ宣言
	//---------------------------------------------
	//implements MonoBehaviour.
	void Start () {
		string path = string.Empty;
		//ステータス描画情報の更新
		updateTexture();
		
		//アニメーションのロード
		string type = this.gameObject.name.Substring(0,9);
		if(type.CompareTo("horseAdul") == 0){
			animeList.Add("horseBodyStandby");
			animeList.Add("horseBodyKubiNobasi");
			animeList.Add("horseBodyKubiBuruburu");
			animeList.Add("horseBodyKubiSukosi");
			path = "animations/horse/horseBody/";
			babyFlag = false;
		}else{
			animeList.Add("horseBabyStandby");
			animeList.Add("horseBabyKubiNobasi");
			animeList.Add("horseBabyKubiBuruburu");
			animeList.Add("horseBabyKubiSukosi");
			path = "animations/horse/horseBaby/";
			babyFlag = true;
		}
		
		string[] array = new string[]{
			animeList[ANIME_WAIT] as string,
			animeList[ANIME_RAISE] as string,
			animeList[ANIME_SHAKE] as string,
			animeList[ANIME_SHAKE_RAIL] as string
		};
		Anime.setAnimationEvent(array, path);
		
		//待機アニメーションを再生
		Anime.playAnimationNow(animeList[ANIME_WAIT] as string, 0f, WrapMode.Loop);
	}

	//implements MonoBehaviour.
	void Update () {
		//アニメーションが終わったら、状態を元に戻す
		if(	animationPhase == ANIME_PHASE_DEFAULT && 
			Anime.isAnimation() == false
		){
			Anime.playAnimationNow(animeList[ANIME_WAIT] as string, 0f, WrapMode.Loop);
		}

		//ステータスに依存する描画情報の更新
		if(updateTextureFlag){
			updateTextureFlag = false;
			setTexture();
		}
		
		if(strokeFlag){
			if(animationPhase == ANIME_PHASE_DEFAULT){
				//アニメーションの変更

				//ランダムに選択して、別アニメーションを生成。もし、前回と同じだったらやり直し。
				int temp = -1;
				int count = 100;
				// Rerolls among the three reaction clips until the pick differs from the previous
				// stroke's clip, so two strokes in a row never play the same clip.
				while(true){
					switch(UnityEngine.Random.Range(0,3)){
					case 0:
						temp = ANIME_RAISE;
						break;
					case 1:
						temp = ANIME_SHAKE;
						break;
					case 2:
						temp = ANIME_SHAKE_RAIL;
						break;
					}
					if(strokeOldAnime != temp){
						if(count-- >= 0){
							break;
						}
					}
				}
				strokeOldAnime = temp;

				Anime.changeAnimationNow(animeList[temp] as string, WrapMode.Once);
				
				// Phase 2 is a value other than the default here; it makes later strokes wait in
				// the else branch until the clip ends.
				animationPhase = 2;
				
				//ひひーんＳＥ
				if(temp == ANIME_SHAKE){
					neighSeTime = 0.5f;
				}

			}else{
				if(!Anime.isAnimation()){
					// Played once, not looped; the check at the top of Update restarts it as a
					// loop when it ends.
					Anime.changeAnimationNow(animeList[ANIME_WAIT] as string, WrapMode.Once);
					animationPhase = ANIME_PHASE_DEFAULT;
					strokeFlag = false;
				}
			}
		}

		//ひひーんＳＥ待ち
		if(neighSeTime >= 0f){
			neighSeTime -= Time.deltaTime;
			if(neighSeTime < 0f){
				if(!babyFlag) {
					SoundManager.playSe(SoundManager.SE.HORSE_NEIGH, 1f);
				} else {
					SoundManager.playSe(SoundManager.SE.HORSE_CHILD_NEIGH, 1f);
				}
			}
		}
	}
	
	/// <summary>
	/// 描画情報の更新
	/// </summary>
	public override void setTexture(){
		string type = this.gameObject.name.Substring(0,9);
		
		if(type.CompareTo("horseAdul") == 0){
			setMaterialHiAdultBody(Status.hairColor);
			setMaterialHiAdultMark(
				Status.headWhitespot,
				Status.legWhitespotFR,
				Status.legWhitespotFL,
				Status.legWhitespotBR,
				Status.legWhitespotBL
			);
		}else{
			setMaterialBabyBody(Status.hairColor);
			setMaterialBabyMark(
				Status.headWhitespot,
				Status.legWhitespotFR,
				Status.legWhitespotFL,
				Status.legWhitespotBR,
				Status.legWhitespotBL
			);
		}
	}
}
