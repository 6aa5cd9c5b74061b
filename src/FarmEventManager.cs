/*
 * Queues farm-screen events and runs them one at a time when asked. Callers use the push methods,
 * which wrap an EVENT_ID and its arguments in an EventItem and send it to a login queue or a
 * general queue depending on its onLogin flag. executeEvent takes one item, login queue first, and
 * starts its action: a dialog or comment, a SendMessage to the layer object, a push of a web view
 * scene, or an HTTP request whose recv callback finishes the work. While EventRunFlag is set,
 * nothing is dequeued, so some events hold back every later one until a caller clears the flag.
 * The notice and honor dialogs, the minuscule web view and the roulette receive
 * LayerFarmStableStatus.executeNextEvent as their close or destroy hook, so the next item runs
 * after them.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A plain class, not a MonoBehaviour. The layer fields must be assigned from outside before
/// executeEvent reaches a case that uses them, because the constructor leaves them null.
/// </summary>
public class FarmEventManager {

    /// <summary>
    /// Each value selects one case in executeEvent's switch. NONE has no case, so an item still
    /// holding the default Id is dequeued and dropped with no action, and executeEvent still
    /// returns true.
    /// </summary>
    public enum EVENT_ID{
        NONE,
        GO_TITLE,
        GO_WEB_VIEW,
        GO_RACE_OFFLINE,
        GO_BORN,
        ERROR_CP_USE_ITEM,
        ERROR_CP_BUY_ITEM,
        IN_STABLE_MESSAGE,
        BREEDING_MESSAGE,
        HORSE_RECOVER,
        HORSE_REFRESH,
        HORSE_TRAINING_REFRESH,
        SELECT_HORSE,
        SECRETARY_REWARD,
        WEEK_EVENT_HORSE_CHILD_SALE,
        WEEK_EVENT_HORSE_MOTHER_SALE,
        WEEK_EVENT_HORSE_RACE_RETIRE,
        GO_HORSE_STATUS,
        TROPHY,
        ONLINE_RACE_OPEN,
        LOGIN_BONUS,
        HOME_EXTENTION,
        HORSE_COMMENT,
        RACE_VICTORY,
        OVERSEA_RACE,
        INFORMATION,
        SHOW_ATEAMID_TRANSLATE_ENTRY_POPUP,
        HOME_EXTENTION_BEFORE,
        GO_WEB_VIEW_FULLSCREEN,      /// なりゆきview_JSBridgeからのリクエストでアイテム購入をするフロア
        SHOW_NOTICE_DIALOG,          /// お知らせアイコンタップで表示するダイアログ
        LOGIN_BONUS2,                /// ログインボーナス2
        COMMON_UTP_DIALOG,           /// 共通ボタンを表示するダイアログ
        CHARACTER_TALK,              /// キャラ会話遷移
        ROULETTE,                    /// ログインルーレット
        TOWN_TUTORIAL,               /// 街チュートリアル
        SHOW_HONOR_ACHIEVE_DIALOG,   /// 表彰アイコンタップで表示するダイアログ
        SHOW_VIDEOAD_PROMOTE_DIALOG, /// VideoAd獲得用ダイアログ
        FINE_HORSE_SOUL_TUTORIAL,    /// 種牡馬の闘志チュートリアル
        CLUB_TUTORIAL,               /// クラブチュートリアル
        SHOW_MINUSCULE_DIALOG        /// 訴求ダイアログ（min_239）
    };

    /// <summary>
    /// One queued request. Id chooses the action, and the other fields are general-purpose
    /// arguments that each push method fills as its event needs.
    /// </summary>
    public class EventItem {
        public EVENT_ID Id;
        /// <summary>
        /// Together and Power are set only by pushEventTraning; no case in executeEvent reads them.
        /// </summary>
        public int Together;
        public int Power;
        /// <summary>
        /// Despite its name, this also carries non-horse values: pushSecretaryReward stores its lv
        /// here, and the SECRETARY_REWARD case passes it on as the first number.
        /// </summary>
        public int horseId;
        /// <summary>
        /// Second integer argument. pushSecretaryReward puts clearLv here, and pushGoRaceOffline
        /// stores its raceId here.
        /// </summary>
        public int arg2;
        /// <summary>
        /// Only pushHorseComment sets this, and init leaves it untouched, so other items carry
        /// null.
        /// </summary>
        public Hashtable ht;
        /// <summary>
        /// Routes the item in pushEvent: true puts it on the login queue, which getEvent drains
        /// before the general queue. SHOW_NOTICE_DIALOG also forwards it to its request.
        /// </summary>
        public bool onLogin;

        public EventItem() {
            init();
        }

        /// <summary>
        /// Resets to the defaults that every push method starts from: Id NONE, counters 0, horseId
        /// and arg2 -1, onLogin false.
        /// </summary>
        public void init() {
            Id = EVENT_ID.NONE;
            Together = 0;
            Power = 0;
            horseId = -1;
            arg2 = -1;
            onLogin = false;
        }
    }

    /// <summary>
    /// Non-generic Queue of EventItem objects for events pushed with onLogin false, taken in FIFO
    /// order once the login queue is empty.
    /// </summary>
    Queue eventQueue;
    /// <summary>
    /// Events pushed with onLogin true. getEvent checks this queue first, so a login item pushed
    /// late still runs before any item already waiting in eventQueue.
    /// </summary>
    Queue loginEventQueue;
    /// <summary>
    /// Blocks getEvent while true. executeEvent sets it for GO_TITLE, GO_BORN and the three horse
    /// HTTP events, and only setEventRunFlag or clearEventFlag reset it; no recv callback here
    /// clears it.
    /// </summary>
    bool EventRunFlag;

    /// <summary>
    /// Target of most SendMessage calls and callback registrations, and the parent passed to the
    /// dialogs. Several cases also expect a LayerFarmStableStatus component on it.
    /// </summary>
    public GameObject layer;
    /// <summary>
    /// Parent for the Comment speech bubbles started by the tutorial and unlock events.
    /// </summary>
    public GameObject layerUp;
    public GameObject layerBottom;
    /// <summary>
    /// Last notice or honor dialog created. Both recv callbacks overwrite this one field, and
    /// hasNoticeDialogBox reports on it.
    /// </summary>
    GameObject noticeDialogBox = null;
    /// <summary>
    /// Parent for the notice and honor dialogs. Each push method for those events overwrites it, so
    /// if several are queued, all of them use the parent from the latest push.
    /// </summary>
    GameObject noticeDialogBoxParent = null;
    /// <summary>
    /// Layer pushed by the ROULETTE event, kept so that hasRoulette can report it.
    /// </summary>
    GameObject roulette = null;

    //--------------------------------

    public FarmEventManager() {
        // Both queues start empty and the run flag starts clear, so the first executeEvent call
        // can dequeue right away.
        eventQueue = new Queue();
        loginEventQueue = new Queue();
        EventRunFlag = false;
    }

    /// <summary>
    /// Lets outside code hold or release the queue; passing true stops getEvent from dequeuing
    /// until the flag is cleared again.
    /// </summary>
    public void setEventRunFlag(bool b) {
        EventRunFlag = b;
    }

    /// <summary>
    /// Returns null both when blocked and when both queues are empty, so executeEvent cannot tell
    /// these cases apart and returns false for either.
    /// </summary>
    EventItem getEvent() {
        // イベント中は取得を許可しない
        if (EventRunFlag == true) {
            return null;
        }
                
        // Login queue has strict priority: while it holds an item, the general queue is not
        // touched.
        if (loginEventQueue.Count > 0) {
            return loginEventQueue.Dequeue() as EventItem;
        } else if (eventQueue.Count > 0) {
            return eventQueue.Dequeue() as EventItem;
        }

        return null;
    }

    /// <summary>
    /// Runs at most one event per call. Returns true when an item was dequeued and dispatched, and
    /// false when nothing was taken because of a deep-link launch, a set run flag or empty queues.
    /// Most cases only start asynchronous work, so the event finishes after this returns.
    /// </summary>
    public bool executeEvent() {

        // プッシュ通知へのディープリンクの起動時はイベント実行しない
        if (CustomUrlSchemePluginBridge.isLaunchFromUrlSchemeUsePlayerPrefs()) {
            // Returning before getEvent leaves both queues intact, so the items run on a later
            // call.
            return false;
        }

        // The item is removed from its queue here, before its action runs, so a case that finds
        // nothing to do still consumes it.
        EventItem item = getEvent();
        if (item != null) {
            switch(item.Id) {
            case EVENT_ID.GO_TITLE:
                // The dialog names goTitleCallBack as its OK handler. Setting the flag afterwards
                // stops any later queued event from starting behind the dialog.
                Dialog.start(layer, -150, Dialog.STYLE.OK, "接続が切れました\nタイトル画面に戻ります", "goTitleCallBack", null);
                EventRunFlag = true;
                break;
            case EVENT_ID.GO_WEB_VIEW:
            {
                // Only the request is started here; recvGoWebView fills the web view settings from
                // the server response and pushes the scene.
                HttpConnectionGetWebViewUrl script = new HttpConnectionGetWebViewUrl();
                script.initSendData();
                HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvGoWebView);
                LayerConnection.ConnectionStart(script, callBack);
                break;
            }
            case EVENT_ID.GO_WEB_VIEW_FULLSCREEN:
            {
                // Sends the same request as GO_WEB_VIEW, but the response goes to
                // recvGoWebViewFullScreen, which overrides the button flags.
                HttpConnectionGetWebViewUrl script = new HttpConnectionGetWebViewUrl();
                script.initSendData();
                HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvGoWebViewFullScreen);
                LayerConnection.ConnectionStart(script, callBack);
                break;
            }
            case EVENT_ID.GO_RACE_OFFLINE:
                // This case passes no argument, so the raceId that pushGoRaceOffline stored in
                // arg2 is not forwarded.
                layer.SendMessage("goRaceOffline");
                break;
            case EVENT_ID.GO_BORN:
                // The flag is set after the scene change starts, so no further event is dequeued
                // until a caller clears it.
                SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneBorn", true, true, true);
                EventRunFlag = true;
                break;
            case EVENT_ID.ERROR_CP_USE_ITEM:
                // Both action-point errors send the same message and differ only in the prompt
                // text passed to the layer.
                layer.SendMessage("goRecoverActionPoint", "行動ポイントが足りません\nアイテム使用しますか？");
                break;
            case EVENT_ID.ERROR_CP_BUY_ITEM:
                layer.SendMessage("goRecoverActionPoint", "行動ポイントが足りません\nアイテムを購入して使用しますか？");
                break;
            case EVENT_ID.IN_STABLE_MESSAGE:
                // horseId holds the id given to pushInStableMessage, or -1 if the item was built
                // some other way.
                layer.SendMessage("goInStabelMessage", item.horseId);
                break;
            case EVENT_ID.BREEDING_MESSAGE:
                layer.SendMessage("goBreedingMessage", item.horseId);
                break;
            case EVENT_ID.HORSE_TRAINING_REFRESH:
            {
                // The three horse events share one request type and differ only in the integer
                // passed to initSendData (2 here, 0 for HORSE_RECOVER, 1 for HORSE_REFRESH) and in
                // the callback that gets the response.
                HttpConnectionFarmHorseRecover script = new HttpConnectionFarmHorseRecover();
                script.initSendData(2);
                HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvHorseTrainingRefresh);
                LayerConnection.ConnectionStart(script, callBack);

                // Blocks the queue while the request is in flight. recvHorseTrainingRefresh does
                // not clear the flag, so the receiver of goHorseTrainingRefresh or other outside
                // code must clear it.
                EventRunFlag = true;
                }
                break;
            case EVENT_ID.HORSE_RECOVER:
            {
                HttpConnectionFarmHorseRecover script = new HttpConnectionFarmHorseRecover();
                script.initSendData(0);
                HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvHorseRecover);
                LayerConnection.ConnectionStart(script, callBack);    
                
                EventRunFlag = true;
            }
                break;
            case EVENT_ID.HORSE_REFRESH:
            {
                HttpConnectionFarmHorseRecover script = new HttpConnectionFarmHorseRecover();
                script.initSendData(1);
                HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvHorseRefresh);
                LayerConnection.ConnectionStart(script, callBack);

                EventRunFlag = true;
            }
                break;
            case EVENT_ID.SELECT_HORSE:
                layer.SendMessage("goSelectHorse", item.horseId);
                break;
            case EVENT_ID.SECRETARY_REWARD:
            {
                // For this event horseId and arg2 hold the lv and clearLv from
                // pushSecretaryReward. The dialog calls setSendNextWeekFlag on the layer through
                // the registered callback.
                GameObject d = DialogSecretaryMission.startReward(layer, -150, item.horseId, item.arg2);
                DialogSecretaryMission ds = d.GetComponent<DialogSecretaryMission>();
                ds.setCallBack(layer, "setSendNextWeekFlag");
            }
                break;
            case EVENT_ID.WEEK_EVENT_HORSE_CHILD_SALE:
                // The three weekly sale and retire events write the shared web view settings
                // first, then disable the current scene and push sceneWebView. They differ only in
                // the title and page path; each hides the close button and shows the back button.
                SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "仔馬売却";
                SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                SingletonMonoBehaviour<DataManager>.Instance.webView.page = "horse/foal";
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
                SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
                break;
            case EVENT_ID.WEEK_EVENT_HORSE_MOTHER_SALE:
                SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "牝馬売却";
                SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                SingletonMonoBehaviour<DataManager>.Instance.webView.page = "horse/broodmare";
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
                SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
                break;
            case EVENT_ID.WEEK_EVENT_HORSE_RACE_RETIRE:
                // The retire page is opened with an empty title, unlike the two sale pages.
                SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "";
                SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                SingletonMonoBehaviour<DataManager>.Instance.webView.page = "horse/racehorse";
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
                SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
                break;
            case EVENT_ID.TROPHY:
            {
                // Only fetches the trophy data; recvTrophy builds the dialog from the response.
                HttpConnectionFarmGetTrophyInfo script = new HttpConnectionFarmGetTrophyInfo();
                script.initSendData();
                LayerConnection.ConnectionStart(script, new HttpConnection.CallBack(recvTrophy));
            }
                break;
            case EVENT_ID.ONLINE_RACE_OPEN:
                {
                    // The three lines are passed together to one Comment, which is moved to a
                    // fixed local position under layerUp. When it finishes,
                    // sendOnlineRaceTutolialFinish is called on layer.
                    String[] buff = {"重賞レースに勝ったことで、VSモードの一部が開放されました。", "VSレースに挑んでみましょう！", "全国のオーナーと、最強馬を決する、果て無き戦いが始まります！"};
                    GameObject d = Comment.start(layerUp, -150, buff, "common_message_face_0_0", true);
                    d.transform.localPosition = new Vector3(0, 700, -150);
                    Comment c = d.GetComponent<Comment>();
                    c.setCallBack(layer, "sendOnlineRaceTutolialFinish");
                }    
                break;
            case EVENT_ID.LOGIN_BONUS:
                // Same scene push as the weekly events, but with both the close and back buttons
                // hidden.
                SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "ログインボーナス";
                SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                SingletonMonoBehaviour<DataManager>.Instance.webView.page = "loginbonus/index";
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = false;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
                SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
                break;
            case EVENT_ID.LOGIN_BONUS2:
                {
                    // Loads and instantiates the prefab, then hands the layer and this manager to
                    // its LoginBonus2Manager. The cast and GetComponent assume the prefab exists
                    // and carries that component.
                    GameObject managerObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/LoginBonus2Manager"));
                    LoginBonus2Manager manager = managerObj.GetComponent<LoginBonus2Manager>();
                    manager.Init(layer, this);
                }
                break;
            case EVENT_ID.COMMON_UTP_DIALOG:
                {
                    // Same pattern as LOGIN_BONUS2 with a different prefab and InitManager as the
                    // entry call.
                    GameObject managerObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/CommonUtpDialogManager"));
                    CommonUtpDialogManager manager = managerObj.GetComponent<CommonUtpDialogManager>();
                    manager.InitManager(layer, this);
                }
                break;
            //ホーム拡張実行中
            case EVENT_ID.HOME_EXTENTION:
                {
                    // Fetches home extension info; recvExtention turns it into a
                    // DialogHomeExtension.
                    HttpConnectionFarmGetHomeExtentionInfo script = new HttpConnectionFarmGetHomeExtentionInfo();
                    script.initSendData();
                    HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvExtention);
                    LayerConnection.ConnectionStart(script, callBack);    
                }
                break;
            //ホーム拡張開始前（FA、拡張カード完了）
            case EVENT_ID.HOME_EXTENTION_BEFORE:
                {
                    // Uses a separate request, but the response fills the same keys as
                    // HOME_EXTENTION; recvExtentionBefore shows it through a
                    // DialogHomeExtensionBefore component.
                    HttpConnectionFarmGetHomeExtentionBeforeNotice script = new HttpConnectionFarmGetHomeExtentionBeforeNotice();
                    script.initSendData();
                    HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvExtentionBefore);
                    LayerConnection.ConnectionStart(script, callBack);    
                }
                break;
            case EVENT_ID.HORSE_COMMENT:
                // The Hashtable from pushHorseComment is passed to the layer as-is, without a
                // copy.
                layer.SendMessage("goHorseComment", item.ht);
                break;
            case EVENT_ID.RACE_VICTORY:
                {
                    // The response decides whether anything is shown:
                    // recvGetOverseaRaceVictoryComment returns early when the server sends race id
                    // -1.
                    HttpConnectionFarmGetOverseaRaceVictoryComment script = new HttpConnectionFarmGetOverseaRaceVictoryComment();
                    script.initSendData();
                    HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvGetOverseaRaceVictoryComment);
                    LayerConnection.ConnectionStart(script, callBack);
                }
                break;
            case EVENT_ID.OVERSEA_RACE:
                layer.SendMessage("goOverseaRaceMessage");
                break;
            case EVENT_ID.INFORMATION:
                // The page path ends with the platform id from UtilityProject, and both the close
                // and back buttons are shown.
                SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = "お知らせ";
                SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                SingletonMonoBehaviour<DataManager>.Instance.webView.page = "news/index?platformid=" + UtilityProject.getPlatformId();
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
                SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
                break;
            case EVENT_ID.SHOW_ATEAMID_TRANSLATE_ENTRY_POPUP:
                // Looks the layer up by the name Unity gives an instantiated clone. If no such
                // object exists or it lacks the component, nothing is shown, but the item is still
                // consumed and true is returned.
                GameObject stableStatus = GameObject.Find("layerFarmStableStatus(Clone)");
                if (stableStatus != null) {
                    LayerFarmStableStatus layerFarmStableStatus = stableStatus.GetComponent<LayerFarmStableStatus>();
                    if (layerFarmStableStatus != null) {
                        layerFarmStableStatus.showZaltevikIdTranslateEntryDialog();
                    }
                }
                break;
            case EVENT_ID.SHOW_NOTICE_DIALOG:
                {
                    HttpConnectionGetNoticeResource script = new HttpConnectionGetNoticeResource();
                    // onLogin is forwarded, so a notice pushed through pushShowNoticeDialogOnLogin
                    // sends true with its request, and one pushed through pushShowNoticeDialog
                    // sends false.
                    script.initSendData("farm/getNoticeResource", item.onLogin);
                    HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvNoticeResource);
                    LayerConnection.ConnectionStart(script, callBack);
                }
                break;
            case EVENT_ID.SHOW_MINUSCULE_DIALOG:
                {
                    // The launched view is moved to local z -10. Its OnDestroyEvent is chained to
                    // executeNextEvent on the layer's LayerFarmStableStatus, so closing the view
                    // runs the next queued item.
                    GameObject go = webView.Launch("sceneMinusculeWebView", string.Empty, "farm/showMinusculeDialog", false, false, false);
                    go.transform.SetLocalPositionZ(-10);
                    SceneMinusculeWebView sceneMinusculeWebView = go.GetComponent<SceneMinusculeWebView>();
                    sceneMinusculeWebView.OnDestroyEvent += layer.GetComponent<LayerFarmStableStatus>().executeNextEvent;
                }
                break;
            case EVENT_ID.CHARACTER_TALK:
                {
                    // Only the talk id is fetched here; recvGoCharacterTalk stores it and switches
                    // scenes.
                    HttpConnectionGetCharacterTalkId script = new HttpConnectionGetCharacterTalkId();
                    script.initSendData();
                    HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvGoCharacterTalk);
                    LayerConnection.ConnectionStart(script, callBack);
                }
                break;
            case EVENT_ID.ROULETTE:
                {
                    // The roulette layer is pushed through LayerFarmStableStatus and kept in the
                    // roulette field. Its destroy event runs the next queued item, so the queue
                    // continues once it closes.
                    LayerFarmStableStatus layerFarmStableStatus = layer.GetComponent<LayerFarmStableStatus>();
                    roulette = layerFarmStableStatus.pushLayer("layerRoulette");
                    roulette.GetComponent<LayerRoulette>().OnDestroyEvent += layerFarmStableStatus.executeNextEvent;
                    roulette.transform.SetLocalPositionZ(-200);
                }
                break;
            case EVENT_ID.TOWN_TUTORIAL:
                {
                    // A one-line Comment placed like the other tutorial bubbles;
                    // sendTownTutolialFinish on layer is its finish callback.
                    string[] buff = { "おや？オーナー、街の方がなんだか騒がしいですね。\n一緒に行ってみませんか？" };
                    GameObject d = Comment.start(layerUp, -150, buff, "common_message_face_0_0", true);
                    d.transform.localPosition = new Vector3(0, 700, -150);
                    Comment c = d.GetComponent<Comment>();
                    c.setCallBack(layer, "sendTownTutolialFinish");
                }
                break;
            case EVENT_ID.SHOW_HONOR_ACHIEVE_DIALOG:
                {
                    // The honor dialog is created only if recvShowAchieveHonor gets an image name
                    // back.
                    HttpConnectionAchieveHonor script = new HttpConnectionAchieveHonor();
                    script.initSendData();
                    HttpConnection.CallBack callBack = new HttpConnection.CallBack(recvShowAchieveHonor);
                    LayerConnection.ConnectionStart(script, callBack);
                }
                break;
            case EVENT_ID.SHOW_VIDEOAD_PROMOTE_DIALOG:
                {
                    LayerFarmStableStatus layerFarmStableStatus = layer.GetComponent<LayerFarmStableStatus>();
                    // Asks the farm menu's VideoAdPromoter to show its prompt; nothing here waits
                    // for it or chains the next event.
                    layerFarmStableStatus.FarmMenu.VideoAdPromoter.Promote(-200);
                }
                break;
            case EVENT_ID.FINE_HORSE_SOUL_TUTORIAL:
                {
                    // When this comment finishes, launchFineHorseSoulTutoriallWebView is called on
                    // layer.
                    String[] buff = { "オーナー!\n種牡馬の新たな力が解放されたみたいですよ！", "早速体験してみましょう！" };
                    GameObject d = Comment.start(layerUp, -150, buff, "common_message_face_0_0", true);
                    d.transform.localPosition = new Vector3(0, 700, -150);
                    Comment c = d.GetComponent<Comment>();
                    c.setCallBack(layer, "launchFineHorseSoulTutoriallWebView");
                }
                break;
            case EVENT_ID.CLUB_TUTORIAL:
                {
                    String[] buff = { "GⅠレースに2勝したことで、クラブ機能が開放されました。", "まずはクラブページに行ってみましょう！" };
                    GameObject d = Comment.start(layerUp, -150, buff, "common_message_face_0_0", true);
                    d.transform.localPosition = new Vector3(0, 700, -150);
                    Comment c = d.GetComponent<Comment>();
                    // The finish callback is registered only when layer has a
                    // LayerFarmStableStatus; otherwise the comment is still shown but calls
                    // nothing when done.
                    LayerFarmStableStatus layerFarmStableStatus = layer.GetComponent<LayerFarmStableStatus>();
                    if (layerFarmStableStatus != null) {
                        c.setCallBack(layer, "SendClubTutorialFinish");
                    }
                }
                break;
            }

            // Reached for every dequeued item, including IDs with no case, so true only means an
            // item was consumed.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Completion callback for GO_WEB_VIEW. Unlike the fixed-page cases, the title, app, page and
    /// both button flags all come from the server response.
    /// </summary>
    private void recvGoWebView(HttpConnectionScriptBase script) {
        HttpConnectionGetWebViewUrl s = script as HttpConnectionGetWebViewUrl;
        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = s.titleName;
        SingletonMonoBehaviour<DataManager>.Instance.webView.apps = s.apps;
        SingletonMonoBehaviour<DataManager>.Instance.webView.page = s.page;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = s.btnClose;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = s.btnBack;
        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
    }

    /// <summary>
    /// Takes the title, app and page from the response but overrides the buttons (close shown, back
    /// hidden) and sets the tutorial and fullscreen flags before pushing the scene.
    /// </summary>
    private void recvGoWebViewFullScreen(HttpConnectionScriptBase script) {
        HttpConnectionGetWebViewUrl s = script as HttpConnectionGetWebViewUrl;
        SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = s.titleName;
        SingletonMonoBehaviour<DataManager>.Instance.webView.apps = s.apps;
        SingletonMonoBehaviour<DataManager>.Instance.webView.page = s.page;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = false;
        SingletonMonoBehaviour<DataManager>.Instance.webView.tutorialFlag = true;
        SingletonMonoBehaviour<DataManager>.Instance.webView.fullscreenFlag = true;
        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
    }

    /// <summary>
    /// 育成：追い切り更新
    /// </summary>
    /// <param name="script"></param>
    private void recvHorseTrainingRefresh(HttpConnectionScriptBase script) {
        // The receiver of goHorseTrainingRefresh reads the list by position, so the order horseId,
        // weightLimit, itemList, firstFlag must stay in step with it.
        HttpConnectionFarmHorseRecover s = script as HttpConnectionFarmHorseRecover;

        ArrayList list = new ArrayList();
        list.Add(s.horseId);
        list.Add(s.weightLimit);
        list.Add(s.itemList);
        list.Add(s.firstFlag);
        layer.SendMessage("goHorseTrainingRefresh", list);    
    }

    /// <summary>
    /// 育成：ポイント回復
    /// </summary>
    /// <param name="script"></param>
    private void recvHorseRecover(HttpConnectionScriptBase script) {
        HttpConnectionFarmHorseRecover s = script as HttpConnectionFarmHorseRecover;

        // Builds only three elements (horseId, weightLimit, itemList) with no firstFlag, so index
        // 3 does not exist for goHorseRecover's receiver.
        ArrayList list = new ArrayList();
        list.Add(s.horseId);
        list.Add(s.weightLimit);
        list.Add(s.itemList);
        layer.SendMessage("goHorseRecover", list);    
    }

    /// <summary>
    /// 育成：馬情報更新
    /// </summary>
    /// <param name="script"></param>
    private void recvHorseRefresh(HttpConnectionScriptBase script) {
        HttpConnectionFarmHorseRecover s = script as HttpConnectionFarmHorseRecover;

        // Same four-element order as the training refresh: horseId at 0, weightLimit at 1,
        // itemList at 2, firstFlag at 3.
        ArrayList list = new ArrayList();
        list.Add(s.horseId);
        list.Add(s.weightLimit);
        list.Add(s.itemList);
        list.Add(s.firstFlag);
        layer.SendMessage("goHorseRefresh", list);    
    }

    /// <summary>
    /// トロフィー
    /// </summary>
    /// <param name="script"></param>
    private void recvTrophy(HttpConnectionScriptBase script) {
        HttpConnectionFarmGetTrophyInfo s = script as HttpConnectionFarmGetTrophyInfo;

        // Hashtable.Add throws on a duplicate key, so each key may be added only once;
        // DialogTrophy reads the values by these key strings.
        Hashtable ht = new Hashtable();
        ht.Add("id", s.id);
        ht.Add("name", s.name);
        ht.Add("type", s.type);
        ht.Add("lv", s.lv);
        ht.Add("medal", s.medal);
        ht.Add("system_comment", s.system_comment);
        ht.Add("reward_comment", s.reward_comment);

        DialogTrophy.start(layer, -150, ht);
    }

    /// <summary>
    /// エクステンション
    /// </summary>
    /// <param name="script"></param>
    private void recvExtention(HttpConnectionScriptBase script) {
        HttpConnectionFarmGetHomeExtentionInfo s = script as HttpConnectionFarmGetHomeExtentionInfo;

        // Packs the response into the key set that DialogHomeExtension reads; the second counters
        // use the same names with a 2 suffix.
        Hashtable ht = new Hashtable();
        ht.Add("type", s.type);
        ht.Add("lv", s.lv);
        ht.Add("shell", s.shell);
        ht.Add("medal", s.medal);
        ht.Add("year", s.year);
        ht.Add("nowCount", s.nowCount);
        ht.Add("nowMax", s.nowMax);
        ht.Add("cancelMax", s.cancelMax);
        ht.Add("nowCount2", s.nowCount2);
        ht.Add("nowMax2", s.nowMax2);
        ht.Add("cancelMax2", s.cancelMax2);

        DialogHomeExtension.start(layer, -150, ht);
    }
    

    /// <summary>
    /// Fills exactly the same keys as recvExtention, but shows them through a
    /// DialogHomeExtensionBefore component added to a new GameObject instead of a static start
    /// call.
    /// </summary>
    private void recvExtentionBefore(HttpConnectionScriptBase script) {
        HttpConnectionFarmGetHomeExtentionBeforeNotice s = script as HttpConnectionFarmGetHomeExtentionBeforeNotice;
        Hashtable ht = new Hashtable();
        ht.Add("type", s.type);
        ht.Add("lv", s.lv);
        ht.Add("shell", s.shell);
        ht.Add("medal", s.medal);
        ht.Add("year", s.year);
        ht.Add("nowCount", s.nowCount);
        ht.Add("nowMax", s.nowMax);
        ht.Add("cancelMax", s.cancelMax);
        ht.Add("nowCount2", s.nowCount2);
        ht.Add("nowMax2", s.nowMax2);
        ht.Add("cancelMax2", s.cancelMax2);

        // The new object is created at the scene root; Show receives layer as well as the data.
        GameObject go = new GameObject("DialogHomeExtensionBefore");
        DialogHomeExtensionBefore dialogHomeExtensionBefore = go.AddComponent<DialogHomeExtensionBefore>();
        dialogHomeExtensionBefore.Show(layer, ht);        
    }

    private void recvGetOverseaRaceVictoryComment(HttpConnectionScriptBase script) {
        HttpConnectionFarmGetOverseaRaceVictoryComment s = script as HttpConnectionFarmGetOverseaRaceVictoryComment;

        // A race id of -1 in the response means there is no victory to show, so nothing is created
        // and the layer gets no message.
        if (s.recvRaceId == -1) {
            return;
        }
        
        GameObject raceVictoryCommentObject = new GameObject();
        raceVictoryCommentObject.name = "raceVictoryCommentObject";
        
        // Unity's bool conversion is true for a live object, so this passes for the object just
        // created above.
        if (raceVictoryCommentObject) {
            //メッセージ前に海外遠征中のオーナーコメントを出しておく
            layer.SendMessage("raceWinCommentStart");
            // The component is added before anchorUp and raceId are set, and those values are set
            // within this same call.
            raceVictoryCommentObject.AddComponent<DialogWinCommnent>();
            raceVictoryCommentObject.GetComponent<DialogWinCommnent>().anchorUp = layer;
            raceVictoryCommentObject.GetComponent<DialogWinCommnent>().raceId = s.recvRaceId;
        }    
    }

    /// <summary>
    /// ログイン時情報取得
    /// </summary>
    /// <param name="script"></param>
    private void recvLoginInfoUrl(HttpConnectionScriptBase script) {
        // Reads one response field, url. An empty or missing url only marks the home screen for
        // update; a value without an http prefix is treated as a web view page path; anything else
        // is passed to Application.OpenURL.
        HttpConnectionFarmGetLoginInfoUrl s = script as HttpConnectionFarmGetLoginInfoUrl;

        // Cleared on every response, whichever branch follows.
        SingletonMonoBehaviour<DataManager>.Instance.appInfo.informationFlag = false;

        if (s.url == null || s.url == string.Empty ) {
            SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag = true;
        } else {
            // For example, a url of "news/index" is not opened directly: it becomes the page of
            // the in-app web view, which is shown with both buttons and without the social network
            // UI.
            if (!s.url.StartsWith("http")) {
                SingletonMonoBehaviour<DataManager>.Instance.webView.titlName = s.title;
                SingletonMonoBehaviour<DataManager>.Instance.webView.apps = "web";
                SingletonMonoBehaviour<DataManager>.Instance.webView.page = s.url;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonClose = true;
                SingletonMonoBehaviour<DataManager>.Instance.webView.buttonBack = true;
                SingletonMonoBehaviour<DataManager>.Instance.webView.withSocialNetworkUI = false;
                SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
                SingletonMonoBehaviour<SceneManager>.Instance.push("sceneWebView", false);
            } else {
                Application.OpenURL(s.url);
            }
        }
    }

    void recvNoticeResource(HttpConnectionScriptBase script) {
        HttpConnectionGetNoticeResource resourceData = script as HttpConnectionGetNoticeResource;
        // When no images arrive, no dialog is created and executeNextEvent is not handed on, so
        // nothing here starts the next queued event.
        if (resourceData.noticeImages != null && resourceData.noticeImages.Length > 0) {
            Action onClose = null;
            // onClose stays null unless layer carries a LayerFarmStableStatus; the dialog then
            // gets no close hook and the queue is not advanced from here.
            if (layer != null) {
                LayerFarmStableStatus stableLayer = layer.GetComponent<LayerFarmStableStatus>();
                if (stableLayer != null) {
                    onClose = stableLayer.executeNextEvent;
                }
            }
            // Uses the parent stored by the last pushShowNoticeDialog call; the result is kept in
            // noticeDialogBox for hasNoticeDialogBox.
            noticeDialogBox = UtilityUIFunction.CreateNoticeDialogBox(noticeDialogBoxParent, new Vector3(0f, 0f, -920f));
            noticeDialogBox.GetComponent<NoticeDialogBox>().ShowsWithDownload(resourceData.noticeImages, onClose);
        }
    }

    /// <summary>
    /// キャラ会話遷移：会話ID取得
    /// </summary>
    /// <param name="script"></param>
    private void recvGoCharacterTalk(HttpConnectionScriptBase script)
    {
    
        // Completion callback for CHARACTER_TALK. The talk id is written to DataManager before the
        // push, so it is already set when the talk scene is pushed.
        HttpConnectionGetCharacterTalkId s = script as HttpConnectionGetCharacterTalkId;
        
        //会話ID格納
        SingletonMonoBehaviour<DataManager>.Instance.characterTalkInfo.talk_id = s.talk_id;
        
        //会話シーンへ遷移
        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneCharacterTalk", false);
    }

    void recvShowAchieveHonor(HttpConnectionScriptBase script) {
        HttpConnectionAchieveHonor achieveData = script as HttpConnectionAchieveHonor;
        // An empty image name means there is no honor to show: the method returns before creating
        // anything or wiring executeNextEvent.
        if (string.Equals(achieveData.Img, string.Empty)) { return; }
        Action onClose = null;
        if (layer != null) {
            LayerFarmStableStatus stableLayer = layer.GetComponent<LayerFarmStableStatus>();
            if (stableLayer != null) {
                onClose = stableLayer.executeNextEvent;
            }
        }
        // Reuses noticeDialogBox, so hasNoticeDialogBox also reports this honor window. The count
        // label is set before ShowsWithDownload is called.
        noticeDialogBox = UtilityUIFunction.CreateHonorDialogWindow(noticeDialogBoxParent, new Vector3(0f, 0f, -920f));
        noticeDialogBox.GetComponent<HonorDialogWindow>().SetOtherLabel(achieveData.Count); //受賞ダイアログ内の賞回数
        noticeDialogBox.GetComponent<HonorDialogWindow>().ShowsWithDownload(achieveData.Img, onClose);
    }

    /// <summary>
    /// Uses Unity's overloaded null check, so a dialog that has been destroyed also reports false.
    /// </summary>
    public bool hasNoticeDialogBox() {
        return noticeDialogBox != null;
    }

    /// <summary>
    /// Same Unity null check: once the roulette layer is destroyed this returns false, even though
    /// the field still holds a reference.
    /// </summary>
    public bool hasRoulette() {
        return roulette != null;
    }

    //--------------------------

    public void clearEventFlag() {
        // Same effect as setEventRunFlag(false); the queue can be dequeued again on the next
        // executeEvent call.
        EventRunFlag = false;
    }

    /// <summary>
    /// True while an event that blocks the queue is still in progress.
    /// </summary>
    public bool getEventFlag() {
        return EventRunFlag;
    }

    /// <summary>
    /// Looks at both queues without consuming anything; the run flag is ignored, so this can be
    /// true while executeEvent would still return false.
    /// </summary>
    public bool isQueue() {
        if (loginEventQueue.Count > 0 || eventQueue.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Also checks the queue for null; the constructor always creates it.
    /// </summary>
    public bool hasLoginEvents() {
        return (loginEventQueue != null && loginEventQueue.Count > 0);
        
    }

    //------------------------

    public void pushEvent(EventItem item) {
        // The only place where the two queues are chosen; each push helper relies on this routing.
        if (item.onLogin) {
            // ログインイベント
             loginEventQueue.Enqueue(item);
        } else {
            eventQueue.Enqueue(item);
        }
    }

    /// <summary>
    /// Reports whether a GO_WEB_VIEW or LOGIN_BONUS item is waiting in the general queue. Items of
    /// those kinds pushed with onLogin true sit in the login queue, which this loop does not scan.
    /// </summary>
    public bool hasWebViewEvent() {
        if (!isQueue()) {
            return false;
        }

        // Queue.Clone makes a shallow copy, so dequeuing from loopQueue reads the same EventItem
        // objects without removing anything from eventQueue.
        Queue loopQueue = eventQueue.Clone() as Queue;
        while (loopQueue.Count > 0) {
            EventItem queueItem = loopQueue.Dequeue() as EventItem;
            if (queueItem.Id == EVENT_ID.GO_WEB_VIEW || queueItem.Id == EVENT_ID.LOGIN_BONUS) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Generic helper that sets Together and Power for any id; the other arguments keep their -1
    /// defaults.
    /// </summary>
    public void pushEventTraning(EVENT_ID id, int together, int power) {
        EventItem item = new EventItem();
        item.Id = id;
        item.Together = together;
        item.Power = power;
        pushEvent(item);
    }

    public void pushGoTitle() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.GO_TITLE;
        pushEvent(item);
    }

    /// <summary>
    /// The default false queues the web view behind general events; passing true moves it to the
    /// login queue.
    /// </summary>
    public void pushGoWebView(bool i_onLogin = false) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.GO_WEB_VIEW;
        item.onLogin = i_onLogin;
        pushEvent(item);
    }

    public void pushGoWebViewFullScreen() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.GO_WEB_VIEW_FULLSCREEN;
        pushEvent(item);
    }

    /// <summary>
    /// raceId goes into arg2.
    /// </summary>
    public void pushGoRaceOffline(int raceId) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.GO_RACE_OFFLINE;
        item.arg2 = raceId;
        pushEvent(item);
    }

    public void pushGoBorn() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.GO_BORN;
        pushEvent(item);
    }

    public void pushErrorAPUseItem() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.ERROR_CP_USE_ITEM;
        pushEvent(item);
    }

    public void pushErrorAPBuyItem() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.ERROR_CP_BUY_ITEM;
        pushEvent(item);
    }

    public void pushInStableMessage(int id) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.IN_STABLE_MESSAGE;
        item.horseId = id;
        pushEvent(item);
    }

    public void pushBreedingMessage(int id) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.BREEDING_MESSAGE;
        item.horseId = id;
        pushEvent(item);
    }

    public void pushGoHorseTrainingRefresh() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.HORSE_TRAINING_REFRESH;
        pushEvent(item);
    }


    public void pushGoHorseRecover() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.HORSE_RECOVER;
        pushEvent(item);
    }

    public void pushGoHorseRefresh() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.HORSE_REFRESH;
        pushEvent(item);
    }

    /// <summary>
    /// Although named like the refresh helper, this overload queues SELECT_HORSE with the given
    /// horse id, which ends up as goSelectHorse on the layer.
    /// </summary>
    public void pushGoHorseRefresh(int id) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SELECT_HORSE;
        item.horseId = id;
        pushEvent(item);
    }

    /// <summary>
    /// The two levels are stored in horseId and arg2 and passed in that order to
    /// DialogSecretaryMission.startReward.
    /// </summary>
    public void pushSecretaryReward(int lv, int clearLv) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SECRETARY_REWARD;
        item.horseId = lv;
        item.arg2 = clearLv;
        pushEvent(item);
    }

    public void pushHorseChildSale() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.WEEK_EVENT_HORSE_CHILD_SALE;
        pushEvent(item);
    }

    public void pushHorseMotherSale() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.WEEK_EVENT_HORSE_MOTHER_SALE;
        pushEvent(item);
    }

    public void pushHorseRaceRetire() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.WEEK_EVENT_HORSE_RACE_RETIRE;
        pushEvent(item);
    }

    public void pushTrophy() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.TROPHY;
        pushEvent(item);
    }
    
    public void pushGoOnlineRaceOpen() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.ONLINE_RACE_OPEN;
        pushEvent(item);
    }
    
    public void pushGoLoginBonus(bool i_onLogin = false) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.LOGIN_BONUS;
        item.onLogin = i_onLogin;
        pushEvent(item);
    }

    /// <summary>
    /// Always queued as a login event, so it runs ahead of every general item.
    /// </summary>
    public void pushGoLoginBonus2() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.LOGIN_BONUS2;
        item.onLogin = true;
        pushEvent(item);
    }

    /// <summary>
    /// Stores the parent in the shared field at push time, not at run time, so a later notice or
    /// honor push replaces it before this item runs.
    /// </summary>
    public void pushShowNoticeDialogOnLogin(GameObject i_parent) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SHOW_NOTICE_DIALOG;
        item.onLogin = true;
        noticeDialogBoxParent = i_parent;
        pushEvent(item);
    }

    /// <summary>
    /// Same as the login variant, but queued on the general queue and sending onLogin false with
    /// its request.
    /// </summary>
    public void pushShowNoticeDialog(GameObject i_parent) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SHOW_NOTICE_DIALOG;
        noticeDialogBoxParent = i_parent;
        pushEvent(item);
    }

    /// <summary>
    /// The caller chooses the queue; by default the item waits behind earlier general events.
    /// </summary>
    public void pushShowMinusculeDialog(bool i_onLogin = false) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SHOW_MINUSCULE_DIALOG;
        item.onLogin = i_onLogin;
        pushEvent(item);
    }

    /// <summary>
    /// Despite its name, this queues the plain HOME_EXTENTION info event, not an error.
    /// </summary>
    public void pushErrorHomeExtension() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.HOME_EXTENTION;
        pushEvent(item);
    }

    /// <summary>
    /// The table is stored by reference; changes the caller makes before the event runs are seen by
    /// goHorseComment.
    /// </summary>
    public void pushHorseComment(Hashtable horseComment) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.HORSE_COMMENT;
        item.ht = horseComment; 
        pushEvent(item);    
    }

    public void pushRaceVictory() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.RACE_VICTORY;
        pushEvent(item);
    }

    public void pushOverseaRace() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.OVERSEA_RACE;
        pushEvent(item);
    }
    
    public void pushGoInformation(bool i_onLogin = false) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.INFORMATION;
        item.onLogin = i_onLogin;
        pushEvent(item);
    }

    public void pushCommonUtpDialog() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.COMMON_UTP_DIALOG;
        pushEvent(item);
    }

    public void pushShowZaltevikIdTranslateEntryPopup() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SHOW_ATEAMID_TRANSLATE_ENTRY_POPUP;
        pushEvent(item);    
    }

    public void pushHomeExtensionBefore() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.HOME_EXTENTION_BEFORE;
        pushEvent(item);    
    }
    
    public void pushGoCharacterTalk() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.CHARACTER_TALK;
        pushEvent(item);        
    }

    /// <summary>
    /// Forced onto the login queue like LOGIN_BONUS2, so the roulette runs before general events.
    /// </summary>
    public void pushGoRoulette() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.ROULETTE;
        item.onLogin = true;
        pushEvent(item);
    }

    public void pushTownTutorial() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.TOWN_TUTORIAL;
        pushEvent(item);
    }

    public void pushFineHorseSoulTutorial() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.FINE_HORSE_SOUL_TUTORIAL;
        pushEvent(item);
    }

    /// <summary>
    /// Shares noticeDialogBoxParent with the notice dialogs, so the latest push of either kind
    /// decides the parent.
    /// </summary>
    public void pushShowAchieveHonorDialog(GameObject i_parent) {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SHOW_HONOR_ACHIEVE_DIALOG;
        noticeDialogBoxParent = i_parent;
        pushEvent(item);
    }

    public void pushShowVideoAdPromoteDialog() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.SHOW_VIDEOAD_PROMOTE_DIALOG;
        pushEvent(item);
    }

    public void pushClubTutorial() {
        EventItem item = new EventItem();
        item.Id = EVENT_ID.CLUB_TUTORIAL;
        pushEvent(item);
    }
}
