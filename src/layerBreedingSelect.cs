/*
 * Drives the screen where a sire is chosen for the selected broodmare. Start builds a broodmare
 * frame that can expand to show detail, a menu bar, a pager and a fixed pool of ten sire frames in
 * a scroll view. breedingSelectConnectionStart loads one page of sires, either from a page cache
 * or through an HTTP request. OnReceiveSireSelect then fills the pooled frames, hides the frames
 * it does not need and sets up the pager once for each new query. A refresh on focus or a newly
 * applied sort clears the cache and the total count and reloads page 1. Choosing a sire writes the
 * choice to BreedingShareData and returns to the previous layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class layerBreedingSelect : layerBreedingBase
{
	/// <summary>
	/// Category key used to build the sort box's saved preference parameters sent with each
	/// request.
	/// </summary>
	private static string PLAYER_PREFS_CATEGORY_KEY = "BREEDING";

	/// <summary>
	/// Menu bar y position while the broodmare detail is closed; the moved value below applies
	/// while it is open.
	/// </summary>
	private static float SELECT_MENU_DEFAULT_POSITION_Y = 295f;

	private static float SELECT_MENU_MOVED_POSITION_Y = -18f;

	// 管理クラス
	private BreedingSelectMenu breedingSelectMenu;

	private GameObject broodmareFrameObject;

	// フレームの参照を持った配列
	private GameObject[] sireFrameObjectArray;

	private bool isBrooodmareDataEmpty = true;

	private bool isSireDataEmpty = true;

	private GameObject horseEmptyLabelObject;

	private GameObject horseSortBoxObject;

	/// <summary>
	/// Set to -1 to mean the total is unknown; the next response then stores its total and
	/// refreshes the pager.
	/// </summary>
	private int totalHorseCount = -1;

	private Transform broodmareFrameDetailTrans;

	/// <summary>
	/// Starts as STATE_CLOSE, the enum's first member. STATE_FORM_CHANGE lasts from a broodmare
	/// press until the dock widget reports that its animation has finished.
	/// </summary>
	private BROODMARE_DETAIL_STATE isBroodmareDetailState;

	private UIPager pager;

	private CacheDataManager cacheDataManager;

	/// <summary>
	/// Page of the request in flight, so the response can be cached under the page it answers.
	/// </summary>
	private int nowConnectionPage;

	private Action connectionFinishedEventHandler;

	public event Action OnFinishConnectionEvent
	{
		add
		{
			this.connectionFinishedEventHandler += value;
		}
		remove
		{
			this.connectionFinishedEventHandler -= value;
		}
	}

	protected virtual void Start()
	{
		base.Start();
		// 牝馬フレーム
		this.broodmareFrameObject = UtilityFunction.createPrefab("prefabs/Layout/Breeding/FrameBroodMare", this.anchorUpObject, new Vector3(0f, 365f, -20f));
		// Both select buttons, on the simple frame and on the detail frame, send their messages to
		// this layer.
		this.broodmareFrameObject.transform.Find("Frame(Simple)/SelectButton").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.broodmareFrameDetailTrans = this.broodmareFrameObject.transform.Find("Frame(Detail)");
		this.broodmareFrameObject.transform.Find("Frame(Detail)/SelectButton").GetComponent<UIButtonMessage>().target = base.gameObject;
		UIDockWidget component = this.broodmareFrameObject.GetComponent<UIDockWidget>();
		// These callbacks end the STATE_FORM_CHANGE state. OnDestroy unsubscribes them.
		component.OnFinishedShowTransformEvent += new Action(this.OnFinishedBroodmareDetailShowEvent);
		component.OnFinishedHideTransformEvent += new Action(this.OnFinishedBroodmareDetailHideEvent);
		// 見せ方メニュー
		GameObject menuObject = UtilityFunction.createPrefab("prefabs/Layout/Breeding/BreedingSelectMenu", this.anchorUpObject, new Vector3(0f, SELECT_MENU_DEFAULT_POSITION_Y, -20f));
		this.breedingSelectMenu = menuObject.GetComponent<BreedingSelectMenu>();
		this.breedingSelectMenu.OnPushButtonSortEvent += new Action(this.OnPushButtonSortBoxView);
		this.breedingSelectMenu.OnPushButtonViewSelectEvent += new Action(this.OnPushButtonViewSelect);
		this.breedingSelectMenu.OnPushButtonViewSwitchEvent += new Action(this.OnPushButtonViewSwitch);
		// ページャ
		GameObject pagerObject = UtilityFunction.createPrefab("prefabs/Layout/Breeding/BreedingSelectPager", this.anchorBottomObject, new Vector3(0f, -450f, -20f));
		this.pager = pagerObject.GetComponent<UIPager>();
		this.pager.OnPushButtonToFirstEvent += new Action<int>(this.OnPushButtonPagerFirst);
		this.pager.OnPushButtonToBackEvent += new Action<int>(this.OnPushButtonPagerBack);
		this.pager.OnPushButtonToNextEvent += new Action<int>(this.OnPushButtonPagerNext);
		this.pager.OnPushButtonToLastEvent += new Action<int>(this.OnPushButtonPagerLast);
		this.uiScrollView.SetScrollFeasibleMargin(this.pager.ItemSize.y);
		// 種牡馬フレームリストを作る
		UnityEngine.Object original = Resources.Load("prefabs/Layout/Breeding/FrameSireParam");
		// The pool has ten frames, so a page can show at most ten sires; OnReceiveSireSelect
		// indexes the pool by response position.
		this.sireFrameObjectArray = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject sireFrame = (GameObject)UnityEngine.Object.Instantiate(original);
			FrameSireParam frameSireParam = sireFrame.GetComponent<FrameSireParam>();
			frameSireParam.OnSelectButtonEvent += new Action<FrameSireParam>(this.OnPushButtonSireSelect);
			this.sireFrameObjectArray[i] = sireFrame;
			this.uiScrollView.AddItem(sireFrame, true);
		}
		// 空ラベルオブジェクト
		this.horseEmptyLabelObject = UtilityFunction.createPrefab("prefabs/Layout/Breeding/HorseEmptyFrame", this.anchorUpObject, new Vector3(0f, 70f, -20f));
		this.horseEmptyLabelObject.SetActive(false);
		this.uiScrollView.SetDragEffect(UIDraggablePanel.DragEffect.MomentumAndSpring);
	}

	private void OnPushButtonSortBoxView()
	{
		this.horseSortBoxObject = HorseSortBox.start(base.gameObject, -200f, "prefabs/Layout/Breeding/HorseBreedingSortBox", new Action<HorseSortBox.BUTTON>(this.OnPushButtonSortViewFinish).Method.Name, base.gameObject);
	}

	private void OnPushButtonPagerFirst(int i_nextPageIndex)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		this.breedingSelectConnectionStart(i_nextPageIndex);
	}

	private void OnPushButtonPagerBack(int i_nextPageIndex)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		this.breedingSelectConnectionStart(i_nextPageIndex);
	}

	private void OnPushButtonPagerNext(int i_nextPageIndex)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		this.breedingSelectConnectionStart(i_nextPageIndex);
	}

	private void OnPushButtonPagerLast(int i_nextPageIndex)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		this.breedingSelectConnectionStart(i_nextPageIndex);
	}

	protected override float CalculateScrollViewTop()
	{
		return 255f;
	}

	private void Update()
	{
	}

	private void LateUpdate()
	{
		if (this.isBroodmareDetailState == BROODMARE_DETAIL_STATE.STATE_FORM_CHANGE)
		{
			float moveDistance = SELECT_MENU_DEFAULT_POSITION_Y - SELECT_MENU_MOVED_POSITION_Y;
			// Moves the menu in step with the detail frame's y scale, rounded up to two decimals.
			// The distance is 295 - (-18) = 313. At scale 0.503 the factor becomes ceil(50.3) /
			// 100 = 0.51 and y = 295 - 313 × 0.51 = 135.37. At scale 1 the menu sits at -18, the
			// open position.
			float y = SELECT_MENU_DEFAULT_POSITION_Y - moveDistance * Mathf.Ceil(this.broodmareFrameDetailTrans.localScale.y * 100f) / 100f;
			this.breedingSelectMenu.transform.localPosition = new Vector3(0f, y, -20f);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		UIDockWidget component = this.broodmareFrameObject.GetComponent<UIDockWidget>();
		component.OnFinishedShowTransformEvent -= new Action(this.OnFinishedBroodmareDetailShowEvent);
		component.OnFinishedHideTransformEvent -= new Action(this.OnFinishedBroodmareDetailHideEvent);
		this.pager.OnPushButtonToFirstEvent -= new Action<int>(this.OnPushButtonPagerFirst);
		this.pager.OnPushButtonToBackEvent -= new Action<int>(this.OnPushButtonPagerBack);
		this.pager.OnPushButtonToNextEvent -= new Action<int>(this.OnPushButtonPagerNext);
		this.pager.OnPushButtonToLastEvent -= new Action<int>(this.OnPushButtonPagerLast);
	}

	// 牝馬関連のメソッド
	public void OnPushButtonBroodmare()
	{
		// Presses during the animation are ignored, so a second Show or Hide cannot start before
		// the first one finishes.
		if (this.isBroodmareDetailState == BROODMARE_DETAIL_STATE.STATE_FORM_CHANGE)
		{
			return;
		}
		// The arrow sprite's rotation and position are set for the state the frame is moving to.
		Transform transform = this.broodmareFrameObject.transform.Find("Frame(Simple)/Sprite(DownButton)");
		if (this.isBroodmareDetailState == BROODMARE_DETAIL_STATE.STATE_CLOSE)
		{
			transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
			transform.localPosition = new Vector3(245f, -24f, -1f);
			this.broodmareFrameObject.GetComponent<UIDockWidget>().Show(0.2f);
		}
		else
		{
			transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			transform.localPosition = new Vector3(245f, 13f, -1f);
			this.broodmareFrameObject.GetComponent<UIDockWidget>().Hide(0.2f);
		}
		this.isBroodmareDetailState = BROODMARE_DETAIL_STATE.STATE_FORM_CHANGE;
	}

	public void OnFinishedBroodmareDetailShowEvent()
	{
		// Snaps the menu to its final position, because LateUpdate stops following the scale once
		// the state leaves STATE_FORM_CHANGE.
		this.isBroodmareDetailState = BROODMARE_DETAIL_STATE.STATE_OPEN;
		this.breedingSelectMenu.transform.localPosition = new Vector3(0f, SELECT_MENU_MOVED_POSITION_Y, -20f);
	}

	public void OnFinishedBroodmareDetailHideEvent()
	{
		this.isBroodmareDetailState = BROODMARE_DETAIL_STATE.STATE_CLOSE;
		this.breedingSelectMenu.transform.localPosition = new Vector3(0f, SELECT_MENU_DEFAULT_POSITION_Y, -20f);
	}

	// 種牡馬関連のメソッド
	public void OnPushButtonViewSelect()
	{
		// The box opens with the current type greyed. The subscriber added here is dropped by the
		// box when it closes, so subscribers do not pile up across openings.
		BreedingSelectSireViewBox breedingSelectSireViewBox = BreedingSelectSireViewBox.StartBox(base.gameObject, this.breedingSelectMenu.CurrentViewType);
		breedingSelectSireViewBox.OnSelectEvent += delegate(FrameSireParam.SireViewType i_viewType)
		{
			// Updates the menu label first, then all sire frames. If the type has no caption, the
			// menu ignores it, yet the frames are still changed.
			this.breedingSelectMenu.ChangeSireViewType(i_viewType);
			this.ChangeSireViewArea(i_viewType);
		};
	}

	public void OnPushButtonViewSwitch()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		FrameSireParam.SireViewType i_viewType = this.breedingSelectMenu.SwitchSireViewType();
		this.ChangeSireViewArea(i_viewType);
	}

	private void ChangeSireViewArea(FrameSireParam.SireViewType i_viewType)
	{
		// All ten frames are changed, hidden ones included, so a frame shows the current view when
		// it is reactivated.
		for (int i = 0; i < this.sireFrameObjectArray.Length; i++)
		{
			this.sireFrameObjectArray[i].GetComponent<FrameSireParam>().ChangeView(i_viewType);
		}
	}

	public void OnPushButtonSireSelect(FrameSireParam i_frameSireParam)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		// The chosen sire's status and breed effect are stored in shared data, and the main layer
		// is marked to pick them up on its next focus.
		BreedingShareData.selectedStallionStatus = i_frameSireParam.GetStatus();
		BreedingShareData.breedEffectData = i_frameSireParam.GetBreedEffectData();
		BreedingShareData.layerMainFocusParameter.status = SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_SHARE;
		BreedingScene.BackLayer(false);
		BreedingShareData.whetherLeaveBreeding = false;
	}

	public void OnPushButtonSortViewFinish(HorseSortBox.BUTTON ret)
	{
		if (ret == HorseSortBox.BUTTON.APPLY)
		{
			// Cached pages were built under the old sort and the total may differ, so both are
			// dropped before reloading page 1.
			if (this.cacheDataManager != null)
			{
				this.cacheDataManager.allDataDelete();
			}
			this.totalHorseCount = -1;
			this.breedingSelectConnectionStart(1);
		}
	}

	public override void onFocus()
	{
		base.onFocus();
		// A refresh needs a selected broodmare (-1 means none) and a REFRESH request. The status
		// is reset to NO_CHANGE below, so later focus events do not reload.
		if (BreedingShareData.selectedBroodMareId != -1 && BreedingShareData.layerSelectFocusParameter.status == SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_REFRESH)
		{
			// 種牡馬の一覧を空に戻す
			for (int i = 0; i < this.sireFrameObjectArray.Length; i++)
			{
				this.uiScrollView.RemoveItem(this.sireFrameObjectArray[i], false, true);
				this.sireFrameObjectArray[i].SetActive(false);
			}
			// Marking the broodmare data empty makes the next response reapply the broodmare
			// frame.
			this.isSireDataEmpty = true;
			this.isBrooodmareDataEmpty = true;
			this.totalHorseCount = -1;
			BreedingShareData.layerSelectFocusParameter.status = SceneBreeding.FocusParameter.FOCUS_STATAUS.STATUS_NO_CHANGE;
			// 開いた時は普通に通信する
			if (this.cacheDataManager != null)
			{
				this.cacheDataManager.allDataDelete();
			}
			this.breedingSelectConnectionStart(1);
		}
	}

	// 繁殖相手選択画面に必要な通信を行う
	private void breedingSelectConnectionStart(int page = 1)
	{
		// Pages below 1 are clamped, so 0 or -3 both request page 1.
		page = Mathf.Max(page, 1);
		this.nowConnectionPage = page;
		if (this.cacheDataManager != null && this.cacheDataManager.isExistKey(page) == true)
		{
			// A cache hit calls the response handler at once with the stored response, skipping
			// the network.
			this.OnReceiveSireSelect(this.cacheDataManager.getData(page));
		}
		else
		{
			HttpConnectionBreedingSelect httpConnectionBreedingSelect = new HttpConnectionBreedingSelect();
			HorseSortBox.HorseSortBoxPrefsParams i_prefsParams = new HorseSortBox.HorseSortBoxPrefsParams(PLAYER_PREFS_CATEGORY_KEY);
			// A request carries the broodmare id, the page and the saved sort preferences.
			httpConnectionBreedingSelect.initSendData(BreedingShareData.selectedBroodMareId, page, i_prefsParams);
			HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.OnReceiveSireSelect);
			LayerConnection.ConnectionStart(httpConnectionBreedingSelect, callBack);
		}
	}

	private void OnReceiveSireSelect(HttpConnectionScriptBase script)
	{
		HttpConnectionBreedingSelect httpConnectionBreedingSelect = (HttpConnectionBreedingSelect)script;
		// 通信終了時処理
		if (this.cacheDataManager == null)
		{
			// The cache is created on the first response, so the first load of a screen always
			// goes through HTTP. Its size limit is taken from DataManager unless that value is -1.
			this.cacheDataManager = new CacheDataManager();
			if (SingletonMonoBehaviour<DataManager>.Instance.cacheDataManagerData.maxSaveDataNum_Breeding != -1)
			{
				this.cacheDataManager.maxSaveDataNum = SingletonMonoBehaviour<DataManager>.Instance.cacheDataManagerData.maxSaveDataNum_Breeding;
			}
		}
		if (this.isBrooodmareDataEmpty && BreedingShareData.selectedBroodMareStatus != null)
		{
			BreedingBroodMare breedingBroodMare = this.broodmareFrameObject.GetComponent<BreedingBroodMare>();
			breedingBroodMare.ApplyStatus(BreedingShareData.selectedBroodMareStatus, BreedingShareData.broodMareExtraData);
			List<int> achieveIconIdArray = breedingBroodMare.GetStatus().achieveIconIdArray;
			// Only 1 to 4 icons shift the row to the right. With 3 icons, x = scale.x + 52 × (5 -
			// 3) = scale.x + 104, while 0 icons or 5 and more leave the row where it is.
			if (achieveIconIdArray.Count > 0 && achieveIconIdArray.Count < 5)
			{
				Transform transform = this.broodmareFrameObject.transform.Find("Frame(Simple)/Icons");
				transform.localPosition = new Vector3((float)transform.localScale.x + 52f * (float)(5 - achieveIconIdArray.Count), 0f, -1f);
			}
			this.isBrooodmareDataEmpty = false;
		}
		if (this.cacheDataManager != null)
		{
			this.cacheDataManager.addDate(this.nowConnectionPage, httpConnectionBreedingSelect);
		}
		int frameIndex = 0;
		bool active = true;
		if (httpConnectionBreedingSelect.sireDataArray != null)
		{
			while (frameIndex < httpConnectionBreedingSelect.sireDataArray.Count)
			{
				JSONObject data = httpConnectionBreedingSelect.sireDataArray[frameIndex];
				// Frames hidden by an earlier page or a refresh were also removed from the scroll
				// view, so they are added back when reactivated.
				if (!this.sireFrameObjectArray[frameIndex].activeSelf)
				{
					this.sireFrameObjectArray[frameIndex].SetActive(true);
					this.uiScrollView.AddItem(this.sireFrameObjectArray[frameIndex], true);
				}
				this.sireFrameObjectArray[frameIndex].GetComponent<FrameSireParam>().ApplyStatus(ref data);
				frameIndex++;
			}
		}
		// The empty-list label is shown only when the page has no sires.
		if (frameIndex > 0)
		{
			active = false;
		}
		// Pool frames past the last sire are removed from the scroll view and hidden, so a short
		// page shows no leftover sires.
		for (; frameIndex < this.sireFrameObjectArray.Length; frameIndex++)
		{
			this.uiScrollView.RemoveItem(this.sireFrameObjectArray[frameIndex], false, true);
			this.sireFrameObjectArray[frameIndex].SetActive(false);
		}
		this.horseEmptyLabelObject.SetActive(active);
		// Only the first response after a reset sets the total and rebuilds the pager, so paging
		// within the same query keeps the pager as it is.
		if (this.totalHorseCount == -1)
		{
			this.totalHorseCount = httpConnectionBreedingSelect.totalHorseCount;
			this.pager.Refresh(this.totalHorseCount, true);
		}
		this.isSireDataEmpty = false;
		// Fires after every load, whether the page came from the cache or the network.
		if (this.connectionFinishedEventHandler != null)
		{
			this.connectionFinishedEventHandler();
		}
	}

	/// <summary>
	/// Tracks the broodmare detail frame: closed, animating between states, or open.
	/// </summary>
	private enum BROODMARE_DETAIL_STATE
	{
		STATE_CLOSE,
		STATE_FORM_CHANGE,
		STATE_OPEN
	}
}
