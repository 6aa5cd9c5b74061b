/*
 * Plays the race-lottery animation and then shows its result page. Awake fades to black and stops
 * the current BGM, remembering it. Start reads the lottery type from the scene-change arguments
 * and sends a request. The response sets up each horse and the gate and ability sprites, then a
 * fade-in starts a chain of stages: gate, start, fourth corner, spurt, goal, finish. Stages are
 * linked by Invoke delays and bezier-transform callbacks. Per-frame effects run through one
 * updateEffectAction delegate and a shared time counter, both reset at each stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 *  レースくじアニメーション処理クラス.
 */

public class LayerRacingLottery : LayerBase
{
    #region 定数

    /*--------------------------------------------------------------*/
    /* 列挙体                                                       */
    /*--------------------------------------------------------------*/

    public enum LOTTERY_TYPE
    {
        /// <summary>
        /// NONE stays until Start casts the "lottery_type" argument; the cast value is sent in the
        /// request unchecked.
        /// </summary>
        NONE = 0,
        SILVER,     // 銀
        GOLD        // 金
    }

    /**
     *  演出タイプ.
     */
    public enum PRODUCTION_TYPE
    {
        /// <summary>
        /// Because DEFAULT is 1, the later members follow on: DOUBLE is 2, ABILITY_1 to ABILITY_4
        /// are 3 to 6, MULTIPLE is 7 and REVERSAL is 8.
        /// </summary>
        DEFAULT = 1,

        /// <summary>
        /// スパートDOUBLEアビリティ,
        /// 勝者の補正値が１０秒間２倍になる(３秒くらい演出スキップして一瞬で末脚入ります)
        /// </summary>
        DOUBLE,

        /// <summary>
        /// These four and MULTIPLE are the keys of abilitySpriteNameDict, so they give the winner
        /// the ability effect; DEFAULT and DOUBLE have no entry and get no spurt effect here.
        /// </summary>
        ABILITY_1,
        ABILITY_2,
        ABILITY_3,
        ABILITY_4,

        MULTIPLE,

        /// <summary>
        /// スパート反転スキルアビリティ
        /// 逆1位が捲りで入った時にそれが反転して1位になる
        /// </summary>
        REVERSAL
    }

    #endregion // 定数


    #region データ

    /*--------------------------------------------------------------*/
    /* プライベート変数                                             */
    /*--------------------------------------------------------------*/

    private LOTTERY_TYPE lotteryType = LOTTERY_TYPE.NONE;   // レースくじのタイプ
    /// <summary>
    /// Replaced by the server's value in OnReceiveRacingLottery; it picks the winner's spurt effect
    /// and the ability sprite.
    /// </summary>
    private PRODUCTION_TYPE productionType = PRODUCTION_TYPE.DEFAULT;   // 演出タイプ

    /*--------------------------------------------------------------*/
    /* プライベート定数                                             */
    /*--------------------------------------------------------------*/

    private readonly Dictionary<int, string> gateHorsesSpriteNameDict = new Dictionary<int, string>()
    {
        {0, "img_gate_rainbow_0"},
        {1, "img_gate_rainbow_1"},
        {2, "img_gate_rainbow_2"},
    };

    /// <summary>
    /// SetHorseEffect tests membership in this dictionary, so adding a type here both sets its
    /// sprite and turns on the ability effect for it; MULTIPLE reuses the zebra sprite.
    /// </summary>
    private readonly Dictionary<PRODUCTION_TYPE, string> abilitySpriteNameDict = new Dictionary<PRODUCTION_TYPE, string>()
    {
        {PRODUCTION_TYPE.ABILITY_1, "img_ability_blue"},    // 青
        {PRODUCTION_TYPE.ABILITY_2, "img_ability_green"},   // 緑
        {PRODUCTION_TYPE.ABILITY_3, "img_ability_red"},     // 赤
        {PRODUCTION_TYPE.ABILITY_4, "img_ability_zebra"},   // シマウマ柄

        // マルチ
        {PRODUCTION_TYPE.MULTIPLE, "img_ability_zebra"},
    };

