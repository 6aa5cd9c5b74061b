/*
 * Builds and tears down the objects of one race scene: the horses with their RaceManager, the
 * track and course, the commentary, the information header, the ability cut-in manager, the result
 * board and the winner's photo frame. The public methods forward to a nested LoadManager, which
 * Awake creates and which owns every created object and the track asset bundle. Loading is
 * asynchronous. Coroutines here poll LoadManager flags such as IsCompletedTrack and
 * IsCompletedLoadHorses until callbacks set them. Asset bundle callbacks are named by string and
 * point at this component's private On... methods, which raise private events that LoadManager
 * subscribes to just before each request. Awake must run before any other call, because
 * raceManager is only assigned inside the LoadManager constructor.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity component that callers drive in order: LoadOfflineRaceAssets or LoadOnlineRaceAssets, then
/// polling IsCompletedLoadAssetProcess, then the activation setters and the placement, result board
/// and photo frame loaders; OnDestroy removes whatever was created.
/// </summary>
public class RaceObjectManager : MonoBehaviour
{
    #region event

    /// <summary>
    /// Raised by OnLoadedTrackAsset; LoadManager.LoadTrack adds its handler before requesting the
    /// bundle, and that handler removes itself on its first call.
    /// </summary>
    private event Action<Dictionary<string, object>> onLoadedTrackAssetEvent;

    /// <summary>
    /// Raised by OnLoadedPlacementAsset; LoadManager.LoadRacePlacementAsset adds its handler before
    /// each placement icon request.
    /// </summary>
    private event Action<Dictionary<string, object>> onLoadedPlacementAssetEvent;

    /// <summary>
    /// Raised by OnLoadedResultBoardAsset; LoadManager.LoadResultBoardAsset adds its handler before
    /// requesting the result board bundle.
    /// </summary>
    private event Action<Dictionary<string, object>> onLoadedResultBoardAssetEvent;

    #endregion
    
    /// <summary>
    /// Assigned by the LoadManager constructor from the RaceManager component on the instantiated
    /// horses prefab, so it stays null until Awake has run.
    /// </summary>
    private RaceManager raceManager;

    private LoadManager loadManager;

    public RaceManager RaceManager
    {
        get { return raceManager; }
    }

    /// <summary>
    /// Set true at the end of the offline or online load process once the header exists;
    /// FastBurnProcess waits on it before starting the precalculation.
    /// </summary>
    public bool IsCompletedLoadAssetProcess { get; set; }

    /// <summary>
    /// Becomes true only after a placement icon texture was actually found in the loaded bundle.
    /// </summary>
    public bool IsCompletedLoadPlacementAsset
    {
        get { return this.loadManager.IsCompletedLoadPlacementAsset; }
    }

    public bool IsCompletedLoadResultBoardAsset
    {
        get { return this.loadManager.IsCompletedLoadResultBoardAsset; }
    }

    /// <summary>
    /// Write-only pass-through; showing the board also starts its light-up effect and hiding it
    /// stops the effect.
    /// </summary>
    public bool ActivateResultBoard
    {
        set { this.loadManager.ActivateResultBoard = value; }
    }

    /// <summary>
    /// Write-only pass-through that shows or hides the commentary and the information header
    /// together.
    /// </summary>
    public bool ActivateRacingGUI
    {
        set { this.loadManager.ActivateRacingGUI = value; }
    }

    /// <summary>
    /// Write-only pass-through that toggles the track, the horses and the scene lightmap together.
    /// </summary>
    public bool ActivateRace3dObjects
    {
        set { this.loadManager.ActivateRace3dObjects = value; }
    }

    /// <summary>
    /// Reads the board's component directly, so read it only after IsCompletedLoadResultBoardAsset
    /// is true.
    /// </summary>
    public bool IsFinishedTurnOnLightResultBoard
    {
        get { return this.loadManager.IsFinishedTurnOnLightResultBoard; }
    }

    /// <summary>
    /// Stays false until LoadWinnersPhotoFrame has found its winners-circle component.
    /// </summary>
    public bool IsFinishedWiningCircle
    {
        get { return this.loadManager.IsFinishedWiningCircle; }
    }

    /// <summary>
    /// The LoadManager constructor instantiates the horses prefab immediately, so the horses and
    /// raceManager exist from Awake on, before any load method is called.
    /// </summary>
    private void Awake()
    {
        this.loadManager = new LoadManager(this.gameObject.GetComponent<RaceObjectManager>());
    }

    /// <summary>
    /// Releases every created object and the track bundle when this component goes away;
    /// DestroyObjects can also be called earlier.
    /// </summary>
    private void OnDestroy()
    {
        this.DestroyObjects();
    }

    /// <summary>
    /// 生成したオブジェクトの破棄
    /// </summary>
    public void DestroyObjects()
    {
        this.loadManager.DestroyObjects();
    }

    /// <summary>
    /// オフライン用のレースアセットの生成
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_anchorUp"></param>
    /// <param name="i_anchorBottom"></param>
    public void LoadOfflineRaceAssets(OneRaceData i_oneRaceData, GameObject i_anchorUp, GameObject i_anchorBottom)
    {
        // Returns at once; the loading runs as a coroutine on this component, and completion is
        // signalled only through IsCompletedLoadAssetProcess.
        base.StartCoroutine(
            this.LoadOfflineRaceAssetsProcess(i_oneRaceData, i_anchorUp, i_anchorBottom)
        );
    }


    /// <summary>
    /// オンライン用のレースアセットの生成
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_anchorUp"></param>
    /// <param name="i_anchorBottom"></param>
    public void LoadOnlineRaceAssets(OneRaceData i_oneRaceData, GameObject i_anchorUp, GameObject i_anchorBottom)
    {
        // Same as the offline variant except for the header, which may be an online or an offline
        // panel depending on the online race type.
        base.StartCoroutine(
            this.LoadOnlineRaceAssetsProcess(i_oneRaceData, i_anchorUp, i_anchorBottom)
        );
    }

    /// <summary>
    /// オフライン用のレースアセットの生成プロセス
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_anchorUp"></param>
    /// <param name="i_anchorBottom"></param>
    /// <returns></returns>
    private IEnumerator LoadOfflineRaceAssetsProcess(OneRaceData i_oneRaceData, GameObject i_anchorUp, GameObject i_anchorBottom)
    {
        // Yielding the nested IEnumerator makes Unity run the shared process to its end before the
        // header is created here.
        yield return this.LoadRaceAssetsProcess(i_oneRaceData, i_anchorUp, i_anchorBottom);

        // The header is created after the RaceManager has received the race data, because its
        // Initialize call is given that RaceManager.
        this.loadManager.LoadOfflineRaceInformationHeader(i_oneRaceData, i_anchorUp);

        this.IsCompletedLoadAssetProcess = true;
    }


    /// <summary>
    /// オンライン用のレースアセットの生成プロセス
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_anchorUp"></param>
    /// <param name="i_anchorBottom"></param>
    /// <returns></returns>
    private IEnumerator LoadOnlineRaceAssetsProcess(OneRaceData i_oneRaceData, GameObject i_anchorUp, GameObject i_anchorBottom)
    {
        // Runs the same shared sequence as the offline process before choosing a header.
        yield return this.LoadRaceAssetsProcess(i_oneRaceData, i_anchorUp, i_anchorBottom);

        this.loadManager.LoadOnlineRaceInformationHeader(i_oneRaceData, i_anchorUp);

        this.IsCompletedLoadAssetProcess = true;
    }

    /// <summary>
    /// Loads strictly in order: track, then horses and cut-in manager, then commentary, then race
    /// data. Each wait loop yields one frame per check. If the course resource or the track bundle
    /// is missing, IsCompletedTrack is never set and the first loop keeps yielding.
    /// </summary>
    private IEnumerator LoadRaceAssetsProcess(OneRaceData i_oneRaceData, GameObject i_anchorUp, GameObject i_anchorBottom)
    {
        this.loadManager.LoadTrack(i_oneRaceData);
        while (this.loadManager.IsCompletedTrack == false)
        {
            yield return null;
        }

        // The cut-in manager is parented under this component's transform; the horses already
        // exist from Awake and only receive their data here.
        this.loadManager.LoadHorsesAndCutinManager(i_oneRaceData, this.transform);
        // Both conditions are required: every horse texture must have reported in, and the cut-in
        // Lwfs must be ready or disabled because there is no player horse.
        while (this.loadManager.IsCompletedLoadHorses == false
            || this.loadManager.IsReadyCutinLwf == false)
        {
            yield return null;
        }

        // The commentary takes raceManager.raceHorses, so it is created only after the horses have
        // their data.
        this.loadManager.LoadRaceCommentary(i_oneRaceData, i_anchorBottom);

        // Leaves one frame between creating the commentary and handing the race data to the
        // RaceManager.
        yield return null;

        // The yielded RaceManager routine sets up the race data before control returns to the
        // caller's header step.
        yield return this.raceManager.settingOneRaceDataOnBackground(i_oneRaceData);
    }

    /// <summary>
    /// 順位表アイコンアセットの読み込み
    /// </summary>
    /// <param name="i_placementNumber"></param>
    public void LoadRacePlacementAsset(int i_placementNumber)
    {
        this.loadManager.LoadRacePlacementAsset(i_placementNumber);
    }

    /// <summary>
    /// 結果板の生成
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_parent"></param>
    public void LoadResultBoardAsset(OneRaceData i_oneRaceData, GameObject i_parent)
    {
        this.loadManager.LoadResultBoardAsset(i_oneRaceData, i_parent);
    }

    /// <summary>
    /// 優勝馬の写真の生成
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_parent"></param>
    public void LoadWinnersPhotoFrame(OneRaceData i_oneRaceData, GameObject i_parent)
    {
        this.loadManager.LoadWinnersPhotoFrame(i_oneRaceData, i_parent);
    }

    /// <summary>
    /// レースの事前計算を行い、結果をコールバックに渡す
    /// </summary>
    /// <param name="i_oneRaceData"></param>
    /// <param name="i_callback"></param>
    public void FastBurn(OneRaceData i_oneRaceData, Action<Hashtable> i_callback)
    {
        // Starts the precalculation as a coroutine; the callback is invoked later, never during
        // this call.
        base.StartCoroutine(
            this.FastBurnProcess(i_oneRaceData, i_callback)
        );
    }

    private IEnumerator FastBurnProcess(OneRaceData i_oneRaceData, Action<Hashtable> i_callback)
    {
        // Waits for both the full load process and the track and horse flags; if either never
        // becomes true, the callback is never called.
        while(this.IsCompletedLoadAssetProcess == false || this.loadManager.IsLoadAssetBundleCompleted == false)
        {
            yield return null;
        }

        yield return this.raceManager.FastBurnOnBackground(i_oneRaceData);

        // The callback receives whatever RaceManager.getPriorCalculationDataArray returns after
        // FastBurnOnBackground has finished.
        i_callback(this.raceManager.getPriorCalculationDataArray());
    }

    #region Loaded_Contents_Managing


    /// <summary>
    /// コースアセットの読み込みが完了したときの操作
    /// </summary>
    /// <param name="i_parameter"></param>
    private void OnLoadedTrackAsset(Dictionary<string, object> i_parameter)
    {
        // With no subscriber, the loaded parameters are ignored.
        if (this.onLoadedTrackAssetEvent == null) { return; }

        this.onLoadedTrackAssetEvent(i_parameter);
    }

    /// <summary>
    /// 順位表アイコンの読み込みが終了したときの操作
    /// </summary>
    /// <param name="i_parameter"></param>
    private void OnLoadedPlacementAsset(Dictionary<string, object> i_parameter)
    {
        // With no subscriber, the placement result is dropped and IsCompletedLoadPlacementAsset is
        // left unchanged.
        if (this.onLoadedPlacementAssetEvent == null) { return; }

        this.onLoadedPlacementAssetEvent(i_parameter);
    }

    /// <summary>
    /// 結果板の読み込みが完了したときの操作
    /// </summary>
    /// <param name="i_parameter"></param>
    private void OnLoadedResultBoardAsset(Dictionary<string, object> i_parameter)
    {
        // With no subscriber, the board is never created and IsCompletedLoadResultBoardAsset stays
        // false.
        if (this.onLoadedResultBoardAssetEvent == null) { return; }

        this.onLoadedResultBoardAssetEvent(i_parameter);
    }


    #endregion


    /// <summary>
    /// Owns every race object created for the owner and the track asset bundle. Its flags are the
    /// only signal of load progress; they are set from asset bundle and texture callbacks, never
    /// returned from the load calls.
    /// </summary>
    public class LoadManager
    {
        private GameObject horses;
        private GameObject course;
        private GameObject track;
        /// <summary>
        /// Also written into raceManager.raceCommentaryObj, so both hold the same instance.
        /// </summary>
        private GameObject raceCommentary; // 実況表示オブジェクト
        private GameObject raceInformationHeader; // レース情報のヘッダ。スキップボタンとか、前の画面に戻るボタンとか。
        private GameObject abilityCutInManagerObject;
        private GameObject resultBoard;
        private GameObject winnersPhotoFrame;

        /// <summary>
        /// Kept for the whole race so ActivateRace3dObjects can reapply its lightmaps; unloaded in
        /// DestroyObjects.
        /// </summary>
        private AssetBundle trackAsset;
        /// <summary>
        /// Fetched in LoadHorses; the placement icon handler writes its texture to this horse.
        /// </summary>
        private RaceHorse playerHorse; // プレーヤーの馬

        private RaceWinnersCircleCommon raceWinnersCircleCommon;
        private RaceAbilityInvokeCutInManager abilityCutInManager;

        /// <summary>
        /// Owner must be assigned first, because instantiation and the raceManager assignment both
        /// go through it. The RaceManager starts disabled and without the opening camera.
        /// </summary>
        public LoadManager(RaceObjectManager i_owner)
        {
            this.Owner = i_owner;

            // シーン上にオブジェクトを生成
            this.horses = this.Owner.InstantiateWithoutClone(Resources.Load("prefabs/race/raceSceneObjects/horses"));
            this.Owner.raceManager = this.horses.GetComponent<RaceManager>();

            this.Owner.raceManager.UseOpeningCamera = false;
            this.Owner.raceManager.enabled = false;
        }

        private RaceObjectManager Owner
        {
            get;
            set;
        }

        /// <summary>
        /// アセットバンドルの読み込みが完了しているか確認します
        /// </summary>
        public bool IsLoadAssetBundleCompleted
        {
            // オブジェクトのロードに関するAssetBundleのロードをチェック
            get
            {
                // Compares IsCompletedLoadHorses with true, so the result is simply both flags
                // true. For example, track done but horses pending gives true && (false == true),
                // which is false.
                bool isLoadCourse = true;

                return
                    this.IsCompletedTrack &&
                    this.IsCompletedLoadHorses == isLoadCourse;
            }
        }

        /// <summary>
        /// トラック（芝）の読み込みが完了しているか
        /// </summary>
        public bool IsCompletedTrack { get; set; }

        /// <summary>
        /// 馬の読み込みが完了しているか
        /// </summary>
        public bool IsCompletedLoadHorses { get; set; }

        /// <summary>
        /// Lwfの読み込みが完了しているか
        /// </summary>
        public bool IsReadyCutinLwf
        {
            // False until LoadCutinManager has created the manager. After that it is true either
            // when Lwfs are disabled (no player horse) or when they report ready to play.
            get
            {
                if (this.abilityCutInManager == null)
                {
                    return false;
                }

                return this.abilityCutInManager.DisableLwf || this.abilityCutInManager.IsReadyPlayLwf;
            }
        }

        /// <summary>
        /// 順位表アイコンの読み込みが完了しているか
        /// </summary>
        public bool IsCompletedLoadPlacementAsset { get; set; }

        /// <summary>
        /// 結果板の読み込みが完了しているか
        /// </summary>
        public bool IsCompletedLoadResultBoardAsset { get; set; }

        /// <summary>
        /// 結果板を表示させるかどうか
        /// </summary>
        public bool ActivateResultBoard
        {
            // Does nothing before the board exists. Otherwise it toggles the board's active state
            // and starts or stops its light-up effect to match.
            set
            {
                if (this.resultBoard == null)
                {
                    return;
                }

                this.resultBoard.SetActivateSafety(value);

                if (value)
                {
                    this.resultBoard.GetComponent<RaceResultBoardCommon>().StartTurnOnLight();
                }
                else
                {
                    this.resultBoard.GetComponent<RaceResultBoardCommon>().StopTurnOnLight();
                }
            }
        }

        /// <summary>
        /// 結果板の点灯演出終了フラグ
        /// </summary>
        /// <remarks>元々destroyFlagは演出終了時に削除フラグを操作。演出終了を確認するためにフラグを操作せず、
        /// ゲッター内で削除フラグを返している</remarks>
        public bool IsFinishedTurnOnLightResultBoard
        {
            // Reads destroyFlag as the end-of-effect signal, as the remarks say. resultBoard must
            // already exist.
            get
            {
                return this.resultBoard.GetComponent<RaceResultBoardCommon>().destroyFlag;
            }
        }

        /// <summary>
        /// 優勝馬の写真表示演出が終了したかどうかをチェック
        /// </summary>
        public bool IsFinishedWiningCircle
        {
            get
            {
                // The null check keeps this false while no winners-circle component was found,
                // including before LoadWinnersPhotoFrame is called.
                return this.raceWinnersCircleCommon != null ? this.raceWinnersCircleCommon.pushNextFlag : false;
            }
        }

        /// <summary>
        /// レースに使われるGUIとか、実況表示関係オブジェクトの活性と非活性を切り替える
        /// </summary>
        public bool ActivateRacingGUI
        {
            // Commentary and header are each hidden right after they are created, so the race GUI
            // stays hidden until a caller sets this to true.
            set
            {
                this.raceCommentary.SetActivateSafety(value);
                this.raceInformationHeader.SetActivateSafety(value);
            }
        }

        /// <summary>
        /// Showing the 3D objects reapplies the track bundle's lightmaps, and hiding them clears
        /// the scene lightmaps, so lighting follows the track's visibility.
        /// </summary>
        public bool ActivateRace3dObjects
        {
            set
            {
                this.track.SetActivateSafety(value);
                this.horses.SetActivateSafety(value);

                if (value)
                {
                    LightmapSupport.ChangeLightmapFromAssetBundle(this.trackAsset);
                }
                else
                {
                    LightmapSupport.ClearLightmap();
                }
            }
        }

        /// <summary>
        /// Destroys every owned object, including the horses prefab that carries the RaceManager.
        /// </summary>
        public void DestroyObjects()
        {
            UnityEngine.Object.Destroy(this.horses);
            UnityEngine.Object.Destroy(this.course);
            UnityEngine.Object.Destroy(this.track);
            UnityEngine.Object.Destroy(this.raceCommentary);
            UnityEngine.Object.Destroy(this.raceInformationHeader);
            UnityEngine.Object.Destroy(this.abilityCutInManagerObject);
            UnityEngine.Object.Destroy(this.resultBoard);
            UnityEngine.Object.Destroy(this.winnersPhotoFrame);

            //  アセットバンドルの開放。レース終了時に開放する。
            if (this.trackAsset != null)
            {
                // Unload(false) frees the bundle itself but leaves objects already loaded from it
                // alive. Nulling the field means a second DestroyObjects call, for example from
                // OnDestroy after an explicit call, does not unload again.
                this.trackAsset.Unload(false);
                this.trackAsset = null;
            }
        }

        /// <summary>
        /// 実況表示オブジェクトを生成する
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        /// <param name="i_parant"></param>
        public void LoadRaceCommentary(OneRaceData i_oneRaceData, GameObject i_parant)
        {
            // Loaded from Resources, so it is created synchronously in this call.
            this.raceCommentary = UnityEngine.Object.Instantiate(Resources.Load("prefabs/race/raceSceneObjects/raceCommentary")) as GameObject;

            // Re-parented under the given anchor, then raised to local Y 86 within it.
            this.raceCommentary.transform.SetParentNormalize(i_parant.transform);
            this.raceCommentary.transform.SetLocalPositionY(86);

            // Wires the commentary into the RaceManager and gives it the race data and the horses
            // that the race will use.
            this.Owner.raceManager.raceCommentaryObj = this.raceCommentary;
            this.Owner.raceManager.raceCommentary = this.raceCommentary.GetComponent<RaceCommentary>();
            this.Owner.raceManager.raceCommentary.oneRaceData = i_oneRaceData;
            this.Owner.raceManager.raceCommentary.temporaryRaceHorses = this.Owner.raceManager.raceHorses;

            // Hides the new commentary; the same setter also touches the header field, which the
            // first load assigns only later.
            this.ActivateRacingGUI = false;
        }

        /// <summary>
        /// オフライン用のレース情報ヘッダーを生成する
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        /// <param name="i_parent"></param>
        public void LoadOfflineRaceInformationHeader(OneRaceData i_oneRaceData, GameObject i_parent)
        {
            // The false argument selects the offline prefab, and the result is cast to
            // OfflineRaceInformationHeader.
            OfflineRaceInformationHeader information = this.InstantiateRaceInformationHeader(i_parent, false) as OfflineRaceInformationHeader;

            information.Initialize(i_oneRaceData, this.Owner.raceManager);
            // The skip button forwards to the RaceManager's skip handler; the lambda captures this
            // LoadManager, so it reaches the current Owner's RaceManager.
            information.Skip.OnPushEvent += (i_object) =>
            {
                this.Owner.raceManager.skipButtonTouchHandler();
            };

            // When the RaceManager raises OnSkipToFinishEvent, the skip button switches its
            // sprite.
            this.Owner.raceManager.OnSkipToFinishEvent += information.Skip.ChangeSpriteSkipToFinish;

            // Races flagged with disableSkipButton keep the header but hide its skip button.
            if (i_oneRaceData.raceData.disableSkipButton)
            {
                information.Skip.Activate(false);
            }

            this.raceInformationHeader = information.gameObject;
        }

        /// <summary>
        /// オンライン用のレース情報ヘッダーを生成する
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        /// <param name="i_parent"></param>
        /// <remarks>オンラインレースタイプによっては生成するパネルを変更</remarks>
        public void LoadOnlineRaceInformationHeader(OneRaceData i_oneRaceData, GameObject i_parent)
        {
            // 条件を満たすとオフライン用のパネルを利用するオンラインレースタイプと条件
            Dictionary<OnlineRaceType, Func<bool>> conditionForUseOnlinePanel = new Dictionary<OnlineRaceType, Func<bool>>()
            {
                { OnlineRaceType.RANKING_ADVENT, () =>
                    {
                        // The ranking and island types listed here always use the offline panel.
                        return true;
                    }
                },
                { OnlineRaceType.RANKING_GLOBAL, () =>
                    {
                        return true;
                    }
                },
                { OnlineRaceType.ISLAND_CONVENTIONAL, () =>
                    {
                        return true;
                    }
                },
                { OnlineRaceType.ISLAND_ADVENT, () =>
                    {
                        return true;
                    }
                },
                { OnlineRaceType.ISLAND_SERIAL_ADVENT, () =>
                    {
                        return true;
                    }
                },
                { OnlineRaceType.UI, () =>
                    {
                        // A UI race uses the offline panel only when skip_enable is true;
                        // otherwise it keeps the online panel.
                        bool skipEnable = (i_oneRaceData.raceData.skip_enable == true);

                        return skipEnable;
                    }
                },
            };            
            
            // Types missing from the dictionary, such as FRIEND, keep this default and get the
            // online panel.
            bool useOnlinePanel = true;
            Func<bool> checkCondition;
            // The stored race type is an int, cast to OnlineRaceType for the lookup.
            if (conditionForUseOnlinePanel.TryGetValue((OnlineRaceType)i_oneRaceData.raceData.online_race_type, out checkCondition))
            {
                // Evaluates to the negation of the condition. For example, ISLAND_ADVENT gives
                // true, then 0, then useOnlinePanel false, so the offline header is used.
                useOnlinePanel = (checkCondition() ? 0 : 1) != 0;
            }

            // オンラインレースタイプでオンライン用のパネルを利用するフラグがONならば
            if (useOnlinePanel)
            {
                // The online header is initialized like the offline one but wires a return button
                // instead of a skip button.
                OnlineRaceInformationHeader information = this.InstantiateRaceInformationHeader(i_parent, true) as OnlineRaceInformationHeader;
                information.Initialize(i_oneRaceData, this.Owner.raceManager);
                information.Return.OnPushEvent += (i_object) =>
                {
                    // Pushing return looks up the LayerOnlineRaceSceneRace component on the
                    // RaceManager's DepencencyLayerObject at press time and calls its
                    // pushReturnButton.
                    this.Owner.raceManager.DepencencyLayerObject.GetComponent<LayerOnlineRaceSceneRace>().pushReturnButton();
                };

                this.raceInformationHeader = information.gameObject;
            }
            else
            {
                // The fallback builds the offline header, including its skip button and the
                // disableSkipButton check.
                this.LoadOfflineRaceInformationHeader(i_oneRaceData, i_parent);
            }
        }

        /// <summary>
        /// Chooses the prefab by name, records the instance in raceInformationHeader before hiding,
        /// so ActivateRacingGUI reaches the new header, and returns the base type; callers cast it
        /// with as, so a mismatched prefab yields null.
        /// </summary>
        private RaceInformationHeader InstantiateRaceInformationHeader(GameObject i_parent, bool i_useOnlinePanel)
        {
            string prefabName = i_useOnlinePanel ? "OnlineRaceInformationHeader" : "OfflineRaceInformationHeader";

            RaceInformationHeader information = RaceInformationHeader.Instantiate(prefabName, i_parent.transform);
            this.raceInformationHeader = information.gameObject;

            this.ActivateRacingGUI = false;

            return information;
        }

        /// <summary>
        /// トラック（芝）を生成
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        public void LoadTrack(OneRaceData i_oneRaceData)
        {
            // racetrack_id picks both the course resource path and the key into
            // TrackConstants.trackAssetBundleKeyName.
            int trackId = i_oneRaceData.raceData.racetrack_id;

            UnityEngine.Object courseResource = Resources.Load(TrackConstants.GetCourseResourcePath(trackId));

            // With no course resource it logs and returns before the bundle request, so
            // IsCompletedTrack stays false.
            if (courseResource == null)
            {
                Debug.LogError("RaceObjectManager.LoadManager LoadTrack : courseResource is null.");
                return;
            }

            // The course comes synchronously from Resources; the track comes later from the asset
            // bundle.
            this.course = this.Owner.InstantiateWithoutClone(courseResource);

            this.course.name = courseResource.name;

            // The handler is attached before the load is requested, so a callback that arrives at
            // any point afterwards finds a subscriber.
            this.Owner.onLoadedTrackAssetEvent += this.OnLoadedTrackAsset;

            // The callback names the owner's private OnLoadedTrackAsset method, which raises
            // onLoadedTrackAssetEvent.
            AssetBundleManager.LoadedCallback callBack = new AssetBundleManager.LoadedCallback(this.Owner.gameObject, "OnLoadedTrackAsset");

            // TrackId and Weather ride along in the callback parameters and are read back in the
            // handler, together with the bundle under the "Asset" key.
            callBack.Parameter.Add("TrackId", trackId);

            callBack.Parameter.Add("Weather", i_oneRaceData.raceData.weather);

            // The loaded bundle is stored in trackAsset and unloaded in DestroyObjects.
            SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoadWithoutUnload(TrackConstants.trackAssetBundleKeyName[trackId], callBack);
        }

        /// <summary>
        /// コースアセットの読み込みが完了したときの操作
        /// </summary>
        /// <param name="i_parameter"></param>
        private void OnLoadedTrackAsset(Dictionary<string, object> i_parameter)
        {
            // Detaches first, so the handler runs once per LoadTrack call.
            this.Owner.onLoadedTrackAssetEvent -= this.OnLoadedTrackAsset;

            this.trackAsset = (AssetBundle)i_parameter["Asset"];
            int trackId = (int)i_parameter["TrackId"];
            int weather = (int)i_parameter["Weather"];

            // A null bundle stops here, and IsCompletedTrack never becomes true.
            if (this.trackAsset == null)
            {
                return;
            }

            AssetLoadAsync<GameObject> asyncLoader = new AssetLoadAsync<GameObject>();
            AssetLoadAsync<GameObject>.Request request = new AssetLoadAsync<GameObject>.Request();

            request.assetBundle = this.trackAsset;
            // The asset to load is whichever name UtilityFunction.FindAssetName finds for "track"
            // in the bundle.
            request.assetName = UtilityFunction.FindAssetName(this.trackAsset, "track", true);
            request.callback = (component) =>
            {
                // Instantiates the track, applies the bundle's lightmaps and resets its scale to
                // one.
                this.track = GameObject.Instantiate(component) as GameObject;
                LightmapSupport.ChangeLightmapFromAssetBundle(this.trackAsset);
                this.track.transform.localScale = Vector3.one;

                //天気の作成
                Sky.CreateSky(this.track.transform, (Sky.Wether)weather, RaceUtility.isNightTrack(trackId));
                
                // Set last, so anything waiting on IsCompletedTrack sees the track, its lightmap
                // and its sky already in place.
                this.IsCompletedTrack = true;
            };
            asyncLoader.Load(this.Owner, request);
        }

        /// <summary>
        /// 馬たちとカットインマネージャを生成
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        /// <param name="i_parent"></param>
        public void LoadHorsesAndCutinManager(OneRaceData i_oneRaceData, Transform i_parent)
        {
            // The horses come from the RaceManager's existing list; the first horse with isPlayer
            // set becomes the cut-in target, or null if none has it.
            List<RaceHorse> raceHorses = this.LoadHorses(i_oneRaceData);
            RaceHorse playerRaceHorse = raceHorses.Find(x => { bool playerCheck = true; return x.isPlayer == playerCheck; });
            this.LoadCutinManager(i_parent, playerRaceHorse);
        }

        /// <summary>
        /// 馬を生成
        /// </summary>
        private List<RaceHorse> LoadHorses(OneRaceData i_oneRaceData)
        {
            // Copies the RaceManager's horses into a list. The same order is used for the data
            // indexes passed to setHorseData.
            List<RaceHorse> raceHorses = this.Owner.raceManager.raceHorses.horses.ToList();

            // Used only as a countdown: one entry per horse, one removed per texture-finished
            // callback; the bool values are never read. With three horses, the third callback
            // empties the list and sets IsCompletedLoadHorses. With zero horses, no callback is
            // registered and the flag is never set.
            List<bool> horseTextureLoadManagedFlags = new List<bool>(raceHorses.Count);

            for (int horseIndex = 0; horseIndex < raceHorses.Count; horseIndex++)
            {
                horseTextureLoadManagedFlags.Add(false);
            }

            // Stored for the placement icon handler; it comes from
            // RaceManager.storedPlayerRaceHorseAccesser using the player's index in the race data.
            this.playerHorse = this.Owner.raceManager.storedPlayerRaceHorseAccesser(i_oneRaceData.FindPlayerHorseDataIndex());

            for (int horseIndex = 0; horseIndex < raceHorses.Count; horseIndex++)
            {
                RaceHorse raceHorse = raceHorses[horseIndex];

                HorseBase horseBase = raceHorse.modelHorse.GetComponent<HorseBase>();
                // The texture-finished handler is attached before setHorseData, so a finish raised
                // during or after that call is still counted.
                horseBase.UseNowLoadingOnLoadTexture = false;
                horseBase.OnTextureAssetLoadFinished += this.CreateEventOnLoadedHorseTexture(horseBase, horseTextureLoadManagedFlags);
                // Each horse gets its own index into the race data plus RaceUtility.HORSE_AMOUNT.
                raceHorse.setHorseData(i_oneRaceData, horseIndex, RaceUtility.HORSE_AMOUNT);
            }

            return raceHorses;
        }

        /// <summary>
        /// カットインマネージャを生成
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="i_playerRaceHorse"></param>
        private void LoadCutinManager(Transform parent, RaceHorse i_playerRaceHorse)
        {
            // Instantiated synchronously, parented under the given transform, and handed to the
            // RaceManager.
            this.abilityCutInManagerObject = UnityEngine.Object.Instantiate(Resources.Load("prefabs/race/raceSceneObjects/RaceAbilityInvokeCutInManager")) as GameObject;
            this.abilityCutInManagerObject.transform.SetParentNormalize(parent);

            this.abilityCutInManager = this.abilityCutInManagerObject.GetComponent<RaceAbilityInvokeCutInManager>();
            this.Owner.raceManager.AbilityCutInManager = this.abilityCutInManager;

            // Only the player horse's abilities get cut-in Lwfs; each ability contributes its
            // cutinInformation.
            if (i_playerRaceHorse != null)
            {
                List<RaceAbility.CutinInformation> cutinInformationList = i_playerRaceHorse.abilityViewList.Select(x => x.cutinInformation).ToList();

                // プレイヤーレース馬が持つ関するカットインLwfアセットを読み込む
                this.abilityCutInManager.CreateLwfs(cutinInformationList);

                HorseBase horseBase = i_playerRaceHorse.modelHorse.GetComponent<HorseBase>();
                // When the player's texture has loaded, the cut-in manager gets the player's model
                // as SelfHorseTarget.
                horseBase.OnTextureAssetLoadFinished += this.CreateEventOnLoadedHorseTextureToCutinManager(horseBase, this.abilityCutInManager);
            }
            else
            {
                // Without a player horse no Lwfs are created, and DisableLwf makes IsReadyCutinLwf
                // true so the load wait can finish.
                this.abilityCutInManager.DisableLwf = true;
            }
        }

        /// <summary>
        /// Declaring handler before assigning the lambda lets it refer to itself and unsubscribe on
        /// the first call. Every horse's handler shares the same list, so completion is reached
        /// only after one callback from each horse.
        /// </summary>
        private Action CreateEventOnLoadedHorseTexture(HorseBase i_eventSender, List<bool> i_horseTextureLoadManagedFlags)
        {
            Action handler = null;

            handler = () =>
            {
                i_eventSender.OnTextureAssetLoadFinished -= handler;

                i_horseTextureLoadManagedFlags.RemoveAt(0);

                if (i_horseTextureLoadManagedFlags.Count <= 0)
                {
                    this.IsCompletedLoadHorses = true;
                }
            };

            return handler;
        }

        /// <summary>
        /// Built on the same self-removing pattern, so SelfHorseTarget is assigned once per
        /// subscription.
        /// </summary>
        private Action CreateEventOnLoadedHorseTextureToCutinManager(HorseBase i_horseBase, RaceAbilityInvokeCutInManager i_cutinManager)
        {
            Action handler = null;

            handler = () =>
            {
                i_horseBase.OnTextureAssetLoadFinished -= handler;
                i_cutinManager.SelfHorseTarget = i_horseBase.gameObject;
            };

            return handler;
        }

        /// <summary>
        /// 順位表アイコンの読み込み
        /// </summary>
        /// <param name="i_placementNumber"></param>
        public void LoadRacePlacementAsset(int i_placementNumber)
        {
            // Attached before each request; the placement number goes into the callback parameters
            // under "Place".
            this.Owner.onLoadedPlacementAssetEvent += this.OnLoadedPlacementAsset;

            AssetBundleManager.LoadedCallback callBack = new AssetBundleManager.LoadedCallback(this.Owner.gameObject, "OnLoadedPlacementAsset");
            callBack.Parameter.Add("Place", i_placementNumber);
            // The bundle key is "racePlace" plus the number; for placement 3 it is "racePlace3".
            SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("racePlace" + i_placementNumber, callBack);
        }

        /// <summary>
        /// 順位表アイコンの読み込みが終了したときの操作
        /// </summary>
        /// <param name="i_parameter"></param>
        private void OnLoadedPlacementAsset(Dictionary<string, object> i_parameter)
        {
            // A missing bundle or texture returns early and leaves IsCompletedLoadPlacementAsset
            // false.
            AssetBundle atlas = (AssetBundle)i_parameter["Asset"];

            if (atlas == null)
            {
                return;
            }

            // The texture name repeats the bundle key with "Atlas" appended; placement 3 loads
            // "racePlace3Atlas".
            Texture texture = atlas.LoadAsset("racePlace" + (int)i_parameter["Place"] + "Atlas") as Texture;

            if (texture == null)
            {
                return;
            }

            if (this.playerHorse != null)
            {
                // 読み込んだアイコンを対応する馬の情報に設定
                this.playerHorse.PlaceTexture = texture;
            }

            // Set even when there is no player horse, so a found texture always completes the
            // load.
            this.IsCompletedLoadPlacementAsset = true;
        }



        /// <summary>
        /// 結果板を生成する
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        /// <param name="i_parent"></param>
        public void LoadResultBoardAsset(OneRaceData i_oneRaceData, GameObject i_parent)
        {
            // Both arrays are indexed by finish position. The loop below expects each ranking
            // value from 0 up to Count−1 to be held by exactly one horse.
            List<OneRaceHorseData> horseDataList = i_oneRaceData.horseDataList.Cast<OneRaceHorseData>().ToList();

            BoardDataCommon boardData = new BoardDataCommon();
            boardData.finishTime = new float[horseDataList.Count];
            boardData.time3F = 0;
            boardData.time4F = 0;
            boardData.ranking = new int[horseDataList.Count];

            boardData.raceNumber = i_oneRaceData.raceData.number;
            // ダートのコンディション
            boardData.conditionDirt = i_oneRaceData.raceData.dirt_condition;
            // 芝のコンディション
            boardData.conditionGrass = i_oneRaceData.raceData.grass_condition;
            // レース解説テキストのバージョン
            boardData.calcRaceBaseTextVersion = i_oneRaceData.raceData.calcRaceBaseTextVersion;

            for (int index = 0; index < horseDataList.Count; index++)
            {
                // Finds the horse that finished in position index; ranking 0 is the first
                // finisher.
                OneRaceHorseData horseData = horseDataList.Find(x => x.ranking == index);

                boardData.ranking[index] = horseData.number;
                boardData.finishTime[index] = horseData.time;

                // The first finisher seeds both times, then every horse's smaller time replaces
                // them. For example, a winner's 4F of 48.0 followed by 47.5 for the runner-up
                // leaves time4F at 47.5.
                if (index == 0)
                {
                    boardData.time3F = horseData.time3f;
                    boardData.time4F = horseData.time4f;
                }

                if (boardData.time4F >= horseData.time4f)
                {
                    boardData.time4F = horseData.time4f;
                }

                if (boardData.time3F >= horseData.time3f)
                {
                    boardData.time3F = horseData.time3f;
                }
            }

            // Attached before the request; the parent and the board data go through the callback
            // parameters rather than fields.
            this.Owner.onLoadedResultBoardAssetEvent += this.OnLoadedResultBoardAsset;

            AssetBundleManager.LoadedCallback callBack = new AssetBundleManager.LoadedCallback(this.Owner.gameObject, "OnLoadedResultBoardAsset");
            callBack.Parameter.Add("Parent", i_parent);
            callBack.Parameter.Add("BoardData", boardData);
            // The result board always comes from the single "raceResultBoard" bundle.
            SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("raceResultBoard", callBack);
        }

        /// <summary>
        /// 結果板の読み込みが完了したときの操作
        /// </summary>
        /// <param name="i_parameter"></param>
        private void OnLoadedResultBoardAsset(Dictionary<string, object> i_parameter)
        {
            AssetBundle bundle = (AssetBundle)i_parameter["Asset"];
            GameObject parent = (GameObject)i_parameter["Parent"];
            BoardDataCommon boardData = (BoardDataCommon)i_parameter["BoardData"];

            // Any missing piece returns early, leaving IsCompletedLoadResultBoardAsset false.
            if (bundle == null || boardData == null || parent == null)
            {
                return;
            }

            // The board is built from the bundle's "resultBoardAnchorCommon" asset and re-parented
            // under the given parent.
            this.resultBoard = UnityEngine.Object.Instantiate(bundle.LoadAsset("resultBoardAnchorCommon")) as GameObject;
            this.resultBoard.transform.SetParentNormalize(parent.transform);

            // RaceResultBoardCommon is added at run time and initialized with the precomputed
            // board data.
            RaceResultBoardCommon raceResultBoardCommon = this.resultBoard.AddComponent<RaceResultBoardCommon>();
            raceResultBoardCommon.initialize(boardData);

            // Hides the board and stops its light effect until a caller sets ActivateResultBoard
            // to true.
            this.ActivateResultBoard = false;

            this.IsCompletedLoadResultBoardAsset = true;
        }

        /// <summary>
        /// 優勝馬の写真を生成する
        /// </summary>
        /// <param name="i_oneRaceData"></param>
        /// <param name="i_parent"></param>
        public void LoadWinnersPhotoFrame(OneRaceData i_oneRaceData, GameObject i_parent)
        {
            // Loaded from Resources and parented synchronously; the component is then searched for
            // under the child named "resultWinnersCircle".
            this.winnersPhotoFrame = UnityEngine.Object.Instantiate(Resources.Load("prefabs/race/common/resultWinnersCircleAnchorCommon")) as GameObject;
            this.winnersPhotoFrame.transform.SetParentNormalize(i_parent.transform);

            this.raceWinnersCircleCommon = UtilityFunction.findChildComponent<RaceWinnersCircleCommon>(this.winnersPhotoFrame.transform, "resultWinnersCircle");

            // Without that component the frame object stays but is not initialized, and
            // IsFinishedWiningCircle stays false.
            if (this.raceWinnersCircleCommon == null)
            {
                return;
            }

            // The frame is filled from the player's horse data; if there is none, the frame stays
            // uninitialized.
            OneRaceHorseData winnersHorseData = i_oneRaceData.FindPlayerHorseData();
            if (winnersHorseData == null)
            {
                return;
            }

            this.raceWinnersCircleCommon.initialize(new WinnersCircleDataCommon(winnersHorseData, i_oneRaceData.raceData));

            // 特定のオンラインレースタイプの設定
            List<int> conventionalRaceTypes = new List<OnlineRaceType>()
            {
                OnlineRaceType.FRIEND             ,// フレンド対戦
                OnlineRaceType.RANKING_ADVENT     ,// ランキング対戦（アドベント）
                OnlineRaceType.RANKING_GLOBAL     ,// ランキング対戦（コンベンショナル）
                OnlineRaceType.ISLAND_CONVENTIONAL,// アイランド（コンベ）
                OnlineRaceType.ISLAND_ADVENT      ,// アイランド（アドベント）
                OnlineRaceType.ISLAND_SERIAL_ADVENT// アイランド制覇
            }.Cast<int>().ToList();

            // online_race_type is an int, so the enum list above is cast to ints for the Contains
            // check.
            OneRaceRaceData raceData = i_oneRaceData.raceData;

            // Only the listed online types get the online adjustments; UI races and non-listed
            // values keep the frame as initialized.
            if (conventionalRaceTypes.Contains(raceData.online_race_type))
            {
                this.WinnersPhotoFrameSettingsForOnline(this.raceWinnersCircleCommon.gameObject, raceData);
            }


        }

        /// <summary>
        /// Clears the money and win-count labels and, for the friend and advent types, swaps the
        /// title and class sprites. RANKING_GLOBAL and ISLAND_CONVENTIONAL match no case, so for
        /// them only the labels are cleared.
        /// </summary>
        private void WinnersPhotoFrameSettingsForOnline(GameObject i_raceWinnersCircleCommonObject, OneRaceRaceData i_raceData)
        {
            if (i_raceWinnersCircleCommonObject == null)
            {
                return;
            }

            if (i_raceData == null)
            {
                return;
            }

            // お金の表記を非表示にするために空文字を入れる
            i_raceWinnersCircleCommonObject.FindChildObject("Anchor(Bottom)/money").GetComponent<UILabel>().text = string.Empty;
            i_raceWinnersCircleCommonObject.FindChildObject("Anchor(Bottom)/moneyLabel").GetComponent<UILabel>().text = string.Empty;

            // 勝利回数の表記を非表示にするために空文字を入れる
            i_raceWinnersCircleCommonObject.FindChildObject("Anchor(Bottom)/winCount").GetComponent<UILabel>().text = string.Empty;
            i_raceWinnersCircleCommonObject.FindChildObject("Anchor(Bottom)/winCountLabel").GetComponent<UILabel>().text = string.Empty;

            // タイトルやクラスをオンレースに応じて変更する
            GameObject raceTitle = i_raceWinnersCircleCommonObject.FindChildObject("Anchor(Up)/raceTitle");
            GameObject raceClass = i_raceWinnersCircleCommonObject.FindChildObject("Anchor(Up)/raceClass");
            switch ((OnlineRaceType)i_raceData.online_race_type)
            {
                // Friend races take their texture names from
                // GetFriendRaceTitleAndClassTextureNamePair, and the title gets a fixed local
                // scale.
                case OnlineRaceType.FRIEND:
                    {
                        OneRaceRaceData.RaceTitleAndClassTexturePair pair = i_raceData.GetFriendRaceTitleAndClassTextureNamePair();

                        raceTitle.changeSpriteImage(pair.titleTextureName);
                        raceClass.changeSpriteImage(pair.classTextureName);

                        raceTitle.transform.localScale = new Vector3(594, 154, 1);
                        break;
                    }

                // The three advent types share one texture-name pair and the same fixed title
                // scale.
                case OnlineRaceType.RANKING_ADVENT:
                case OnlineRaceType.ISLAND_ADVENT:
                case OnlineRaceType.ISLAND_SERIAL_ADVENT:
                    {
                        OneRaceRaceData.RaceTitleAndClassTexturePair pair = i_raceData.GetAdventRaceTitleAndClassTextureNamePair();

                        raceTitle.changeSpriteImage(pair.titleTextureName);
                        raceClass.changeSpriteImage(pair.classTextureName);

                        raceTitle.transform.localScale = new Vector3(594, 154, 1);
                        break;
                    }
            }
        }
    }
}
