/*
 * Draws five buttons in OnGUI, and each one cross-fades the attached Animation into the clip named
 * by its own label and leaves it looping. Start and Update do nothing.
 */
using UnityEngine;

public class AnimationHokanGuide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void change( string anim ){
		// Blends from the current clip into the named one over 0.3 seconds. The Animation
		// component is looked up again on every call, so this GameObject must carry one.
		gameObject.GetComponent<Animation>().CrossFade( anim, 0.3f );
		// Loop mode is set on the component after each cross-fade, so the chosen clip keeps
		// repeating instead of stopping.
		gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
	}

	void OnGUI(){

		if( GUI.Button( new Rect( 200.0f, 70.0f, 200.0f, 30.0f ), "walkAbareGuide" ) ){
			change("walkAbareGuide");
		}

		if( GUI.Button( new Rect( 200.0f, 100.0f, 200.0f, 30.0f ), "walkGuide" ) ){
			change("walkGuide");
		}

		if( GUI.Button( new Rect( 200.0f, 130.0f, 200.0f, 30.0f ), "walkKaroyakaGuide" ) ){
			change("walkKaroyakaGuide");
		}

		if( GUI.Button( new Rect( 200.0f, 160.0f, 200.0f, 30.0f ), "walkKubiJougeGuide" ) ){
			change("walkKubiJougeGuide");
		}

		if( GUI.Button( new Rect( 200.0f, 190.0f, 200.0f, 30.0f ), "walkKubiSitaGuide" ) ){
			change("walkKubiSitaGuide");
		}


	}

}