    /*--------------------------------------------------------------*/
    /* Inspector上よりセットするプロパティ                          */
    /*--------------------------------------------------------------*/

    [SerializeField]
    private List<RacingLotteryHorse> horseList = new List<RacingLotteryHorse>();

    [SerializeField]
    private UILabel commentatorLabel;   // 実況アナウンサーラベル

    [SerializeField]
    private UILabel commentaryLabel;    // 解説ラベル

    [SerializeField]
    private GameObject horsesObject;    // 馬たちオブジェクト

    [SerializeField]
    private GameObject bgObject;        // 背景オブジェクト エフェクト：開始

    [SerializeField]
    private GameObject gateEffectObject;            // エフェクト：ゲート

    [SerializeField]
    private GameObject gateHorsesObject;            // エフェクト：ゲートに入った馬たち

    [SerializeField]
    private GameObject startEffectObject;           // エフェクト：出走

    [SerializeField]
    private GameObject startSignalObject;           // エフェクト：出走を注視

    [SerializeField]
    private GameObject middleEffectObject;          // エフェクト：第4コーナー

    /// <summary>
    /// Started once, when the fourth-corner stage begins.
    /// </summary>
    [SerializeField]
    private BezierTransformer middleTrackBezier;    // 第4コーナー 画像位置情報

    /// <summary>
    /// UpdateMiddleEffect shows each object in its own 0.3-second window and jitters it while
    /// shown.
    /// </summary>
    [SerializeField]
    private List<GameObject> footstepsObjectList;   // 足音オブジェクトリスト

    [SerializeField]
    private GameObject spurtEffectObject;           // エフェクト：末脚

    /// <summary>
    /// Its sprite name is set when the response arrives; AbilityEffectStart shows it for 2 seconds.
    /// </summary>
    [SerializeField]
    private UISprite spurtAbilitySprite;            // アビリティ画像 (末脚エフェクト用)

    [SerializeField]
    private BezierTransformer spurtReversalBezier;  // エフェクト：逆1位反転

    /// <summary>
    /// Activated and started only after spurtReversalBezier finishes its own transform.
    /// </summary>
    [SerializeField]
    private BezierTransformer spurtReversalMovingBezier;    // エフェクト：逆1位反転 移動

    #endregion


    #region 実装

    /*--------------------------------------------------------------*/
    /* プライベート変数                                             */
    /*--------------------------------------------------------------*/

    private Action updateEffectAction = null;   // エフェクト更新
    /// <summary>
    /// Advanced only while updateEffectAction is set and zeroed at every stage change, so stage
    /// effects read it as seconds since their stage began.
    /// </summary>
    private float updateEffectTimeCounter = 0f;

    /// <summary>変更前のBGM /// </summary>
    private SoundManager.BGM previousBGM = SoundManager.BGM.NONE;
    /// <summary>
    /// Separate source for footsteps; PlayFootSteps swaps its clip each time it stops playing.
    /// </summary>
    [SerializeField]
    private AudioSource footstepsAudio = null;
    /// <summary>足音SE保持リスト</summary>
    private readonly List<SoundManager.SE> footstepsList = new List<SoundManager.SE>()
    {
        SoundManager.SE.FOOTSTEPS_TURF0,
        SoundManager.SE.FOOTSTEPS_TURF1,
        SoundManager.SE.FOOTSTEPS_TURF2,
    };

    /// <summary>
    /// 再生する足音のキー値
    /// </summary>
    private int footstepsNum = 0;

    /*--------------------------------------------------------------*/
    /* Monobehaviourメソッド                                        */
    /*--------------------------------------------------------------*/

    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
        // フェードアウト開始
        fadeStart(Color.black, 0f, E_FADE_TYPE.OUT, null);

