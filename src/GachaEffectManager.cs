/*
 * Plays a staged reveal effect on a target object. It tints the second material of the target's
 * Renderer through "_AddColor" and fires particle systems, sound effects and camera shakes on
 * fixed frame counts. Init finds the camera, maps the numeric rank, instantiates and stops the
 * effect prefab, then enters the stay phase. Each Start method swaps the delegate that Update
 * calls once per call, so Init must run before Update. The two phase-3 updates share frameCount,
 * the current and target colors, the fade step and the rainbow counter, and each call moves the
 * current color toward the target through ColorCompletion.
 */
using UnityEngine;

/// <summary>
/// ガチャのエフェクトを管理するマネージャ.
/// </summary>
public class GachaEffectManager
{
	/// <summary>
	/// エフェクトバーストプレイレベル.
	/// </summary>
	private enum EFFECT_BURST_PLAY_LEVEL : int
	{
		/// <summary>
		/// Each level sets the burst emission rate in PlayEffectBurst: A 50, AA 100, S 200, SS 500.
		/// </summary>
		EFFECT_BURST_PLAY_LEVEL_A = 0,
		EFFECT_BURST_PLAY_LEVEL_AA,
		EFFECT_BURST_PLAY_LEVEL_S,
		EFFECT_BURST_PLAY_LEVEL_SS,
	};

	/// <summary>
	/// エフェクトのカラー種別.
	/// </summary>
	public enum EFFECT_COLOR_TYPE : int
	{
		/// <summary>
		/// Values index colorArr, so its nine rows must stay in this order; the phase-3 updates
		/// also compare ranks with &gt;=, which relies on D through SS rising in value.
		/// </summary>
		EFFECT_COLOR_TYPE_NO_ADD_COLOR = 0,
		EFFECT_COLOR_TYPE_FLASH,
		EFFECT_COLOR_TYPE_RANK_D,
		EFFECT_COLOR_TYPE_RANK_C,
		EFFECT_COLOR_TYPE_RANK_B,
		EFFECT_COLOR_TYPE_RANK_A,
		EFFECT_COLOR_TYPE_RANK_AA,
		EFFECT_COLOR_TYPE_RANK_S,
		EFFECT_COLOR_TYPE_RANK_SS,
		EFFECT_COLOR_TYPE_MAX_NUM,
	};

	/// <summary>
	/// エフェクトの収縮エフェクト種別.
	/// </summary>
	public enum EFFECT_CONCENTRATE_TYPE : int
	{
		/// <summary>
		/// Chooses which of the two concentrate-line particle systems PlayConcentrateEffect plays.
		/// </summary>
		SHORT = 0,
		LONG,
	};

	/// <summary>
	/// フェーズの種別.
	/// </summary>
	public enum PHASE_TYPE : int
	{
		/// <summary>
		/// Written by the Start methods; the quick phase-3 start also uses PHASE_TYPE_3.
		/// </summary>
		PHASE_TYPE_STAY = 0,
		PHASE_TYPE_1,
		PHASE_TYPE_2,
		PHASE_TYPE_3,

		PHASE_TYPE_MAX_NUM,
	};

	/// <summary> アップデートのデリゲート. </summary>
	public delegate void DelegateUpdate();

	/// <summary>
	/// Set in Init only when "CutScene3D/CameraActor" is found; Phase3Update calls Shake on it for
	/// ranks AA and above.
	/// </summary>
	private CameraActor	cameraActorAcript	= null;
	/// <summary>
	/// Parent of the instantiated effect prefab; its Renderer needs at least two materials because
	/// each phase-3 frame writes the tint to materials[1].
	/// </summary>
	private GameObject	targetObj			= null;

