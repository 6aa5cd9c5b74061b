/*
 * Drives a group of horse models for a gacha presentation. Start loads the configured clips onto
 * each horse, wires footstep events to sound and dust handlers, and gives each horse a starting
 * speed by its role. The public Translate methods switch a StateMachine to one of several state
 * methods, and Update calls stateMachine.Execute every frame. Each state method assigns Begin and
 * Update lambdas: most set per-horse speeds from speedData in Begin and move every horse forward
 * by its speed in Update. The lambdas rely on Start having run, since clips and speeds are set up
 * there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaDeploymentHorseController :
	MonoBehaviour
{
	[Serializable]
	public class AnimationInformation
	{
		public AnimationClip horseAnimationClip;
		public bool isLoop;
		public string name = string.Empty;
	}
	[Serializable]
	public class HorseObjectInformation
	{
		public GameObject horseObject;
		/// <summary>
		/// Unity does not serialize this plain private field, so it only holds the per-frame
		/// forward distance set at runtime by Start and by the states.
		/// </summary>
		private float speed = 0.0f;

		public GachaDeploymentHorseController.E_ACT_DEPLOYMENT actDeployment = E_ACT_DEPLOYMENT.MOB;

		/// <summary>
		/// 速度.
		/// </summary>
		public float Speed
		{
			get { return this.speed; }
			set { this.speed = value; }
		}
	}
	/// <summary>
	/// LEAD marks the horse that FindLeadHorseInformation returns; Stage_2, Stage_3 and
	/// GroupingLead dereference that result, so one horse must carry it.
	/// </summary>
	public enum E_ACT_DEPLOYMENT
	{
		LEAD = 0,
		PARTNER,
		MOB,
	}

	/// <summary>
	/// The values double as indices into animationInformations and ENUM_MAX is their count; index 0
	/// (IDLE) becomes each horse's default clip in Start.
	/// </summary>
	public enum E_HORSE_ANIMATION
	{
		ENUM_MIN = 0,
		IDLE = ENUM_MIN,
		RUN,
		SPURT,
		ENUM_MAX
	}
	/// <summary>
	/// The values index speedData from FIRST to FIFTH; ENUM_MAX is the array length, not a usable
	/// stage.
	/// </summary>
	public enum E_SPEED_STAGE
	{
		ENUM_MIN = 0,
		FIRST = ENUM_MIN,
		SECOND,
		THIRD,
		FORTH,
		FIFTH,
		ENUM_MAX
	}
	const string EFFECT_TAG_DUST = "DustEffectToGacha";
	[SerializeField]
	private GameObject dustEffectRoot;
	/// <summary>
	/// Start and every state iterate this list, so it and each horseObject must be assigned in the
	/// Inspector before Start runs.
	/// </summary>
	public List<HorseObjectInformation> horseInformations = null;
	/// <summary>
	/// Holds one entry per E_HORSE_ANIMATION value in enum order; each entry's name is the key that
	/// every horse's Animation registers the clip under.
	/// </summary>
	public GachaDeploymentHorseController.AnimationInformation[] animationInformations = new GachaDeploymentHorseController.AnimationInformation[(int)(E_HORSE_ANIMATION.ENUM_MAX)];
	public float[] speedData = new float[(int)E_SPEED_STAGE.ENUM_MAX];
	// 馬足音のSE再生ON/OFF.
	private bool playSEEnableFlag = true;
	private StateMachine stateMachine = new StateMachine();

	private void Awake()
	{
		// Registers the dust effect under EFFECT_TAG_DUST before any footstep handler can play it
		// by that tag; OnDestroy deletes the same tag.
		SingletonMonoBehaviour<EffectManager>.Instance.createEffect(
			EffectManager.TYPE.DUST,
			EFFECT_TAG_DUST,
			22
		);
	}

	private void Start()
	{
		for(int i = 0;i < this.horseInformations.Count;i++)
		{
			// A horse without an Animation component still gets footstep listeners and a speed;
			// only clip registration is skipped.
			Animation _animation = this.horseInformations[i].horseObject.GetComponent<Animation>();
			if(_animation != null)
			{
				for(int j = 0;j < (int)(GachaDeploymentHorseController.E_HORSE_ANIMATION.ENUM_MAX);j++)
				{
					AnimationClip _animationClip = this.animationInformations[j].horseAnimationClip;
					string _animationName = this.animationInformations[j].name;
					// Setting wrapMode changes the clip asset itself, so every horse using it
					// loops, and repeating this per horse writes the same value.
					if(this.animationInformations[j].isLoop)
					{
						_animationClip.wrapMode = WrapMode.Loop;
					}

					// The first entry, IDLE, becomes the default clip.
					if(j == 0)
					{
						_animation.clip = _animationClip;
					}
					_animation.AddClip(_animationClip, _animationName);
				}
				
			}
			// The listener is added at runtime, one per horse per Start, and its three events pass
			// the stepping horse's GameObject to the step handlers.
			HorseStepAnimationEventListener _horseStepEvent = this.horseInformations[i].horseObject.AddComponent<HorseStepAnimationEventListener>();
			_horseStepEvent.horseStepFirstEvent += this.PlaySoundStep_1;
			_horseStepEvent.horseStepSecondEvent += this.PlaySoundStep_2;
			_horseStepEvent.horseStepThirdEvent += this.PlaySoundStep_3;

			// スピードをオブジェクトに割り振る.
			GachaDeploymentHorseController.E_ACT_DEPLOYMENT _actDeployment = this.horseInformations[i].actDeployment;
			// Leads and partners start at the fixed THIRD speed, while each mob draws its own
			// random speed between FIRST and SECOND, so the mobs drift apart.
			switch(_actDeployment)
			{
				case E_ACT_DEPLOYMENT.LEAD:
				case E_ACT_DEPLOYMENT.PARTNER:
				this.horseInformations[i].Speed = this.speedData[(int)E_SPEED_STAGE.THIRD];
				break;
				
				case E_ACT_DEPLOYMENT.MOB:
				{
					float _randSpeed = UnityEngine.Random.Range(
						this.speedData[(int)E_SPEED_STAGE.FIRST],
						this.speedData[(int)E_SPEED_STAGE.SECOND]
					);
					this.horseInformations[i].Speed = _randSpeed;
				}
				break;
			}
		}
		// A nonzero value under this key turns off both footstep sounds and dust for this
		// controller; it is read only here, so a later change applies on the next Start.
		int flagSE = PreviewLabs.PlayerPrefs.GetInt(
			"SOUND_MANAGER_FLAG_SE",
			0
		);
		if(flagSE != 0)
		{
			this.playSEEnableFlag = false;
		}
		// Starts IDLE on every horse with no cross-fade, each at a random time offset.
		this.PlayHorseAnimationAll(
			GachaDeploymentHorseController.E_HORSE_ANIMATION.ENUM_MIN,
			0.0f
		);
	}

	private void Update()
	{
		if(this.stateMachine != null)
		{
			this.stateMachine.Execute();
		}
	}

	private void OnDestroy()
	{
		// Skipped while the application is quitting, so no EffectManager instance is requested
		// during shutdown.
		if(!ApplicationDetector.IsApplicationQuitting)
		{
			SingletonMonoBehaviour<EffectManager>.Instance.delete(
				EFFECT_TAG_DUST, 1
			);
		}
	}

	/// <summary>
	/// 演出の移行-ステージ1.
	/// </summary>
	public void TranslateDeploymentStage_1()
	{
		this.stateMachine.SetState(this.State_DeploymentStage_1, true);
	}
	
	/// <summary>
	/// 演出の移行-ステージ2.
	/// </summary>
	public void TranslateDeploymentStage_2()
	{
		this.stateMachine.SetState(this.State_DeploymentStage_2, true);
	}

	/// <summary>
	/// 演出の移行-ステージ3.
	/// </summary>
	public void TranslateDeploymentStage_3()
	{
		this.stateMachine.SetState(this.State_DeploymentStage_3, true);
	}

	/// <summary>
	/// ゲートアウトからの演出への移行.
	/// </summary>
	public void TranslateGroupingGateOut()
	{
		this.stateMachine.SetState(this.State_GroupingGateOut, true);
	}
	
	/// <summary>
	/// グルーピング.
	/// </summary>
	public void TranslateGropingRunLoop()
	{
		this.stateMachine.SetState(this.State_GroupingRunLoop, true);
	}

	/// <summary>
	/// グルーピング- 先行醸成.
	/// </summary>
	public void TranslateGropingLead()
	{
		this.stateMachine.SetState(this.State_GroupingLead, true);
	}

	/// <summary>
	/// グルーピング- 先行醸成後のループ.
	/// </summary>
	public void TranslateGropingLeadRunThrough()
	{
		this.stateMachine.SetState(this.State_GroupingLeadRunThrough, true);
	}
	
	/// <summary>
	/// 先頭を走る馬を探す.
	/// </summary>
	public GachaDeploymentHorseController.HorseObjectInformation FindLeadHorseInformation()
	{
		// Returns the first LEAD in list order, or null when there is none; the states use the
		// result without a null check.
		for(int i = 0;i < this.horseInformations.Count;i++)
		{
			if(this.horseInformations[i].actDeployment == E_ACT_DEPLOYMENT.LEAD)
			{
				return this.horseInformations[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 馬のアニメーションを再生.
	/// </summary>
	/// <param name="i_horseIndex">I_horse index.</param>
	/// <param name="i_animationIndex">I_animation index.</param>
	public void PlayHorseAnimation(
		int i_horseIndex,
		GachaDeploymentHorseController.E_HORSE_ANIMATION i_animationIndex,
		float i_crossFadeTime = 0.0f
	)
	{
		// Out-of-range values, ENUM_MAX included, return without playing anything.
		if(i_animationIndex < GachaDeploymentHorseController.E_HORSE_ANIMATION.ENUM_MIN
			|| i_animationIndex >= GachaDeploymentHorseController.E_HORSE_ANIMATION.ENUM_MAX)
		{
			return;
		}
		if(i_horseIndex >= 0 && i_horseIndex < this.horseInformations.Count)
		{
			Animation _anim
				= this.horseInformations[i_horseIndex].horseObject.GetComponent<Animation>();
			if(_anim != null)
			{
				string _animName = this.animationInformations[(int)i_animationIndex].name;
				// Looks the state up by the name Start registered, so a clip that Start did not
				// add has no state here.
				AnimationState _animState = _anim[_animName];

				// アニメーションをランダムで再生.
				_animState.time = UnityEngine.Random.Range(0.0f, _animState.length);
				_anim.CrossFade(_animName, i_crossFadeTime);
			}
		}
	}

	/// <summary>
	/// 馬を移動.
	/// </summary>
	private void MovementHorses()
	{
		for(int i = 0;i < this.horseInformations.Count;i++)
		{
			// Translate works in the horse's own space, so it moves along its forward axis by
			// Speed every frame without deltaTime; speed 0.2 at 60 frames per second covers 12
			// units per second.
			this.horseInformations[i].horseObject.transform.Translate(
				0.0f, 0.0f, this.horseInformations[i].Speed
			);
		}
	}

	/// <summary>
	/// すべての馬にアニメーションを再生.
	/// </summary>
	/// <param name="i_animationIndex">I_animation index.</param>
	public void PlayHorseAnimationAll( GachaDeploymentHorseController.E_HORSE_ANIMATION i_animationIndex, float i_crossFadeTime = 0.0f)
	{
		for(int i = 0;i < this.horseInformations.Count;i++)
		{
			this.PlayHorseAnimation(i, i_animationIndex, i_crossFadeTime);
		}
	}
		
	#region Method of StateMachine.

	/// <summary>
	/// 演出継続-第１ステージ.
	/// </summary>
	private void State_DeploymentStage_1()
	{
		// Stage 1 keeps whatever speeds are current and only moves the horses.
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
			}
		);
	}
	
	/// <summary>
	/// 演出継続-第２ステージ.
	/// </summary>
	private void State_DeploymentStage_2()
	{
		this.stateMachine.Begin=(
			()=>
			{
				GachaDeploymentHorseController.HorseObjectInformation _horseInfo
					= this.FindLeadHorseInformation();
				// Only the lead speeds up, to FORTH; partners and mobs keep their current speeds.
				_horseInfo.Speed = this.speedData[(int)E_SPEED_STAGE.FORTH];
			}
		);
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
			}
		);
	}
	
	/// <summary>
	/// 演出継続-第３ステージ.
	/// </summary>
	private void State_DeploymentStage_3()
	{
		this.stateMachine.Begin=(
			()=>
			{
				GachaDeploymentHorseController.HorseObjectInformation _leadHorseInfo
					= this.FindLeadHorseInformation();
				// The lead goes to FIFTH and mobs to THIRD, while partners keep their speed.
				_leadHorseInfo.Speed = this.speedData[(int)E_SPEED_STAGE.FIFTH];
				for(int i = 0;i < this.horseInformations.Count;i++)
				{
					if(this.horseInformations[i].actDeployment
						!= GachaDeploymentHorseController.E_ACT_DEPLOYMENT.MOB)
						continue;
					this.horseInformations[i].Speed
						= this.speedData[(int)E_SPEED_STAGE.THIRD];
				}
			}
		);
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
			}
		);
	}

	/// <summary>
	/// グルーピング-ゲートアウト.
	/// </summary>
	private void State_GroupingGateOut()
	{
		this.stateMachine.Begin=(
			()=>
			{
				// Every horse, the lead included, gets its own speed between FIRST and FIFTH.
				this.AllocateRandSpeed(
					this.speedData[(int)E_SPEED_STAGE.FIRST],
					this.speedData[(int)E_SPEED_STAGE.FIFTH]
				);
			}
		);
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
			}
		);
	}

	/// <summary>
	/// グルーピング-ループ.
	/// </summary>
	private void State_GroupingRunLoop()
	{
		// Both lambdas capture these locals, so the recorded origins belong to this entry into the
		// state and are rebuilt when the state is set again.
		Vector3[] initializePositions = new Vector3[this.horseInformations.Count];
		// ループ範囲.
		float loopLength = 20.0f;
		float speedMin = this.speedData[(int)E_SPEED_STAGE.FIRST];
		float speedMax = this.speedData[(int)E_SPEED_STAGE.FIFTH];

		this.stateMachine.Begin=(
			()=>
			{
				// 円滑にループを続けるために初期位置の調整.
				for(int i = 0;i < this.horseInformations.Count;i++)
				{
					// Each horse's position before the shift is its loop origin, and the random
					// push of up to loopLength along z staggers the horses within the loop.
					initializePositions[i]
						= this.horseInformations[i].horseObject.transform.localPosition;
					Vector3 _revisionPosition = initializePositions[i];
					_revisionPosition.z += UnityEngine.Random.Range(0.0f, loopLength);
					this.horseInformations[i].horseObject.transform.localPosition
						= _revisionPosition;
				}
				this.AllocateRandSpeed(speedMin, speedMax);
			}
		);
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
				// 初期位置から指定の距離を歩いたら.
				for(int i = 0;i < this.horseInformations.Count;i++)
				{
					// Distance is measured from the unshifted origin: an origin at z -10 pushed by
					// 7 to -3 reaches z 10 after 26 frames at speed 0.5, and since the absolute
					// difference is then 20, the horse snaps back to -10.
					float _interval
						= Mathf.Abs(
							initializePositions[i].z
							- this.horseInformations[i].horseObject.transform.localPosition.z
						);
					if(_interval >= loopLength)
					{
						this.horseInformations[i].horseObject.transform.localPosition
							= initializePositions[i];
						// One horse wrapping re-rolls the speed of every horse, not only its own.
						this.AllocateRandSpeed(speedMin, speedMax);
					}
				}
			}
		);
	}

	/// <summary>
	/// 先行醸成.
	/// </summary>
	private void State_GroupingLead()
	{
		float leadPositionZ = -95.0f;
		float mobPositionZRangeMin = -95.0f;
		float mobPositionZRangeMax = -90.0f;

		this.stateMachine.Begin=(
			()=>
			{
				// With more than two horses, the lead trades positions with the horse at index
				// Count/2 (index 2 of 5); if the lead is that horse, the swap changes nothing.
				if(this.horseInformations.Count > 2)
				{
					// 先行を中央の馬とスイッチする.
					Transform _centerHorseTransform
						= this.horseInformations[this.horseInformations.Count/2].horseObject.transform;
					Transform _leadHorseInfomationTransform
						= this.FindLeadHorseInformation().horseObject.transform;
					Vector3 _tmpPosition = _centerHorseTransform.transform.localPosition;
					_centerHorseTransform.localPosition = _leadHorseInfomationTransform.localPosition;
					_leadHorseInfomationTransform.localPosition = _tmpPosition;

				}
				// ゴールまでの距離を計算しスピードを割り当てる.
				for(int i = 0;i < this.horseInformations.Count;i++)
				{
					GachaDeploymentHorseController.HorseObjectInformation _horseInformation
						= this.horseInformations[i];
					Vector3 _horseLocalPosition
						= _horseInformation.horseObject.transform.localPosition;
							// 座標の設定.
							if(_horseInformation.actDeployment ==
								E_ACT_DEPLOYMENT.LEAD)
							{
								// x and y are kept. The lead goes to z -95, the low end of the
								// mobs' range, and runs at SECOND; every other horse gets a random
								// z from -95 to -90 and runs at FIRST.
								_horseLocalPosition.z = leadPositionZ;
							this.horseInformations[i].Speed
								= this.speedData[(int)E_SPEED_STAGE.SECOND];
							}
							else
							{
								_horseLocalPosition.z = UnityEngine.Random.Range(
									mobPositionZRangeMin,
									mobPositionZRangeMax
								);
							this.horseInformations[i].Speed
								= this.speedData[(int)E_SPEED_STAGE.FIRST];
							}
					_horseInformation.horseObject.transform.localPosition
						= _horseLocalPosition;
				}
			}
		);
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
			}
		);
	}

	/// <summary>
	/// 先行醸成継続.
	/// </summary>
	private void State_GroupingLeadRunThrough()
	{
		this.stateMachine.Begin=(
			()=>
			{
				// ゴールまでの距離を計算しスピードを割り当てる.
				for(int i = 0;i < this.horseInformations.Count;i++)
				{
					GachaDeploymentHorseController.HorseObjectInformation _horseInformation
						= this.horseInformations[i];
					Vector3 _horseLocalPosition
						= _horseInformation.horseObject.transform.localPosition;
							// スピード.
							if(_horseInformation.actDeployment ==
							 E_ACT_DEPLOYMENT.LEAD)
							{
							// Positions stay as they are, and only speeds change: THIRD for the
							// lead and FIRST for all others, partners included.
							this.horseInformations[i].Speed
								= this.speedData[(int)E_SPEED_STAGE.THIRD];
							}
							else
							{
							this.horseInformations[i].Speed
								= this.speedData[(int)E_SPEED_STAGE.FIRST];
							}
				}
			}
		);
		this.stateMachine.Update=(
			()=>
			{
				this.MovementHorses();
			}
		);
	}

	/// <summary>
	/// ランダムなスピード数値を割り当てる.
	/// </summary>
	private void AllocateRandSpeed(float i_rangeMin, float i_rangeMax)
	{
		for(int i = 0;i < this.horseInformations.Count;i++)
		{
			// Random.Range on floats includes both ends, and each horse draws separately.
			this.horseInformations[i].Speed = UnityEngine.Random.Range(i_rangeMin, i_rangeMax);
		}
	}
	#endregion Method of StateMachine.
		
	/// <summary>
	/// 馬の足音の再生.
	/// </summary>
	private void PlaySoundStep_1(GameObject i_object)
	{
		// When the flag is off, this returns before both the sound and the dust.
		if(!this.playSEEnableFlag)
		{
			return;
		}
		AudioSource _audioSource
			= i_object.GetComponent<AudioSource>();
		SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit(
			SoundManager.SE.FOOTSTEPS_TURF0,
			_audioSource
		);


		// 砂を上げるエフェクト.
		Vector3 _dustPosition =
			i_object.transform.localPosition;
		// Subtracting -0.5 puts the dust 0.5 further along z than the horse's local position, and
		// that value is then used under dustEffectRoot.
		_dustPosition.z -= -0.5f;
		SingletonMonoBehaviour<EffectManager>.Instance.playEffect(
			EFFECT_TAG_DUST,
			EffectManager.MODE.PLAY,
			this.dustEffectRoot.transform,
			_dustPosition,
			0.5f
		);
	}

	/// <summary>
	/// 馬の足音の再生.
	/// </summary>
	private void PlaySoundStep_2(GameObject i_object)
	{
		// The second step plays a sound only and raises no dust.
		if(!this.playSEEnableFlag)
		{
			return;
		}
		AudioSource _audioSource
			= i_object.GetComponent<AudioSource>();
		SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit(
			SoundManager.SE.FOOTSTEPS_TURF1,
			_audioSource
		);
	}

	/// <summary>
	/// 馬の足音の再生.
	/// </summary>
	private void PlaySoundStep_3(GameObject i_object)
	{
		if(!this.playSEEnableFlag)
		{
			return;
		}
		AudioSource _audioSource
			= i_object.GetComponent<AudioSource>();
		SingletonMonoBehaviour<SoundManager>.Instance.playSEWithConcurrenceLimit(
			SoundManager.SE.FOOTSTEPS_TURF2,
			_audioSource
		);

		// 砂を上げるエフェクト.
		Vector3 _dustPosition =
			i_object.transform.localPosition;
		// The dust goes 1.5 further along z than the horse, unlike the 0.5 of the first step.
		_dustPosition.z -= -1.5f;
		SingletonMonoBehaviour<EffectManager>.Instance.playEffect(
			EFFECT_TAG_DUST,
			EffectManager.MODE.PLAY,
			this.dustEffectRoot.transform,
			_dustPosition,
			0.5f
		);
	}

	/// <summary>
	/// Valid for FIRST through FIFTH; ENUM_MAX lies outside speedData.
	/// </summary>
	public float GetStageSpeed( GachaDeploymentHorseController.E_SPEED_STAGE i_stage )
	{
		return this.speedData[(int)i_stage];
	}
}
