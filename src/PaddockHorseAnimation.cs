/*
 * Drives an adult horse's paddock walk: it registers six walk clips from one resource folder,
 * loops the default walk at speed 1, and each frame plays hoof sounds timed to the clip named in
 * nowPlayAnimation. Footstep timing lives in three fields that Start and Update share: an elapsed
 * cycle time scaled by clip speed, the index of the last step played, and a random per-horse
 * pitch. initialize, or other AnimationBase calls, can change nowPlayAnimation after Awake. Update
 * then switches to that clip's step timings.
 */
using System;
using UnityEngine;
using PreviewLabs;
public class PaddockHorseAnimation : AnimationBase{
	private GameObject horseGuide;

	/// <summary>
	/// Each name here has its own footstep timing case in Update. Any other clip name leaves
	/// feetSound null, so no step sounds play, but the cycle still resets.
	/// </summary>
	string[] animationNameHorse= new string[]{
		"horseAdultWalk",
		"horseAdultWalkAbare",
		"horseAdultWalkKaroyaka",
		"horseAdultWalkKubiJouge",
		"horseAdultWalkKubiSita",
		"horseAdultWalkSyonbori",
	};

    /// <summary>
    /// -1 means no step of the current cycle has played yet. Step k fires only while the count is
    /// below k, so each step sounds once per cycle.
    /// </summary>
    private int footStepsCount = -1;
    /// <summary>
    /// Replaced in Start by a random value between 0.5 and 1.0.
    /// </summary>
    private float footStepsPitch = 1.0f;
    /// <summary>
    /// Cycle time in clip seconds. It returns to 0 once it passes the current clip's length.
    /// </summary>
    private float footStepsTime = 0f;


    public PaddockHorseAnimation () {}

    //*** 汎用関数 ***
    public void initialize( string firstAnimation )
    {
		setAnimationEvent( animationNameHorse , "animations/horse/horseAdult/" ); 
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        GetComponent<Animation>()[firstAnimation].speed = 1;
        GetComponent<Animation>().Play( firstAnimation );
        nowPlayAnimation = firstAnimation;
    }

    public void Awake () {
		setAnimationEvent( animationNameHorse , "animations/horse/horseAdult/" ); 
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        GetComponent<Animation>() ["horseAdultWalk"].speed = 1;
        GetComponent<Animation>().Play ("horseAdultWalk");
        nowPlayAnimation = "horseAdultWalk";
	}

    /// <summary>
    /// Set false in Start when the stored SE flag is nonzero. It only blocks PlayOneShot; step
    /// timing keeps running.
    /// </summary>
    private bool seFlag = true;

    void Start()
    {
        // A random start offset of 0 to 0.1 s, so each horse's first step lands at a slightly
        // different time.
        footStepsTime = UnityEngine.Random.Range(0, 0.1f);
        footStepsPitch = 0.5f + UnityEngine.Random.Range(0f, 0.50f);
        gameObject.GetComponent<AudioSource>().pitch = footStepsPitch;

        // Any nonzero value under this key turns footstep sounds off for this horse; the default 0
        // keeps them on. It is read once, so a later change is not seen.
        int isSe = PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_SE", 0);//音声初期化
        if ( isSe != 0 )
        {
            seFlag = false;
        }
    }

    void Update()
    {
        // Scaling by clip speed keeps the thresholds in clip time. At speed 2, the 0.25 threshold
        // is reached after 0.125 real seconds.
        footStepsTime += Time.deltaTime * GetComponent<Animation>()[nowPlayAnimation].speed;
        AudioClip feetSound = null;
        // Steps alternate between the seList entry at this index and the next one, so seList must
        // hold at least 11 entries.
        int footStepsOffset = 9;
        switch (nowPlayAnimation)
        {
            case "horseAdultWalk":
            case "horseAdultWalkKubiJouge":
            case "horseAdultWalkKubiSita":
                {
                    // The threshold checks are not else-if. A long frame that crosses several
                    // thresholds advances the count past all of them, and only the last assigned
                    // sound plays. Example: default walk at time 0.45 with count -1 sets count 0,
                    // then 1, and plays only entry 9.
                    if (footStepsTime > 0.25f && footStepsCount < 0)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 0;
                    }
                    if (footStepsTime > 0.42f && footStepsCount < 1)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 1;
                    }
                    if (footStepsTime > 1.05f && footStepsCount < 2)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 2;
                    }
                    if (footStepsTime > 1.2f && footStepsCount < 3)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 3;
                    }
                    break;
                }
            case "horseAdultWalkKaroyaka":
                {
                    if (footStepsTime > 0.21f && footStepsCount < 0)
                {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 0;
                    }
                    if (footStepsTime > 0.30f && footStepsCount < 1)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 1;
                    }
                    if (footStepsTime > 0.50f && footStepsCount < 2)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 2;
                    }
                    if (footStepsTime > 1.00f && footStepsCount < 3)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 3;
                    }
                    break;
                }
            // The Abare walk has eight steps, up to 2.42 s. The other cases have four each.
            case "horseAdultWalkAbare":
                {
                    if (footStepsTime > 0.22f && footStepsCount < 0)
                {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 0;
                    }
                    if (footStepsTime > 0.43f && footStepsCount < 1)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 1;
                    }
                    if (footStepsTime > 1.07f && footStepsCount < 2)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 2;
                    }
                    if (footStepsTime > 1.22f && footStepsCount < 3)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 3;
                    }
                    if (footStepsTime > 1.4f && footStepsCount < 4)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 4;
                    }
                    if (footStepsTime > 2.05f && footStepsCount < 5)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 5;
                    }
                    if (footStepsTime > 2.28f && footStepsCount < 6)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 6;
                    }
                    if (footStepsTime > 2.42f && footStepsCount < 7)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 7;
                    }
                    break;
                }
            case "horseAdultWalkSyonbori":
                {
                    if (footStepsTime > 0.21f && footStepsCount < 0)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 0;
                    }
                    if (footStepsTime > 0.40f && footStepsCount < 1)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 1;
                    }
                    if (footStepsTime > 1.04f && footStepsCount < 2)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset];
                        footStepsCount = 2;
                    }
                    if (footStepsTime > 1.20f && footStepsCount < 3)
                    {
                        feetSound = SoundManager.Instance.seList[footStepsOffset+1];
                        footStepsCount = 3;
                    }
                    break;
                }
        }
        // Without an AudioSource nothing plays and the cycle never resets, so footStepsTime keeps
        // growing and the count stays at its last step.
        if ( GetComponent<AudioSource>() != null )
        {
            if( feetSound != null )
            {
                if ( seFlag )
                    GetComponent<AudioSource>().PlayOneShot(feetSound, 1f);
            }
            // Once the cycle time passes the clip length, time and count restart, so the step
            // sequence begins again in the next loop.
            if( GetComponent<Animation>()[nowPlayAnimation].length < footStepsTime )
            {
                footStepsTime = 0;
                footStepsCount = -1;
            }
        }
    }
}