	/// <summary> 色の位置. </summary>
	private UnityEngine.Color[]	colorArr = new UnityEngine.Color []
	{
		new UnityEngine.Color( 0, 0, 0 ),		// 位置0
		new UnityEngine.Color( 1, 1, 1 ),		// フラッシュ
		new UnityEngine.Color( 0.1f, 0, 0.7f ),	// D
		new UnityEngine.Color( 0, 0, 0.7f ),	// C
		new UnityEngine.Color( 0, 0.7f, 0 ),	// B
		new UnityEngine.Color( 0.5f, 0, 0 ),	// A
		new UnityEngine.Color( 0.9f, 0, 0 ),	// AA
		new UnityEngine.Color( 0.7f, 0.7f, 0.1f ),	// S
		new UnityEngine.Color( 0.8f, 0, 0.8f ),	// SS
	};

	/// <summary>
	/// Fade step used once the rainbow cycle starts; it replaces COLOR_ADD_NUM, doubling the
	/// per-frame change from 0.1 to 0.2.
	/// </summary>
	private float COLOR_FLASH_ADD_NUM		= 0.2f;

	/// <summary>
	/// Per-channel change per frame in ColorCompletion and also its snap margin; Init does not
	/// restore it after the rainbow cycle raises it.
	/// </summary>
	private float COLOR_ADD_NUM				= 0.1f;

	/// <summary> エフェクトカラータイプ. </summary>
	private EFFECT_COLOR_TYPE	effectColorType	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_NO_ADD_COLOR;
	/// <summary> フェーズタイプ. </summary>
	private PHASE_TYPE			phaseType		= PHASE_TYPE.PHASE_TYPE_STAY;
	/// <summary> 馬のステータスランク. </summary>
	private EFFECT_COLOR_TYPE	horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_D;

	/// <summary> 現在の色. </summary>
	private UnityEngine.Color nowColor		= new UnityEngine.Color( 0, 0, 0, 1 );
	/// <summary> 選択した色. </summary>
	private UnityEngine.Color selectColor	= new UnityEngine.Color( 0, 0, 0, 1 );

	/// <summary> デリゲートのアップデート. </summary>
	private DelegateUpdate			delegateUpdate		= null;

	/// <summary> ドットエフェクトのパーティクルシステム. </summary>
	private ParticleSystem			dotEffectParticleSystem				= null;

	/// <summary> バーストエフェクトのパーティクルシステム. </summary>
	private ParticleSystem			burstEffectParticleSystem			= null;

	/// <summary> 速さ線のパーティクルシステム. </summary>
	private ParticleSystem			speedEffectParticleSystem			= null;

	/// <summary> 集中線(短)のパーティクルシステム. </summary>
	private ParticleSystem			concentrateEffectShortParticleSystem = null;

	/// <summary> 集中線(長)のパーティクルシステム. </summary>
	private ParticleSystem			concentrateEffectLongParticleSystem  = null;

	/// <summary> フレームのカウント. </summary>
	private int						frameCount			= 0;

	/// <summary> レインボーカウント. </summary>
	private int						rainbowCount		= 6;

	/// <summary>
	/// エフェクトを作成します.
	/// </summary>
	private void CreateEffect()
	{
        // Loaded and instantiated again on every Init call, then parented under targetObj.
        Object obj = Resources.Load("Prefabs/effects/gacha/horseEffect/GachaHorseEffect");

		GameObject createEffect	= ( GameObject ) GameObject.Instantiate( obj );
		createEffect.transform.SetParentNormalize( targetObj.transform );

        // The prefab must have children with these five names, since reading .gameObject after a
        // failed Find throws.
        GameObject dotEffect					= createEffect.transform.Find( "DotEffect" ).gameObject;
        GameObject burstEffect					= createEffect.transform.Find( "BurstEffect" ).gameObject;
        GameObject speedEffect					= createEffect.transform.Find( "SpeedEffect" ).gameObject;
		GameObject concentrateEffectShort		= createEffect.transform.Find( "ConcentrateEffect_S" ).gameObject;
		GameObject concentrateEffectLong		= createEffect.transform.Find( "ConcentrateEffect_L" ).gameObject;

		// ドットエフェクトの設定
		dotEffectParticleSystem			= dotEffect.GetComponent<ParticleSystem>();

		// バーストエフェクトの設定
		burstEffectParticleSystem		= burstEffect.GetComponent<ParticleSystem>();

		// 速さ線のパーティクルシステムの設定
		speedEffectParticleSystem		= speedEffect.GetComponent<ParticleSystem>();

		// 集中線
		concentrateEffectShortParticleSystem = concentrateEffectShort.GetComponent<ParticleSystem>();
		concentrateEffectLongParticleSystem  = concentrateEffectLong.GetComponent<ParticleSystem>();

		// 再生を止める
		dotEffectParticleSystem.Stop();
		burstEffectParticleSystem.Stop();
		speedEffectParticleSystem.Stop();
		concentrateEffectShortParticleSystem.Stop();
		concentrateEffectLongParticleSystem.Stop();
	}

