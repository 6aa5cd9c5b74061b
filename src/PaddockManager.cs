/*
 * Shows the paddock. For each horse in a race it builds a container holding a horse, a lead guide
 * and a shadow, spaces the containers evenly on a circle of radius 15 around this object, and
 * turns them together each frame. Initialize switches the lightmap, creates the sky and horses
 * once, backs up the 3D camera and attaches a follow action. SwitchTarget then aims that action at
 * one container. OnPushBackButton restores the camera, hides the horses and this object, and
 * clears the lightmap, but keeps the horses for the next Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// パドック画面で使用するクラス
/// </summary>
public class PaddockManager : MonoBehaviour
{
    /// <summary>
    /// パドック中央からの配置距離
    /// </summary>
    private const float DEPLOYMENT_DISTANCE_FROM_CENTER = 15.0f;
    /// <summary>
    /// 周回速度
    /// </summary>
    private const float AROUND_SPEED = 5;
    /// <summary>
    /// ターゲット切り替えにかかる時間
    /// </summary>
    private const float TARGET_SWITCH_TIME = 0.5f;

    /// <summary>
    /// 進んだ時間
    /// </summary>
    private float advanceTime = 0;
    /// <summary>
    /// カメラオブジェクト
    /// </summary>
    private GameObject cameraObject;
    /// <summary>
    /// バックアップしておくカメラの座標
    /// </summary>
    private Vector3 cameraPositionBackup = new Vector3(1, 1, 1);
    /// <summary>
    /// バックアップしておくカメラの角度
    /// </summary>
    private Quaternion cameraRotationBackup = Quaternion.identity;
    /// <summary>
    /// バックアップしておく画角
    /// </summary>
    private float cameraFieldOfViewBackup;
    /// <summary>
    /// カメラ機能を管理するクラスへの参照
    /// </summary>
    private CameraActionFollowUp cameraActionFollowUp;
    /// <summary>
    /// 空管理コンポーネントへの参照
    /// </summary>
    private Sky skyComponent;

    /// <summary>
    /// 馬オブジェクト群を管理するリスト
    /// </summary>
    private List<HorseAndGuideObjectContainer> horseAndGuideObjectContainer = new List<HorseAndGuideObjectContainer>();

    /// <summary>
    /// ターゲット切替中か否か
    /// </summary>
    public bool IsSwitchingHorseTarget
    {
        get
        {
            // Forwarded straight to the follow action, which is null until Initialize has run, so
            // reading this earlier throws.
            return this.cameraActionFollowUp.IsSwitching;
        }
    }
    /// <summary>
    /// ターゲット切り替えが終了したときに発生するイベント
    /// </summary>
    public event System.Action OnFinishedSwitchTargetEvent
    {
        add
        {
            // Handlers attach to whichever follow action is current, so subscribing needs
            // Initialize to have run first.
            this.cameraActionFollowUp.OnFinishedSwitchTargetEvent += value;
        }
        remove
        {
            this.cameraActionFollowUp.OnFinishedSwitchTargetEvent -= value;
        }
    }

    /// <summary>
    /// 初回起動する処理
    /// </summary>
    private void Awake()
    {
        // ライトマップ切り替え
        LightmapSupport.ChangeLightmap("paddock");
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // 移動更新
        this.UpdateHorsesMove(); 
    }

    /// <summary>
    /// このゲームオブジェクトが破棄されたときに呼び出される
    /// </summary>
    private void OnDestroy()
    {
        // Only the horse, guide and shadow are destroyed here. Each container object is a child of
        // this transform.
        foreach( HorseAndGuideObjectContainer temp in this.horseAndGuideObjectContainer)
        {
            temp.Destroy();
        }
        this.horseAndGuideObjectContainer.Clear();
    }


    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="i_oneRaceData">対象レース</param>
    /// <param name="i_oddsCalculateSpeeds">体調を割り出した後の能力</param>
    public void Initialize(OneRaceData i_oneRaceData, RaceSpeeds[] i_oddsCalculateSpeeds)
    {
        // ライトマップ切り替え
        LightmapSupport.ChangeLightmap("paddock");

        // The sky is built only on the first Initialize, so later calls keep the first race's
        // weather and night setting.
        if (this.skyComponent == null)
        {
            OneRaceRaceData raceData = i_oneRaceData.raceData;
            this.skyComponent = Sky.CreateSky(this.transform, (Sky.Wether)raceData.weather, RaceUtility.isNightTrack(raceData.racetrack_id));
        }

        // Index i in this list must line up with i_oddsCalculateSpeeds[i], which therefore needs
        // at least as many entries as there are horses.
        List<OneRaceHorseData> horseDataList = i_oneRaceData.horseDataList.Cast<OneRaceHorseData>().ToList();
        //馬データの作成
        if (CreateAndDeploymentPaddockHorse(horseDataList, i_oneRaceData.raceData.number_color, i_oddsCalculateSpeeds) == false)
        {
            //生成済みなら再表示のみ
            this.HorseAndGuideObjectActivate(true);
        }

        //カメラをパドック用に変更
        this.cameraObject = GameObject.FindGameObjectWithTag("Camera(3D)");
        // Needs an object tagged Camera(3D). FindGameObjectWithTag returns null when none exists,
        // and this line would then throw.
        Camera targetCamera = this.cameraObject.GetComponent<Camera>();
        // バックアップを更新する
        this.cameraPositionBackup = this.cameraObject.transform.localPosition;
        // The backup is taken before the field of view is set to 60, so RestoreCamera can put back
        // the prior values.
        this.cameraRotationBackup = this.cameraObject.transform.localRotation;
        this.cameraFieldOfViewBackup = targetCamera.fieldOfView;

        targetCamera.fieldOfView = 60; // 画角設定
        // カメラのパドック機能を生成
        CameraActor cameraActor = this.cameraObject.AddComponent<CameraActor>();
        this.cameraActionFollowUp = cameraActor.AddAction<CameraActionFollowUp>(string.Empty);
        // 機能の設定
        this.cameraActionFollowUp.influenceTargetRotate = true;
        this.cameraActionFollowUp.lookAtOffset = new Vector3(0, 1, 0);
        this.cameraActionFollowUp.distanceToTarget = new Vector3(3, 2, 3);
        // 機能の有効化
        cameraActor.SwitchAction("CameraActionFollowUp");
    }

    /// <summary>
    /// ターゲットを切り替える
    /// </summary>
    public void SwitchTarget(int i_index, bool i_isImmediately)
    {
        // 範囲外の場合は処理を行わない
        if (i_index < 0 || i_index >= this.horseAndGuideObjectContainer.Count || this.cameraActionFollowUp == null)
        {
            // This also covers calls made before Initialize, when no follow action exists yet.
            return;
        }

        // 切り替え中は処理を行わない
        if (this.cameraActionFollowUp.IsSwitching)
        {
            // A request made during a switch is dropped, not queued. Callers can wait for
            // OnFinishedSwitchTargetEvent instead.
            return;
        }

        // An immediate switch passes 0 s; otherwise the camera moves over 0.5 s.
        float switchTime = i_isImmediately ? 0.0f : TARGET_SWITCH_TIME;
        this.cameraActionFollowUp.SwitchTarget(this.horseAndGuideObjectContainer[i_index].ContainerTransform, switchTime);
    }

    //パドック馬の生成と配置
    private bool CreateAndDeploymentPaddockHorse(List<OneRaceHorseData> i_horseDataList, int i_trackZekkenColor, RaceSpeeds[] i_oddsCalculateSpeeds)
    {
        // A non-empty list means an earlier Initialize built the horses. Returning false tells the
        // caller to reactivate them, and the new horse data is ignored.
        if (this.horseAndGuideObjectContainer.Count > 0)
        {
            return false;
        }

        //プレハブをリソースから検索して読み込み
        UnityEngine.Object horseObjectBase    = Resources.Load("prefabs/horses/horseAdult");
        // Each prefab is loaded once and instantiated per horse below.
        UnityEngine.Object guideObjectBase    = Resources.Load("prefabs/guide/horseGuide");
        UnityEngine.Object shadowObjectBase = Resources.Load("prefabs/horses/horseShadow");

        // 生成と配置
        for (int i = 0; i < i_horseDataList.Count; i++)
        {
            GameObject horseObject = GameObject.Instantiate(horseObjectBase) as GameObject;
            GameObject guideObject = GameObject.Instantiate(guideObjectBase) as GameObject;
            GameObject shadowObject = GameObject.Instantiate(shadowObjectBase) as GameObject;
            // The constructor parents the instances and adds the walk animation components, so the
            // animation setup below must come after it.
            HorseAndGuideObjectContainer horseAndGuideContainer = new HorseAndGuideObjectContainer(this.transform, horseObject, guideObject, shadowObject);
            // Index and count give each container its starting angle, spaced 360/count degrees
            // apart.
            horseAndGuideContainer.Initialize(i, i_horseDataList.Count);
            horseAndGuideContainer.SettingAnimation(i_horseDataList[i], i_oddsCalculateSpeeds[i]);
            // The zero-based index i is shown as zekken number i+1.
            horseAndGuideContainer.ChangeHorseTexture(i_horseDataList[i], i_trackZekkenColor, i);

            this.horseAndGuideObjectContainer.Add(horseAndGuideContainer);
        }
        return true;
    }

    /// <summary>
    /// 馬オブジェクトの移動更新
    /// </summary>
    private void UpdateHorsesMove()
    {
        // advanceTime is one shared angle in degrees. At 5 per second, all containers make a full
        // lap every 72 s and keep their spacing.
        this.advanceTime += Time.deltaTime * AROUND_SPEED;
        this.advanceTime = UtilityMathFunction.DegreeAround(this.advanceTime);

        foreach(HorseAndGuideObjectContainer temp in this.horseAndGuideObjectContainer)
        {
            temp.Move(this.advanceTime);
        }
    }

    /// <summary>
    /// 馬オブジェクトをアクティブ状態を切り替える
    /// </summary>
    /// <param name="i_activate"></param>
    private void HorseAndGuideObjectActivate( bool i_activate)
    {
        foreach(HorseAndGuideObjectContainer temp in this.horseAndGuideObjectContainer)
        {
            // Only the three child objects are toggled; the container stays active.
            temp.Activate = i_activate;
        }
    }

    /// <summary>
    /// カメラを元に戻す
    /// </summary>
    private void RestoreCamera()
    {
        // If Initialize never ran, nothing was changed, so there is nothing to restore.
        if (this.cameraObject == null)
        {
            return;
        }

        // パドック用に変更していたカメラを設定しなおす
        this.cameraObject.transform.localPosition = this.cameraPositionBackup;
        // Destroying CameraActor also removes the follow action that Initialize added.
        this.cameraObject.transform.localRotation = this.cameraRotationBackup;
        this.cameraObject.GetComponent<Camera>().fieldOfView = this.cameraFieldOfViewBackup;
        // カメラのパドック制御を破棄する
        GameObject.Destroy(this.cameraObject.GetComponent<CameraActor>());
    }

    /// <summary>
    /// 戻るボタンを押したときに呼び出し
    /// </summary>
    public void OnPushBackButton()
    {
        // Steps run in order: camera first, then horses, then this object, then the lightmap.
        this.RestoreCamera();
        this.HorseAndGuideObjectActivate(false);

        // The horse list is kept, so the next Initialize only reactivates the horses.
        this.gameObject.SetActivateSafety(false);

        // ライトマップをクリア
        LightmapSupport.ClearLightmap();
    }

    /// <summary>
    /// 馬オブジェクトの管理クラス
    /// </summary>
    private class HorseAndGuideObjectContainer
    {
        /// <summary>
        /// Each walk style maps to one pair of horse and guide clip names in
        /// paddockWalkAnimationTable.
        /// </summary>
        private enum PaddockWalkAnimationType
        {
            Default,
            Abare,
            Karoyaka,
            KubiJouge,
            KubiShita,
            KubiYoko,
            Shonbori,
        }

        //パドック用プレハブ
        private GameObject container;
        private GameObject horseObject;
        private GameObject guideObject;
        private GameObject shadowObject;
        /// <summary>
        /// Each value holds the horse clip name at [0] and the guide clip name at [1].
        /// </summary>
        private Dictionary<PaddockWalkAnimationType, string[]> paddockWalkAnimationTable;

        /// <summary>
        /// 生成と配置
        /// </summary>
        /// <param name="i_parent">親オブジェクトのトランスフォームコンポーネント</param>
        /// <param name="i_horseObject">馬オブジェクト</param>
        /// <param name="i_guideObject">ガイドオブジェクト</param>
        /// <param name="i_shadowObject">影オブジェクト</param>
        public HorseAndGuideObjectContainer(Transform i_parent, GameObject i_horseObject, GameObject i_guideObject, GameObject i_shadowObject)
        {
            // アニメーション名テーブルの作成
            this.paddockWalkAnimationTable = new Dictionary<PaddockWalkAnimationType, string[]>()
            {
                { PaddockWalkAnimationType.Default,     new string[] { "horseAdultWalk",            "guideWalk"             } },
                { PaddockWalkAnimationType.Abare,       new string[] { "horseAdultWalkAbare",       "guideWalkAbare"        } },
                { PaddockWalkAnimationType.Karoyaka,    new string[] { "horseAdultWalkKaroyaka",    "guideWalkKaroyaka"     } },
                { PaddockWalkAnimationType.KubiJouge,   new string[] { "horseAdultWalkKubiJouge",   "guideWalkKubiJouge"    } },
                { PaddockWalkAnimationType.KubiShita,   new string[] { "horseAdultWalkKubiSita",    "guideWalkKubiSita"     } },
                { PaddockWalkAnimationType.KubiYoko,    new string[] { "horseAdultWalkKubiYokofuri","guideWalkKubiYokofuri" } },
                { PaddockWalkAnimationType.Shonbori,    new string[] { "horseAdultWalkSyonbori",    "guideWalkSyonbori"     } },
            };

            // The container moves and turns on the circle. The horse is its child, and the guide
            // and shadow are children of the horse, so all three follow it.
            this.container = new GameObject("Container");
            this.container.transform.SetParentNormalize(i_parent);
            this.horseObject = i_horseObject;
            this.guideObject = i_guideObject;
            this.shadowObject = i_shadowObject;

            // コンポーネントを追加して、初期アニメーションを設定する
            this.horseObject.AddComponent<PaddockHorseAnimation>();
            // On an active object Unity runs Awake during AddComponent, which starts the default
            // walk. SettingAnimation later replaces that walk.
            this.guideObject.AddComponent<PaddockGuideAnimation>();

            this.horseObject.transform.SetParentNormalize(this.container.transform);
            this.guideObject.transform.SetParentNormalize(this.horseObject.transform);
            this.shadowObject.transform.SetParentNormalize(this.horseObject.transform);
        }

        /// <summary>
        /// アクティベート状態
        /// </summary>
        public bool Activate
        {
            set
            {
                horseObject.SetActivateSafety(value);
                guideObject.SetActivateSafety(value);
                shadowObject.SetActivateSafety(value);
            }
        }

        /// <summary>
        /// コンテナのトランスフォーム
        /// </summary>
        public Transform ContainerTransform
        {
            get
            {
                return this.container.transform;
            }
        }

        /// <summary>
        /// 配置開始の指定度数
        /// </summary>
        private float DefaultDegree { get; set; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_selfIndexer">自分の位置</param>
        /// <param name="i_carriage">全体の頭数</param>
        public void Initialize(int i_selfIndexer, int i_carriage)
        {
            // Example: with 4 horses, index 3 gets 270 degrees. With no horses the creation loop
            // never runs, so no division by zero reaches here.
            DefaultDegree = (360f / i_carriage) * i_selfIndexer;
        }

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="i_addDegree"></param>
        public void Move(float i_addDegree)
        {
            // Position and yaw both add DefaultDegree to the shared angle, so every container
            // keeps its own offset.
            float degree = UtilityMathFunction.DegreeAround( i_addDegree );
            this.container.transform.localPosition = CalculatePaddockCirclePosition(degree);
            float yaw = DefaultDegree + degree;
            // Example: DefaultDegree 90 at angle 0 gives position (0,0,15) and yaw -90.
            yaw *= -1.0f;

            this.container.transform.eulerAngles = new Vector3(0, yaw, 0);
        }

        /// <summary>
        /// ゼッケン・メンコ・馬体・白斑のマテリアルを設定する
        /// </summary>
        /// <param name="i_horseData"></param>
        /// <param name="i_trackZekkenColor"></param>
        public void ChangeHorseTexture(OneRaceHorseData i_horseData, int i_trackZekkenColor, int i_number)
        {
            // HorseBase wraps horseObject with a new default STATUS, and its calls below apply the
            // race materials.
            HorseBase horse = HorseBase.setHorse<HorseBase>(new HorseBase.STATUS(), this.horseObject);
            
            horse.setMaterialAdultZekken(i_trackZekkenColor, i_number + 1);
            horse.setMaterialAdultMenkoWithShadowRoll(i_horseData.hood_color, i_horseData.shadowroll_color);
            horse.setMaterialAdultBodyWithBandage(i_horseData.hair_color, i_horseData.bandage_color, i_horseData.hood_color);
            horse.setMaterialAdultMark(i_horseData.head_whitespot, i_horseData.leg_whitespot_fr, i_horseData.leg_whitespot_fl, i_horseData.leg_whitespot_br, i_horseData.leg_whitespot_bl);
        }

        /// <summary>
        /// パドックの座標を計算する
        /// </summary>
        /// <param name="i_addDegree"></param>
        /// <returns>計算後の座標</returns>
        private Vector3 CalculatePaddockCirclePosition(float i_addDegree)
        {
            Vector3 returnPosition = Vector3.zero;
            // With x from cos and z from sin at radius 15, 0 degrees is (15,0,0) and 90 degrees is
            // (0,0,15).
            float degree = UtilityMathFunction.DegreeAround( this.DefaultDegree + i_addDegree );
            float radian = degree * Mathf.Deg2Rad;

            returnPosition.z = Mathf.Sin(radian) * PaddockManager.DEPLOYMENT_DISTANCE_FROM_CENTER;
            returnPosition.x = Mathf.Cos(radian) * PaddockManager.DEPLOYMENT_DISTANCE_FROM_CENTER;

            return returnPosition;
        }

        /// <summary>
        /// オッズが終わった時点の各能力を考慮した歩行アニメーションを設定する
        /// </summary>
        public void SettingAnimation(OneRaceHorseData i_horseData, RaceSpeeds i_oddsCalculateSpeed)
        {
            string[] leadAnimationName = this.LeadAnimationNameByHorseCondition(i_horseData, i_oddsCalculateSpeed);
            // On null, the walk that Awake started keeps playing.
            if (leadAnimationName == null)
            {
                return; // アニメーションが無い
            }
            this.PlayAnimation<PaddockHorseAnimation>(this.horseObject, leadAnimationName[0]); // 馬の代表アニメーション名
            this.PlayAnimation<PaddockGuideAnimation>(this.guideObject, leadAnimationName[1]); // ガイドの代表アニメーション名
        }

        /// <summary>
        /// T picks which AnimationBase component on the object plays the clip. That component must
        /// have been added in the constructor.
        /// </summary>
        private void PlayAnimation<T>(GameObject i_object, string i_animationName) where T : AnimationBase
        {
            Animation animation = i_object.GetComponent<Animation>();
            T horseAnimation = i_object.GetComponent<T>();
            // Animation.clip is set after this call, so the component's default clip becomes the
            // chosen walk.
            horseAnimation.playAnimationNow(i_animationName, 0f, WrapMode.Loop); // 後続アニメーションのためにアニメーションを再生しておく

            // 代表アニメーションをクリップに設定する
            animation.clip = animation.GetClip(i_animationName);
        }

        /// <summary>
        /// 各能力を考慮するパドック画面用の代表歩行アニメーションの取得
        /// </summary>
        /// <param name="i_horseData"></param>
        /// <returns>[0]は馬のアニメーション名,[1]はガイドのアニメーション名となります</returns>
        private string[] LeadAnimationNameByHorseCondition(OneRaceHorseData i_horseData, RaceSpeeds i_oddsCalculateSpeed)
        {
            // The checks run in order and the first match wins: high excitement, then excitement,
            // then poor condition of the player's own horse, then the calm rules.
            PaddockWalkAnimationType paddockWalkAnimationType = PaddockWalkAnimationType.Default;

            // A weight above best weight gives a positive value.
            int raceLevel = i_horseData.weight - i_horseData.best_weight;
            if (i_oddsCalculateSpeed.excitement == RaceUtility.HI_EXCITEMENT) // 高揚
            {
                paddockWalkAnimationType = PaddockWalkAnimationType.Abare;
            }
            else if (i_oddsCalculateSpeed.excitement == RaceUtility.EXCITEMENT) // 興奮
            {
                paddockWalkAnimationType = PaddockWalkAnimationType.KubiShita;
            }

			else if ((raceLevel >= 10 || raceLevel <= -10 || i_horseData.mentality <= 3) && i_horseData.mine_flg) // レース適正が重すぎる/軽すぎる/あぶない、かつ自分の馬
            {
                // Example: weight 480 and best weight 468 give 12, so an own horse gets Shonbori.
                // The same horse, if not the player's own and with mentality 7, gets KubiJouge.
                paddockWalkAnimationType = PaddockWalkAnimationType.Shonbori;
            }
            else
            {
                // Mentality 10 with a nonzero raceLevel falls through to Default.
                if (raceLevel == 0 && i_horseData.mentality == 10) // 「レース適正:適正」&「気性：湧き立つ」
                {
                    paddockWalkAnimationType = PaddockWalkAnimationType.Karoyaka;
                }
                else if ((i_horseData.mentality <= 9 && i_horseData.mentality >= 4) || (raceLevel >= 10 && raceLevel <= -10)) // 「気性：イライラ気味/臆病気味」or「レース適性：過重量気味・過軽量気味」
                {
                    paddockWalkAnimationType = PaddockWalkAnimationType.KubiJouge;
                }
                else
                {
                    paddockWalkAnimationType = PaddockWalkAnimationType.Default;
                }
            }

            string[] animation = null;
            // The lookup fails only for a type that is missing from the table.
            if (this.paddockWalkAnimationTable.TryGetValue(paddockWalkAnimationType, out animation) == false)
            {
                return null;
            }

            return animation;
        }

        /// <summary>
        /// The container object itself is not destroyed here.
        /// </summary>
        public void Destroy()
        {
            GameObject.Destroy(this.horseObject);
            GameObject.Destroy(this.guideObject);
            GameObject.Destroy(this.shadowObject);
        }
    }
}