        // BGM変更
        this.previousBGM = SoundManager.getNowBgm();
        // The BGM is read before it is stopped so that ChangeViewFinish can restore it.
        SoundManager.stopBgm(0f);
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
	void Start()
	{
        // 遷移パラメータ取得
        JSONObject arg = new JSONObject(SingletonMonoBehaviour<DataManager>.Instance.webView.sceneChangeArg);

        // 演出
        this.lotteryType = (LOTTERY_TYPE)JsonUtility.getByJsonToStringWithParseInteger(arg, "lottery_type");

        // リクエスト送信.
        ConnectionRacingLottery.SendParameter sendParameter = new ConnectionRacingLottery.SendParameter();

        // パラメータセット
        sendParameter.lotteryType = this.lotteryType;

        // 通信開始
        ConnectionRacingLottery connection = new ConnectionRacingLottery();
        connection.initSendData(sendParameter);
        // The rest of the setup waits for OnReceiveRacingLottery, which this call registers as the
        // response callback.
        LayerConnection.ConnectionStart(connection, OnReceiveRacingLottery);
    }

    /// <summary>
    /// Runs once when the lottery response arrives; it applies the result to the scene and starts
    /// the fade-in that leads to the gate stage.
    /// </summary>
    private void OnReceiveRacingLottery(HttpConnectionScriptBase i_connection)
    {
        // 受信データ取得
        ConnectionRacingLottery connection = (ConnectionRacingLottery)i_connection;

        // 演出タイプ
        this.productionType = connection.productionType;

        // The loop count comes from the response and each entry goes to the horseList slot at the
        // same index, so horseList needs at least that many horses.
        for(int i = 0; i < connection.racingHorseJson.list.Count; ++i)
        {
            // Apply must run before the Ranking check because Apply is what sets Ranking.
            this.horseList[i].Apply(connection.racingHorseJson[i], this.productionType);

            // 1位の場合はエフェクトをセット
            if(this.horseList[i].Ranking == 1)
            {
                // Every horse reporting ranking 1 gets the hooks; the others get no effect or
                // finish handlers.
                this.SetHorseEffect(this.horseList[i]);
            }
        }

        // 虹馬数を判定し、背景画像切り替え
        if(this.gateHorsesSpriteNameDict.ContainsKey(connection.rainbowHorseNum))
        {
            // Values 0 to 2 pick a gate sprite; any other count keeps the sprite set in the scene.
            this.gateHorsesObject.GetComponent<UISprite>().spriteName = this.gateHorsesSpriteNameDict[connection.rainbowHorseNum];
        }

        // 演出タイプを判定し、アビリティスプライト切り替え
        if(this.abilitySpriteNameDict.ContainsKey(this.productionType))
        {
            // Types outside the dictionary leave the sprite untouched; it is never shown for them
            // because AbilityEffectStart is not hooked.
            this.spurtAbilitySprite.spriteName = this.abilitySpriteNameDict[this.productionType];
        }

        // フェードイン開始
        fadeStart(Color.black, 1f, E_FADE_TYPE.IN, this.ChangeViewGate);
    }

    /// <summary>
    /// Hooks the layer's effects onto a horse's events, which its Move fires when it finishes
    /// segment 1 and segment 3.
    /// </summary>
    private void SetHorseEffect(RacingLotteryHorse i_racingLotteryHorse)
    {
        // アビリティのみ、通常以外は演出発光
        if(this.abilitySpriteNameDict.ContainsKey(this.productionType))
        {
            // The ability check comes first; REVERSAL has no dictionary entry, so the two branches
            // never both apply.
            i_racingLotteryHorse.EffectAction += this.AbilityEffectStart;
        }
        else if(this.productionType == PRODUCTION_TYPE.REVERSAL)
        {
            // 逆1位反転
            i_racingLotteryHorse.EffectAction += this.ReversalEffectStart;
        }

        // Turning off the loop lets the background's bezier pass stop repeating; the goal stages
        // are chained to that transform's completion callback, set in ChangeViewSpurt.
        i_racingLotteryHorse.FinishAction += () =>
        {
            // 背景止める
            this.bgObject.GetComponent<BezierTransformer>().isLoop = false;
        };
    }

