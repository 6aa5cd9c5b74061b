/*
 * Runs the gacha top screen as a state machine driven from Update. Awake builds the tab strip and
 * the scroll view. State_RefreshConnectionData then requests user and gacha data over HTTP and the
 * asset bundle list. Each asynchronous callback sets a bit in flag, and each state's Update polls
 * those bits before moving on. State_LayoutPreLoadAll loads every tab's layout bundle plus the
 * background and campaign pop assets, then focuses a tab. Tab pushes enter State_LayoutSwitching,
 * whose load callback starts a coroutine that swaps the new layout into the scroll view and
 * returns to State_Idle. layoutParameters and currentTabIndex are shared across all these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GachaTop : LayerBase
{
	/// <summary>
	/// Each State_ method only assigns Begin, Update or End delegates and is passed to SetState;
	/// Update calls Execute once per frame.
	/// </summary>
	private StateMachine stateMachine = new StateMachine();

	/// <summary>
	/// Holds the bundles loaded for tab switches, so that ReleaseObjects can unload them.
	/// </summary>
	private AssetBundleTemporaryContainer assetBundleTemporaryContainer = new AssetBundleTemporaryContainer(6);

	private UserInformations userInformations = new UserInformations();

	private Flag flag = new Flag();

	/// <summary>
	/// One entry per tab, in the order the server sends them; it is rebuilt on each user
	/// information response and indexed by currentTabIndex.
	/// </summary>
	private List<GachaLayoutParameter> layoutParameters = new List<GachaLayoutParameter>();

	/// <summary>
	/// Keyed by tab name and never cleared in this class, so the first badge seen for a name is
	/// kept through later refreshes.
	/// </summary>
	private Dictionary<string, string> tabBadges = new Dictionary<string, string>();

	private GameObject scrollView;
	
	private GameObject anchorUpObj;

	private GameObject anchorDownObj;

	private GameObject currentLayoutObject;

	private GameObject bgObject;

	private GameObject layoutBGAssetObject;

	private GameObject layoutCampaignPopAssetObject;
	
	private GameObject gachaInformationMenu;

	private UIHorizontalScrollTab uiTabScript;

	private UIScrollView uiScrollViewScript;

	private GachaInformationMenu gachaInformationMenuSpript;

	private int currentTabIndex;

	/// <summary>
	/// Taken from the server's newbie remaining value and handed to the campaign pop once
	/// preloading finishes.
	/// </summary>
	private int campaignPopReminingSecond;

	/// <summary>
	/// Millisecond time at which the last user information arrived; the time elapsed since then is
	/// subtracted from the layout's refresh countdown.
	/// </summary>
	private long receivedUserInformationTime;

	/// <summary>
	/// Chosen by the server: when set, layout bundles are preloaded one at a time by a coroutine
	/// instead of all being requested at once.
	/// </summary>
	private bool whetherLoadLayoutSavingMemory;

	/// <summary>
	/// Raised from the End of State_LayoutSwitching; the preload state adds a one-shot handler to
	/// it that fades the screen in.
	/// </summary>
	private event System.Action onFinishedSwitchToNewLayout;

	/// <summary>
	/// Single bits combined in flag; a callback sets each one and the state that waits for it
	/// clears it.
	/// </summary>
	private enum E_FLAGS : uint
	{
		RECEIVED_USERINFORMATION = 1u,
		RECEIVED_ASSETBUNDLELIST = 2u,
		ONCALLBACK_LAYOUTBGLOADED = 4u,
		ONCALLBACK_LAYOUTASSETLOADED = 8u,
		ONCALLBACK_POPLOADED = 16u
	}

	#region Prefabs implemention
	private void Awake()
	{
		// The screen starts fully faded to black and fades in only after the first layout switch
		// completes.
		fadeStart(Color.black, 0f, E_FADE_TYPE.OUT, null);
		ResolutionSupport.Instance().changeTabletSupport(false);
		anchorUpObj = transform.Find("Anchor(Up)").gameObject;
		anchorDownObj = transform.Find("Anchor(Down)").gameObject;
		ResolutionSupport.entryAnchorUp(anchorUpObj);
		ResolutionSupport.entryAnchorBottom(anchorDownObj);
		GameObject tabObject = UtilityUIFunction.CreateUIHorizontalScrollTab(anchorUpObj, new Vector3(0f, 400f, -100f), OnPushTabButton);
		uiTabScript = tabObject.GetComponent<UIHorizontalScrollTab>();
		// The scroll view is placed directly below the tab strip by subtracting the strip's height
		// from its y position.
		float anchorY = tabObject.transform.localPosition.y - uiTabScript.Height;
		scrollView = UtilityUIFunction.CreateUIScrollView(anchorUpObj, anchorY, UIDraggablePanel.DragEffect.MomentumAndSpring);
		uiScrollViewScript = scrollView.GetComponent<UIScrollView>();
		if (uiScrollViewScript != null)
		{
			uiScrollViewScript.IgnoreDragFitWhenAddRemoveItem(true);
			gachaInformationMenu = (GameObject)Instantiate(Resources.Load("prefabs/Layout/Gacha/GachaInformationMenu"));
			// The information menu is added first, ahead of the layout and campaign pop items
			// added later.
			uiScrollViewScript.AddItem(gachaInformationMenu);
			gachaInformationMenuSpript = gachaInformationMenu.GetComponent<GachaInformationMenu>();
		}
		bgObject = anchorUpObj.transform.Find("Sprite (background)").gameObject;
		stateMachine.SetState(State_RefreshConnectionData);
	}

	private void OnDestroy()
	{
		base.OnDestroy();
		ResolutionSupport.clearAnchorUp(anchorUpObj);
		ResolutionSupport.clearAnchorBottom(anchorDownObj);
		if (layoutBGAssetObject != null)
		{
			Destroy(layoutBGAssetObject);
			layoutBGAssetObject = null;
		}
		ReleaseObjects();
	}

	private void OnApplicationPause()
	{
		// Recomputes the layout's countdown from the saved response time whenever the app is
		// paused or resumed.
		ReflectRefreshRemainingTimeToLayout();
	}

	private void Update()
	{
		stateMachine.Execute();
	}
	
	private void Show3DView()
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("prefabs/Layout/Gacha/Gacha3DView"));
		Gacha3DView gacha3DView = prefab.GetComponent<Gacha3DView>();
		prefab.transform.SetParentNormalize(transform);
		prefab.transform.SetLocalPositionZ(-3600f);
		prefab.transform.SetLocalPositionY(gacha3DView.ItemSize.y / 2);
		gacha3DView.ExternalAtlas = currentLayoutObject.GetComponent<UILayoutGachaBase>().layoutAtlas;
	}

	private void ReflectRefreshRemainingTimeToLayout()
	{
		if (currentLayoutObject == null)
		{
			return;
		}
		UILayoutGachaBase script = currentLayoutObject.GetComponent<UILayoutGachaBase>();
		if (script != null)
		{
			// Elapsed seconds since the response; for example, a countdown of 600 fetched 45
			// seconds ago shows 555.
			float passTime = ((UtilityFunction.CurrentTimeMillis() - receivedUserInformationTime) / 1000);
			// This requires currentTabIndex to be a valid index into layoutParameters.
			float remainingTime = layoutParameters[currentTabIndex].RefreshRemainingTime - passTime;
			script.SetLayoutRefreshRemainingTime(remainingTime);
		}
	}

	private void OnSceneActivated()
	{
		ResolutionSupport.Instance().changeTabletSupport(false);
		// Reactivating the scene rebuilds everything from a fresh server request.
		RefleshPageLayout();
	}

	private void OnSceneDeactivated()
	{
		ReleaseObjects();
	}

	private void State_Idle()
	{
		stateMachine.Begin = () =>
		{
			uiTabScript.ButtonPushLock = false;
		};
	}

	private void State_RefreshConnectionData()
	{
		stateMachine.Begin = () =>
		{
			HttpConnectionGacha httpConnectionGacha = new HttpConnectionGacha();
			httpConnectionGacha.initSendData(DataManager.Instance.gachaTopInfo.GotoSceneParameter);
			HttpConnection.CallBack callback = new HttpConnection.CallBack(OnReceiveUserAndGachaInformation);
			// Both requests start together; the Update below waits for both completion bits,
			// whichever arrives first.
			LayerConnection.ConnectionStart(httpConnectionGacha, callback);

			// The callback is found by method name on this GameObject, so the string must match
			// OnReceiveAssetBundleList.
			AssetBundleManager.Callback cb = new AssetBundleManager.Callback(gameObject, "OnReceiveAssetBundleList");
			AssetBundleManager.Instance.DownloadAssetBundleList(cb);
		};
		stateMachine.Update = () =>
		{
			if (!flag.IsOn((uint)E_FLAGS.RECEIVED_USERINFORMATION))
			{
				return;
			}
			if (!flag.IsOn((uint)E_FLAGS.RECEIVED_ASSETBUNDLELIST))
			{
				return;
			}
			// The bits are cleared before moving on, so a later refresh waits for fresh responses.
			flag.Remove((uint)E_FLAGS.RECEIVED_USERINFORMATION);
			flag.Remove((uint)E_FLAGS.RECEIVED_ASSETBUNDLELIST);
			stateMachine.SetState(State_LayoutPreLoadAll);
		};
	}

	private void State_LayoutPreLoadAll()
	{
		stateMachine.Begin = () =>
		{
			SceneManager.Instance.nowLoadingStart();
			if (!whetherLoadLayoutSavingMemory)
			{
				foreach (var parameter in layoutParameters)
				{
					AssetBundleManager.LoadedCallback cb = new AssetBundleManager.LoadedCallback(gameObject, "OnCallbackLayoutAssetPreLoaded");
					cb.Parameter.Add("LayoutParameter", parameter);
					AssetBundleManager.Instance.AssetLoad(parameter.AssetKey, cb);
				}
			}
			else
			{
				StartCoroutine(LayoutAssetLoadingProcess());
			}
			// An already-loaded pop or background is reused by setting its bit directly; only
			// missing assets are requested.
			if (layoutCampaignPopAssetObject == null)
			{
				AssetBundleManager.LoadedCallback cb = new AssetBundleManager.LoadedCallback(gameObject, "OnCallbackLayoutAssetPopLoaded");
				AssetBundleManager.Instance.AssetLoad("gacha_layout_pop",cb);
			}
			else
			{
				flag.Add((uint)E_FLAGS.ONCALLBACK_POPLOADED);
			}
			if (layoutBGAssetObject == null)
			{
				AssetBundleManager.LoadedCallback cb = new AssetBundleManager.LoadedCallback(gameObject, "OnCallbackLayoutAssetBGLoaded");
				AssetBundleManager.Instance.AssetLoad("gacha_layout_bg", cb);
			}
			else
			{
				flag.Add((uint)E_FLAGS.ONCALLBACK_LAYOUTBGLOADED);
			}
		};
		stateMachine.Update = () =>
		{
			// Waits until every layout has reported its preload; an empty list passes this check
			// at once.
			if (layoutParameters.Find(x => x.PreLoadFinished == false) != null)
			{
				return;
			}
			if (!flag.IsOn((uint)E_FLAGS.ONCALLBACK_LAYOUTBGLOADED))
			{
				return;
			}
			if (!flag.IsOn((uint)E_FLAGS.ONCALLBACK_POPLOADED))
			{
				return;
			}
			flag.Remove((uint)E_FLAGS.ONCALLBACK_LAYOUTBGLOADED);
			flag.Remove((uint)E_FLAGS.ONCALLBACK_POPLOADED);
			
			if (layoutCampaignPopAssetObject != null)
			{
				GachaCampaignPop campaignPopScript = layoutCampaignPopAssetObject.GetComponent<GachaCampaignPop>();
				if (campaignPopScript != null)
				{
					campaignPopScript.RemainingTime = campaignPopReminingSecond;
                    // A remaining time of zero or less removes and destroys the pop unless
                    // forceDisplay keeps it; otherwise its countdown starts.
                    if (campaignPopScript.RemainingTime <= 0 && campaignPopScript.forceDisplay == false)
					{
						uiScrollViewScript.RemoveItem(layoutCampaignPopAssetObject);
						Destroy(layoutCampaignPopAssetObject);
						layoutCampaignPopAssetObject = null;
					}
					else
					{
						campaignPopScript.RemainingCountStart();
					}
				}
			}
			gameObject.GetComponent<UIPanel>().Refresh();
			Resources.UnloadUnusedAssets();
			// Keeps the previous tab if it still exists after the refresh, otherwise falls back to
			// the first; for example, index 4 with three tabs focuses tab 0.
			if (currentTabIndex < layoutParameters.Count)
			{
				uiTabScript.FocusPush(currentTabIndex, 0f);
			}
			else
			{
				uiTabScript.FocusPush(0, 0f);
			}
			// Restarts the current BGM: stops it with a half-second fade, then queues the same
			// track again.
			SoundManager.BGM beforeBGM = SoundManager.getNowBgm();
			SoundManager.stopBgm(0.5f);
			SoundManager.nextBgm(beforeBGM, 0.5f);
			SceneManager.Instance.nowLoadingEnd();
			System.Action onFinishedSwitchToFirstLayout = null;
			// The handler is declared before it is assigned so the lambda can unsubscribe itself,
			// which makes the fade-in run only once.
			onFinishedSwitchToFirstLayout = () =>
			{
				onFinishedSwitchToNewLayout -= onFinishedSwitchToFirstLayout;
				fadeStart(Color.black, 0.2f, E_FADE_TYPE.IN, null);
			};
			onFinishedSwitchToNewLayout += onFinishedSwitchToFirstLayout;
		};
	}

	private void State_LayoutSwitching()
	{
		stateMachine.Begin = () =>
		{
			SceneManager.Instance.nowLoadingStart();
			// Locks the tabs so another push cannot start a second load while this one runs;
			// State_Idle unlocks them.
			uiTabScript.ButtonPushLock = true;
			GachaLayoutParameter layoutParameter = layoutParameters[currentTabIndex];
			AssetBundleManager.LoadedCallback cb = new AssetBundleManager.LoadedCallback(gameObject, "OnCallbackLayoutAssetLoaded");
			cb.Parameter.Add("LayoutParameter", layoutParameter);
			// Loaded through the temporary container so that ReleaseObjects can unload it later.
			assetBundleTemporaryContainer.Load(layoutParameter.AssetKey, cb);
		};
		stateMachine.End = () =>
		{
			// When this state ends, the tabs unlock, loading ends and any
			// onFinishedSwitchToNewLayout handlers run.
			uiTabScript.ButtonPushLock = false;
			SceneManager.Instance.nowLoadingEnd();
			if (onFinishedSwitchToNewLayout != null)
			{
				onFinishedSwitchToNewLayout();
			}
		};
	}

	private IEnumerator LayoutAssetLoadingProcess()
	{
		foreach (GachaLayoutParameter parameter in layoutParameters)
		{
			AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback(gameObject, "OnCallbackLayoutAssetPreLoaded");
			callback.Parameter.Add("LayoutParameter", parameter);
			AssetBundleManager.Instance.AssetLoad(parameter.AssetKey, callback);
			
			// Waits for each callback before requesting the next bundle and unloads unused assets
			// in between, so only one layout load is in flight.
			while (!parameter.PreLoadFinished)
			{
				yield return null;
			}

			Resources.UnloadUnusedAssets();
		}
		yield return null;
	}
	#endregion

	#region Callback from the inspector
	private void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE);
		SceneManager.Instance.changeScenePopWithEnable();
	}
	
	private void OnPushTabButton(int i_buttonIndex, GameObject i_buttonObject)
	{
		// Pushing any tab, even the current one, reloads its layout through State_LayoutSwitching.
		currentTabIndex = i_buttonIndex;
		stateMachine.SetState(State_LayoutSwitching);
	}
	#endregion

	#region Asynchronous callback
	private void OnReceiveUserAndGachaInformation(HttpConnectionScriptBase script)
	{
		HttpConnectionGacha gachaConnection = (HttpConnectionGacha)script;
		receivedUserInformationTime = UtilityFunction.CurrentTimeMillis();
		whetherLoadLayoutSavingMemory = gachaConnection.whetherLoadLayoutSavingMemory;
		// int.Parse throws on a malformed field, which ends this callback before the flag is set,
		// so the refresh state keeps waiting.
		userInformations.Medal = int.Parse(gachaConnection.medal);
		userInformations.Money = int.Parse(gachaConnection.money);
		userInformations.FP = int.Parse(gachaConnection.gachaPoint);
		userInformations.CardStorage = int.Parse(gachaConnection.cardStorage);
		userInformations.CardStorageMax = int.Parse(gachaConnection.cardStorageMax);

		// A launch URL opens a web view and returns early, leaving RECEIVED_USERINFORMATION unset,
		// so layout loading never starts.
		if (!string.IsNullOrEmpty(gachaConnection.launchUrl))
		{
			webView.Launch("sceneWebView", "種抽選", gachaConnection.launchUrl, true, true, false);
			return;
		}
		campaignPopReminingSecond = int.Parse(gachaConnection.newbieReminingSecond);
		gachaInformationMenuSpript.UserInformations = userInformations;
		string[] gachaJsonKeyArray = gachaConnection.gachaInfoArray.keys.ToArray();
		string[] gachaTabNames = new string[gachaJsonKeyArray.Length];
		layoutParameters.Clear();
		for (int i = 0; i < gachaJsonKeyArray.Length; ++i)
		{
			// Keys and values are read by the same index, so tab i names layout i.
			JSONObject jsonObject = gachaConnection.gachaInfoArray[i];
			GachaLayoutParameter layoutParameter = new GachaLayoutParameter();
			layoutParameter.StoreFromJson(gachaJsonKeyArray[i], jsonObject);
			layoutParameters.Add(layoutParameter);
			gachaTabNames[i] = jsonObject["gacha_name"].str;
			// A name already in tabBadges keeps its stored badge; the new value is ignored.
			if (tabBadges.ContainsKey(gachaTabNames[i]))
			{
				continue;
			}
			tabBadges.Add(gachaTabNames[i], JsonUtility.getByJsonToString(jsonObject, "gacha_badge"));
		}
		uiTabScript.CreateTabButton(gachaJsonKeyArray.Length);
		uiTabScript.SetTabNames(gachaTabNames);
		uiTabScript.SetTabBadges(gachaTabNames, tabBadges);

		var initializeGachaKey = DataManager.Instance.gachaTopInfo.InitializeGachaKey;
		// A requested gacha that is open selects its tab; otherwise a notice dialog appears and
		// the previous index stays.
		if (initializeGachaKey != string.Empty)
		{
			var index = layoutParameters.FindIndex((x) => x.GachaKey == initializeGachaKey);
			if (index != -1)
			{
				currentTabIndex = index;
			}
			else
			{
				Dialog.start(gameObject, -1000f, Dialog.STYLE.OK, "[ff0000]注意[-]\n\n選択した種抽選は、\nただ今開催されていません。");
			}
		}

		DataManager.Instance.gachaTopInfo.ClearGotoSceneParameter();

		// Set last, after layoutParameters and the tabs are rebuilt, because the waiting state
		// reads them as soon as both bits are on.
		flag.Add((uint)E_FLAGS.RECEIVED_USERINFORMATION);
	}

	private void OnReceiveAssetBundleList()
	{
		flag.Add((uint)E_FLAGS.RECEIVED_ASSETBUNDLELIST);
	}

	private void OnCallbackLayoutAssetBGLoaded(Dictionary<string, object> i_object)
	{
		AssetBundle assetBundle = (AssetBundle)i_object["Asset"];
		// The bundle's prefab carries the UIAtlas that the background sprite is switched to.
		layoutBGAssetObject = Instantiate(assetBundle.LoadAsset(UtilityFunction.FindAssetName(assetBundle, ".prefab"))) as GameObject;
		UISprite bgSprite = bgObject.GetComponent<UISprite>();
		bgSprite.atlas = layoutBGAssetObject.GetComponent<UIAtlas>();
		UtilityNGUI.ReattachShaderInUISprites(bgObject);
		flag.Add((uint)E_FLAGS.ONCALLBACK_LAYOUTBGLOADED);
	}

	private void OnCallbackLayoutAssetPopLoaded(Dictionary<string, object> i_object)
	{
		AssetBundle assetBundle = (AssetBundle)i_object["Asset"];
		layoutCampaignPopAssetObject = Instantiate(assetBundle.LoadAsset(UtilityFunction.FindAssetName(assetBundle, ".prefab"))) as GameObject;
        uiScrollViewScript.AddItem(layoutCampaignPopAssetObject, true);
        UtilityNGUI.ReattachShaderInUISprites(layoutCampaignPopAssetObject);
		flag.Add((uint)E_FLAGS.ONCALLBACK_POPLOADED);
	}

	private void OnCallbackLayoutAssetPreLoaded(Dictionary<string, object> i_object)
	{
		GachaLayoutParameter layoutParameter = (GachaLayoutParameter)i_object["LayoutParameter"];
		// Only marks completion; the switch later loads the bundle again through the temporary
		// container.
		layoutParameter.PreLoadFinished = true;
	}

	private void OnCallbackLayoutAssetLoaded(Dictionary<string, object> i_object)
	{
		object parameter = i_object["Asset"];
		GachaLayoutParameter layoutParameter = (GachaLayoutParameter)i_object["LayoutParameter"];
		StartCoroutine(CreateNewLayoutAsyncProcess(parameter, layoutParameter));
	}

	private IEnumerator CreateNewLayoutAsyncProcess(object i_asset, GachaLayoutParameter i_parameter)
	{
		GameObject newLayout = null;
		GameObject oldLayout = currentLayoutObject;
		AssetBundle asset = (AssetBundle)i_asset;
		AssetBundleRequest request = asset.LoadAssetAsync(UtilityFunction.FindAssetName(asset, ".prefab"));
		yield return request;
		newLayout = Instantiate(request.asset) as GameObject;
		newLayout.transform.SetParentNormalize(transform);
		// The new instance sits at y 1400 for one frame, then moves to y 0 after the old layout
		// leaves the scroll view.
		newLayout.transform.SetPositionY(1400.0f);
		yield return null;

		if (oldLayout != null)
		{
			uiScrollViewScript.RemoveItem(oldLayout);
		}
		newLayout.transform.SetPositionY(0.0f);

		uiScrollViewScript.AddItem(newLayout, true);
		
		gachaInformationMenuSpript.AdventListUrl = i_parameter.AdventlistUrl;
		gachaInformationMenuSpript.FeatureListUrl = i_parameter.FeaturelistUrl;

		UILayoutGachaBase gachaBase = newLayout.GetComponent<UILayoutGachaBase>();
		if (gachaBase != null)
		{
			var obj = UtilityFunction.findChildGameObject(anchorUpObj, "Effects");
			if (obj != null)
			{
				obj.SetActive(gachaBase.use3DViewEffect);
			}

			// An empty bgName falls back to BG_farm.
			RequestChangeBG(gachaBase.bgName == string.Empty ? "BG_farm" : gachaBase.bgName);
			// Assigned before ReflectRefreshRemainingTimeToLayout, which reads the countdown
			// target from currentLayoutObject.
			currentLayoutObject = newLayout;
			ReflectRefreshRemainingTimeToLayout();
			gachaBase.ActivateWithParameterApply(i_parameter, userInformations);
		}
		currentLayoutObject = newLayout;
		Destroy(oldLayout);

		
		// Returns to idle, which unlocks the tabs for the next switch.
		stateMachine.SetState(State_Idle);
	}

	public void RequestChangeBG(string i_bgName)
	{
		// An empty name leaves the current sprite unchanged.
		if (i_bgName == string.Empty)
		{
			return;
		}
		if (bgObject != null)
		{
			UISprite bgSprite = bgObject.GetComponent<UISprite>();
			bgSprite.spriteName = i_bgName;
			bgSprite.MakePixelPerfect();
		}
	}
	#endregion


	public void RefleshPageLayout()
	{
		fadeStart(Color.black, 0f, E_FADE_TYPE.OUT, null);
		ReleaseObjects();
		// Fades out and runs the whole load sequence again from the server request.
		stateMachine.SetState(State_RefreshConnectionData, false);
	}

	private void ReleaseObjects()
	{
		if (currentLayoutObject != null)
		{
			uiScrollViewScript.RemoveItem(currentLayoutObject);
		}
		assetBundleTemporaryContainer.UnloadAssets();
	}

	private int ConvertStatusStringToValue(string i_string)
	{
		if (string.IsNullOrEmpty(i_string))
		{
			// A null or empty status maps to 99; any other string must parse as an integer or
			// int.Parse throws.
			return 99;
		}
		return int.Parse(i_string);
	}
}
