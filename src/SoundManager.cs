/*
 * Central singleton that plays background music, sound effects, looping ambient prefabs and
 * jingles through child AudioSources it finds in Awake. Music, ambient and jingle requests start
 * an asset-bundle load whose completion callback is named by string and gets the requested enum
 * back through a parameter dictionary; the callback then assigns clips and volumes, and music can
 * instead be loaded synchronously from Resources. Fades are not coroutines: the stop and next
 * calls only set a flag plus remaining and total seconds, and Update scales the volume by their
 * ratio each frame and stops or destroys the source when the time runs out. Sound effects either
 * play directly or go through a per-effect pool of six volume slots that caps overlapping copies
 * and quiets each extra copy. playBgm, playSe, playEnv and playJingle each read a stored
 * per-category flag and play only when it is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サウンド管理.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager> {

	/// <summary>
	/// Volume of slot 0 in every pool; slot i gets this times the attenuation rate to the power i.
	/// </summary>
	private const	float	initVolume	= 0.6f;		//!< 音量初期値.
	/// <summary>
	/// Both the number of slots in each pool and the cap on copies of one effect sounding at once;
	/// the Newton solve also uses it as the series length n.
	/// </summary>
	private	const	int		maxConcurrence	= 6;	//!< 同時発音数.

	/// <summary>
	/// 同音声最大再生数の実装
	/// </summary>
	public class ConcurrenceAudioClipInfo
	{
		/// <summary>
		/// Busy slots; Update counts down each slot's playLifeTime and moves the slot back to
		/// stockList once it reaches zero or below.
		/// </summary>
		public List<OnePlayingSEInfo>				playingList	= new List<OnePlayingSEInfo>();				//!< 再生中のSE
		/// <summary>
		/// Free slots keyed by playIndex, so Values[0] is the lowest free index and the loudest
		/// slot. Each slot must sit in only one of the two lists, because SortedList.Add throws on
		/// a key that is already present.
		/// </summary>
		public SortedList<int, OnePlayingSEInfo>	stockList	= new SortedList<int, OnePlayingSEInfo>();	//!< 再生できますリスト
		public ConcurrenceAudioClipInfo()
		{
			// Fills stockList with slots 0 to 5, each with its precomputed volume and a zero
			// lifetime.
			for (int i = 0; i < maxConcurrence; i++)
			{
				// 再生予約
				OnePlayingSEInfo	 seInfo	=	new OnePlayingSEInfo(i, 0, calcVolume(i));
				// リストに突っ込む
				stockList.Add(seInfo.playIndex, seInfo);			
			}
		}

		/// <summary>
		/// 減衰率計算
		/// 等比級数の総和が一定値になる減衰率をニュートン法で求める
		/// </summary>
		/// <returns>減衰率</returns>
		private float calcAttenuateRate()
		{
			// Solves 1 + p + p^2 + ... + p^(n-1) = valueOfSum for p by Newton's method, writing
			// the left side in closed form as (1 - p^n)/(1 - p). With n = 6 the root is near 0.40
			// (p = 0.4 gives about 1.660), so pool volumes run about 0.6, 0.24, 0.097 and so on.
			// All six together sum to 0.6 * 1.6666666, roughly 1.0.
			float	n			=	(float)maxConcurrence;	// 同音声最大再生回数
			float	valueOfSum	=	1.6666666f;	// この値になるようにニュートン法で方程式を解く

            return NewtonMethod.run(
				delegate(float p)			// f
				{
					// f(p) is zero exactly when the geometric sum reaches the target; it is
					// undefined at p = 1 because of the division.
					return ( (1-Mathf.Pow(p, n))/(1-p) - valueOfSum );
				},
				delegate(float p)			// f'
				{
					float	p2			=	1-p;

					// Derivative of the closed form by the quotient rule: -n p^(n-1)/(1-p) plus
					// (1-p^n)/(1-p)^2, one term computed on this line and the other on the next.
					float	advtriangle	=	-n*Mathf.Pow(p, n-1) / p2;
					float	parallelo	=	(1 - Mathf.Pow(p, n) ) / p2 / p2;

					return  advtriangle + parallelo;
				},
				0.9f,	// init
				100	// 最大ループ回数
			);
		}


		/// <summary>
		/// 同じ音源同時発音数が複数ある場合大きい音になるのを防止する為の
		/// 現在再生しようとしているものが再確の何番目かによってボリュームを減らす処理。
		/// 音量　＝　基準音量　＊　減衰率^(playIndex)
		/// </summary>
		/// <returns>音量</returns>
		private float calcVolume(int playIndex)
		{
			// The rate is solved again on every call, so each slot of each pool repeats the same
			// Newton run.
			float	attenuateRate	=	calcAttenuateRate(); // 減衰率　0.0f　〜　1.0f

			return	initVolume * Mathf.Pow(attenuateRate, playIndex);
		}

		/// <summary>
		/// ニュートン法
		/// </summary>
		private class NewtonMethod
		{
			/// <summary>
			/// Signature shared by the function and the derivative passed to run.
			/// </summary>
			public delegate	float Func(float x);

			/// <summary>
			/// Repeats x = x - f(x)/f'(x) from initX. It stops early once |f(x)| is below 0.00001
			/// and otherwise after maxLoop steps, and it returns whatever x was reached, even if
			/// the tolerance was never met. Under float rules, a zero derivative makes the step
			/// infinite or NaN.
			/// </summary>
			public static float run(Func func, Func derive, float initX, int maxLoop)
			{
				float	x = initX;

	            for (int i = 0; i < maxLoop; i++)
				{
					float	y = func(x);

					// 値が等しくなったので終了
					if ( y < 0.00001f && y > -0.00001f)
						break;

					// 次のX値
					x -= y / derive(x);
				}


				return x;
			}

		}

	}


	/// <summary>
	/// One pool slot. Slots are moved between stockList and playingList rather than recreated, so a
	/// slot's volume stays fixed to its playIndex for the life of the pool.
	/// </summary>
	public class OnePlayingSEInfo {
		/// <summary>
		/// Serves both as the stockList key and as the exponent in the slot's volume.
		/// </summary>
		public int		playIndex;		//!< consurrenceAudioClipInfo のリストにあるやつを使いまわす。怪しい実装をしているのでリストになかったらバグる
		/// <summary>
		/// Seconds left before Update frees the slot; set to the clip length when the slot is
		/// taken.
		/// </summary>
		public float	playLifeTime;	//!< 再生しているライフタイム
		public float	volume;			//!< 再生ボリューム

		public OnePlayingSEInfo(int i_playIndex, float i_lifeTime, float i_volume)
		{
			playIndex	=	i_playIndex;
			playLifeTime	=	i_lifeTime;
			volume			=	i_volume;
		}
	}


	/// <summary>
	/// One pool per SE value, indexed by the enum's integer value; built in Awake, taken from by
	/// playSEWithConcurrenceLimit and refilled by Update.
	/// </summary>
	ConcurrenceAudioClipInfo[]	concurrenceAudioClipInfo;


//-------------------//
// サウンドのIndex一覧 //
//-------------------//
#region BGM定義

	/// <summary>
	/// BGMのINDEX.
	/// </summary>
	public enum BGM {
		/// <summary>
		/// Values are used as indices into bgmClipName and bgmVolume, so the order here must match
		/// those arrays.
		/// </summary>
		TITLE,
		FARM,
		STABLE,
		ONLINE,
		BIRTHDAY,
		EVENT_00,
		TOWN,
		/// <summary>
		/// NONE has value 7 and has no entry in bgmClipName. bgmVolume does hold an eighth value,
		/// 1.0, at that index, and the Update fade reads it when bgmNowPlayIndex is NONE.
		/// </summary>
		NONE
	}

	/// <summary>
	/// BGMのファイル名.
	/// </summary>
	private static readonly string[] bgmClipName = new string[] {
		"01_title",
		"02_farm",
		"03_stable",
		"04_online",
		"05_birthday",
		"06_event_00",
		"07_town"
	};

	 /// <summary>
	 /// BGMの音量.
	 /// </summary>
	private float[] bgmVolume = new float[] {
		0.2f,	// 01_title.
		0.2f,	// 02_farm.
		0.2f,	// 03_stable.
		0.2f,	// 04_online.
		0.2f,	// 05_birthday.
		1.0f,	// 06_event_00.
		0.3f,	// 07_town.
		1.0f
	};

	/// <summary>
	/// 非同期ロードでロックする用のオブジェクト
	/// </summary>
	private object loadFlag = new object();

#endregion

#region SE定義

	/// <summary>
	/// SEのINDEX.
	/// </summary>
	public enum SE {
		/// <summary>
		/// Integer values index seList and concurrenceAudioClipInfo, so the order of seList must
		/// follow this enum.
		/// </summary>
		OK,
		NG,
		BACK,
		CLOSE,
		BUTTON_SCROLL,
		GATE_OPEN,
		RECOVERY,
		TRAINING_SLOT_CHANGE,
		WEIGHT_RETURN,
		FOOTSTEPS_TURF0,
		FOOTSTEPS_TURF1,
		FOOTSTEPS_TURF2,
		FOOTSTEPS_DART0,
		FOOTSTEPS_DART1,
		FOOTSTEPS_DART2,
		FOOTSTEPS_DART3,
		QUEST_SUCCESS,
		WHIP,
		HORSE_CHILD_NEIGH,
		HORSE_NEIGH,
		HORSE_UNWILLING,
		HORSE_BREATH,
		SLOT_CHANGE,
		CAMERA_SHUTTER,
		CANCEL,
		GACHA_HIGH,
		GACHA_LOW,
		HORSE_OVERLAP,
		JOCKEY_APPEAR,
		PRESENT_OPEN,
		RACE_RESULT_EFFECT,
		SKILL_FOUND,
		SLOT_STOP,
		THUNDER0,
		THUNDER1,
		TROPHY_OPEN,
		/// <summary>
		/// Awake and Update size the SE pools from CRACK + 1, so CRACK must stay the last value for
		/// every effect to have a pool.
		/// </summary>
		CRACK,
	}

#endregion

#region ENV定義

	/// <summary>
	/// 環境音のINDEX.
	/// </summary>
	public enum ENV {
		/// <summary>
		/// Values index envPrefabName and every ambient fade array.
		/// </summary>
		CHEER,
		RAIN,
		BUZZ,
		TRAINING_POOL,
		/// <summary>
		/// Awake and Update size the ambient arrays from WINNING_CHEER + 1, so it must stay the
		/// last value.
		/// </summary>
		WINNING_CHEER
	}

	 /// <summary>
	 /// 環境音のファイル名.
	 /// </summary>
	private string[] envPrefabName = {
		"env_cheer",
		"env_rain",
		"env_buzz",
		"env_pool",
		"env_winning_cheer",
	};

#endregion

#region JINGLE定義

	/// <summary>
	/// ジングルのINDEX.
	/// </summary>
	public enum JINGLE {
		/// <summary>
		/// Values index jingleClipName.
		/// </summary>
		FANFARE_GENERAL,
		FANFARE_OPEN,
		FANFARE_SPECIAL,
		FANFARE_G1,
		FANFARE_TRIUMPHAL_ARCH,
		FANFARE_DUBAI,
		VICTORY_GENERAL,
		VICTORY_SPECIAL,
		VICTORY_G1,
	}

	 /// <summary>
	/// ジングルのファイル名.
	 /// </summary>
	private string[] jingleClipName = {
		"fanfare_general",
		"fanfare_open",
		"fanfare_special",
		"fanfare_g1",
		"fanfare_triumphal_arch",
		"fanfare_dubai",
		"victory_general",
		"victory_special",
		"victory_g1",
	};

#endregion

//--------------//
// オーディオ要素 //
//--------------//
	private GameObject bgmIntrObj;							// !< BGMイントロ.
	/// <summary>
	/// Plays the loop clip, which playBgmExecution schedules to start when the intro ends.
	/// </summary>
	private GameObject bgmLoopObj;							// !< BGMループ.
	/// <summary>
	/// Source used by playSe and tuned by setSePitch; pooled effects play on other sources.
	/// </summary>
	private GameObject seObj;								// !< SE.
	/// <summary>
	/// A single source shared by all jingles, so a new jingle replaces the current clip.
	/// </summary>
	private GameObject jingleObj;							// !< JINGLE.

	//!< SEのリスト.
	public AudioClip[] seList;

	// 
	// 再生対象がenum定義されてしまう為、同じ音差し替え無し。
	// （PlaySEの引数を変更すれば、要求されたBGMを再生する事は出来る）
	//
	private BGM bgmNextPlayIndex	= BGM.NONE;
	/// <summary>
	/// Track being played or faded. It is set to NONE when a fade-out finishes, so the next playBgm
	/// for any index, including the same one, is not skipped.
	/// </summary>
	private BGM bgmNowPlayIndex	= BGM.NONE;
	/// <summary>
	/// Last requested track, recorded even when the music flag is off in playBgm; readable through
	/// getLastBgm.
	/// </summary>
	private BGM bgmLastPlayIndex	= BGM.NONE;

//----------//
// フェード //
//----------//
	// BGMフェード用.
	private bool	bgmFadeOutFlag		= false;
	/// <summary>
	/// Seconds left in the music fade, counted down in Update.
	/// </summary>
	private float	bgmFadeOutTimeNow	= 0f;
	/// <summary>
	/// Total fade length, the divisor for the volume ratio.
	/// </summary>
	private float	bgmFadeOutTimeMax	= 0f;

	// 環境音.
	private bool[]	envFadeOutFlag		= null;
	/// <summary>
	/// The per-ambient countdowns and totals mirror the music fade fields; all are indexed by ENV
	/// and allocated in Awake.
	/// </summary>
	private float[]	envFadeOutTimeNow	= null;
	private float[]	envFadeOutTimeMax	= null;
	private bool[]	envFadeInFlag		= null;
	private float[]	envFadeInTimeNow	= null;
	private float[]	envFadeInTimeMax	= null;
	/// <summary>
	/// The live instantiated ambient prefab per ENV, or null; applyAssetEnv fills it, and the
	/// fade-out in Update destroys and clears it.
	/// </summary>
	private GameObject[]	envGameObject	= null;

	// ジングル用.
	private bool	jingleFadeOutFlag		= false;
	private float	jingleFadeOutTimeNow	= 0f;
	private float	jingleFadeOutTimeMax	= 0f;
	/// <summary>
	/// Base jingle volume; jingle fades scale down from it.
	/// </summary>
	private const float jingleVolume		= 0.2f;


	//--------//
	// 初期化 //
	//--------//
	void Awake()
	{
		// オブジェクト取得.
		bgmIntrObj = transform.Find("BgmIntr").gameObject;
		// Find returns null for a missing child, so each of the four named children must exist
		// under this object or the .gameObject access throws.
		bgmLoopObj = transform.Find("BgmLoop").gameObject;
		seObj = transform.Find("Se").gameObject;
		jingleObj = transform.Find("Jingle").gameObject;

		// 環境音フェード用初期化
		const int envMax = (int)ENV.WINNING_CHEER + 1;
		// Every ambient array has envMax = 5 entries, one per ENV value.
		envFadeOutFlag		= new bool[envMax];
		envFadeOutTimeNow	= new float[envMax];
		envFadeOutTimeMax	= new float[envMax];
		envFadeInFlag		= new bool[envMax];
		envFadeInTimeNow	= new float[envMax];
		envFadeInTimeMax	= new float[envMax];
		envGameObject		= new GameObject[envMax];
		for (int count = 0; count < envMax; ++count) {
			envFadeOutFlag[count]	= false;
			envFadeOutTimeNow[count]	= 0f;
			envFadeOutTimeMax[count]	= 0f;
			envFadeInFlag[count]	= false;
			envFadeInTimeNow[count]	= 0f;
			envFadeInTimeMax[count]	= 0f;
		}
		jingleFadeOutFlag		= false;
		jingleFadeOutTimeNow	= 0f;
		jingleFadeOutTimeMax	= 0f;

		// 同時発音数確認用
		int	seIndexMax = (int)SoundManager.SE.CRACK + 1;
		// Each pool runs its Newton solves in its constructor, so this loop does that work once
		// per SE at startup.
		concurrenceAudioClipInfo =	new ConcurrenceAudioClipInfo[seIndexMax];
		for (int i = 0; i < seIndexMax; i++)
		{
			concurrenceAudioClipInfo[i]	=	new	ConcurrenceAudioClipInfo();
		}

		// 外部割り込みへの対処
		bgmIntrObj.GetComponent<AudioSource>().ignoreListenerPause	= true;
		// Music ignores AudioListener.pause and AudioListener.volume, so pausing or muting through
		// the listener leaves it playing; only the two music sources are set this way here.
		bgmIntrObj.GetComponent<AudioSource>().ignoreListenerVolume	= true;
		bgmLoopObj.GetComponent<AudioSource>().ignoreListenerPause	= true;
		bgmLoopObj.GetComponent<AudioSource>().ignoreListenerVolume	= true;
	}


	//--------//
	// 定期処理 //
	//--------//
	void Update(){
		// BGMフェード.
		if (bgmFadeOutFlag) {
			// The fade is a countdown. With fadeTime 2 and 0.5 s elapsed, volume is 1.5 / 2 = 0.75
			// of the track's base, so FARM plays at 0.75 * 0.2 = 0.15. A fadeTime of 0 ends on the
			// first frame, before any division by the zero total.
			bgmFadeOutTimeNow -= Time.deltaTime;
			if (bgmFadeOutTimeNow <= 0f) {
				// モード終了.
				bgmFadeOutFlag = false;
				bgmFadeOutTimeNow = 0f;
				// Cleared before the playBgm call below, because playBgm returns early when the
				// requested index equals bgmNowPlayIndex.
				bgmNowPlayIndex = BGM.NONE;

				// 再生停止.
				AudioSource intrSource = bgmIntrObj.GetComponent<AudioSource>();
				if (intrSource.isPlaying) {
					intrSource.Stop();
					intrSource.clip = null;
				}
				AudioSource loopSource = bgmLoopObj.GetComponent<AudioSource>();
				if (loopSource.isPlaying) {
					loopSource.Stop();
					loopSource.clip = null;
				}

				// 次の音楽指定あり.
				if (bgmNextPlayIndex != BGM.NONE) {
					// Starts the queued track through the asynchronous path; bgmNextPlayIndex
					// stays set until playBgmExecution clears it after the load.
					playBgm(bgmNextPlayIndex);
				}
			} else {
				// 音量制御.
				float volume = bgmFadeOutTimeNow / bgmFadeOutTimeMax;
				bgmIntrObj.GetComponent<AudioSource>().volume = volume * bgmVolume[(int)bgmNowPlayIndex];
				bgmLoopObj.GetComponent<AudioSource>().volume = volume * bgmVolume[(int)bgmNowPlayIndex];
			}
		}

		// 環境音フェード.
		const int envMax = (int)ENV.WINNING_CHEER + 1;
		for (int count=0; count<envMax; ++count) {
			// Fade-in raises volume from 0 toward 1 as its countdown runs. applyAssetEnv starts it
			// with 0 seconds, so the first Update ends it at once and sets full volume.
			if (envFadeInFlag[count]) {
				envFadeInTimeNow[count] -= Time.deltaTime;
				if (envFadeInTimeNow[count] <= 0f) {
					// モード終了.
					envFadeInFlag[count] = false;
					envFadeInTimeNow[count] = 0f;
					envGameObject[count].GetComponent<AudioSource>().volume = 1f;
				} else {
					// 音量制御.
					float volume = 1f - envFadeInTimeNow[count] / envFadeInTimeMax[count];
					envGameObject[count].GetComponent<AudioSource>().volume = volume;
				}
			}
			// Runs after the fade-in, so when both flags are set in one frame, the fade-out's
			// volume is the one that remains.
			if (envFadeOutFlag[count]) {
				GameObject gam = envGameObject[count];
				envFadeOutTimeNow[count] -= Time.deltaTime;
				if (envFadeOutTimeNow[count] <= 0f) {
					// モード終了.
					envFadeOutFlag[count] = false;
					envFadeOutTimeNow[count] = 0f;
					// The slot is cleared before Destroy, so isEnv, stopEnv and setPlayLoopEnv
					// treat this ambient as gone from this point on.
					envGameObject[count] = null;
					GameObject.Destroy(gam);
				} else {
					// 音量制御.
					float volume = envFadeOutTimeNow[count] / envFadeOutTimeMax[count];
					gam.GetComponent<AudioSource>().volume = volume;
				}
			}
		}

		// ジングルフェード.
		if (jingleFadeOutFlag) {
			// Same countdown as the music fade, scaled from jingleVolume; at zero the jingle stops
			// and its clip is dropped.
			jingleFadeOutTimeNow -= Time.deltaTime;
			if (jingleFadeOutTimeNow <= 0f) {
				// モード終了.
				jingleFadeOutFlag = false;
				jingleFadeOutTimeNow = 0f;

				// 再生停止.
				AudioSource audioSource = jingleObj.GetComponent<AudioSource>();
				if (audioSource.isPlaying) {
					audioSource.Stop();
					audioSource.clip = null;
				}
			} else {
				// 音量制御.
				float volume = jingleFadeOutTimeNow / jingleFadeOutTimeMax;
				jingleObj.GetComponent<AudioSource>().volume = volume * jingleVolume;
			}
		}

		// SE終了確認
		int	seAudioClipMax			= (int)SoundManager.SE.CRACK + 1;
		// Ages every busy slot of every pool by this frame's delta and returns expired slots to
		// stockList under their own playIndex. A fresh list replaces playingList instead of
		// removing items inside the foreach, which would invalidate the enumerator.
		for (int i = 0; i < seAudioClipMax; i++)
		{
			ConcurrenceAudioClipInfo	conInfo	=	concurrenceAudioClipInfo[i];
			List<OnePlayingSEInfo>		newList	=	new	List<OnePlayingSEInfo>();

			// 再生中リスト
			foreach(OnePlayingSEInfo seInfo in conInfo.playingList)
			{
				// 再生時間減らす
				seInfo.playLifeTime	=	seInfo.playLifeTime-Time.deltaTime;
				// A lifetime of exactly 0 or less counts as finished.
				if	( seInfo.playLifeTime > 0 )
				{
					// 再生中のものはそのままリストに残す
					newList.Add( seInfo );
				}
				else
				{
					// たまごへ戻す
					conInfo.stockList.Add( seInfo.playIndex, seInfo );
				}
			}
			
			// 再生中のリストを更新
			conInfo.playingList	=	newList;
		}

	}

	/// <summary>
	/// BGMのロードと再生.
	/// </summary>
	//--------------------------//
	// BGMをここから追加したら下のPlay部分も追加すること //
	//--------------------------//
	void loadPlayBgm(BGM index){
		// NONE has value 7, past the end of bgmClipName, so it is turned away before any indexing.
		// Otherwise the clip name goes to AssetBundleManager with a callback naming applyAssetBgm
		// and carrying the index under BGMIndex, and playback waits for that callback.
		if (index == BGM.NONE) {
			// NONEの場合は再生しない.
			return;
		}
		if ((int)index < 0 && (int)index >= bgmClipName.Length) {
			// 未定義
			Debug.Log("SoundManager locadPlayBGM index over. : " + index);
			return;
		}
		// ロード終了コールバック登録
		AssetBundleManager.LoadedCallback callbackInfo		= new AssetBundleManager.LoadedCallback(gameObject, "applyAssetBgm");
		// 再生するBGMインデックス覚えとく
		callbackInfo.Parameter.Add("BGMIndex", index);
		// アセットバンドルとりあえずロードする
		AssetBundleManager.Instance.AssetLoad(bgmClipName[(int)index], callbackInfo);

	}

	/// <summary>
	/// BGM用のアセットバンドルのロード完了通知
	/// </summary>
	void applyAssetBgm(Dictionary<string, object> i_parameter)
	{
		AudioClip intrClip = null;
		AudioClip loopClip = null;

		// 引数からアセットバンドルを取り出す
		AssetBundle	assetBundle	=	(AssetBundle)i_parameter["Asset"];
		// The bundle arrives under Asset, and the index is the one loadPlayBgm stored under
		// BGMIndex.
		BGM			index		=	(BGM)i_parameter["BGMIndex"];

		// ロード出来なかった？
		if (assetBundle == null)
		{
			// デフォルト用
			intrClip = (AudioClip)Resources.Load("sounds/bgm/" + bgmClipName[0] + "_intr");
			// With no bundle, the title clips from Resources play instead, but the requested index
			// is still passed on. A FARM request then plays 01_title at FARM's 0.2 volume and
			// reports FARM as current.
			loopClip = (AudioClip)Resources.Load("sounds/bgm/" + bgmClipName[0] + "_loop");
		}
		else
		{
			string	resName	=	bgmClipName[(int)index];

			// アセットバンドルから取り出す
			intrClip	=	(AudioClip)assetBundle.LoadAsset(resName+"_intr",typeof(AudioClip));
			// The bundle must hold two clips named after the track with _intr and _loop suffixes.
			loopClip	=	(AudioClip)assetBundle.LoadAsset(resName+"_loop",typeof(AudioClip));
		}

		// 再生実行
		playBgmExecution(index, intrClip, loopClip);
	}

	/// <summary>
	/// BGM再生実行
	/// </summary>
	private void playBgmExecution(BGM index, AudioClip intrClip, AudioClip loopClip)
	{
		// Writes through the singleton instance rather than this; the index becomes both the
		// current and the last track.
		SoundManager	self	= SingletonMonoBehaviour<SoundManager>.Instance;

		self.bgmNowPlayIndex  = index;
		self.bgmLastPlayIndex = index;

		// ループタイミング.
		float loopTime = 0f;

		// イントロ再生.
		if (intrClip) {
			// The loop delay equals the intro length, so with a 4.5 s intro the loop source starts
			// 4.5 s later; with no intro the loop starts at once.
			loopTime = intrClip.length;
		}
		AudioSource intrSource = self.bgmIntrObj.GetComponent<AudioSource>();
		intrSource.clip = intrClip;
		// A null intro clip is still assigned to the source, which clears it, but it is not
		// played.
		if (intrClip) {
			intrSource.PlayDelayed(0);
		}

		// ループ再生.
		AudioSource loopSource = self.bgmLoopObj.GetComponent<AudioSource>();
		loopSource.clip = loopClip;
		if (loopClip) {
			loopSource.PlayDelayed(loopTime);
		}

		// 音量変更.
		self.bgmIntrObj.GetComponent<AudioSource>().volume = 1f * bgmVolume[(int)index];
		self.bgmLoopObj.GetComponent<AudioSource>().volume = 1f * bgmVolume[(int)index];

		// フェード解除.
		self.bgmNextPlayIndex = BGM.NONE;
	}

	//--------------------------//
	// ENVをここから追加したら下のPlay部分も追加すること //
	//--------------------------//
	void loadPlayEnv(ENV index){
		// ロード終了コールバック登録
		AssetBundleManager.LoadedCallback callbackInfo		= new AssetBundleManager.LoadedCallback(gameObject, "applyAssetEnv");
		// 再生するENVインデックス覚えとく
		callbackInfo.Parameter.Add("ENVIndex", index);
		// アセットバンドルとりあえずロードする
		AssetBundleManager.Instance.AssetLoad(SingletonMonoBehaviour<SoundManager>.Instance.envPrefabName[(int)index], callbackInfo);
	}

	/// <summary>
	/// ENV用のアセットバンドルのロード完了通知
	/// </summary>
	void applyAssetEnv(Dictionary<string, object> i_parameter)
	{
		// 引数からアセットバンドルを取り出す
		AssetBundle	assetBundle	=	(AssetBundle)i_parameter["Asset"];
		ENV			index		=	(ENV)i_parameter["ENVIndex"];

		SoundManager	self		=	SingletonMonoBehaviour<SoundManager>.Instance;

		// The prefab inside the bundle shares the bundle's name, and its instance must carry an
		// AudioSource.
		string	resName	=	self.envPrefabName[(int)index];

		// アセットバンドルから取り出す
		GameObject	obj = (GameObject)assetBundle.LoadAsset(resName,typeof(GameObject));
		// インスタンス作成.
		GameObject	gameObj	=	Instantiate(obj) as GameObject;
		// 環境音プレハブのポジション調整.
		gameObj.transform.parent	= self.gameObject.transform;

		// 環境音格納.
		if (self.envGameObject[(int)index] != null) {
			// An ambient of the same kind already present is destroyed at once and any fade-out on
			// it is cancelled, so at most one instance per ENV exists.
			Destroy(self.envGameObject[(int)index]);
			self.envGameObject[(int)index] = null;
			self.envFadeOutFlag[(int)index] = false;
		}

		self.envGameObject[(int)index] = gameObj;
		self.envFadeInFlag[(int)index]		= true;
		self.envFadeInTimeNow[(int)index]	= 0f;
		self.envFadeInTimeMax[(int)index]	= 0f;

		gameObj.GetComponent<AudioSource>().volume = 0f;
		// Looping is forced on here; setPlayLoopEnv can turn it off later.
		gameObj.GetComponent<AudioSource>().loop   = true;

	}

	//--------------------------//
	// JINGLEをここから追加したら下のPlay部分も追加すること //
	//--------------------------//
	void loadPlayJingle(JINGLE index){
		// ロード終了コールバック登録
		AssetBundleManager.LoadedCallback callbackInfo		= new AssetBundleManager.LoadedCallback(gameObject, "applyAssetJingle");
		// 再生するJINGLEインデックス覚えとく
		callbackInfo.Parameter.Add("JINGLEIndex", index);
		// アセットバンドルとりあえずロードする
		AssetBundleManager.Instance.AssetLoad(SingletonMonoBehaviour<SoundManager>.Instance.jingleClipName[(int)index], callbackInfo);
	}

	/// <summary>
	/// JINGLE用のアセットバンドルのロード完了通知
	/// </summary>
	void applyAssetJingle(Dictionary<string, object> i_parameter)
	{
		// 引数からアセットバンドルを取り出す
		AssetBundle	assetBundle	=	(AssetBundle)i_parameter["Asset"];
		JINGLE		index		=	(JINGLE)i_parameter["JINGLEIndex"];

		SoundManager	self		=	SingletonMonoBehaviour<SoundManager>.Instance;

		// The bundle and the clip share the name from jingleClipName.
		string	resName	=	self.jingleClipName[(int)index];

		// アセットバンドルから取り出す
		AudioClip	clip = (AudioClip)assetBundle.LoadAsset(resName,typeof(AudioClip));

		// ジングルセットアップ.
		AudioSource audio = self.jingleObj.GetComponent<AudioSource>();
		audio.clip = clip;
		// Play(0) starts at once and replaces whatever clip was on the shared source; volume is
		// then reset to jingleVolume, undoing any partial fade.
		self.jingleObj.GetComponent<AudioSource>().Play(0);
		self.jingleObj.GetComponent<AudioSource>().volume = jingleVolume;

	}

	/// <summary>
	/// 同時発音限界値の実装
	/// </summary>
	public void playSEWithConcurrenceLimit(SE i_seAudioIndex, GameObject i_playGameObject = null)
	{
		// Takes the lowest free slot of this effect's pool, marks it busy for the clip's length,
		// and plays one shot at that slot's volume. Three overlapping calls within one clip length
		// use slots 0, 1 and 2 at about 0.6, 0.24 and 0.097, and a seventh call is dropped. No
		// preference flag is read here, and the fallback is the manager's own AudioSource, not
		// seObj.
		ConcurrenceAudioClipInfo	audioInfo	=	concurrenceAudioClipInfo[(int)i_seAudioIndex];
		// 再生中数が調整限界なら鳴らさない
		if ( audioInfo.playingList.Count >= maxConcurrence )
			return;

		// リストが空でないなら
		if (audioInfo.stockList.Count > 0)
		{
			// 再生予約数にあわせて、ボリュームを変える
			OnePlayingSEInfo	seInfo		=	audioInfo.stockList.Values[0];
			// 再生時間セット
			seInfo.playLifeTime				=	seList[(int)i_seAudioIndex].length;

			// リストに突っ込む
			audioInfo.playingList.Add( seInfo );
			// SEかくしていってタマゴへ
			audioInfo.stockList.Remove(seInfo.playIndex);

			// 再生
			if ( i_playGameObject != null )
			{
				// デフォルトで渡されたオブジェクトで再生
				i_playGameObject.GetComponent<AudioSource>().PlayOneShot(seList[(int)i_seAudioIndex], seInfo.volume);
			}
			else
			{
				// なければ設定済みのオブジェクトから鳴らす
				this.gameObject.GetComponent<AudioSource>().PlayOneShot(seList[(int)i_seAudioIndex], seInfo.volume);
			}
		}
	}

	/// <summary>
	/// 同時発音限界値の実装（AudioSource指定）
	/// </summary>
	public void playSEWithConcurrenceLimit(SE i_seAudioIndex, AudioSource i_audioSource)
	{
		// Same pooling, but a null source returns before a slot is taken. The clip is set on the
		// given source and started with Play, replacing whatever it held, and the slot still
		// counts down the full clip length even if that source stops sooner.
		ConcurrenceAudioClipInfo	audioInfo	=	concurrenceAudioClipInfo[(int)i_seAudioIndex];
		// 再生中数が調整限界、または再生先がないなら鳴らさない
		if ( audioInfo.playingList.Count >= maxConcurrence || i_audioSource == null )
			return;

		// リストが空でないなら
		if (audioInfo.stockList.Count > 0)
		{
			OnePlayingSEInfo	seInfo		=	audioInfo.stockList.Values[0];
			// 再生時間セット
			seInfo.playLifeTime				=	seList[(int)i_seAudioIndex].length;

			// 再生中リストへ移す
			audioInfo.playingList.Add( seInfo );
			audioInfo.stockList.Remove(seInfo.playIndex);

			// 渡されたAudioSourceで再生
			i_audioSource.clip		=	seList[(int)i_seAudioIndex];
			i_audioSource.volume	=	seInfo.volume;
			i_audioSource.Play();
		}
	}

	/// <summary>
	/// BGM再生.
	/// </summary>
	public static void playBgm(BGM index, float volume = 1f, bool package = false) {
		// Skips a request for the track that is already current. When the flag is 0 it cancels any
		// fade-out so Update will not stop the new track, then loads asynchronously, or
		// synchronously from Resources when package is true; otherwise it only records the index
		// as the last track.
		SoundManager	self	= SingletonMonoBehaviour<SoundManager>.Instance;

		if (self.bgmNowPlayIndex == index) {
			// すでに再生中はなにもしない.
			return;
		}

		// 停止設定を取得.
		int soundStopFlag = PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_BGM", 0);

		// OFF?
		if (soundStopFlag == 0) {
			if (self.bgmFadeOutFlag) {
				// フェードアウト中なら強制解除.
				self.bgmFadeOutFlag = false;
			}

			if(!package){
				// 非同期でロードしていく
				self.StartCoroutine("loadPlayBgm", index);
			}else{
				// 同期的に読み込む
				AudioClip intrClip = (AudioClip)Resources.Load("sounds/bgm/" + bgmClipName[(int)index] + "_intr");
				// Same _intr/_loop naming as the bundle path, under Resources/sounds/bgm.
				AudioClip loopClip = (AudioClip)Resources.Load("sounds/bgm/" + bgmClipName[(int)index] + "_loop");
				
				// 再生実行
				self.playBgmExecution(index, intrClip, loopClip);
			}

		}else{
			self.bgmLastPlayIndex  = index;
		}

	}

	/// <summary>
	/// BGM次へ.
	/// </summary>
	public static void nextBgm(BGM next = BGM.NONE, float fadeTime = 0f) {
		// Only arms the fade; Update stops both music sources when it runs out, then plays next
		// unless next is NONE. A second call restarts the countdown from the new fadeTime.
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		self.bgmFadeOutFlag = true;
		self.bgmFadeOutTimeNow = fadeTime;
		self.bgmFadeOutTimeMax = fadeTime;
		self.bgmNextPlayIndex = next;
	}

	/// <summary>
	/// BGM停止.
	/// </summary>
	public static void stopBgm(float fadeTime = 0f) {
		// Same as nextBgm with NONE queued, so nothing follows the fade.
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		self.bgmFadeOutFlag = true;
		self.bgmFadeOutTimeNow = fadeTime;
		self.bgmFadeOutTimeMax = fadeTime;
		self.bgmNextPlayIndex = BGM.NONE;
	}

	/// <summary>
	/// 音楽再生中か.
	/// </summary>
	public static bool isBgm() {
		// True while either the intro source or the loop source reports playing.
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		bool ans = false;
		if (self.bgmIntrObj.GetComponent<AudioSource>().isPlaying) {
			ans = true;	
		}
		if (self.bgmLoopObj.GetComponent<AudioSource>().isPlaying) {
			ans = true;	
		}

		return ans;
	}

	/// <summary>
	/// 現在のBGM.
	/// </summary>
	public static BGM getNowBgm() {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		return self.bgmNowPlayIndex;
	}

	/// <summary>
	/// この後のBGM.
	/// </summary>
	public static BGM getNextBgm() {
		// Not NONE from a nextBgm call until the queued track's load completes and
		// playBgmExecution clears it.
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		return self.bgmNextPlayIndex;
	}

	/// <summary>
	/// 前のBGM.
	/// </summary>
	public static BGM getLastBgm() {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		return self.bgmLastPlayIndex;
	}

	/// <summary>
	/// SE再生ピッチ設定.
	/// </summary>
	public static void setSePitch(float pitch = 1f) {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		// Only the seObj source, used by playSe and delayed plays, takes this pitch.
		self.seObj.GetComponent<AudioSource>().pitch = pitch;
	}

	/// <summary>
	/// Delegate to playSe, created on first use and reused by every delayed play.
	/// </summary>
	private	static	System.Action<SE, float>	apj;

	/// <summary>
	/// SE時間遅延再生
	/// </summary>
	public static void playSeWithDelay(SE index, float delayTime, float volume = 1f){
		// Wraps the index and volume in a DelayedPlayInformation and runs Delay on this instance;
		// playSe reads the SE flag when the delay ends, not when the play is requested.
		SoundManager	self	=	SingletonMonoBehaviour<SoundManager>.Instance;

		DelayedPlayInformation<SE>	info	=	new DelayedPlayInformation<SE>();
		info.delayTime	=	delayTime;
		info.soundIndex	=	index;
		info.volume		=	volume;
		if ( apj == null )
		{
			apj	=	SoundManager.playSe;
		}
		info.callback	=	apj;

		self.StartCoroutine( self.Delay(info) );
	}

	/// <summary>
	/// SE再生.
	/// </summary>
	public static void playSe(SE index, float volume = 1f) {

		// 停止設定を取得.
		int soundStopFlag = PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_SE", 0);

		// OFF?
		if (soundStopFlag == 0) {
			// 再生.
			SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
			// PlayOneShot lets any number of effects overlap on seObj with no count limit.
			self.seObj.GetComponent<AudioSource>().PlayOneShot(self.seList[(int)index], volume);
		}

	}

	/// <summary>
	/// 環境音再生.
	/// </summary>
	public static void playEnv(ENV index, float fadeTime = 0f) {
		// 停止設定を取得.
		int soundStopFlag = PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_ENV", 0);

		// OFF?
		if (soundStopFlag == 0) {
			SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
			// Starts the load only; the instance and its fade-in come from applyAssetEnv.
			self.StartCoroutine("loadPlayEnv", index);
		}
	}

	/// <summary>
	/// 環境音停止.
	/// </summary>
	public static void stopEnv(ENV index, float fadeTime = 0f) {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		// Does nothing when no instance exists; otherwise Update fades the instance out over
		// fadeTime and destroys it, within one frame when fadeTime is 0.
		if (self.envGameObject[(int)index] != null) {
			self.envFadeOutFlag[(int)index]		= true;
			self.envFadeOutTimeNow[(int)index]	= fadeTime;
			self.envFadeOutTimeMax[(int)index]	= fadeTime;
		}
	}

	/// <summary>
	/// 全ての環境音停止.
	/// </summary>
	public static void stopEnvAll(float fadeTime = 0f) {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		// Counts the ENV names, 5, the same length as the ambient arrays.
		int max = System.Enum.GetNames(typeof(ENV)).Length;
		for (int count=0; count<max; ++count) {
			if (self.envGameObject[count] != null) {
				stopEnv((ENV)count, fadeTime);
			}
		}
	}

	/// <summary>
	/// 環境音ループ再生フラグ設定.
	/// </summary>
	public static void setPlayLoopEnv(ENV index, bool flag) {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		// Affects only the current instance; a later playEnv creates a new instance with looping
		// on.
		if (self.envGameObject[(int)index] != null) {
			self.envGameObject[(int)index].GetComponent<AudioSource>().loop = flag;
		}
	}

	/// <summary>
	/// 環境音再生中.
	/// </summary>
	public static bool isEnv(ENV index) {
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		bool ans = false;
		// False when no instance exists, including while a load is pending before applyAssetEnv
		// runs.
		if (self.envGameObject[(int)index] != null) {
			if (self.envGameObject[(int)index].GetComponent<AudioSource>().isPlaying) {
				ans = true;	
			}
		}
		return ans;
	}

	/// <summary>
	/// ジングル再生.
	/// </summary>
	public static void playJingle(JINGLE index, float volume = 1f) {
		// 停止設定を取得.
		int soundStopFlag = PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_JINGLE", 0);

		// OFF?
		if (soundStopFlag == 0) {
			SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
			// Cancels a pending fade-out first, so Update will not stop the jingle this call
			// loads.
			self.jingleFadeOutFlag = false;
			self.StartCoroutine("loadPlayJingle", index);
		}
	}

	/// <summary>
	/// Picks the victory jingle from the race rank: 8, 11 and 12 give VICTORY_G1, 6, 7, 9 and 10
	/// give VICTORY_SPECIAL, and any other value gives VICTORY_GENERAL; playJingle then plays it.
	/// </summary>
	public static void playRaceRankVictoryJingle(int i_raceRank, float i_volume = 1f)
	{
		var	jingle	=	SoundManager.JINGLE.VICTORY_GENERAL;

		switch (i_raceRank) {
		case 6:
			jingle	=	SoundManager.JINGLE.VICTORY_SPECIAL;
			break;
		case 7:
			jingle	=	SoundManager.JINGLE.VICTORY_SPECIAL;
			break;
		case 8:
			jingle	=	SoundManager.JINGLE.VICTORY_G1;
			break;
		case 9:
			jingle	=	SoundManager.JINGLE.VICTORY_SPECIAL;
			break;
		case 10:
			jingle	=	SoundManager.JINGLE.VICTORY_SPECIAL;
			break;
		case 11:
			jingle	=	SoundManager.JINGLE.VICTORY_G1;
			break;
		case 12:
			jingle	=	SoundManager.JINGLE.VICTORY_G1;
			break;
		default:
			jingle	=	SoundManager.JINGLE.VICTORY_GENERAL;
			break;
		}

		SoundManager.playJingle(jingle, i_volume);

	}

	/// <summary>
	/// Ranks 0 to 4 and unlisted values use FANFARE_GENERAL, 5 uses FANFARE_OPEN, 6, 7, 9 and 10
	/// use FANFARE_SPECIAL, and 8 and 11 use FANFARE_G1; the default branch checks the larger
	/// values.
	/// </summary>
	public static void playRaceRankFanfareJingle(int i_raceRank, float i_volume = 1f)
	{
		// 楽曲分け用
		var jingle = SoundManager.JINGLE.FANFARE_GENERAL;
		switch (i_raceRank) {
		case 0:// 新馬
			jingle = SoundManager.JINGLE.FANFARE_GENERAL;
			break;
		case 1:// 一勝
			jingle = SoundManager.JINGLE.FANFARE_GENERAL;
			break;
		case 2:// 二勝
			jingle = SoundManager.JINGLE.FANFARE_GENERAL;
			break;
		case 3:// 三勝
			jingle = SoundManager.JINGLE.FANFARE_GENERAL;
			break;
		case 4:// 500万
			jingle = SoundManager.JINGLE.FANFARE_GENERAL;
			break;
		case 5:// オープン
			jingle = SoundManager.JINGLE.FANFARE_OPEN;
			break;
		case 6:// リステッド
		case 9:// 重賞
			jingle = SoundManager.JINGLE.FANFARE_SPECIAL;
			break;
		case 7:// GⅢ
		case 10:// GⅡ
			jingle = SoundManager.JINGLE.FANFARE_SPECIAL;
			break;
		case 8:// GⅠ
		case 11:// GⅠ
			jingle = SoundManager.JINGLE.FANFARE_G1;
			break;
			
		default:
			// Inclusive range covering sixteen values.
			if (i_raceRank >= 30100 && i_raceRank <= 30115) {// 凱旋門ID
				jingle = SoundManager.JINGLE.FANFARE_TRIUMPHAL_ARCH;
			} else if (i_raceRank == 25004) {// ドバイID
				jingle = SoundManager.JINGLE.FANFARE_DUBAI;
			} else {
				// その他
				jingle = SoundManager.JINGLE.FANFARE_GENERAL;
			}
			break;
		}
		
		// ジングル再生.
		SoundManager.playJingle(jingle, i_volume);
	}

	/// <summary>
	/// ジングル停止.
	/// </summary>
	public static void stopJingle(float fadeTime = 0f) {
		// Update scales the volume from jingleVolume down to 0 over fadeTime, then stops the
		// jingle and drops its clip.
		SoundManager self = SingletonMonoBehaviour<SoundManager>.Instance;
		self.jingleFadeOutFlag = true;
		self.jingleFadeOutTimeNow = fadeTime;
		self.jingleFadeOutTimeMax = fadeTime;
	}

	/// <summary>
	/// 遅延再生情報
	/// </summary>
	private class DelayedPlayInformation<SoundEnumType>
	{
		/// <summary>
		/// Seconds that Delay waits before invoking callback.
		/// </summary>
		public	float										delayTime	=	0.0f;
		public	SoundEnumType								soundIndex;
		/// <summary>
		/// Called with soundIndex and volume after the wait; playSeWithDelay sets it to playSe.
		/// </summary>
		public	System.Action<SoundEnumType, float>			callback;
		public	float										volume		=	1;
	}

	/// <summary>
	/// Delay
	/// </summary>
	private IEnumerator Delay<SoundEnumType>( DelayedPlayInformation<SoundEnumType> i_delayedPlayInformation ) {

		// A null info ends the coroutine at once; a null callback waits out the delay and then
		// does nothing.
		if (i_delayedPlayInformation == null)
		{
			yield break;
		}

		yield return new WaitForSeconds(i_delayedPlayInformation.delayTime);

		if (i_delayedPlayInformation.callback != null)
		{
			i_delayedPlayInformation.callback(i_delayedPlayInformation.soundIndex, i_delayedPlayInformation.volume);
		}
	}
}
