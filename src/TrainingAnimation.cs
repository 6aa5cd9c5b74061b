/*
 * Drives a horse-and-jockey model's looping animation in a training scene and answers footstep
 * animation events with sound effects and dust. The first call to run, spurt, muchiHard or kakari
 * goes through initialize, which passes the clip list to setAnimationEvent, starts the first clip
 * and creates the pooled HorseDust effect. Later calls only store the new clip name and speed.
 * Update may replace the stored clip name based on tVigor, and playAnimation cross-fades to the
 * stored clip when it is not already playing. Start finds or builds the dust parent and reads the
 * sound-effect preference, and OnDestroy deletes the dust pool.
 */
using UnityEngine;

public class TrainingAnimation : AnimationBase
{
    /// <summary>
    /// Set at the end of initialize. Until then, the four clip methods call initialize instead of
    /// only storing the clip name.
    /// </summary>
    private bool hasInitialized;

	/// <summary>
	/// Backing value for tVigor. Update acts only on 1 (spurt) and 2 (horseJockeySpurtMutiHard),
	/// and any other value leaves the stored clip alone.
	/// </summary>
	private int _tVigor;

	/// <summary>
	/// Cleared in Start when the stored SOUND_MANAGER_FLAG_SE preference is non-zero, and the step
	/// events then skip their footstep sounds.
	/// </summary>
	private bool seFlag = true;

	// 芝コース
	public const int GROUND_TYPE_TURF = 0;
	// ダートコース
	public const int GROUND_TYPE_DIRT = 1;
	// 何もないコース
	public const int GROUND_TYPE_NONE = 2;

	/// <summary>
	/// Holds one of the GROUND_TYPE constants. It selects the footstep sound set, and only dirt
	/// adds dust on the first step.
	/// </summary>
	public int groundType;
	private GameObject dustParent;
	/// <summary>
	/// Pool size passed both when the HorseDust effect is created and when it is deleted, so the
	/// two calls match.
	/// </summary>
	private const int DUST_MAX = 6;

	/// <summary>
	/// Before initialize has run, this performs full setup with startTime 0. After that, the new
	/// name is picked up the next time playAnimation runs.
	/// </summary>
	public void run( float speed = 1f)
	{
		if( !this.hasInitialized )
		{
			initialize( "horseJockeyRun", speed, 0 );
		}
		else
		{
			this.animationName = "horseJockeyRun";
			this.speed         = speed;
		}
	}

    public void spurt( float speed = 1f )
    {
		if( !this.hasInitialized )
		{
			initialize( "horseJockeySpurt", speed, 0 );
		}
		else
		{
			this.animationName = "horseJockeySpurt";
			this.speed         = speed;
		}
    }

    public void muchiHard( float speed = 1f )
    {
		if( !this.hasInitialized )
		{
			initialize( "horseJockeySpurtMutiHard", speed, 0 );
		}
		else
		{
			this.animationName = "horseJockeySpurtMutiHard";
			this.speed         = speed;
		}
    }

    public void kakari( float speed = 1f )
    {
		if( !this.hasInitialized )
		{
			initialize( "horseJockeyKakari", speed, 0 );
		}
		else
		{
			this.animationName = "horseJockeyKakari";
			this.speed         = speed;
		}
    }

	/// <summary>
	/// [OnDestroy]シーンが変わったらディクセション削除
	/// </summary>
	private void OnDestroy()
	{
		// The pool is deleted only when the object is destroyed while the application is not
		// quitting.
		if( !ApplicationDetector.IsApplicationQuitting )
		{
			SingletonMonoBehaviour<EffectManager>.Instance.delete( "HorseDust", DUST_MAX );
		}
	}

    public void initialize( string firstAnimation, float speed = 1f, float startTime = 0 )
    {
        // Every clip the object can switch to must be listed here. A firstAnimation missing from
        // the Animation component yields no state, and the speed assignment below then throws.
        string[] list = new string[]
        {
            "horseJockeyRun",
            "horseJockeySpurt",
            "horseJockeySpurtMutiHard",
            "horseJockeyKakari",
            "horseJockeyGatein",
        };

        setAnimationEvent( list, "animations/horse/horseJockey/" );

        gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        gameObject.GetComponent<Animation>()[firstAnimation].speed = speed;
        // Starts at a random point up to 0.125 s past startTime, e.g. between 0 and 0.125 for
        // startTime 0, so several horses don't stride in step.
        gameObject.GetComponent<Animation>()[firstAnimation].time  = Random.Range( startTime, startTime + 0.125f );
        gameObject.GetComponent<Animation>().Play( firstAnimation );
        this.animationName = firstAnimation;
		this.hasInitialized = true;

		// Creates the dust pool on each initialize. OnDestroy removes it with the same name and
		// count.
		SingletonMonoBehaviour<EffectManager>.Instance.createEffect( EffectManager.TYPE.DUST, "HorseDust", DUST_MAX );
	}

	
	public void Start()
	{
		// Reuses an existing World/training/dust object and otherwise builds whichever part of
		// that hierarchy is missing, so that playDustEffect has a parent.
		if( dustParent == null )
		{
			dustParent = GameObject.Find( "World/training/dust" );
			if( dustParent == null )
			{
				var world = GameObject.Find("World");
				if(world == null)
				{
					world = new GameObject();
					world.name = "World";
				}

				var training = GameObject.Find("World/training");
				if( training == null)
				{
					training = new GameObject();
					training.name = "training";
					training.transform.parent = world.transform;
				}

				dustParent = new GameObject();
				dustParent.name = "dust";
				dustParent.transform.parent = training.transform;
			}
		}

		int flag = PreviewLabs.PlayerPrefs.GetInt( "SOUND_MANAGER_FLAG_SE", 0 );
		if( flag != 0 )
		{
			seFlag = false;
		}
	}

