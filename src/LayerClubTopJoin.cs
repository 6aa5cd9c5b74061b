/*
 * Builds the club top screen for a player who belongs to a club. onFocus requests the top data.
 * OnReceiveTopJoin either sends a player without a club to the not-joined layer, or fills the club
 * panel, an optional event icon loaded from an asset bundle, the enrollment request button, the
 * notice cut-ins and a pending popup message. The message is held until OnFinishedSwitchLayer
 * shows it once. Start ties the chat badge to the chat session's unread count, and OnDestroy
 * removes that listener, while the remaining handlers play a sound and open web pages, the chat
 * dock or the management layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クラブ参加時TOPレイヤー.
/// </summary>
public class LayerClubTopJoin : LayerClubBase
{
    //================================================================================
    // クラス定義
    //================================================================================
    [Serializable]
    public class EventIcon
    {
        /// <summary>
        /// url is filled from the event icon data and opened when the icon is pressed. An empty url
        /// means there is nothing to open.
        /// </summary>
        public GameObject iconObject = null;            // アタッチ対象オブジェクト.
        public UITexture texture = null;                // テクスチャ.

        public string url = string.Empty;               // URL
    }

    [Serializable]
    public class NoticeCutIn
    {
        /// <summary>
        /// Slot i shows the notice text at the same index. bezierTransformer may be null, in which
        /// case the slot is shown without starting it.
        /// </summary>
        public GameObject cutInObject = null;           // アタッチ対象オブジェクト.
        public UILabel noticeLabel = null;              // アタッチ対象ラベル.
        public BezierTransformer bezierTransformer = null;  // ベジェの制御点コンポーネント.
    }

    //================================================================================
    // 変数(SerializeField)
    //================================================================================
    [SerializeField]
    private ClubInformation clubInfo = null;                        // クラブ情報.
    [SerializeField]
    private EventIcon eventIcon = null;                             // イベント用アイコン画像
    [SerializeField]
    private GameObject enrollListButton = null;                     // 加入申請者一覧ボタン
    [SerializeField]
    private UILabel    enrollListButtonBadgeLabel = null;           // 加入申請件数
    [SerializeField]
    private UIBadge    chatBadge = null;                            // チャットバッジ
    [SerializeField]
    private List<NoticeCutIn> noticeCutInList = new List<NoticeCutIn>();    // お知らせカットイン

    //================================================================================
    // 変数
    //================================================================================
    private string message = string.Empty;

    //==============================================================================
    /**
     * Awake関数.
     */
    protected override void Awake()
    {
        base.Awake();

        // The badge gets a limit of 99 and a format containing {0}. These apply to the unread
        // counts passed in Start and by the unread-count event.
        this.chatBadge.SetLimit(99, "{0}+");
    }

    /**
     * Start関数.
     */
    protected override void Start()
    {
        base.Start();

        // イベント登録.
        this.clubInfo.OnPushButtonManageEvent += this.OnPushButtonClubManage;

        // The badge is set from the current unread count right away, and the event keeps it
        // updated after that.
        ChatNewArrivalNotify notifier = ChatSession.Instance.Client.NewArrivalNotifier;
        notifier.OnUpdatedChatMessageUnreadCountEvent += this.OnUpdatedChatMessageUnreadCountEvent;
        this.chatBadge.Apply(notifier.ChatMessageUnreadCount);
    }

    /// <summary>
    /// オブジェクト破棄時コールバック関数.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The listener is removed only when the application is not quitting, so the chat session
        // singleton is not reached during shutdown.
        if (!ApplicationDetector.IsApplicationQuitting)
        {
            ChatNewArrivalNotify notifier = ChatSession.Instance.Client.NewArrivalNotifier;
            notifier.OnUpdatedChatMessageUnreadCountEvent -= this.OnUpdatedChatMessageUnreadCountEvent;
        }
    }

    /// <summary>
    /// フォーカス開始.
    /// </summary>
    public override void onFocus()
    {
        HttpConnectionClubContents.ConnectionClubTopJoin connection = new HttpConnectionClubContents.ConnectionClubTopJoin();
        connection.initSendData<ConnectionBase.SendParameterBase>(null);
        LayerConnection.ConnectionStart(connection, this.OnReceiveTopJoin);
    }

    /// <summary>
    /// クラブトップ通信後の処理.
    /// </summary>
    private void OnReceiveTopJoin(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionClubContents.ConnectionClubTopJoin connection = (HttpConnectionClubContents.ConnectionClubTopJoin)i_connection;
        // A player without a club is moved to the not-joined layer, and isReadyFocus stays unset.
        // Nothing else from the reply is applied.
        if (!connection.clubJoinFlag)
        {
            if (ClubScene != null && !string.IsNullOrEmpty(ClubScene.layerNameClubTopNotJoin))
            {
                this.SwitchLayer(ClubScene.layerNameClubTopNotJoin, false, true);
            }
            return;
        }

        // The club data is applied here, before the enrollment button check below asks clubInfo
        // for the role.
        this.clubInfo.ApplyData(ref connection.clubJson);
        this.clubInfo.ApplyView();

        // イベント用アイコンの参照
        JSONObject evnetIcon = connection.eventIconJson;
        if (this.eventIcon != null)
        {
            // Icon data with at least one field starts an asynchronous asset load. The icon object
            // is only shown once the load callback sets its texture.
            if (evnetIcon != null && 0 < evnetIcon.Count)
            {
                this.eventIcon.url = JsonUtility.getByJsonToString(evnetIcon, "url", string.Empty);

                // The callback's name is taken from a delegate's Method.Name rather than written
                // as a literal, so it follows any rename of OnCallbackEventIconAssetLoaded.
                var param = new AssetBundleManager.LoadedCallback(
                    this.gameObject,
                    (((Action<Dictionary<string, object>>)this.OnCallbackEventIconAssetLoaded).Method.Name)
                );

                var key = JsonUtility.getByJsonToString(evnetIcon, "key", string.Empty);
                // The same key names the asset bundle to load. The callback looks up an entry
                // named key in its dictionary to pick the asset inside that bundle.
                param.Parameter.Add("key", key);
                SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(key, param);
            }
            else
            {
                // With no icon data, the url is cleared so OnPushButtonEventIcon ignores presses,
                // and the icon is hidden.
                this.eventIcon.url = string.Empty;
                this.eventIcon.iconObject.SetActivateSafety(false);
            }
        }

        // 加入申請者一覧ボタン
        if (this.enrollListButton != null)
        {
            // The button is shown only to a member whose role passes IsRoleEditor, and only while
            // at least one request is pending. Example: enrollNum 3 shows the button with the
            // label 3, while enrollNum 0 hides it and clears the label.
            if (this.clubInfo.IsRoleEditor() && 0 < connection.enrollNum)
            {
                this.enrollListButton.SetActivateSafety(true);

                if (this.enrollListButtonBadgeLabel != null)
                {
                    this.enrollListButtonBadgeLabel.text = connection.enrollNum.ToString();
                }
            }
            else
            {
                this.enrollListButton.SetActivateSafety(false);

                if (this.enrollListButtonBadgeLabel != null)
                {
                    this.enrollListButtonBadgeLabel.text = string.Empty;
                }
            }
        }

        // お知らせカットイン一覧
        for (int i = 0; i < this.noticeCutInList.Count; ++i)
        {
            if (this.noticeCutInList[i].noticeLabel == null ||
                connection.noticeTextList == null || connection.noticeTextList.Count <= i)
            {
                this.noticeCutInList[i].cutInObject.SetActivateSafety(false);
            }
            else
            {
                this.noticeCutInList[i].noticeLabel.text = connection.noticeTextList[i];
                this.noticeCutInList[i].cutInObject.SetActivateSafety(true);
                if (this.noticeCutInList[i].bezierTransformer != null)
                {
                    this.noticeCutInList[i].bezierTransformer.StartTransform();
                }
            }
        }

        // ポップアップメッセージ
        if (!string.IsNullOrEmpty(connection.message))
        {
            this.message = connection.message;
        }

        // Only the path for a club member marks this layer ready.
        this.isReadyFocus = true;
    }

    /// <summary>レイヤーの切り替え完了後コールバック関数.</summary>
    public override void OnFinishedSwitchLayer()
    {
        // ポップアップメッセージの起動
        if (!string.IsNullOrEmpty(this.message))
        {
            // The stored message is shown only after the layer switch completes. It is then
            // cleared, so it appears once for each reply that carried it.
            Dialog.start(this.gameObject,
                        -1000.0f,
                        Dialog.STYLE.OK,
                        this.message,
                        string.Empty);

            this.message = string.Empty;
        }
    }

    //==============================================================================
    /**
     * イベントアイコン画像のロードが完了した時のコールバック.
     */
    private void OnCallbackEventIconAssetLoaded(Dictionary<string, object> i_object)
    {
        /* アセットバンドルの取得 */
        var assetBundle = i_object["Asset"] as AssetBundle;
        // Without a bundle, the icon is left as it was.
        if (assetBundle == null) { return; }

        /* バンドルからアセット取得 */
        var texture = assetBundle.LoadAsset(i_object["key"] as string) as Texture;
        // If the icon slot or its texture is not assigned, the loaded texture is dropped.
        if (this.eventIcon == null || this.eventIcon.texture == null) { return; }

        /* イベントアイコンに設定 */
        this.eventIcon.texture.mainTexture = texture;
        this.eventIcon.texture.MakePixelPerfect();
        // After MakePixelPerfect, the collider takes the texture transform's local scale, and the
        // icon is then shown.
        this.eventIcon.iconObject.GetComponent<BoxCollider>().size = eventIcon.texture.transform.localScale;
        this.eventIcon.iconObject.SetActivateSafety(true);
    }

    /// <summary>
    /// チャット未読数が変更された時に呼ばれるイベントリスナ
    /// </summary>
    private void OnUpdatedChatMessageUnreadCountEvent(int i_unreadCount)
    {
        this.chatBadge.Apply(i_unreadCount);
    }

    /// <summary>
    /// クラブ管理のボタンを押した時のコールバック.
    /// </summary>
    private void OnPushButtonClubManage()
    {
        // If the scene or the management layer name is missing, the press does nothing.
        if(ClubScene == null || string.IsNullOrEmpty(ClubScene.layerNameClubManage))
        {
            return;
        }
        this.SwitchLayer(ClubScene.layerNameClubManage, true, false);
    }

    /// <summary>
    /// クラブチャットボタンを押した時のコールバック.
    /// </summary>
    private void OnPushButtonClubChat(GameObject i_object)
    {
        // SE再生
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // Until chat is unlocked, the button opens the club board page directly. Once it is
        // unlocked, a dock offers the choice between that board and the chat scene.
        if (!DataManager.Instance.chatOpenFlag)
        {
            // 開放条件に達していないのでWebViewのクラブ掲示板を表示する
            webView.Launch("sceneWebView", "クラブ", "club/bbs");
        }
        else
        {
            // チャット機能 / クラブ掲示板選択ダイアログを表示する
            const string dockPath = "prefabs/Layout/Club/ClubChatDock";
            // The dock is created under this layer and moved to z -200. Each choice destroys the
            // dock before opening its target.
            GameObject dockObject = Instantiate(Resources.Load(dockPath), this.transform) as GameObject;
            TransformExtension.SetLocalPositionZ(dockObject.transform, -200.0f);
            var clubChatDock = dockObject.GetComponent<ClubChatDock>();
            clubChatDock.OnPushButtonBbsEvent += () =>
            {
                Destroy(dockObject);

                webView.Launch("sceneWebView", "クラブ", "club/bbs");
            };
            clubChatDock.OnPushButtonChatEvent += () =>
            {
                Destroy(dockObject);

                SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneChat");
            };
        }
    }

    /// <summary>
    /// クラブショップのボタンを押した時のコールバック.
    /// </summary>
    private void OnPushButtonClubShop(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // クラブショップ.
        webView.Launch("sceneWebView", "クラブ", "club_shop/index");
    }

    /// <summary>
    /// クラブミッションのボタンを押した時のコールバック.
    /// </summary>
    private void OnPushButtonClubMission(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        //クラブミッション
        webView.Launch("sceneWebView", "クラブ", "club_mission/missionList");
    }

    /// <summary>
    /// 幼駒診断のボタンを押した時のコールバック.
    /// </summary>
    private void OnPushButtonHorseAnalysis(GameObject i_object)
    {
        // SE再生
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // 幼駒診断
        webView.Launch("sceneWebView", "クラブ", "horse_analysis/index");
    }

    /// <summary>
    /// クラブ調教のボタンを押した時のコールバック.
    /// </summary>
    private void OnPushButtonClubTraining(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // クラブ調教.
        webView.Launch("sceneWebView", "クラブ", "club_training/index");
    }

    /// <summary>
    /// 加入申請者一覧のボタンを押した時のコールバック
    /// </summary>
    private void OnPushButtonEnrollList(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // 加入申請者一覧.
        webView.Launch("sceneWebView", "クラブ", "club/enrollList");
    }

    /// <summary>
    /// イベントアイコンのボタンを押した時のコールバック
    /// </summary>
    private void OnPushButtonEventIcon(GameObject i_object)
    {
        // Without a url, the press returns before the sound plays.
        if (this.eventIcon == null || this.eventIcon.url == string.Empty)
        {
            return;
        }

        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // イベントアイコン
        webView.Launch("sceneWebView", "クラブ", this.eventIcon.url);
    }
}
