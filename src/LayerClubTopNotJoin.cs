/*
 * Builds the club top screen for a player who is not in any club. onFocus creates a small pool of
 * hidden club frames and requests the top data. OnReceiveTopNotJoin sends a member to the joined
 * layer; otherwise it fills the frames with the clubs in the reply, sets the section heading from
 * the enrollment flag, chooses the guide comments and stores a popup message.
 * OnFinishedSwitchLayer shows that message once, and the create and search buttons switch to their
 * layers when the scene names them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クラブ未参加TOPレイヤー.
/// </summary>
public class LayerClubTopNotJoin : LayerClubBase
{
    //================================================================================
    // 定数(const)
    //================================================================================
    private const float TOP_DISTANCE        = 325.0f;   // 一番上の長さ.
    /// <summary>
    /// This sizes the pool. The receive loop indexes frames by result position, so a reply with
    /// more than 3 clubs shows only the first 3.
    /// </summary>
    private const int   CLUB_VIEW_MAX_COUNT = 3;        // クラブの最大表示数.

    //================================================================================
    // 変数(SerializeField)
    //================================================================================
    [SerializeField]
    private UILabel clubSearchSectionLabel = null;  // 「おすすめクラブ」のテキスト.
    /// <summary>
    /// OnReceiveTopNotJoin gives this window either the full tutorial sequence or a single line.
    /// </summary>
    [SerializeField]
    private UILayoutFaceCommentWindow faceCommentWindow = null; // 妖精ラベルを表示させるウィンドウ.

    //================================================================================
    // 変数
    //================================================================================
    private UnityEngine.Object  clubFrameResource       = null;
    /// <summary>
    /// The pool lives from onFocus until onUnfocus. message holds a reply's popup text until
    /// OnFinishedSwitchLayer shows it.
    /// </summary>
    private List<GameObject> clubFrameObjects = new List<GameObject>();

    private string message = string.Empty;

    #region MonoBehaviour
    //==============================================================================
    /**
     * Awake関数.
     */
    protected override void Awake()
    {
        base.Awake();
    }

    /**
     * Start.
     */
    protected override void Start()
    {
        // The frame prefab loaded here is the one onFocus instantiates.
        base.Start();
        
        // Object取得.
        this.clubFrameResource = Resources.Load("prefabs/Layout/Club/ClubInformation");
    }
    #endregion // MonoBehaviour

    /**
     * スクロールビュー上の長さ
     */
    protected override float CalculateScrollViewTop()
    {
        // Gives 325 - 250 = 75 as the scroll view top.
        return TOP_DISTANCE - 250f;
    }

    /**
     * フォーカス開始.
     */
    public override void onFocus()
    {
        // このレイヤーで使用するオブジェクトを作成、スクロールビューに追加
        this.clubFrameObjects.Clear();
        // Three frames are created on each focus and stay hidden until a reply fills them.
        // Removing each handler before adding it keeps it attached only once.
        for (int i = 0; i < CLUB_VIEW_MAX_COUNT; i++)
        {
            GameObject clubFrameObject = Instantiate(this.clubFrameResource) as GameObject;
            clubFrameObject.transform.SetParent(this.transform);
            clubFrameObject.transform.localScale = Vector3.one;

            ClubInformation clubInformation = clubFrameObject.GetComponent<ClubInformation>();

            clubInformation.OnPushButtonJoinEvent   -= this.ConfirmClubJoin;
            clubInformation.OnPushButtonJoinEvent   += this.ConfirmClubJoin;
            clubInformation.OnPushButtonCancelEvent -= this.ConfirmClubCancel;
            clubInformation.OnPushButtonCancelEvent += this.ConfirmClubCancel;

            clubFrameObject.SetActivateSafety(false);

            this.clubFrameObjects.Add(clubFrameObject);
        }

        HttpConnectionClubContents.ConnectionClubTopNotJoin connection = new HttpConnectionClubContents.ConnectionClubTopNotJoin();
        connection.initSendData<ConnectionBase.SendParameterBase>(null);
        LayerConnection.ConnectionStart(connection, this.OnReceiveTopNotJoin);
    }

    /**
     * フォーカス終了.
     */
    public override void onUnfocus()
    {
        // このレイヤーで使用したオブジェクトを削除
        this.uiScrollView.RemoveAllItems();
        // Destroys the pool that onFocus created. OnDestroy runs this cleanup too.
        for (int i = 0; i < this.clubFrameObjects.Count; i++)
        {
            Destroy(this.clubFrameObjects[i]);
        }
        this.clubFrameObjects.Clear();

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
     * クラブトップ通信後の処理.
     */
    private void OnReceiveTopNotJoin(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionClubContents.ConnectionClubTopNotJoin connection = (HttpConnectionClubContents.ConnectionClubTopNotJoin)i_connection;

        // クラブに入っていた場合はひづかないように遷移
        if (connection.clubJoinFlag)
        {
            // A player already in a club goes to the joined layer, and this layer is not marked
            // ready.
            if(ClubScene != null && !string.IsNullOrEmpty(ClubScene.layerNameClubTopJoin))
            {
                this.SwitchLayer(ClubScene.layerNameClubTopJoin, false, true);
            }
            return;
        }

        // 一度消しておく
        this.uiScrollView.RemoveAllItems();

        // 最大数まで回って表示を消しておく
        for (int i = 0; i < CLUB_VIEW_MAX_COUNT; i++)
        {
            // All pooled frames are cleared and hidden first, so a shorter reply leaves no stale
            // clubs on screen.
            this.clubFrameObjects[i].GetComponent<ClubInformation>().ResetData();
            this.clubFrameObjects[i].SetActivateSafety(false);
        }

        // クラブのアセット読み込み
        if (connection.clubArrayJson != null && 0 < connection.clubArrayJson.Count)
        {
            // Reply entry i fills frame i. That frame is shown and added to the scroll view, and
            // its UIPanel component is then destroyed.
            for (int i = 0; i < connection.clubArrayJson.list.Count && i < this.clubFrameObjects.Count; i++)
            {
                JSONObject clubJson = connection.clubArrayJson[i];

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
            this.uiScrollView.ClipResize();
            // This layer has no pager, so the clipping area uses the full view height at a width
            // of 640.
            this.uiScrollView.SetClippingAreaFromTop(new Vector2(640f, this.uiScrollView.GetViewAreaHeight()));
        }

        // 「おすすめクラブ」の表記変更
        if (this.clubSearchSectionLabel != null)
        {
            // clubEnrollFlag changes the heading from recommended clubs to the clubs with a
            // pending request.
            if (connection.clubEnrollFlag)
            {
                this.clubSearchSectionLabel.text = "申請中のクラブ";
            }
            else
            {
                this.clubSearchSectionLabel.text = "おすすめクラブ";
            }            
        }

        // 妖精ラベル！
        if(connection.tutorialFlag)
        {
            // When the tutorial flag is set, the nine-line introduction is passed to the window.
            // Otherwise a single line is shown.
            string[] List = new string[]{
                "オーナー！クラブへようこそ！",
                "ここでは全国のオーナーとクラブを結成し、クラブ対抗の大会に参加したり",
                "クラブチャットで情報交換などを行えますよ。",
                "他にもクラブミッションやクラブショップ、幼駒調教、幼駒診断といった施設も充実しています。",
                "ぜひ全国のオーナーのみなさんと楽しんでご利用くださいね♪",
                "とにもかくにも、クラブに入らなければ始まりません！",
                "会員を募集してるクラブに入りましょう♪",
                "おすすめのクラブを紹介しますので、加入してくださいね♪",
                "もしもオーナーご自身が会長になりたい場合はクラブを作成しても構いませんよ♪",
            };
            this.faceCommentWindow.SetComment(List);
        }
        else
        {
            this.faceCommentWindow.SetComment("会員を募集してるクラブに入りましょう♪");
        }

        // ポップアップメッセージ
        if (!string.IsNullOrEmpty(connection.message))
        {
            // An empty message keeps any stored message that has not been shown yet.
            this.message = connection.message;
        }

        // Only the path for a player without a club marks this layer ready.
        this.isReadyFocus = true;
    }

    /// <summary>レイヤーの切り替え完了後コールバック関数.</summary>
    public override void OnFinishedSwitchLayer()
    {
        // ポップアップメッセージの起動
        if (!string.IsNullOrEmpty(this.message))
        {
            // The stored message is shown after the switch finishes and is then cleared, so it
            // appears once.
            Dialog.start(this.gameObject,
                        -1000.0f,
                        Dialog.STYLE.OK,
                        this.message,
                        string.Empty);

            this.message = string.Empty;
        }
    }

    /**
     * クラブ作成ボタンを押した時
     */
    private void OnPushButtonCreateClub(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // クラブ作成レイヤーに切り替え
        if (ClubScene == null || string.IsNullOrEmpty(ClubScene.layerNameClubCreate))
        {
            // The sound plays even when the scene or the layer name is missing; the press then
            // does nothing more.
            return;
        }
        this.SwitchLayer(ClubScene.layerNameClubCreate, true, false);
    }

    /**
     * クラブ検索ボタンを押した時
     */
    private void OnPushButtonSearchClub(GameObject i_object)
    {
        // SE再生.
        SoundManager.playSe(SoundManager.SE.OK, 1f);

        // クラブ検索レイヤーに切り替え
        if (ClubScene == null || string.IsNullOrEmpty(ClubScene.layerNameClubSearch))
        {
            // As with club creation, a missing scene or layer name ends the press after the sound.
            return;
        }
        this.SwitchLayer(ClubScene.layerNameClubSearch, true, false);
    }
}
