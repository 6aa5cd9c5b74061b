/*
 * Builds and tears down one race scene: the horse set, the course and the track, the commentary,
 * the header panel and the ability cut-in manager. createRaceObj is the entry point. It must run
 * before the getters and handlers that read raceManager. Track loading is asynchronous: loadMap
 * starts an asset bundle load, and applyAssetRaceTrack later builds the track and clears the
 * owning layer's mapLodingFlag. Which layer owns this component is read from its GameObject name,
 * and that name chooses between the offline and online header layouts. Result board and
 * winners-circle screens are built on demand. cleanup destroys what createRaceObj made and clears
 * the references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class RaceAllManager : MonoBehaviour{
    /// <summary>
    /// Shared "horses" object that carries the RaceManager; it is reused if one already exists in
    /// the scene.
    /// </summary>
    private GameObject horses;
	private GameObject track;
	/// <summary>
	/// Course prefab instance, renamed to its resource name so a later loadMap can find and replace
	/// it.
	/// </summary>
	private GameObject course;
	/// <summary>
	/// Header panel created by the layout methods and destroyed in cleanupRaceGUI.
	/// </summary>
	private GameObject raceInformationHeader;
    private RaceManager raceManager;
    private RaceResultBoardCommon	_rrbc;
	private RaceWinnersCircleCommon	_winnersCircle;

    /// <summary>
    /// Set in createRaceObj and handed to raceManager; stays null until then, which IsReadyCutinLwf
    /// treats as not ready.
    /// </summary>
    private RaceAbilityInvokeCutInManager abilityCutInManager;

    /// <summary>
    /// Relies on the exact clone name of the layer prefab this component sits on, so renaming that
    /// prefab changes which header layout createRaceObj picks.
    /// </summary>
    public bool IsOfflineRace
    {
        get
        {
            return this.gameObject.name == "layerRaceRace(Clone)";
        }
    }

    public bool IsOnlineRace
    {
        get
        {
            return this.gameObject.name == "layerOnlineRaceSceneRace(Clone)";
        }
    }

    /// <summary>
    /// Also true when cut-ins are disabled, as when there is no player horse, so a caller waiting
    /// on this flag is not held up forever.
    /// </summary>
    public bool IsReadyCutinLwf
    {
        get
        {
            if (this.abilityCutInManager == null)
                return false;

            return this.abilityCutInManager.DisableLwf || this.abilityCutInManager.IsReadyPlayLwf;
        }
    }

    /// <summary>
    /// Reuses an existing "horses" object; a fresh instance has "(Clone)" stripped so the next
    /// Find("horses") matches it.
    /// </summary>
    private void instantiateHorses(OneRaceData oneRaceData)
    {
        this.horses = GameObject.Find("horses");
        if(this.horses == null){
            this.horses = (GameObject)Instantiate(Resources.Load("prefabs/race/raceSceneObjects/horses"));
			this.horses.name = this.horses.name.Replace("(Clone)", string.Empty);
        }
    }

	public GameObject anchorUpObj;
	public GameObject anchorBottomObj;
	/// <summary>
	/// The order matters: horses must exist before its RaceManager is read, the anchors must be set
	/// before the commentary and header are parented to them, and horse data is set before the
	/// cut-in lists are read from the player horse.
	/// </summary>
	public void createRaceObj(OneRaceData oneRaceData, GameObject ancherUp, GameObject ancherBottom, GameObject mainLayer)
	{
		this.instantiateHorses(oneRaceData);
		this.initMenuAnchor(ancherUp, ancherBottom);
		// Starts the asynchronous track load; the course object is placed at once, but the track
		// appears only when applyAssetRaceTrack runs.
		this.loadMap(oneRaceData.raceData.racetrack_id, oneRaceData.raceData.weather);
		this.raceManager = this.horses.GetComponent<RaceManager>();
		this.raceManager.DepencencyLayerObject = mainLayer;
		this.initHorseData(oneRaceData);

        // The cut-in manager is parented under this layer, so it goes away with it.
        GameObject cutinObject = (GameObject)Instantiate(Resources.Load("prefabs/race/raceSceneObjects/RaceAbilityInvokeCutInManager"));
        cutinObject.transform.SetParentNormalize(transform);
        this.abilityCutInManager = cutinObject.GetComponent<RaceAbilityInvokeCutInManager>();

        this.raceManager.AbilityCutInManager = this.abilityCutInManager;

        RaceHorse playerHorse = raceManager.raceHorses.playerRaceHorse;

        if (playerHorse != null)
        {
            // player馬スキル発動用/スキルカットインマネージャのセットアップ
            var cutinInfoList = playerHorse.abilityViewList.Select(x => x.cutinInformation).ToList();
            this.abilityCutInManager.CreateLwfs(cutinInfoList);

            HorseBase playerHorseBase = playerHorse.modelHorse.GetComponent<HorseBase>();
            // The handler is declared as null first so the lambda can refer to itself and
            // unsubscribe on the first texture-load event, which makes it run once.
            Action handler = null;
            handler = () =>
            {
                playerHorseBase.OnTextureAssetLoadFinished -= handler;
                this.abilityCutInManager.SelfHorseTarget = playerHorseBase.gameObject;
            };
            playerHorseBase.OnTextureAssetLoadFinished += handler;
        }
        else
        {
            // With no player horse there are no cut-ins to prepare, and IsReadyCutinLwf then
            // reports ready.
            this.abilityCutInManager.DisableLwf = true;
        }

		if (Application.loadedLevelName == "SceneMain") {
			GameObject commentary = GameObject.Find("raceCommentary(Clone)");
			// Commentary is only created if none exists; one left in the scene is handed to
			// raceManager the same way, since checkFinishCommentary and raceUpdate dereference it.
			if(commentary == null){
				commentary = (GameObject)Instantiate(Resources.Load("prefabs/race/raceSceneObjects/raceCommentary"));
				// A fresh commentary is parented to the bottom anchor only when the SceneManager
				// has a current entry and the anchor is set; otherwise it stays at the scene root.
				if(SingletonMonoBehaviour<SceneManager>.Instance.peek() != null && this.anchorBottomObj != null){
					commentary.transform.SetParentNormalize(this.anchorBottomObj.transform);
					commentary.transform.SetLocalPositionY(86f);
				}
			}
			this.raceManager.raceCommentaryObj = commentary;
			this.raceManager.raceCommentary = commentary.GetComponent<RaceCommentary>();
			this.raceManager.raceCommentary.oneRaceData = oneRaceData;
			this.raceManager.raceCommentary.temporaryRaceHorses = this.raceManager.raceHorses;
		}
		
        // A layer whose name matches neither check gets no header, and raceInformationHeader stays
        // null.
        if (IsOfflineRace)
        {
            this.Settings2DLayoutForOfflineRace(oneRaceData);
        }
        else if (IsOnlineRace)
        {
            this.Settings2DLayoutForOnlineRace(oneRaceData, mainLayer);
        }
        // settingOneRaceData and FastBurn run only after the header and commentary are wired to
        // raceManager.
        raceManager.settingOneRaceData(oneRaceData);

        raceManager.FastBurn(oneRaceData);
	}

    private void Settings2DLayoutForOfflineRace(OneRaceData i_oneRaceData)
    {
        var header = this.InstantiateRaceInformationHeader(this.anchorUpObj, false) as OfflineRaceInformationHeader;
        header.Initialize(i_oneRaceData, this.raceManager);
        // The header's skip button and raceSkipHandler both end in skipButtonTouchHandler.
        header.Skip.OnPushEvent += i_object => this.raceManager.skipButtonTouchHandler();
        // raceManager raises this event to switch the skip button's sprite once the race reaches
        // the finish.
        this.raceManager.OnSkipToFinishEvent += header.Skip.ChangeSpriteSkipToFinish;
        if (i_oneRaceData.raceData.disableSkipButton)
        {
            header.Skip.Activate(false);
        }
        this.raceInformationHeader = header.gameObject;
    }

    /// <summary>
    /// Race types listed in the table whose check returns true fall back to the offline header with
    /// its skip button. Unlisted types get the online header with a Return button. For example,
    /// type 6 uses the offline layout, and type 3 uses it only when skip_enable is true; otherwise
    /// it gets the online header.
    /// </summary>
    private void Settings2DLayoutForOnlineRace(OneRaceData i_oneRaceData, GameObject i_mainLayerObject)
    {
        var specifiedOnlineRaceTypes = new Dictionary<int, Func<bool>>()
        {
            { 2, () => true },
            { OnlineDef.ONLINE_RACE_TYPE_ALL, () => true },
            { 6, () => true },
            { 9, () => true },
            { 10, () => true },
            { 3, () => i_oneRaceData.raceData.skip_enable == true }
        };

        Func<bool> accessor;
        bool isSpecifiedOnlineRace = true;
        if (specifiedOnlineRaceTypes.TryGetValue(i_oneRaceData.raceData.online_race_type, out accessor))
        {
            // The flag is the negation of the check, so a listed type whose check returns false
            // still gets the online header.
            isSpecifiedOnlineRace = accessor() ? false : true;
        }

        if (isSpecifiedOnlineRace)
        {
            var header = this.InstantiateRaceInformationHeader(this.anchorUpObj, true) as OnlineRaceInformationHeader;
            header.Initialize(i_oneRaceData, this.raceManager);
            // The Return handler looks up LayerOnlineRaceSceneRace on the dependency layer each
            // time the button is pressed.
            header.Return.OnPushEvent += i_object => this.raceManager.DepencencyLayerObject.GetComponent<LayerOnlineRaceSceneRace>().pushReturnButton();
            this.raceInformationHeader = header.gameObject;
        }
        else
        {
            this.Settings2DLayoutForOfflineRace(i_oneRaceData);
        }
    }

    /// <summary>
    /// Picks the header prefab by type name and creates it under the given parent; callers cast the
    /// result to the matching header class.
    /// </summary>
    private RaceInformationHeader InstantiateRaceInformationHeader(GameObject i_parent, bool i_useOnlinePanel)
    {
        var informationHeaderType = i_useOnlinePanel ? "OnlineRaceInformationHeader" : "OfflineRaceInformationHeader";
        var informationHeader = RaceInformationHeader.Instantiate(informationHeaderType, i_parent.transform);
        return informationHeader;
    }

    /// <summary>
    /// Replaces any course with the same resource name, then asks AssetBundleManager for the track
    /// bundle of this track id.
    /// </summary>
    private void loadMap(int trackId, int weather)
	{
		string courseResourcePath = TrackConstants.GetCourseResourcePath(trackId);
		// An empty path logs an error and returns before the bundle load starts, so
		// applyAssetRaceTrack is not called for this map.
		if (courseResourcePath == string.Empty)
		{
			Debug.LogError("RaceAllManager loadMap : courseResourcePath is Empty.");
			return;
		}
		UnityEngine.Object resource = UnityEngine.Resources.Load(courseResourcePath);
		this.course = GameObject.Find(resource.name);
		if (this.course != null)
		{
			UnityEngine.Object.Destroy(course);
		}
		// The new course takes the resource name without "(Clone)", so the Find on a later call
		// matches it.
		this.course = Instantiate(resource) as GameObject;
		this.course.name = resource.name;

		// The callback names applyAssetRaceTrack by string and carries TrackId and Weather, which
		// that method reads back next to the Asset entry.
		var callback = new AssetBundleManager.LoadedCallback(this.gameObject, "applyAssetRaceTrack");
		callback.Parameter.Add("TrackId", trackId);
		callback.Parameter.Add("Weather", weather);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(TrackConstants.trackAssetBundleKeyName[trackId], callback);
	}

	/// <summary>
	/// Runs when the bundle load completes. It builds the track, sky and lightmaps from the bundle.
	/// </summary>
	private void applyAssetRaceTrack(Dictionary<string, object> i_parameter)
	{
		var asset = (AssetBundle)i_parameter["Asset"];
		var trackId = (int)i_parameter["TrackId"];
		var weather = (int)i_parameter["Weather"];
		// When the bundle is null no track is built, but the loading flag below is still cleared,
		// so the layer does not wait on a failed load.
		if (asset != null)
		{
			this.track = Instantiate(asset.LoadAsset(UtilityFunction.FindAssetName(asset, "track", true))) as GameObject;
			Sky.CreateSky(this.track.transform, (Sky.Wether)weather, RaceUtility.isNightTrack(trackId));
			
			//ライトマップを動的にAssetBundleから参照する
			LightmapSupport.ChangeLightmapFromAssetBundle(asset);

			this.track.transform.localScale = Vector3.one;
		}

        // Clears mapLodingFlag on whichever of the three layer components matches this object's
        // clone name; any other name leaves all the flags untouched.
        if (this.gameObject.name == "layerRaceRace(Clone)")
        {
            LayerRaceRace script = this.GetComponent<LayerRaceRace>();
            script.mapLodingFlag = false;
        }
        if (this.gameObject.name == "layerOnlineRaceSceneRace(Clone)")
        {
            LayerOnlineRaceSceneRace script = this.GetComponent<LayerOnlineRaceSceneRace>();
            script.mapLodingFlag = false;
        }
        if (this.gameObject.name == "layerOnlineRaceSceneEntry(Clone)")
        {
            LayerOnlineRaceSceneEntry script = this.GetComponent<LayerOnlineRaceSceneEntry>();
            script.mapLodingFlag = false;
        }
	}

	/// <summary>
	/// Ignored before createRaceObj has set things up, after cleanup has cleared the references, or
	/// when the race has no player horse.
	/// </summary>
	public void RegistPlaceTextureToPlayerHorse(Texture i_texture)
	{
		if ((this.horses == null) ||
			(this.raceManager == null) ||
            (this.raceManager.raceData == null))
		{
			return;
		}

        if (this.raceManager.raceHorses.playerRaceHorse == null)
        {
            return;
        }

		this.raceManager.raceHorses.playerRaceHorse.PlaceTexture = i_texture;
	}



   	/// <summary>
   	/// Builds the board data, listing horse numbers and finish times in ranking order along with
   	/// the fastest 3F and 4F times, then creates the board and starts its light animation.
   	/// </summary>
   	public void displayResultBoard(OneRaceData oneRaceData, GameObject resultBoardObj){
        BoardDataCommon data = new BoardDataCommon();
        int num = RaceUtility.HORSE_AMOUNT;

        data.finishTime = new float[num];
        data.time3F = 0.0f;
        data.time4F = 0.0f;
        data.ranking = new int[num];
        data.raceNumber = oneRaceData.raceData.number;
        data.conditionDirt = oneRaceData.raceData.dirt_condition;
        data.conditionGrass = oneRaceData.raceData.grass_condition;
        data.calcRaceBaseTextVersion = oneRaceData.raceData.calcRaceBaseTextVersion;

        OneRaceHorseData tempData = null;
        // For each rank position i, scans every horse for one whose ranking equals i; the last
        // horse that matches is used.
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                if (((OneRaceHorseData)oneRaceData.horseDataList[j]).ranking == i)
                {
                    tempData = ((OneRaceHorseData)oneRaceData.horseDataList[j]);
                }
            }

            data.ranking[i] = tempData.number;
            data.finishTime[i] = tempData.time;
            if (i == 0)
            {
                data.time3F = tempData.time3f;
                data.time4F = tempData.time4f;
            }

            // time3F and time4F are seeded from the winner and then kept at the minimum. With
            // time3f values 35.2, 34.8 and 35.0 for ranks 0 to 2, time3F ends at 34.8.
            if (data.time4F >= tempData.time4f)
            {
                data.time4F = tempData.time4f;
            }

            if (data.time3F >= tempData.time3f)
            {
                data.time3F = tempData.time3f;
            }
        }
        // The created board is kept in rrbc for later access.
        rrbc = RaceResultBoardCommon.init(resultBoardObj, 0.0f, data).GetComponent<RaceResultBoardCommon>();
        rrbc.StartTurnOnLight();
    }

	/// <summary>
	/// Creates the winners-circle prefab and fills it for the given horse. For online race types it
	/// blanks the money and win labels and may swap the title sprites.
	/// </summary>
	public void initFrame(OneRaceData raceData,OneRaceHorseData horseData)
	{
        GameObject frameObj = (GameObject)Instantiate(Resources.Load("prefabs/race/common/resultWinnersCircleAnchorCommon"));
		if(frameObj != null)
		{
			GameObject jpnRaceParent = GameObject.Find ("layerRaceRace(Clone)");
			GameObject onlineRaceParent = GameObject.Find ("layerOnlineRaceSceneRace(Clone)");
			// The frame goes under the offline race layer if found, else the online one, else the
			// 2D UI root.
			if(jpnRaceParent != null){
				frameObj.transform.parent = jpnRaceParent.transform;
			}else if(onlineRaceParent != null){
				frameObj.transform.parent = onlineRaceParent.transform;
			}else{
				frameObj.transform.parent = GameObject.Find ("UI Root (2D)").transform;
			}
			frameObj.transform.localScale = new Vector3 (1f, 1f, 1f);

			Transform root = frameObj.transform.Find ("resultWinnersCircle");

			if (root != null) {
				this.winnersCircle = root.GetComponent<RaceWinnersCircleCommon> ();
				if (this.winnersCircle != null) {
                        WinnersCircleDataCommon circleData = new WinnersCircleDataCommon(horseData, raceData.raceData);
					this.winnersCircle.initialize (circleData);
				}

				if (raceData.raceData.online_race_type == OnlineDef.ONLINE_RACE_TYPE_FRIEND ||
                    raceData.raceData.online_race_type == 2 ||
                    raceData.raceData.online_race_type == OnlineDef.ONLINE_RACE_TYPE_ALL ||
                    raceData.raceData.online_race_type == 6 ||
                    raceData.raceData.online_race_type == 9	||
                    raceData.raceData.online_race_type == 10
                    )
                { 
					root.Find("Anchor(Bottom)/money").GetComponent<UILabel>().text = string.Empty;
					root.Find("Anchor(Bottom)/moneyLabel").GetComponent<UILabel>().text = string.Empty;
					root.Find("Anchor(Bottom)/winCount").GetComponent<UILabel>().text = string.Empty;
					root.Find("Anchor(Bottom)/winCountLabel").GetComponent<UILabel>().text = string.Empty;

					// For friend races, friend_race_type picks the title and class sprites.
					// Unknown values get title race_name_jpn3 with the FarmStatusClassFriend
					// class.
					if (raceData.raceData.online_race_type == OnlineDef.ONLINE_RACE_TYPE_FRIEND) {
						//詳細にオンライン対戦の種類を表示
						string racetitle = string.Empty;
						string classTitle = string.Empty;
						switch (raceData.raceData.friend_race_type) {
						case 0:
							racetitle = "race_name_jpn3";
							classTitle = "FarmStatusClassFree";
							break;
						case 1:
							racetitle = "race_name_jpn2";
							classTitle = "FarmStatusClassFriend";
							break;
						case 2:
							racetitle = "race_name_jpn2";
							classTitle = "FarmStatusClassId";
							break;
						case 3:
							racetitle = "race_name_jpn2";
							classTitle = "FarmStatusClassClub";
							break;
						default:
							racetitle = "race_name_jpn3";
							classTitle = "FarmStatusClassFriend";
							break;
						}
						GameObject raceTitle = root.Find ("Anchor(Up)/raceTitle").gameObject;
						NGUISupport.changeSpriteImage (raceTitle, racetitle);
						raceTitle.transform.localScale = new Vector3 (594f, 154f, 1f);

						GameObject raceClass = root.Find ("Anchor(Up)/raceClass").gameObject;
						NGUISupport.changeSpriteImage (raceClass, classTitle);
					} else if (raceData.raceData.online_race_type == OnlineDef.ONLINE_RACE_TYPE_ALL) {
						// The title sprite is replaced only for tracks that RaceUtility does not
						// mark as overseas; the class sprite is set either way.
						if (!RaceUtility.isOverseaRaceByRacetrack (raceData.raceData.racetrack_id)) {
							string racetitle = "race_name_jpn1";
							GameObject raceTitle = root.Find ("Anchor(Up)/raceTitle").gameObject;
							NGUISupport.changeSpriteImage (raceTitle, racetitle);
							raceTitle.transform.localScale = new Vector3 (594f, 154f, 1f);
						}
						
						string classTitle = "FarmStatusClassLC";
						GameObject raceClass = root.Find ("Anchor(Up)/raceClass").gameObject;
						NGUISupport.changeSpriteImage (raceClass, classTitle);
					}
				}
			}
		}
	}

	/// <summary>
	/// Tears down the race objects. The 3D camera is detached first, so it survives if it hangs
	/// under horses, and it is reset to no target with fixed clip planes.
	/// </summary>
	public void cleanup(){
		GameObject camera3d = GameObject.Find ("Camera(3D)");
		if (camera3d != null) {
			camera3d.transform.parent = null;
			UnityEngine.Object.Destroy(horses);
			SuperCamera superCamera = camera3d.GetComponent<SuperCamera>();
			if (superCamera != null)
			{
				superCamera.targetObject = null;
				superCamera.stillCamera();
				camera3d.GetComponent<Camera>().nearClipPlane = 0.1f;
				camera3d.GetComponent<Camera>().farClipPlane = 3000.0f;
			}
			RaceCamera raceCamera = camera3d.GetComponent<RaceCamera>();
			if (raceCamera != null)
			{
				raceCamera.selfDestruct();
			}
			Rain rainScript = camera3d.GetComponent<Rain>();
			if(rainScript != null){
				UnityEngine.Object.Destroy(rainScript);
			}
		}

        // cleanupRaceGUI reads raceManager, so it must run before raceManager is set to null
        // below.
        raceManager.cleanup();
        GameObject.Destroy(track);
        GameObject.Destroy(course);
        // Destroys the RaceManager component; Unity defers the destruction, so the field is still
        // readable until it is nulled.
        GameObject.Destroy(raceManager);
        cleanupRaceGUI();
		// After these are nulled, getters that use raceManager throw until createRaceObj runs
		// again, while RegistPlaceTextureToPlayerHorse just returns.
		this.horses = null;
		this.track = null;
		this.course = null;
		this.raceManager = null;
		GameObject o = GameObject.Find("winningHorse");
		if(o != null){
			UnityEngine.Object.Destroy(o);
		}
	}

	/// <summary>
	/// Needs raceManager to be set; it destroys the commentary object and the header created by the
	/// layout methods.
	/// </summary>
	public void cleanupRaceGUI(){
        GameObject.Destroy(this.raceManager.raceCommentaryObj);
        GameObject.Destroy(this.raceInformationHeader);
	}

	public bool getRaceEndFlg(){
		return this.raceManager.raceEndFlg;
	}

    public void raceStart(){
        this.raceManager.raceBeginHandler();
    }

    /// <summary>
    /// Passes on raceManager's precomputed race data table unchanged.
    /// </summary>
    public Hashtable getPriorCalculationArray(){
        Hashtable priorCalculationArray = this.raceManager.getPriorCalculationDataArray();
        return priorCalculationArray;
    }

	public bool checkFinishCommentary(){
		return this.raceManager.raceCommentary.isCommentary();
	}

	/// <summary>
	/// raceRank defaults to false and is passed through with isOversea.
	/// </summary>
	public void winningRunStart(bool isOversea, bool raceRank = false){
		this.raceManager.raceWinningRunHandler(isOversea, raceRank);
	}

	public RaceResultBoardCommon rrbc
	{
		get{ return this._rrbc; }
		set{ this._rrbc = value; }
	}

	public RaceWinnersCircleCommon winnersCircle
	{
		get{ return this._winnersCircle; }
		set{ this._winnersCircle = value; }
	}

	public void raceSkipHandler(){
		this.raceManager.skipButtonTouchHandler();
	}

	/// <summary>
	/// A null anchor clears the stored reference; a non-null one is registered with
	/// ResolutionSupport for layout.
	/// </summary>
	public void initMenuAnchor(GameObject ancherUp, GameObject ancherBottom){
		if(ancherUp == null){
			this.anchorUpObj = null;
		}else{
			this.anchorUpObj = ancherUp;
			ResolutionSupport.entryAnchorUp(this.anchorUpObj, false);
    	}
		if(ancherBottom == null){
			this.anchorBottomObj = null;
		}else{
			this.anchorBottomObj = ancherBottom;
			ResolutionSupport.entryAnchorBottom(this.anchorBottomObj, false);
    	}
   	}

	/// <summary>
	/// Undoes the registrations made by initMenuAnchor and clears both references.
	/// </summary>
	public void cleanupMenuAnchor(){
		if(this.anchorUpObj != null){
			ResolutionSupport.clearAnchorUp(this.anchorUpObj);
			this.anchorUpObj = null;
    	}
		if(this.anchorBottomObj != null){
			ResolutionSupport.clearAnchorBottom(this.anchorBottomObj);
			this.anchorBottomObj = null;
    	}
	}

   	/// <summary>
   	/// Removes the camera controls and the online race info under this layer's anchors, found by
   	/// child path.
   	/// </summary>
   	public void deleteButton(){
		UnityEngine.Object.Destroy(this.gameObject.FindChildObject ("Anchor(Bottom)/cameraControls"));
		UnityEngine.Object.Destroy(this.gameObject.FindChildObject ("Anchor(Up)/onlineRaceInfo"));
	}

    /// <summary>
    /// Marks the player horse's index in raceManager first, then gives each race horse the race
    /// data with its slot index and the fixed horse count.
    /// </summary>
    private void initHorseData(OneRaceData oneRaceData)
    {
        var raceHorse = this.raceManager.raceHorses.horses.ToList();
        this.raceManager.storedPlayerRaceHorseAccesser(oneRaceData.FindPlayerHorseDataIndex());
		for (int i = 0; i < raceHorse.Count; i++){
			raceHorse[i].setHorseData(oneRaceData, i, RaceUtility.HORSE_AMOUNT); 
		}
    }

	/// <summary>
	/// Only the RAIN weather value starts the rain ambience; any other value does nothing.
	/// </summary>
	public void rainSeStart(int weather){
		if(weather != RaceDef.RAIN){
			return;
		}
		SoundManager.playEnv(SoundManager.ENV.RAIN, 2.0f);
	}

	/// <summary>
	/// Starts the crowd cheer once the commentary reaches the last corner, except in the interval
	/// phase; it depends on raceCommentary being set.
	/// </summary>
	public void raceUpdate(){
		if(isTimingCheer()){
			playCheerEnv();
		}
	}
	
	private bool isTimingCheer(){
		return (raceManager.raceCommentary.isCommentaryLastCorner() && (raceManager.phase != RaceDef.PHASE_INTERVAL));
	}
	
	/// <summary>
	/// Returns early while the cheer is already playing, so repeated raceUpdate calls within the
	/// window do not restart it; it is set to play once, without looping.
	/// </summary>
	private void playCheerEnv(){
		if(SoundManager.isEnv(SoundManager.ENV.CHEER)){
			return;
		}
		SoundManager.playEnv(SoundManager.ENV.CHEER, 0f);
	    SoundManager.setPlayLoopEnv(SoundManager.ENV.CHEER, false);
	}

    /// <summary>
    /// Static helper that shows or hides the inner-track plant renderers; it acts only for
    /// TRACK_BABA, and each object is changed only if it is found by its fixed path.
    /// </summary>
    public static void showMeshFlag(bool flag, int racetrack_id)
    {
        if (racetrack_id != RaceDef.TRACK_BABA)
        {
           return;
        }

        GameObject plantsUra = GameObject.Find("trackShatin(Clone)/UTIBABA/uti_plants_ura");
        if (plantsUra)
        {
            plantsUra.GetComponent<Renderer>().enabled = flag;
        }

        GameObject plantsOumote = GameObject.Find("trackShatin(Clone)/UTIBABA/uti_plants_omote");
        if (plantsOumote)
        {
            plantsOumote.GetComponent<Renderer>().enabled = flag;
        }
    }



	/// <summary>
	/// Reads the track id from raceManager's stored race data, so it needs createRaceObj to have
	/// run.
	/// </summary>
	public int getRacetrackId(){
		return this.raceManager.raceData.raceData.racetrack_id;
	}
}