    /// <summary>
    /// 毎フレーム更新.
    /// </summary>
    private void Update()
    {
        // While no action is set, the counter stays frozen.
        if(this.updateEffectAction != null)
        {
            // The counter moves before the action runs, so the action already sees this frame's
            // time.
            this.updateEffectTimeCounter += UnityEngine.Time.deltaTime;
            this.updateEffectAction();
        }
    }

    /// <summary>
    /// エフェクト更新用のAction, タイムカウンタをリセットする
    /// </summary>
    private void ResetUpdateEffectAction()
    {
        // Nulling drops every handler added with +=, so each stage clears here before adding its
        // own effect and only one runs at a time.
        this.updateEffectAction = null;
        this.updateEffectTimeCounter = 0f;
    }

    #endregion


    #region 画面遷移

    /// <summary>
    /// 画面切り替え：ゲート画像
    /// </summary>
    private void ChangeViewGate()
    {
        // Gate stage, reached from the fade-in callback; it shows the gate and runs no per-frame
        // effect.
        this.gateEffectObject.SetActivateSafety(true);
        this.commentatorLabel.text = "実況アナウンサー";
        this.commentatorLabel.GetComponent<BezierTransformer>().StartTransform(null);
        this.ChangeCommentary("「さあ、各馬ゲートにおさまりました」");
        this.gateHorsesObject.GetComponent<BezierTransformer>().StartTransform(null);
        this.ResetUpdateEffectAction();
        // The stages advance on fixed delays: start at 2 s, fourth corner 0.8 s after that, spurt
        // 1.5 s after that.
        this.Invoke(nameof(this.ChangeViewStart), 2f);
    }

    /// <summary>
    /// 画面切り替え：スタート
    /// </summary>
    private void ChangeViewStart()
    {
        this.gateEffectObject.SetActivateSafety(false);
        this.startEffectObject.SetActivateSafety(true);
        // The gate sound is paired with the start effect's shake.
        SoundManager.playSe(SoundManager.SE.GATE_OPEN);
        this.ResetUpdateEffectAction();
        // Shakes the start signal during the first 0.4 s of this stage.
        this.updateEffectAction += this.UpdateStartEffect;
        this.Invoke(nameof(this.ChangeViewMiddle), 0.8f);
    }

    /// <summary>
    /// 画面切り替え：第4コーナー
    /// </summary>
    private void ChangeViewMiddle()
    {
        this.startEffectObject.SetActivateSafety(false);
        this.middleEffectObject.SetActivateSafety(true);
        this.ChangeCommentary("「早くも第4コーナーを回って直線コースへ差し掛かります」");
        this.middleTrackBezier.StartTransform(null);
        this.ResetUpdateEffectAction();
        // Drives the footstep windows and footstep sounds during the fourth-corner stage.
        this.updateEffectAction += this.UpdateMiddleEffect;
        this.Invoke(nameof(this.ChangeViewSpurt), 1.5f);
    }

    /// <summary>
    /// 画面切り替え：スパート
    /// </summary>
    private void ChangeViewSpurt()
    {
        this.middleEffectObject.SetActivateSafety(false);
        this.spurtEffectObject.SetActivateSafety(true);
        this.horsesObject.SetActivateSafety(true);
        this.ChangeCommentary("「さあ、どの馬が行くでしょうか」");
        // No Invoke here: the next stage starts when the background transform completes, which is
        // held back until the winner's FinishAction turns looping off.
        this.bgObject.GetComponent<BezierTransformer>().StartTransform(this.ChangeViewGoalBefore);
        // Each horse starts its first segment, from position 0 to position 1.
        this.horseList.ForEach(x => x.MoveStart());
        // The cheer loop runs until ChangeViewFinish stops it.
        SoundManager.playEnv(SoundManager.ENV.CHEER, 2f);
        this.ResetUpdateEffectAction();
        // Only footstep sounds continue during the spurt.
        this.updateEffectAction += this.UpdateSpurtEffect;
    }

