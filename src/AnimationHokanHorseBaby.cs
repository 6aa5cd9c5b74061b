/*
 * Shows a button panel in OnGUI. Ten 200×30 buttons are stacked at x=200, 30 pixels apart from
 * y=70 to y=340. Each one calls change with its own label as the clip name, which cross-fades the
 * attached Animation over 0.3 seconds and sets it to loop.
 */
using UnityEngine;

public class AnimationHokanHorseBaby : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void change( string anim ){
		// Labels are passed through unchanged as clip names, so each must match a clip on the
		// Animation component exactly.
		gameObject.GetComponent<Animation>().CrossFade( anim, 0.3f );
		gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
	}
	
	void OnGUI(){
		
		if( GUI.Button( new Rect( 200.0f, 70.0f, 200.0f, 30.0f ), "hidariMukiBaby" ) ){
			change("hidariMukiBaby");
		}
		
		if( GUI.Button( new Rect( 200.0f, 100.0f, 200.0f, 30.0f ), "kubiBuruburuBaby" ) ){
			change("kubiBuruburuBaby");
		}
		
		if( GUI.Button( new Rect( 200.0f, 130.0f, 200.0f, 30.0f ), "kubiNobasiBaby" ) ){
			change("kubiNobasiBaby");
		}
		
		if( GUI.Button( new Rect( 200.0f, 160.0f, 200.0f, 30.0f ), "kubiSukosiBaby" ) ){
			change("kubiSukosiBaby");
		}
		
		if( GUI.Button( new Rect( 200.0f, 190.0f, 200.0f, 30.0f ), "kusaBaby" ) ){
			change("kusaBaby");
		}

		if( GUI.Button( new Rect( 200.0f, 220.0f, 200.0f, 30.0f ), "migiAsiAgeBaby" ) ){
			change("migiAsiAgeBaby");
		}

		if( GUI.Button( new Rect( 200.0f, 250.0f, 200.0f, 30.0f ), "sleepBaby" ) ){
			change("sleepBaby");
		}

		if( GUI.Button( new Rect( 200.0f, 280.0f, 200.0f, 30.0f ), "standbyBaby" ) ){
			change("standbyBaby");
		}

		if( GUI.Button( new Rect( 200.0f, 310.0f, 200.0f, 30.0f ), "tailHappyBaby" ) ){
			change("tailHappyBaby");
		}

		if( GUI.Button( new Rect( 200.0f, 340.0f, 200.0f, 30.0f ), "tailWhipBaby" ) ){
			// The last button starts at y=340 and ends at 340+30=370, so the panel needs about 370
			// pixels of screen height to show fully.
			change("tailWhipBaby");
		}
		
		
	}
	
}
