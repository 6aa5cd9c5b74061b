/*
 * Drives the jockey-and-horse Animation component during a race. initialize loads the run clips
 * and starts the first one. playMove picks run, kakari or spurt from the parent RaceHorse's speed
 * and distance, and playVictory steps through a two-pose victory sequence once setVictory has
 * named the poses. Footstep callbacks play ground-dependent sound effects and spawn pooled dust
 * through EffectManager. initialize must run before playMove or playVictory, because both return
 * early until it has cached the RaceHorse. The dust pool made in initialize is released in
 * OnDestroy, and Start finds or builds the object the dust is parented under.
 */
using UnityEngine;

public class RaceHorseAnimation : AnimationBase
{
	public delegate void EventHandler();

	// 走りのアニメーション（horseJockeyRun, horseJockeyKakari, horseJockeySpurt, horseJockeyGatein）
	public enum HorseActions { Run, Kakari, Spurt, Gatein }

	/// <summary>
	/// Size of the HorseDust effect pool; the same count is passed when the pool is created in
	/// initialize and when it is deleted in OnDestroy.
	/// </summary>
	private const int DUST_MAX = 6;

	private RaceHorse horse;

	private int victoryIndex;

	private string[] victoryAnimation;

	private GameObject dustParent;

	private int qualityLv;

	/// <summary>
	/// Cleared in Start when the saved SE flag is nonzero, which silences every footstep sound from
	/// this component.
	/// </summary>
	private bool seFlag = true;

	private AudioSource audioSource;

	public bool allowSound = true;

	/// <summary>
	/// Selects the footstep sound set and whether the first step raises dust; values 0, 1 and 2 are
	/// handled, and any other value falls back to FOOTSTEPS_TURF0.
	/// </summary>
	public int trackGroundType;

	public bool isWinningRun;

	public bool disableAnimationEvent;

	public bool EnableDustEffect { get; set; }

	public event EventHandler WINNING_RUN_END_POSE;