	public void Update ()
	{
		// Only values 1 and 2 change the clip. The choice takes effect when playAnimation next
		// runs.
		if( this.tVigor == 1 )
		{
			int rand = UnityEngine.Random.Range( 0 , 3 );
			if( rand == 1 )
			{
				nowPlayAnimation = "horseJockeySpurt";
			}
			else
			{
				nowPlayAnimation = "horseJockeySpurt";
			}
		}
		else if( this.tVigor == 2 )
		{
			nowPlayAnimation = "horseJockeySpurtMutiHard";
		}
	}
	
	public void playAnimation()
	{
		// Does nothing while the clip is already playing, so calling this every frame keeps the
		// current loop instead of restarting the fade.
		if( ! this.gameObject.GetComponent<Animation>().IsPlaying( nowPlayAnimation ) )
		{
			this.gameObject.GetComponent<Animation>().CrossFade( nowPlayAnimation, crossFadeSpeed );
			this.gameObject.GetComponent<Animation>()[nowPlayAnimation].wrapMode = WrapMode.Loop;
			this.gameObject.GetComponent<Animation>()[nowPlayAnimation].speed = Speed;
		}
	}
	
	public string animationName
	{
		get
		{
			return nowPlayAnimation;
		}
		set
		{
			nowPlayAnimation = value;
		}
	}

	public int tVigor
	{
		get
		{
			return _tVigor;
		}
		set
		{
			_tVigor = value;
		}
	}

	/// <summary>
	/// 一つ目の足のタイミング(SETimingで指定)
	/// </summary>
	public void eventHorseStepFirst()
	{
		if( seFlag )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit( getHorseStepSEIndex( 0 ), gameObject );
		}
		if( groundType == GROUND_TYPE_DIRT )
		{
			playDustEffect();
		}
	}
	
	/// <summary>
	/// 二つ目の足のタイミング(SETimingで指定)
	/// </summary>
	public void eventHorseStepSecond()
	{
		if( seFlag )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit( getHorseStepSEIndex( 1 ), gameObject );
		}
	}
	
	/// <summary>
	/// 三つ目の足のタイミング(SETimingで指定)
	/// </summary>
	public void eventHorseStepThird()
	{
		if( seFlag )
		{
			SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit( getHorseStepSEIndex( 2 ), gameObject );
		}
		// Unlike the first step, dust plays here on every ground type.
		playDustEffect();
	}

	/// <summary>
	/// 馬の足音のSEを取得
	/// </summary>
	/// <returns>The horse step se index.</returns>
	/// <param name="stepIndex">
	/// Step index.
	/// 0 : 　１回目の足音
	/// 1 : 　２回目の足音
	/// 2 : 　３回目(最後)の足音
	/// </param>
	public SoundManager.SE getHorseStepSEIndex( int stepIndex )
	{
		// Clamped so that stepIndex adds 0, 1 or 2 to a base sound. This relies on each set's
		// three footsteps being consecutive in SoundManager.SE, e.g. dirt step 2 is
		// FOOTSTEPS_DART0 + 2.
		stepIndex = Mathf.Clamp( stepIndex, 0, 2 );
		SoundManager.SE retSe = SoundManager.SE.FOOTSTEPS_TURF0;
		// Ground type none uses the dirt sounds. An unknown groundType keeps the turf step 0
		// default whatever the stepIndex.
		switch( groundType )
		{
			case GROUND_TYPE_TURF:
				retSe = (SoundManager.SE)((int)SoundManager.SE.FOOTSTEPS_TURF0 + (int)stepIndex);
				break;
			case GROUND_TYPE_DIRT:
			case GROUND_TYPE_NONE:
				retSe = (SoundManager.SE)((int)SoundManager.SE.FOOTSTEPS_DART0 + (int)stepIndex);
				break;
			default:
				break;
		}

		return retSe;
	}

	/// <summary>
	/// 土煙を足元に再生
	/// </summary>
	public void playDustEffect()
	{
		// Plays at the horse's current world position under dustParent, so Start must have run
		// first.
		SingletonMonoBehaviour<EffectManager>.Instance.playEffect("HorseDust", EffectManager.MODE.PLAY, dustParent.transform, this.gameObject.transform.position, 0.5f );
	}
}
