/*
 * Runs the club search screen, which finds clubs either by four dropdown conditions or by a name
 * with paged results. Start fills each popup from a ClubInformation dictionary and hooks up the
 * popup, tab and pager events. onFocus builds a fixed pool of hidden club frames and asks the
 * server whether the player already belongs to a club; if so, it leaves for the joined-club layer.
 * Each search stores its inputs in fields and sends a request, and both reply handlers pass the
 * club array to DrawScrollView, which reuses the pooled frames by result position. searchType and
 * isPageReset carry state between the tabs, the search buttons, the pager and the reply handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クラブ検索.
/// </summary>
public class LayerClubSearch : LayerClubBase
{
    /// <summary>
    /// 検索種別.
    /// </summary>
    public enum SEARCH_TYPE
    {
        /// <summary>
        /// OnPushTabButton selects this mode for tab index 0 and selects NAME for every other
        /// index.
        /// </summary>
        CONDITION = 0,
        NAME
    }

    //================================================================================
    // 定数(const)
    //================================================================================
    private const float TOP_DISTANCE        = 270.0f;   // 一番上の長さ.
    /// <summary>
    /// Size of the frame pool built in onFocus. DrawScrollView resets all of these frames on every
    /// redraw, so the pool must exist, with at least this many frames, whenever a search reply
    /// arrives.
    /// </summary>
    private const int   CLUB_VIEW_MAX_COUNT = 10;       // クラブの最大表示数.

    //================================================================================
    // 変数(SerializeField)
    //================================================================================
    [SerializeField]
    private UITab uiTabScript = null;
    /// <summary>
    /// OnPushTabButton shows the condition panel and the name panel one at a time.
    /// </summary>
    [SerializeField]
    private GameObject conditionSearchObject = null;
    [SerializeField]
    private GameObject nameSearchObject = null;
    [SerializeField]
    private UILabel searchNameLabel = null;
    /// <summary>
    /// The pager is shown only after a name search reply arrives. It is hidden again on focus and
    /// on every tab change.
    /// </summary>
    [SerializeField]
    private UIPager pager = null;
    /// <summary>
    /// Each popup's items are added in the enumeration order of its ClubInformation dictionary. The
    /// matching OnSubmit callback maps the selected index back through that same order.
    /// </summary>
    [SerializeField]
    private UIPopupListController playPeakTypePopupListController = null;
    [SerializeField]
    private UIPopupListController activityTypePopupListController = null;
    [SerializeField]
    private UIPopupListController joinRuleTypePopupListController = null;
    [SerializeField]
    private UIPopupListController requestTypePopupListController = null;

    //================================================================================
    // 変数
    //================================================================================
    private SEARCH_TYPE searchType;
    /// <summary>
    /// clubFrameResource is the prefab loaded in Start. clubFrameObjects is the pool created from
    /// it in onFocus and destroyed in onUnfocus.
    /// </summary>
    private UnityEngine.Object  clubFrameResource       = null;
    private List<GameObject> clubFrameObjects = new List<GameObject>();
    /// <summary>
    /// isPageReset is true when the next name search reply belongs to a new search, so the pager
    /// starts over. OnReceiveNameSearch clears it, so later page turns keep the pager's state.
    /// nameString holds the last submitted name, and every name search sends it.
    /// </summary>
    private bool isPageReset = true;
    private string nameString = string.Empty;

    //================================================================================
    // プロパティ( get / set )
    //================================================================================
    public ClubInformation.PLAY_PEAK_TYPE SelectedPlayPeakType { get; private set; }
    /// <summary>
    /// Like SelectedPlayPeakType, these keep the enum's default value until their popup reports an
    /// index in range. ConnectionConditionSearch sends all four as they stand.
    /// </summary>
    public ClubInformation.ACTIVITY_TYPE SelectedActivityType { get; private set; }
    public ClubInformation.JOIN_RULE_TYPE SelectedJoinRuleType { get; private set; }
    public ClubInformation.REQUEST_TYPE SelectedRequestType { get; private set; }

    //==============================================================================
    /**
     * Start関数.
     */
    protected override void Start()
    {
        // Each loop adds dictionary values in enumeration order, so popup index n stands for the
        // dictionary's nth key. The OnSubmit callbacks rely on this when they turn an index back
        // into a key.
        base.Start();

        foreach (var playPeakTypePair in ClubInformation.PlayPeakTypeDict)
        {
            this.playPeakTypePopupListController.AddItem(playPeakTypePair.Value);
        }
        this.playPeakTypePopupListController.OnSelectionChangedEvent += this.OnSubmitPlayPeakType;

        foreach (var activityTypePair in ClubInformation.ActivityTypeDict)
        {
            this.activityTypePopupListController.AddItem(activityTypePair.Value);
        }
        this.activityTypePopupListController.OnSelectionChangedEvent += this.OnSubmitActivityType;

        foreach (var joinRuleTypePair in ClubInformation.JoinRuleTypeDict)
        {
            this.joinRuleTypePopupListController.AddItem(joinRuleTypePair.Value);
        }
        this.joinRuleTypePopupListController.OnSelectionChangedEvent += this.OnSubmitJoinRuleType;

        foreach (var requestTypePair in ClubInformation.RequestTypeDict)
        {
            this.requestTypePopupListController.AddItem(requestTypePair.Value);
        }
        this.requestTypePopupListController.OnSelectionChangedEvent += this.OnSubmitRequestType;

        // イベント登録.
        this.uiTabScript.OnPushTabButtonEvent += this.OnPushTabButton;

        // Object取得.
        this.clubFrameResource = Resources.Load("prefabs/Layout/Club/ClubInformation");

        // Every pager handler receives the page index chosen by the pager and uses it only for
        // name searches.
        if(this.pager != null)
        {
            this.pager.OnPushButtonToFirstEvent += this.OnPushButtonPagerFirst;
            this.pager.OnPushButtonToBackEvent  += this.OnPushButtonPagerBack;
            this.pager.OnPushButtonToNextEvent  += this.OnPushButtonPagerNext;
            this.pager.OnPushButtonToLastEvent  += this.OnPushButtonPagerLast;
        }
    }

    /**
     * フォーカス開始.
     */
    public override void onFocus()
    {
        // このレイヤーで使用するオブジェクトを作成、スクロールビューに追加
        this.clubFrameObjects.Clear();
        // Each frame is parented to this layer and hidden. A frame is only shown and added to the
        // scroll view when DrawScrollView fills it with a result.
        for (int i = 0; i < CLUB_VIEW_MAX_COUNT; i++)
        {
            GameObject clubFrameObject = Instantiate(this.clubFrameResource) as GameObject;
            clubFrameObject.transform.SetParent(this.transform);
            clubFrameObject.transform.localScale = Vector3.one;

            ClubInformation clubInformation = clubFrameObject.GetComponent<ClubInformation>();

            // Removing each handler before adding it keeps a frame from holding the same handler
            // twice.
            clubInformation.OnPushButtonJoinEvent   -= this.ConfirmClubJoin;
            clubInformation.OnPushButtonJoinEvent   += this.ConfirmClubJoin;
            clubInformation.OnPushButtonCancelEvent -= this.ConfirmClubCancel;
            clubInformation.OnPushButtonCancelEvent += this.ConfirmClubCancel;

            clubFrameObject.SetActivateSafety(false);

            this.clubFrameObjects.Add(clubFrameObject);
        }

        // The pager stays hidden until a name search reply arrives.
        this.pager.gameObject.SetActivateSafety(false);

        // The first request on focus sends no parameters. In the shown code, OnReceiveClubSearch
        // reads only clubJoinFlag from its reply.
        HttpConnectionClubContents.ConnectionClubSearch connection = new HttpConnectionClubContents.ConnectionClubSearch();
        connection.initSendData<ConnectionBase.SendParameterBase>(null);
        LayerConnection.ConnectionStart(connection, this.OnReceiveClubSearch);
    }

    /**
     * クラブサーチ通信後の処理.
     */
    private void OnReceiveClubSearch(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionClubContents.ConnectionClubSearch connection = (HttpConnectionClubContents.ConnectionClubSearch)i_connection;
        
        // クラブに入っていた場合はひづかないように遷移
        if (connection.clubJoinFlag)
        {
            // A player already in a club is moved to the joined-club layer, and isReadyFocus is
            // left unset. If the scene or its layer name is missing, nothing happens and the layer
            // stays not ready.
            if(ClubScene != null && !string.IsNullOrEmpty(ClubScene.layerNameClubTopJoin))
            {
                this.SwitchLayer(ClubScene.layerNameClubTopJoin, false, true);
            }
            return;
        }
        
        // Only the path for a player without a club marks this layer ready.
        this.isReadyFocus = true;
    }

    /**
     * フォーカス終了.
     */
    public override void onUnfocus()
    {
        // このレイヤーで使用したオブジェクトを削除
        this.uiScrollView.RemoveAllItems();
        // Destroying the pooled frames here means onFocus must run again before DrawScrollView can
        // index them. OnDestroy also runs this cleanup.
        if (0 < this.clubFrameObjects.Count)
        {
            for (int i = 0; i < this.clubFrameObjects.Count; i++)
            {
                Destroy(this.clubFrameObjects[i]);
            }
            this.clubFrameObjects.Clear();
        }

        this.uiScrollView.ClipResize();

        base.onUnfocus();
    }

    /// <summary>
    /// オブジェクト破棄時コールバック関数.
    /// </summary>
    protected override void OnDestroy()
    {
        this.onUnfocus();
        base.OnDestroy();
    }

    /**
     * スクロールビュー上の長さ
     */
    protected override float CalculateScrollViewTop()
    {
        // Gives 270 - 140 = 130 as the scroll view top.
        return TOP_DISTANCE - 140f;
    }

    /// <summary>
    /// タブボタンを押した時のコールバック.
    /// </summary>
    private void OnPushTabButton(int i_buttonIndex, GameObject i_buttonObject)
    {
        // Every tab change clears the shown results, hides the pager and marks the next name reply
        // as a new search. Only the condition tab resets the scroll margin to zero.
        if(i_buttonIndex == 0)
        {
            this.searchType = SEARCH_TYPE.CONDITION;
            this.conditionSearchObject.SetActivateSafety(true);
            this.nameSearchObject.SetActivateSafety(false);
            this.uiScrollView.SetScrollFeasibleMargin(0f);
        }
        else
        {
            this.searchType = SEARCH_TYPE.NAME;
            this.conditionSearchObject.SetActivateSafety(false);
            this.nameSearchObject.SetActivateSafety(true);
        }
        this.uiScrollView.RemoveAllItems();
        this.pager.gameObject.SetActivateSafety(false);
        this.isPageReset = true;
    }

    /// <summary>
    /// 条件検索のボタンが押された時のコールバック.
    /// </summary>
    private void OnPushButtonConditionSearch(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // Condition replies never touch the pager, so this flag only matters to a later name
        // search reply.
        this.isPageReset = true;
        this.ConnectionConditionSearch();
    }

    /**
     * 条件検索通信
     */
    private void ConnectionConditionSearch()
    {
        // A condition search sends the four current selections and no page number, and its reply
        // is drawn without the pager.
        HttpConnectionClubContents.ConnectionClubConditionSearch.SendParameter defaultParameter = new HttpConnectionClubContents.ConnectionClubConditionSearch.SendParameter();
        defaultParameter.playPeakType    = this.SelectedPlayPeakType;
        defaultParameter.activityType    = this.SelectedActivityType;
        defaultParameter.joinRuleType    = this.SelectedJoinRuleType;
        defaultParameter.requestType     = this.SelectedRequestType;

        HttpConnectionClubContents.ConnectionClubConditionSearch connection = new HttpConnectionClubContents.ConnectionClubConditionSearch();
        connection.initSendData<HttpConnectionClubContents.ConnectionClubConditionSearch.SendParameter>(defaultParameter);
        LayerConnection.ConnectionStart(connection, this.OnReceiveConditionSearch);
    }

    /**
     * 条件検索で受信した時
     */
    private void OnReceiveConditionSearch(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionClubContents.ConnectionClubConditionSearch connection = (HttpConnectionClubContents.ConnectionClubConditionSearch)i_connection;

        // Results are drawn before the empty check. A null or empty array therefore clears the
        // list first and then shows the not-found dialog.
        this.DrawScrollView(connection.clubArrayJson);

        if(connection.clubArrayJson == null || connection.clubArrayJson.Count == 0)
        {
            Dialog.start(this.gameObject, -1000.0f, Dialog.STYLE.OK, "検索条件のクラブが見つかりませんでした。", string.Empty);
        }
    }

    /// <summary>
    /// 名前の入力が完了した時のコールバック.
    /// </summary>
    public void OnSubmitName(string i_inputString)
    {
        this.nameString = i_inputString;
    }

    /// <summary>
    /// 個別検索のボタンが押された時のコールバック.
    /// </summary>
    private void OnPushButtonNameSearch(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // A null or empty name stops here with a dialog and sends nothing. Otherwise the search
        // starts at page 1 as a new search.
        if(string.IsNullOrEmpty(this.nameString))
        {
            Dialog.start(this.gameObject, -1000.0f, Dialog.STYLE.OK, "検索文字が入力されていません。", string.Empty);
            return;
        }
        this.isPageReset = true;
        this.ConnectionNameSearach(1);
    }

    /**
     * 名前検索の通信
     */
    private void ConnectionNameSearach(int i_page)
    {
        // i_page is sent as given: 1 from the search button, or the index chosen through the
        // pager, always with the stored nameString.
        HttpConnectionClubContents.ConnectionClubNameSearch.SendParameter defaultParameter = new HttpConnectionClubContents.ConnectionClubNameSearch.SendParameter();
        defaultParameter.name               = this.nameString;
        defaultParameter.page               = i_page;

        HttpConnectionClubContents.ConnectionClubNameSearch connection = new HttpConnectionClubContents.ConnectionClubNameSearch();
        connection.initSendData<HttpConnectionClubContents.ConnectionClubNameSearch.SendParameter>(defaultParameter);
        LayerConnection.ConnectionStart(connection, this.OnReceiveNameSearch);
    }

    /**
     * 名前検索で受信した時
     */
    private void OnReceiveNameSearch(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionClubContents.ConnectionClubNameSearch connection = (HttpConnectionClubContents.ConnectionClubNameSearch)i_connection;

        this.DrawScrollView(connection.clubArrayJson);

        this.pager.gameObject.SetActivateSafety(true);
        // The pager is refreshed with the total club count from the reply. isPageReset is true
        // only for the first reply after a new search or a tab change. Clearing it afterwards lets
        // replies to page turns keep the pager's current position.
        this.pager.Refresh(connection.totalClubCount, this.isPageReset);
        this.isPageReset = false;

        if(connection.clubArrayJson == null || connection.clubArrayJson.Count == 0)
        {
            Dialog.start(this.gameObject, -1000.0f, Dialog.STYLE.OK, "検索条件のクラブが見つかりませんでした。", string.Empty);
        }
    }

    /**
     * スクロールビューを描画する.
     */
    private void DrawScrollView(JSONObject i_clubArrayJson)
    {
        // このレイヤーで使用したオブジェクトを削除
        this.uiScrollView.RemoveAllItems();

        // Every pooled frame is cleared and hidden first, so frames from a longer earlier result
        // do not stay visible. Example: a reply with 7 clubs followed by one with 3 leaves frames
        // 3 to 6 hidden.
        for (int i = 0; i < CLUB_VIEW_MAX_COUNT; i++)
        {
            this.clubFrameObjects[i].GetComponent<ClubInformation>().ResetData();
            this.clubFrameObjects[i].SetActivateSafety(false);
        }

        // クラブのアセット読み込み
        if (i_clubArrayJson != null)
        {
            // Result i is written into frame i. That frame is then shown and added to the scroll
            // view, and its UIPanel component is destroyed after it is added.
            for (int i = 0; i < i_clubArrayJson.Count; i++)
            {
                JSONObject clubJson = i_clubArrayJson[i];

                ClubInformation clubInformation = this.clubFrameObjects[i].GetComponent<ClubInformation>();
                clubInformation.ApplyData(ref clubJson);
                clubInformation.ApplyView();

                this.clubFrameObjects[i].SetActivateSafety(true);
                this.uiScrollView.AddItem(this.clubFrameObjects[i]);
                // UIPanelを削除しておく
                Destroy(this.clubFrameObjects[i].GetComponent<UIPanel>());
            }
        }

        // スクロールバーの調整
        if (this.uiScrollView.GetScrollHeight() <= this.uiScrollView.GetViewAreaHeight())
        {
            // 表示領域以上の高さがない場合はタブの設定だけ戻しておく
            this.uiScrollView.ClipResize();
        }
        else
        {
            // When the content is taller than the view, the clipping area is set from the top at a
            // width of 640. In name mode the pager item height is subtracted from the clipping
            // height. Example: a view height of 600 and a pager item height of 80 give 520.
            this.uiScrollView.ClipResize();
            float clippingAreaHeight = this.uiScrollView.GetViewAreaHeight();
            if(this.searchType == SEARCH_TYPE.NAME)
            {
                clippingAreaHeight -= this.pager.ItemSize.y;
            }
            this.uiScrollView.SetClippingAreaFromTop(new Vector2(640f, clippingAreaHeight));
        }
    }

    /// <summary>
    /// プレイピークタイプが変更された時のコールバック.
    /// </summary>
    private void OnSubmitPlayPeakType(int i_key)
    {
        // The key list is rebuilt from the same dictionary that filled the popup, so i_key maps to
        // the key at that popup position. Example: i_key 2 picks the third key. An index outside
        // the key range leaves the selection unchanged.
        List<ClubInformation.PLAY_PEAK_TYPE> keyList = new List<ClubInformation.PLAY_PEAK_TYPE>(ClubInformation.PlayPeakTypeDict.Keys);
        if(0 <= i_key && i_key < keyList.Count)
        {
            this.SelectedPlayPeakType = keyList[i_key];
        }
    }

    /// <summary>
    /// 活動タイプが変更された時のコールバック.
    /// </summary>
    private void OnSubmitActivityType(int i_key)
    {
        // Uses the same index-to-key mapping as OnSubmitPlayPeakType, here for the activity type.
        List<ClubInformation.ACTIVITY_TYPE> keyList = new List<ClubInformation.ACTIVITY_TYPE>(ClubInformation.ActivityTypeDict.Keys);
        if (0 <= i_key && i_key < keyList.Count)
        {
            this.SelectedActivityType = keyList[i_key];
        }
    }

    /// <summary>
    /// 参加規制タイプが変更された時のコールバック.
    /// </summary>
    private void OnSubmitJoinRuleType(int i_key)
    {
        // Uses the same index-to-key mapping as OnSubmitPlayPeakType, here for the join rule type.
        List<ClubInformation.JOIN_RULE_TYPE> keyList = new List<ClubInformation.JOIN_RULE_TYPE>(ClubInformation.JoinRuleTypeDict.Keys);
        if (0 <= i_key && i_key < keyList.Count)
        {
            this.SelectedJoinRuleType = keyList[i_key];
        }
    }

    /// <summary>
    /// 申請タイプが変更された時のコールバック.
    /// </summary>
    private void OnSubmitRequestType(int i_key)
    {
        // Uses the same index-to-key mapping as OnSubmitPlayPeakType, here for the request type.
        List<ClubInformation.REQUEST_TYPE> keyList = new List<ClubInformation.REQUEST_TYPE>(ClubInformation.RequestTypeDict.Keys);
        if (0 <= i_key && i_key < keyList.Count)
        {
            this.SelectedRequestType = keyList[i_key];
        }
    }

    /**
     * 先頭ページへボタンを押した時
     */
    protected virtual void OnPushButtonPagerFirst(int i_nextPageIndex)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // Requests the page chosen by the pager for the stored name.
        this.ConnectionNameSearach(i_nextPageIndex);
    }

    /**
     * 前のページへボタンを押した時
     */
    protected virtual void OnPushButtonPagerBack(int i_nextPageIndex)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // Page turns send a request only while the name tab is active. In condition mode the press
        // only plays the sound.
        if (this.searchType == SEARCH_TYPE.NAME)
        {
            this.ConnectionNameSearach(i_nextPageIndex);
        }            
    }

    /**
     * 次のページへボタンを押した時
     */
    protected virtual void OnPushButtonPagerNext(int i_nextPageIndex)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // Same as the back button: a request is sent only in name mode.
        if (this.searchType == SEARCH_TYPE.NAME)
        {
            this.ConnectionNameSearach(i_nextPageIndex);
        }
    }

    /**
     * 最後のページへボタンを押した時
     */
    protected virtual void OnPushButtonPagerLast(int i_nextPageIndex)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // Same as the back button: a request is sent only in name mode.
        if (this.searchType == SEARCH_TYPE.NAME)
        {
            this.ConnectionNameSearach(i_nextPageIndex);
        }
    }
}