	private void OnDestroy()
	{
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			// Releases the pool created in initialize, except while the application is quitting.
			SingletonMonoBehaviour<EffectManager>.Instance.delete("HorseDust", DUST_MAX);
		}
	}

	private void dispatchEvent()
	{
		if (this.WINNING_RUN_END_POSE != null)
		{
			this.WINNING_RUN_END_POSE();
		}
	}

	public void initialize(string firstAnimation)
	{
		EnableDustEffect = true;
		string[] joki = new string[7]
		{
			"horseJockeyRun",
			"horseJockeyKakari",
			"horseJockeySpurt",
			"horseJockeyGatein",
			"horseJockeySpurtMutiFusha",
			"horseJockeySpurtMutiHard",
			"horseJockeySpurtMutiNomal"
		};
		this.setAnimationEvent(joki, "animations/horse/horseJockey/");
		base.gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		base.gameObject.GetComponent<Animation>()[firstAnimation].speed = 1f;
		base.gameObject.GetComponent<Animation>().Play(firstAnimation);
		base.nowPlayAnimation = firstAnimation;
		// The component sits two levels below the RaceHorse object; playMove and playVictory do
		// nothing until this lookup succeeds.
		this.horse = this.transform.parent.parent.GetComponent<RaceHorse>();
		this.audioSource = base.transform.GetComponent<AudioSource>();
		this.qualityLv = PreviewLabs.PlayerPrefs.GetInt("QUALITY_LV", 0);
		SingletonMonoBehaviour<EffectManager>.Instance.createEffect(EffectManager.TYPE.DUST, "HorseDust", DUST_MAX);
	}

	public void playMove(float multiplier)
	{
		// Multipliers below 1 use a crossFadeSpeed of 3 instead of 0.3, and at the end of the
		// method every running clip is slowed to 0.05.
		if ((double)multiplier < 1.0)
		{
			base.crossFadeSpeed = 3f;
		}
		else
		{
			base.crossFadeSpeed = 0.3f;
		}
		if (!(this.horse != null))
		{
			return;
		}
		// Kakari is chosen only when maxSpeed equals the excited top speed for this multiplier to
		// four decimals (both sides are scaled by 10000 and rounded), and the horse is between the
		// end of its start dash and the start of its last spurt.
		if (Mathf.Round(this.horse.maxSpeed * 10000f) == Mathf.Round(RaceSpeeds.calcMoveDefault(RaceUtility.SPEED_EXCITEMENT_HI * multiplier) * 10000f) && this.horse.distanceTravelled <= this.horse.lastSpurtDist && this.horse.distanceTravelled >= this.horse.startDashTotalDist)
		{
			base.nowPlayAnimation = "horseJockeyKakari";
		}
		else if (this.horse.distanceTravelled >= this.horse.lastSpurtDist)
		{
			if (!this.horse.didFinish)
			{
				// Random.value * 3, floored, is normally 0, 1 or 2, so without extra effort the
				// hard spurt is picked roughly one time in three.
				int rand2 = (int)Mathf.Floor(UnityEngine.Random.value * 3f);
				if (this.horse.hasExtraEffort)
				{
					base.nowPlayAnimation = "horseJockeySpurtMutiFusha";
				}
				else if (rand2 == 1)
				{
					base.nowPlayAnimation = "horseJockeySpurtMutiHard";
				}
				else
				{
					base.nowPlayAnimation = "horseJockeySpurt";
				}
			}
			else
			{
				base.nowPlayAnimation = "horseJockeySpurt";
			}
		}
		else
		{
			base.nowPlayAnimation = "horseJockeyRun";
			if (base.GetComponent<Animation>().IsPlaying("horseJockeyGatein"))
			{
				// Leaving the gate, the fade time shrinks as the horse speeds up, e.g. speed 0.5
				// and multiplier 1 give 0.3 / 0.8 = 0.375 seconds.
				float crossFadeSpeed = this.horse.speed * 1.6f * multiplier;
				base.GetComponent<Animation>().CrossFade("horseJockeyRun", 0.3f / crossFadeSpeed);
				base.GetComponent<Animation>()["horseJockeyRun"].wrapMode = WrapMode.Loop;
				// Starts the loop at a random whole second from 0 to 14, so horses leaving the
				// gate are out of step with each other.
				base.GetComponent<Animation>()["horseJockeyRun"].time = (int)Mathf.Floor(UnityEngine.Random.value * 15f);
			}
			// Below half the multiplied middle speed, the run clip plays at a fixed 0.8; otherwise
			// its speed is twice maxSpeed, e.g. maxSpeed 0.6 gives 1.2.
			if (Mathf.Round(this.horse.maxSpeed * 10000f) < Mathf.Round(this.horse.middleSpeed * multiplier * 10000f) * 0.5f)
			{
				base.GetComponent<Animation>()["horseJockeyRun"].speed = 0.8f;
			}
			else
			{
				base.GetComponent<Animation>()["horseJockeyRun"].speed = this.horse.maxSpeed * 2f;
			}
		}
		float slowSpeed = 0.05f;
		// This runs after the branches above, so it overrides any clip speed they set.
		if ((double)multiplier < 1.0)
		{
			base.GetComponent<Animation>()[base.nowPlayAnimation].speed = slowSpeed;
			base.GetComponent<Animation>()["horseJockeyKakari"].speed = slowSpeed;
			base.GetComponent<Animation>()["horseJockeySpurtMutiFusha"].speed = slowSpeed;
			base.GetComponent<Animation>()["horseJockeySpurtMutiHard"].speed = slowSpeed;
			base.GetComponent<Animation>()["horseJockeySpurt"].speed = slowSpeed;
			base.GetComponent<Animation>()["horseJockeyRun"].speed = slowSpeed;
		}
	}

	public void setVictory(string vpose1, string vpose2)
	{
		float rise = 1f;
		// Index 0 is vpose1 and index 1 is vpose2; playVictory reads both, so this must be called
		// before playVictory reaches its second step.
		victoryAnimation = new string[2] { vpose1, vpose2 };
		base.GetComponent<Animation>()[vpose1].speed = rise;
		base.GetComponent<Animation>()[vpose2].speed = rise;
	}

	public void playVictory()
	{
		base.crossFadeSpeed = 0.3f;
		if (!(this.horse != null))
		{
			return;
		}
		this.horse.isVC = true;
		// Advances one step per call, so it must be called repeatedly; most steps advance only
		// once the clip they set in nowPlayAnimation is actually playing.
		switch (victoryIndex)
		{
		case 0:
			this.playAnimationNow("horseJockeyRun", 0f, WrapMode.Loop);
			victoryIndex++;
			break;
		case 1:
			base.nowPlayAnimation = victoryAnimation[1];
			if (base.GetComponent<Animation>().IsPlaying(victoryAnimation[1]))
			{
				victoryIndex++;
			}
			break;
		case 2:
			// Switches to the first pose and, once it is playing, queues the second pose again.
			base.nowPlayAnimation = victoryAnimation[0];
			if (base.GetComponent<Animation>().IsPlaying(victoryAnimation[0]))
			{
				base.nowPlayAnimation = victoryAnimation[1];
				victoryIndex++;
			}
			break;
		case 3:
			// Waits until the second pose is playing alone before queuing the first pose for the
			// final step.
			if (base.GetComponent<Animation>().IsPlaying(victoryAnimation[1]) && !base.GetComponent<Animation>().IsPlaying(victoryAnimation[0]))
			{
				base.nowPlayAnimation = victoryAnimation[0];
				victoryIndex++;
			}
			break;
		case 4:
			// victoryIndex stays at 4, so each later call fires WINNING_RUN_END_POSE and stops
			// again.
			dispatchEvent();
			base.stop();
			break;
		}
	}

	public void playStillVictory(string anim)
	{
		base.nowPlayAnimation = anim;
		// A speed of 0 keeps the clip frozen on a single frame instead of animating.
		base.gameObject.GetComponent<Animation>()[anim].time = 0.816999f;
		base.gameObject.GetComponent<Animation>()[anim].speed = 0f;
		base.gameObject.GetComponent<Animation>().Play(anim);
	}

	private System.Collections.IEnumerator dispatchTemporaryEvent()
	{
		// Fires WINNING_RUN_END_POSE three seconds after the coroutine is started.
		yield return new WaitForSeconds(3f);
		dispatchEvent();
		Debug.Log("Dispatch Event Please!!!!");
	}

	private void Start()
	{
		// Finds World/race/dust and creates any missing level of that chain, because
		// playDustEffect parents dust under the race object above it.
		if (dustParent == null)
		{
			dustParent = GameObject.Find("World/race/dust");
			if (dustParent == null)
			{
				GameObject world = GameObject.Find("World");
				if (world == null)
				{
					world = new GameObject();
					world.name = "World";
				}
				GameObject race = GameObject.Find("World/race");
				if (race == null)
				{
					race = new GameObject();
					race.name = "race";
					race.transform.parent = world.transform;
				}
				dustParent = new GameObject();
				dustParent.name = "dust";
				dustParent.transform.parent = race.transform;
			}
		}
		int checkSaveData = PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_SE", 0);
		if (checkSaveData != 0)
		{
			seFlag = false;
		}
	}

	private new void Update()
	{
		if (!isWinningRun)
		{
			checkStopAnimation();
		}
	}

	private void animeEventCallBack()
	{
		Debug.Log("call back" + ((Component)base.transform.parent.parent).gameObject.name);
	}

	/// <summary>
	/// First footstep callback: plays step sound 0, and raises dust only when trackGroundType is 1.
	/// All three step callbacks are skipped while disableAnimationEvent is set.
	/// </summary>
	public void eventHorseStepFirst()
	{
		if (!disableAnimationEvent)
		{
			if (seFlag && audioSource != null)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit(getHorseStepSEIndex(0), audioSource);
			}
			if (trackGroundType == 1)
			{
				playDustEffect();
			}
		}
	}

	/// <summary>
	/// The second step only plays a sound and never raises dust.
	/// </summary>
	public void eventHorseStepSecond()
	{
		if (!disableAnimationEvent && seFlag && audioSource != null)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit(getHorseStepSEIndex(1), audioSource);
		}
	}

	/// <summary>
	/// The third step plays sound 2 and raises dust on every ground type.
	/// </summary>
	public void eventHorseStepThird()
	{
		if (!disableAnimationEvent)
		{
			if (seFlag && audioSource != null)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit(getHorseStepSEIndex(2), audioSource);
			}
			playDustEffect();
		}
	}

	public AudioClip getHorseStepAudioClip(int i_stepIndex)
	{
		SoundManager.SE index = getHorseStepSEIndex(i_stepIndex);
		return SingletonMonoBehaviour<SoundManager>.Instance.seList[(int)index];
	}

	public SoundManager.SE getHorseStepSEIndex(int stepIndex)
	{
		// Out-of-range steps are clamped, so any index maps to 0, 1 or 2.
		stepIndex = Mathf.Clamp(stepIndex, 0, 2);
		SoundManager.SE result = SoundManager.SE.FOOTSTEPS_TURF0;
		switch (trackGroundType)
		{
		// Ground 0 uses SE values 9 to 11, and grounds 1 and 2 both use 12 to 14, e.g. ground 2
		// with step 1 gives 13.
		case 0:
			result = (SoundManager.SE)(9 + stepIndex);
			break;
		case 1:
			result = (SoundManager.SE)(12 + stepIndex);
			break;
		case 2:
			result = (SoundManager.SE)(12 + stepIndex);
			break;
		}
		return result;
	}

	public void playDustEffect()
	{
		if (EnableDustEffect)
		{
			// Uses dustParent's parent, the race object from Start, as the effect parent. The
			// cut-in renderer clears EnableDustEffect when it poses a copy.
			SingletonMonoBehaviour<EffectManager>.Instance.playEffect("HorseDust", EffectManager.MODE.PLAY, dustParent.transform.parent, base.gameObject.transform.position, 0.5f);
		}
	}
}
