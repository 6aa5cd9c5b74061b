/*
 * Runs the paddock lead guide's walk animation: it registers seven guide walk clips from one
 * resource folder, sets them to loop, plays one clip at speed 1 and records its name in
 * nowPlayAnimation. Awake starts the plain walk. initialize does the same with a chosen first
 * clip, which must be one of the registered names.
 */
using UnityEngine;

public class PaddockGuideAnimation : AnimationBase{

    public PaddockGuideAnimation(){
    }

	//*** 汎用関数 ***
    public void initialize( string firstAnimation ){
		string[] nameArray = {
			"guideWalk",
            "guideWalkAbare",
			"guideWalkKaroyaka",
			"guideWalkKubiJouge",
			"guideWalkKubiSita",
			"guideWalkKubiYokofuri",
			"guideWalkSyonbori"
		};
		setAnimationEvent( nameArray , "animations/guide/" );
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		GetComponent<Animation>()[firstAnimation].speed=1f;
		GetComponent<Animation>().Play( firstAnimation );
		nowPlayAnimation = firstAnimation;
	}
		
    public void Awake () {
		string[] nameArray = {
			"guideWalk",
			"guideWalkAbare",
			"guideWalkKaroyaka",
			"guideWalkKubiJouge",
			"guideWalkKubiSita",
			"guideWalkKubiYokofuri",
			"guideWalkSyonbori"
		};
		setAnimationEvent( nameArray , "animations/guide/" );
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		GetComponent<Animation>()[ "guideWalk" ].speed = 1;
		GetComponent<Animation>().Play( "guideWalk" );
		nowPlayAnimation = "guideWalk";
    }
	
    // Update is called once per frame
    public void Update () {}
}