    /// <summary>
    /// 画面切り替え：ゴール(ゴール前の背景移動用の画像差し替え処理)
    /// </summary>
    private void ChangeViewGoalBefore()
    {
        // The goal background is swapped in, then the same transform runs again, this time calling
        // ChangeViewGoal.
        this.bgObject.GetComponent<UISprite>().spriteName = "bg_goal";
        this.bgObject.GetComponent<BezierTransformer>().StartTransform(this.ChangeViewGoal);
    }

    /// <summary>
    /// 画面切り替え：ゴール
    /// </summary>
    private void ChangeViewGoal()
    {
        this.horsesObject.GetComponent<BezierTransformer>().StartTransform(null);
        // Stays empty when no horse has ranking 1, so the line then reads with no name before
        // "が1着でゴールイン！".
        var firstHorseName = string.Empty;

        // １位の馬名
        var first = this.horseList.Find(x => x.Ranking == 1);
        if(first != null)
        {
            firstHorseName = first.HorseName;
        }

        this.ChangeCommentary("「" + firstHorseName + "が1着でゴールイン！」");
        // After 1.5 s the scene switches to the result page.
        this.Invoke(nameof(this.ChangeViewFinish), 1.5f);
    }


    /// <summary>
    /// 画面切り替え：最終画面へ
    /// </summary>
    private void ChangeViewFinish()
    {
        // 歓声ループ音停止
        SoundManager.stopEnv(SoundManager.ENV.CHEER);

        // BGMを元に戻す
        SoundManager.playBgm(this.previousBGM);

        // 各データセットを作成
        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "レースくじ";
        // These web-view settings have to be in place before the scene change below, which opens
        // the result page.
        SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
        SingletonMonoBehaviour<DataManager>.Instance.webView.page = "racing_lottery/lotteryResult";
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;    // とじるボタンはON
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;    // 戻るボタンはOFF

        // The web-view scene is pushed in place of this one.
        SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneWebView", true, true);
    }

    /// <summary>
    /// アビリティ演出：末脚のアビリティを有する馬にエフェクトをかける
    /// </summary>
    private void AbilityEffectStart()
    {
        // Picks the first horse in horseList with a rainbow color; this search does not look at
        // which horse raised the event.
        var abilityHorse = this.horseList.FirstOrDefault(x => (x.HorseColor == RacingLotteryHorse.LOTTERY_HORSE_COLOR.RAINBOW_1)
                                                  || (x.HorseColor == RacingLotteryHorse.LOTTERY_HORSE_COLOR.RAINBOW_100));
        if(abilityHorse == null)
        {
            // With no rainbow horse, there is no ability message, sprite or sound.
            return;
        }

        this.ChangeCommentary("「" + abilityHorse.HorseName + "がアビリティ発動！」");
        this.spurtAbilitySprite.gameObject.SetActivateSafety(true);
        SoundManager.playSeWithDelay(SoundManager.SE.RACE_RESULT_EFFECT, 0.1f);
        // Hides the ability sprite again 2 s later.
        this.Invoke(nameof(this.AbilityEffectFinish), 2f);
    }

    /// <summary>
    /// アビリティ演出終了
    /// </summary>
    private void AbilityEffectFinish()
    {
        this.spurtAbilitySprite.gameObject.SetActivateSafety(false);
    }


    /// <summary>
    /// 逆1位演出：スパートの逆1位の馬に対して演出をかける
    /// </summary>
    private void ReversalEffectStart()
    {
        this.spurtReversalBezier.gameObject.SetActivateSafety(true);
        SoundManager.playSeWithDelay(SoundManager.SE.GACHA_HIGH, 0.1f);
        // Once this transform completes, the moving part is shown and started.
        this.spurtReversalBezier.GetComponent<BezierTransformer>().StartTransform(() =>
        {
            this.spurtReversalMovingBezier.gameObject.SetActivateSafety(true);
            this.spurtReversalMovingBezier.StartTransform(null);
        });
        // After 2.5 s only the first reversal object is hidden; the moving object stays active.
        this.Invoke(nameof(this.ReversalEffectFinish), 2.5f);
    }

