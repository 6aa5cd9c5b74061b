/*
 * On Start, applies the baby body and mark materials from Status, then registers and loops the
 * "horseBabyStandby" animation.
 */
using UnityEngine;

public class HorseBaby : HorseBase {

	// Use this for initialization
	void Start () {
		setMaterialBabyBody( this.Status.hairColor );
		setMaterialBabyMark( this.Status.headWhitespot, this.Status.legWhitespotFR, this.Status.legWhitespotFL, this.Status.legWhitespotBR, this.Status.legWhitespotBL );
		
		string[] name ={"horseBabyStandby"};
		// The clip is registered from the horsebaby folder before playing, so that it can be
		// played by name.
		Anime.setAnimationEvent (name,"animations/horse/horsebaby/");
		Anime.playAnimationNow("horseBabyStandby", 0 , WrapMode.Loop);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