	/// <summary>
	/// エフェクトバーストを再生します.
	/// </summary>
	/// <param name="level">エフェクトバーストプレイレベル.</param>
	private void PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL level )
	{
		// Returns without effect before CreateEffect has set the field.
		if( burstEffectParticleSystem == null )
		{
			return;
		}

		switch( level )
		{
		case EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_A:		burstEffectParticleSystem.emissionRate = 50;	break;
		case EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_AA:	burstEffectParticleSystem.emissionRate = 100;	break;
		case EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_S:		burstEffectParticleSystem.emissionRate = 200;	break;
		case EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_SS:		burstEffectParticleSystem.emissionRate = 500;	break;
		}

		// Stop and Clear first so particles from an earlier burst vanish and the new emission rate
		// starts from an empty system.
		burstEffectParticleSystem.Stop();
		burstEffectParticleSystem.Clear();
		burstEffectParticleSystem.Play();
	}

	/// <summary>
	/// ドットエフェクトを再生します.
	/// </summary>
	public void PlayDotEffect()
	{
		if( dotEffectParticleSystem == null )
		{
			return;
		}

		dotEffectParticleSystem.Play();
	}

	/// <summary>
	/// 速さ線エフェクトを再生します.
	/// </summary>
	public void PlaySpeedEffect()
	{
		if( speedEffectParticleSystem == null )
		{
			return;
		}

		speedEffectParticleSystem.Play();
	}

	/// <summary>
	/// 集中線エフェクトを再生します.
	/// </summary>
	public void PlayConcentrateEffect( EFFECT_CONCENTRATE_TYPE i_type )
	{
		// Any value other than SHORT or LONG leaves this null, and the method returns without
		// playing.
		ParticleSystem t_system = null;

		switch( i_type )
		{
		case EFFECT_CONCENTRATE_TYPE.SHORT:
			t_system = this.concentrateEffectShortParticleSystem;
			break;
		case EFFECT_CONCENTRATE_TYPE.LONG:
			t_system = this.concentrateEffectLongParticleSystem;
			break;
		}
		if( t_system == null )
		{
			return;
		}

		t_system.Play();
	}
	
	/// <summary>
	/// エフェクトの色を完了させます.
	/// </summary>
	/// <returns>The completion.</returns>
	/// <param name="now">Now.</param>
	/// <param name="next">Next.</param>
	/// <param name="addValue">Add value.</param>
	private float ColorCompletion( float now, float next, float addValue )
	{
		// Steps now toward next by addValue and snaps to next once within one step. Example with
		// step 0.1 going from white 1 to black 0: 1 becomes 0.9, 0.8 and so on until now is no
		// longer above 0.1, then it snaps to 0, about ten frames in all. The upward test uses
		// COLOR_ADD_NUM rather than addValue; the callers here pass COLOR_ADD_NUM, so both agree.
		if( next + addValue < now )
		{
			now -= addValue;
		}
		else if( now < next - COLOR_ADD_NUM )
		{
			now += addValue;
		}
		else
		{
			now = next;
		}
		return now;
	}

	/// <summary>
	/// Chengecolors the specified e.
	/// </summary>
	/// <param name="e">E.</param>
	private void chengeColor(EFFECT_COLOR_TYPE e)
	{
		// Only sets the target; nowColor reaches it over later frames. e must be below
		// EFFECT_COLOR_TYPE_MAX_NUM, as colorArr has nine rows.
		effectColorType = e;
		selectColor = colorArr[(int)effectColorType];
	}

	/// <summary>
	/// Stayes the update.
	/// </summary>
	private void StayUpdate()
	{

	}

	/// <summary>
	/// Phase1s the update.
	/// </summary>
	private void Phase1Update()
	{

	}

	/// <summary>
	/// Phase2s the update.
	/// </summary>
	private void Phase2Update()
	{
	}

	/// <summary>
	/// Phase3s the update.
	/// </summary>
	private void Phase3Update()
	{
		// Incremented before the checks, so the first call handles frame 1 and the first event
		// lands at 30; the else-if chain fires at most one event per frame.
		frameCount++;

		// Every rank starts with dots, speed lines and a white flash.
		if( frameCount == 30 )
		{
			this.PlayDotEffect();
			this.PlaySpeedEffect();
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
		}
		else if( frameCount == 50 && horseStatusRank == EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_D )
		{
			// Ranks D, C and B get their own color here and no later event, so the tint settles on
			// that color; a rank left at NO_ADD_COLOR by Init matches no branch and stays on the
			// flash white.
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_D );	// D
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
		}
		else if( frameCount == 50 && horseStatusRank == EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_C )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_C );	// C
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
		}
		else if( frameCount == 50 && horseStatusRank == EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_B )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_B );	// B
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
		}
		else if( frameCount == 50 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_A )
		{
			// Any rank from A up shows the A color first and then climbs: AA and up flash at 90
			// and switch at 110, S and up at 160 and 190, SS at 240 and 279.
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_A );	// A
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_A );
		}
		else if( frameCount == 90 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
		}
		else if( frameCount == 110 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA )
		{
			// Each step from AA upward shakes the camera and raises the crack pitch, 1.1 here and
			// 1.2 for S.
			cameraActorAcript.Shake( 10 );
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA );	// AA
			SoundManager.setSePitch( 1.1f );
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_AA );
		}
		else if( frameCount == 160 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
		}
		else if( frameCount == 190 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S )
		{
			cameraActorAcript.Shake( 10 );
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S );	// S
			SoundManager.setSePitch( 1.2f );
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_S );
		}
		else if( frameCount == 240 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
		}
		else if( frameCount == 279 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS )
		{
			// No color change at 279, so the S color holds until the rainbow cycle; the pitch goes
			// back to 1.0 for the thunder.
			cameraActorAcript.Shake( 10 );
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_SS );
			SoundManager.setSePitch( 1.0f );
			SoundManager.playSe( SoundManager.SE.THUNDER0, 1.0f );
		}
		else if( frameCount >= 280 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS )
		{
			// rainbowCount starts at 6, so at frame 280 the step picks type 8 (SS) and the count
			// becomes 7; frame 281 resets it to 2, and frames 285 to 305 pick types 4 to 8 (B, A,
			// AA, S, SS), repeating every 25 frames for as long as this phase runs.
			if( 6 < rainbowCount )
			{
				rainbowCount = 2;
			}

			if( frameCount % 5 == 0 )
			{
				// The offset of 2 skips NO_ADD_COLOR and FLASH, so counts 2 to 6 map to ranks B
				// through SS.
				EFFECT_COLOR_TYPE t_colorType = (EFFECT_COLOR_TYPE)( rainbowCount + 2 );
				this.chengeColor( t_colorType );
				rainbowCount++;
				// Doubles the fade speed so colors change faster during the five frames each one
				// is held.
				COLOR_ADD_NUM = COLOR_FLASH_ADD_NUM;
			}
		}


		// Alpha is left at 1; only red, green and blue fade.
		nowColor.r = ColorCompletion( nowColor.r, selectColor.r, COLOR_ADD_NUM );
		nowColor.g = ColorCompletion( nowColor.g, selectColor.g, COLOR_ADD_NUM );
		nowColor.b = ColorCompletion( nowColor.b, selectColor.b, COLOR_ADD_NUM );

		// Written every frame, even when no event fired, so the fade between events shows.
		targetObj.GetComponent<Renderer>().materials[1].SetColor( "_AddColor", nowColor );

		if( dotEffectParticleSystem != null )
		{
			// New dot particles take the current tint.
			dotEffectParticleSystem.startColor				= nowColor;
		}
	}


	/// <summary>
	/// フェーズ3即遷移アップデート.
	/// </summary>
	private void Phase3QuickTransUpdate()
	{
		// Forces rank SS whatever Init set, so every rank test below holds and only frame counts
		// decide; later Phase3Update calls would also follow the SS path.
		horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS;

		// frameCount is read before the increment at the end, so the first call handles 0; neither
		// Init nor the Start methods reset it, so this timeline starts at 0 only if no phase-3
		// update ran before.
		if( frameCount == 0 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA )
		{
			this.PlayDotEffect();
			this.PlaySpeedEffect();
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
			this.PlayConcentrateEffect( EFFECT_CONCENTRATE_TYPE.SHORT );	// 小集中線を表示
		}
		else if( frameCount == 24 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA )
		{
			// No camera shake on this path, and the steps come closer together than in
			// Phase3Update: AA at 24, S at 78, flash with long lines at 114, burst at 162.
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA );	// AA
			SoundManager.setSePitch( 1.1f );
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_AA );
		}
		else if( frameCount == 60 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
			this.PlayConcentrateEffect( EFFECT_CONCENTRATE_TYPE.SHORT );	// 小集中線を表示
		}
		else if( frameCount == 78 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S );	// S
			SoundManager.setSePitch( 1.2f );
			SoundManager.playSe( SoundManager.SE.CRACK, 1.0f );
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_S );
		}
		else if( frameCount == 114 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS )
		{
			this.chengeColor( EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_FLASH );	// FLASH
			this.PlayConcentrateEffect( EFFECT_CONCENTRATE_TYPE.LONG );		// 大集中線を表示
		}
		else if( frameCount == 162 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS )
		{
			this.PlayEffectBurst( EFFECT_BURST_PLAY_LEVEL.EFFECT_BURST_PLAY_LEVEL_SS );
			SoundManager.setSePitch( 1.0f );
			SoundManager.playSe( SoundManager.SE.THUNDER0, 1.0f );
		}
		else if( frameCount >= 162 && horseStatusRank >= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS )
		{
			// Frame 162 takes the burst branch above, so the rainbow starts at 163 and its first
			// change is at 165 (SS), then B from 170.
			if( 6 < rainbowCount )
			{
				rainbowCount = 2;
			}

			if( frameCount % 5 == 0 )
			{
				EFFECT_COLOR_TYPE t_colorType = (EFFECT_COLOR_TYPE)( rainbowCount + 2 );
				this.chengeColor( t_colorType );
				rainbowCount++;
				COLOR_ADD_NUM = COLOR_FLASH_ADD_NUM;
			}
		}


		nowColor.r = ColorCompletion( nowColor.r, selectColor.r, COLOR_ADD_NUM );
		nowColor.g = ColorCompletion( nowColor.g, selectColor.g, COLOR_ADD_NUM );
		nowColor.b = ColorCompletion( nowColor.b, selectColor.b, COLOR_ADD_NUM );

		targetObj.GetComponent<Renderer>().materials[1].SetColor( "_AddColor", nowColor );

		if( dotEffectParticleSystem != null )
		{
			dotEffectParticleSystem.startColor				= nowColor;
		}
		
		// Incremented last, so after handling frame n the stored count is n + 1.
		frameCount++;
	}

	/// <summary>
	/// ガチャエフェクトマネージャーのアップデート
	/// </summary>
	public void Update()
	{
		// delegateUpdate is null until Init or a Start method runs, so calling Update first
		// throws.
		delegateUpdate();
	}

	/// <summary>
	/// ガチャのエフェクトマネージャの初期化
	/// </summary>
	/// <param name="_targetObj">エフェクト表示対象オブジェクト</param>
	/// <param name="horse_status_rank">馬のステータス評価ランク</param>
	public void Init( GameObject _targetObj, int horse_status_rank )
	{
		// When the camera object is missing, cameraActorAcript keeps whatever value it had.
		GameObject	t_cameraActorObj = GameObject.Find( "CutScene3D/CameraActor" );
		if( t_cameraActorObj != null )
		{
			cameraActorAcript = t_cameraActorObj.GetComponent<CameraActor>();
		}

		// Only colors, rank and phase are reset here; frameCount, rainbowCount and COLOR_ADD_NUM
		// keep their values from any earlier run.
		targetObj					= _targetObj;

		// 色の初期化
		nowColor.r					= 0f;
		nowColor.g					= 0f;
		nowColor.b					= 0f;
		nowColor.a					= 1f;
		selectColor.r				= 0f;
		selectColor.g				= 0f;
		selectColor.b				= 0f;
		selectColor.a				= 1f;

		// ステータスランクの振り分け
		horseStatusRank				= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_NO_ADD_COLOR;
		phaseType					= PHASE_TYPE.PHASE_TYPE_STAY;
		
		// For example 41 gives A, 42 gives AA and 53 gives SS; any value not listed leaves
		// NO_ADD_COLOR.
		switch( horse_status_rank )
		{
		case 10: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_D;	break;
		case 20: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_C;	break;
		case 30: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_B;	break;
		case 40: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_A;	break;
		case 41: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_A;	break;
		case 42: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_AA;	break;
		case 50: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S;	break;
		case 51: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_S;	break;
		case 52: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS;	break;
		case 53: horseStatusRank	= EFFECT_COLOR_TYPE.EFFECT_COLOR_TYPE_RANK_SS;	break;
		}

		// エフェクトの作成
		this.CreateEffect();

		// 初期のフェーズをステイフェーズに変更
		this.StayStart();
	}

	/// <summary>
	/// ステイフェーズの開始
	/// </summary>
	public void StayStart()
	{
		// The stay update does nothing, so the tint and particles stay as they are.
		phaseType		= PHASE_TYPE.PHASE_TYPE_STAY;
		delegateUpdate	= new DelegateUpdate( this.StayUpdate );
	}

	/// <summary>
	/// フェーズ1の開始
	/// </summary>
	public void Phase1Start()
	{
		phaseType		= PHASE_TYPE.PHASE_TYPE_1;
		delegateUpdate	= new DelegateUpdate( this.Phase1Update );
	}

	public void Phase2Start()
	{
		phaseType		= PHASE_TYPE.PHASE_TYPE_2;
		delegateUpdate	= new DelegateUpdate( this.Phase2Update );
	}

	/// <summary>
	/// None of the Start methods reset frameCount, so Phase3Update continues from its current
	/// value.
	/// </summary>
	public void Phase3Start()
	{
		phaseType		= PHASE_TYPE.PHASE_TYPE_3;
		delegateUpdate	= new DelegateUpdate( this.Phase3Update );
	}

	/// <summary>
	/// フェーズ3の即遷移開始.
	/// </summary>
	public void Phase3QuickTransStart()
	{
		phaseType		= PHASE_TYPE.PHASE_TYPE_3;
		delegateUpdate	= new DelegateUpdate( this.Phase3QuickTransUpdate );
	}

	/// <summary>
	/// After n phase-3 updates on a fresh instance this returns n in either timeline.
	/// </summary>
	public int GetFrameCount()
	{
		return frameCount;
	}
}