    /// <summary>
    /// 逆1位演出終了
    /// </summary>
    private void ReversalEffectFinish()
    {
        this.spurtReversalBezier.gameObject.SetActivateSafety(false);
    }

    #endregion


    #region 演出用メソッド

    /// <summary>
    /// 解説欄の表示テキストを変更
    /// </summary>
    /// <param name="i_commentary">表示テキスト</param>
    private void ChangeCommentary(string i_commentary)
    {
        this.commentaryLabel.text = i_commentary;
        // Each text change replays the label's transform.
        this.commentaryLabel.GetComponent<BezierTransformer>().StartTransform(null);
    }

    /// <summary>
    /// エフェクト更新：スタート
    /// </summary>
    private void UpdateStartEffect()
    {
        // For 0.4 s the signal jumps each frame to a random spot within ±15 of (0, 70), e.g. (−7,
        // 82); after that it stays where it last landed.
        if(this.updateEffectTimeCounter <= 0.4f)
        {
            float x = UnityEngine.Random.Range(-15f, 15f);
            float y = UnityEngine.Random.Range(-15f, 15f);
            this.startSignalObject.transform.localPosition = new Vector3(x, y + 70f, 0f);
        }
    }

    /// <summary>
    /// エフェクト更新: 第4コーナー
    /// </summary>
    private void UpdateMiddleEffect()
    {
        for(int i = 0; i < this.footstepsObjectList.Count; ++i)
        {
            var obj = this.footstepsObjectList[i];
            // Object i is shown while the counter is above 0.3·(i+1) and at most 0.3·(i+2): object
            // 0 from 0.3 to 0.6 s, object 1 from 0.6 to 0.9 s. The stage ends at 1.5 s, so object
            // 3's window, 1.2 to 1.5 s, is the last that fits.
            if((0.3f * (i + 1)) < this.updateEffectTimeCounter
                && this.updateEffectTimeCounter <= (0.3f * (i + 2)))
            {
                obj.SetActivateSafety(true);
            }
            else
            {
                obj.SetActivateSafety(false);
            }

            // Hidden objects are not jittered.
            if(!obj.activeInHierarchy)
            {
                continue;
            }
            // Jitter grows with the index: ±5 for object 0, ±15 for object 2.
            float x = UnityEngine.Random.Range(-5f * (i + 1), 5f * (i + 1));
            float y = UnityEngine.Random.Range(-5f * (i + 1), 5f * (i + 1));
            // The offset is added to the current position each frame, so the object drifts as a
            // random walk.
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + x, obj.transform.localPosition.y + y, obj.transform.localPosition.z);
        }

        // 足音再生
        this.PlayFootSteps();
    }

    /// <summary>
    /// エフェクト更新: スパート
    /// </summary>
    private void UpdateSpurtEffect()
    {
        // 足音再生
        this.PlayFootSteps();
    }

    /// <summary>
    /// 足音SEを再生
    /// </summary>
    private void PlayFootSteps()
    {
        // A new clip starts only once the current one has finished.
        if(!this.footstepsAudio.isPlaying)
        {
            // 再生状況がFalseになっていればリストから次のSEキー値を取得したのち、再生する
            this.footstepsNum++;

            // The index goes up before the clip is picked, so the first clip played is index 1,
            // then 2, then it wraps to 0.
            if(this.footstepsList.Count <= this.footstepsNum)
            {
                // どの足音も再生されてしまっていたら0番のSEを再生する
                this.footstepsNum = 0;
            }

            // The clip comes from SoundManager's seList, indexed by the SE enum's integer value.
            this.footstepsAudio.clip = SingletonMonoBehaviour<SoundManager>.Instance.seList[(int)this.footstepsList[this.footstepsNum]];
            this.footstepsAudio.Play();
        }
    }

    #endregion
}
