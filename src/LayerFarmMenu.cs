/*
 * Drives the farm screen's menu layer and routes every button press on it to a handler method on
 * this component. Awake sets up six nested serializable sections (calendar, header, footer, left
 * side, right side and event banners), passing this component as their owner so their buttons call
 * back into its handlers. It also subscribes to events from the contents dock, the footer and the
 * online menu so they show comment popups. Start registers the two anchors and creates two effects
 * by tag, and OnDisable and OnDestroy stop or delete them. Update polls the Android back button
 * every frame. It needs DependencyLayer to be assigned before it runs.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 牧場メニューレイヤー.
/// </summary>
public class LayerFarmMenu : MonoBehaviour 
{
    /// <summary>
    /// Selects the child anchor that startGeneralEffect plays on: UP looks up "Anchor(Up)" and
    /// BOTTOM looks up "Anchor(Bottom)".
    /// </summary>
    public enum ANCHOR_POS
    {
        UP,
        BOTTOM,
    }

    /// <summary>
    /// anchorUp and anchorBottom are registered with ResolutionSupport in Start and cleared in
    /// OnDestroy. Comment popups are parented under anchorUp and the sub menu under anchorBottom.
    /// </summary>
    [SerializeField]
    GameObject anchorUp;
    [SerializeField]
    GameObject anchorBottom;
    /// <summary>
    /// OnPushLeftSideMenuPresent uses this to prepare the ClosedPresentBox promote when the present
    /// web view's close button is pressed.
    /// </summary>
    [SerializeField]
    private VideoAdPromoter videoAdPromoter;        // 広告プロモートクラス
    [SerializeField]
    private VideoAdViewInformation videoAdViewInformation;        // 広告プロモート情報表示
    /// <summary>
    /// Awake subscribes to this dock's button events. OnPushButtonOpenSubMenu turns its collisions
    /// off while the sub menu is open.
    /// </summary>
    [SerializeField]
    FarmContentsDock farmContentsDock;
    /// <summary>
    /// Shown by ShowOnlineMenu. Awake routes its two legend cup "disabled" events to message
    /// popups.
    /// </summary>
    [SerializeField]
    FarmOnlineMenu farmOnlineMenu;
    /// <summary>
    /// Only used to build bannerReception in Awake.
    /// </summary>
    [SerializeField]
    UISlideBanner slideBanner;

    /// <summary>
    /// These sections are plain serializable classes, not components. Unity fills their inspector
    /// fields, but they have no lifecycle of their own, so Awake must call Initialize on each with
    /// this as owner.
    /// </summary>
    [SerializeField]
    CalendarMenu calendarMenu = new CalendarMenu();
    [SerializeField]
    HeaderMenu headerMenu = new HeaderMenu();
    [SerializeField]
    FooterMenu footerMenu = new FooterMenu();
    [SerializeField]
    LeftSideMenu leftSideMenu = new LeftSideMenu();
    [SerializeField]
    RightSideMenu rightSideMenu = new RightSideMenu();
    [SerializeField]
    EventBannerMenu eventBannerMenu = new EventBannerMenu();

    /// <summary>
    /// Created in Awake. RegistBanners and UnregistBanners rely on Awake having run first.
    /// </summary>
    FarmBannerReception bannerReception;
    /// <summary>
    /// Holds the instantiated FarmSubMenu prefab, and IsOpenSubMenu treats non-null as open.
    /// Nothing in this class assigns null back, so the closed state depends on Unity's == reporting
    /// a destroyed GameObject as null.
    /// </summary>
    GameObject subMenuObject;

    /// <summary>
    /// 次週送信回数.
    /// </summary>
    /// <value>The next send count.</value>
    [SerializeField]
    public int NextSendCount { get; private set; }
    /// <summary>
    /// Setter only from outside. Update, OnPushAdvanceDate and OnDialogCallbackHasAction
    /// dereference it without a null check, so the owning layer has to assign it before the first
    /// frame.
    /// </summary>
    public LayerFarmStableStatus DependencyLayer { private get; set; }

    /// <summary>
    /// Tag of the wave effect created in Start, played once by actionpointDecEffectStart and
    /// deleted in OnDestroy.
    /// </summary>
    private const string EFFECT_TAG_ACTION_POINT = "ActionPoint";
    /// <summary>
    /// Tag of the wave effect that startGeneralEffect loops. It is stopped in OnDisable and deleted
    /// in OnDestroy, so the effect outlives a disable but not a destroy.
    /// </summary>
    public const string EFFECT_TAG_GENERAL = "LayerFarmGeneral";

    /// <summary>
    /// 暦メニュー.
    /// </summary>
    /// <value>The calendar.</value>
    public CalendarMenu Calendar { get { return this.calendarMenu; } }
    /// <summary>
    /// ヘッダーメニュー.
    /// </summary>
    /// <value>The header.</value>
    public HeaderMenu Header { get { return this.headerMenu; } }
    /// <summary>
    /// フッターメニュー.
    /// </summary>
    /// <value>The footer.</value>
    public FooterMenu Footer { get { return this.footerMenu; } }
    /// <summary>
    /// 左サイドメニュー.
    /// </summary>
    /// <value>The left side.</value>
    public LeftSideMenu LeftSide { get { return this.leftSideMenu; } }
    /// <summary>
    /// 右サイドメニュー.
    /// </summary>
    /// <value>The right side.</value>
    public RightSideMenu RightSide { get { return this.rightSideMenu; } }
    /// <summary>
    /// バナーメニュー.
    /// </summary>
    /// <value>The event banner.</value>
    public EventBannerMenu EventBanner { get { return this.eventBannerMenu; } }

    /// <summary>
    /// メインレイヤーコンテンツ.
    /// </summary>
    /// <value>The main contents.</value>
    public FarmContentsDock MainContents { get { return this.farmContentsDock; } }
    /// <summary>
    /// オンラインメニュー.
    /// </summary>
    /// <value>The online menu.</value>
    public FarmOnlineMenu OnlineMenu { get { return this.farmOnlineMenu; } }

    /// <summary>
    /// Write-only switch that sets isEnabled on every UIButton found under this GameObject,
    /// including those created later, such as sub menu or banner buttons, if they exist at the time
    /// it is set.
    /// </summary>
    public bool EnableMenuButtonsAll
    {
        set
        {
            List<UIButton> list = UtilityFunction.findInChildren<UIButton>(gameObject, true);
            // When the search returns null, no button is changed.
            if (list == null)
            {
                return;
            }

            list.ForEach
                (
                    x => { x.isEnabled = value; }
                );
        }
    }

    /// <summary>
    /// 広告プロモートを外部から参照可能に.
    /// </summary>
	public VideoAdPromoter VideoAdPromoter { get { return this.videoAdPromoter; } }

    /// <summary>
    /// 広告プロモート情報が外部から参照可能に.
    /// </summary>
    public VideoAdViewInformation VideoAdViewInformation { get { return this.videoAdViewInformation; } }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Each section stores this owner and wires its buttons to handlers here. Calendar setup
        // also creates the "NextWeek" effect and hooks the advance date button to
        // OnPushAdvanceDate.
        this.calendarMenu.Initialize(this);
        this.headerMenu.Initialize(this);
        this.footerMenu.Initialize(this);
        this.leftSideMenu.Initialize(this);
        this.rightSideMenu.Initialize(this);
        this.eventBannerMenu.Initialize(this);

        // These subscriptions turn dock, footer and online menu events into calls to
        // ShowOnlineMenu or one of the ShowMessage popups. Footer is already initialized at this
        // point.
        this.MainContents.OnPushButtonVSEnableEvent += this.ShowOnlineMenu;
        this.MainContents.OnPushButtonVSDisableEvent += this.ShowMessageDisableVS;
        this.MainContents.OnPushButtonClubCloseEvent += this.ShowMessageCloseClub;
        this.MainContents.OnPushButtonClubDisableEvent += this.ShowMessageDisableClub;
        // Raised through FireOnPushButtonChatPreReleaseEvent when chat is pressed while
        // IsReleaseChat is false.
        this.Footer.OnPushButtonChatPreReleaseEvent += this.ShowMessagePreReleaseChat;

        this.OnlineMenu.OnPushButtonLegendCupDisableEvent += this.ShowMessageDisableLegendCup;
        this.OnlineMenu.OnPushButtonLegendCupStrongestDisableEvent += this.ShowMessageDisableLegendCupStrongest;

        // Built after the sections so that the serialized slideBanner reference is handed over
        // once per instance.
        this.bannerReception = new FarmBannerReception(this.slideBanner);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Registered here and cleared in OnDestroy, so the pair matches this object's lifetime.
        ResolutionSupport.entryAnchorUp(anchorUp);
        ResolutionSupport.entryAnchorBottom(anchorBottom);

        // Both tags are created once per instance. Later playEffect, stopEffect and delete calls
        // refer to them only by these strings.
        SingletonMonoBehaviour<EffectManager>.Instance.createEffect(EffectManager.TYPE.WAVE, EFFECT_TAG_ACTION_POINT);
        SingletonMonoBehaviour<EffectManager>.Instance.createEffect(EffectManager.TYPE.WAVE, EFFECT_TAG_GENERAL);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // While any layer is loading, the back button is ignored for the whole frame.
        if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
        {
            return;
        }

        LayerFarmStableStatus status = this.DependencyLayer;
        // Back is honoured only when the global touch guard count is exactly zero and the
        // dependency layer neither guards touch nor has updates disabled. Any one of these blocks
        // it.
        bool touchAllowed = SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount == 0 && status.isTtouchGuard() == false && status.isUpdateDisable() == false;
        if (touchAllowed == true && UtilityFunction.WhetherPushedAndroidBackbutton() == true) {
            // submenu_object存在時
            if (this.subMenuObject != null) {
                // With the sub menu open, back only closes the sub menu. A second press, once it
                // is gone, goes back from the layer.
                this.subMenuObject.GetComponent<FarmSubMenu>().Close();
            }
            else {
                // The back sound plays only on this path, not when the sub menu is being closed.
                SoundManager.playSe(SoundManager.SE.BACK);
                this.DependencyLayer.pushButtonBack();
            }
        }
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        // The EffectManager singleton is not touched while the application is quitting, because it
        // may be torn down in any order.
        if (false == ApplicationDetector.IsApplicationQuitting)
        {
            SingletonMonoBehaviour<EffectManager>.Instance.stopEffect(EFFECT_TAG_GENERAL);
        }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        // The anchors are cleared even during quit, because they do not go through the effect
        // singleton.
        ResolutionSupport.clearAnchorUp(anchorUp);
        ResolutionSupport.clearAnchorBottom(anchorBottom);

        if (false == ApplicationDetector.IsApplicationQuitting)
        {
            SingletonMonoBehaviour<EffectManager>.Instance.delete(EFFECT_TAG_ACTION_POINT);
            SingletonMonoBehaviour<EffectManager>.Instance.delete(EFFECT_TAG_GENERAL);

            // The calendar's "NextWeek" effect is deleted here because CalendarMenu gets no
            // destroy callback of its own.
            this.calendarMenu.DestroyEffectAdvaceDatePickup();
        }
    }

    /// <summary>
    /// バナー情報を登録.
    /// </summary>
    /// <param name="i_bannerList">I_banner list.</param>
    public void RegistBanners(ArrayList i_bannerList)
    {
        // A null list is ignored. Entries that are not JSONObject reach Regist as null because of
        // the as cast.
        if (i_bannerList == null)
        {
            return;
        }

        for (int i = 0; i < i_bannerList.Count; i++)
        {
            this.bannerReception.Regist(i_bannerList[i] as JSONObject);
        }
    }

    /// <summary>
    /// バナー情報を登録解除.
    /// </summary>
    public void UnregistBanners()
    {
        // Undoes RegistBanners through the same reception created in Awake.
        this.bannerReception.Unregist();
    }

    /// <summary>
    /// Switchs the contents house status to main.
    /// </summary>
    public void SwitchContentsHouseStatusToMain()
    {
        // Delegates to the dock. This layer keeps no state about which content is showing.
        this.farmContentsDock.SwitchContentsHouseStatusToMain();
    }

    /// <summary>
    /// Switchs the contents main to house status.
    /// </summary>
    public void SwitchContentsMainToHouseStatus()
    {
        this.farmContentsDock.SwitchContentsMainToHouseStatus();
    }

    # region 原因不明の処理
    /// <summary>
    /// Actionpoints the dec effect start.
    /// </summary>
    private void actionpointDecEffectStart()
    {
        // エフェクト発生座標は再生時指定.
        Vector3 effectLocalPosition = new Vector3(198f, 462, -1.0f);
        // The effect plays once (PLAY mode) on the child named "Anchor(Up)" at a fixed local
        // position, scaling from 4 to 8 over 0.2.
        Vector3 startLocalScale = new Vector3(4, 4, 1);
        Vector3 goalLocalScale = new Vector3(8, 8, 1);
        SingletonMonoBehaviour<EffectManager>.Instance.playEffect(EFFECT_TAG_ACTION_POINT, EffectManager.MODE.PLAY, this.transform.Find("Anchor(Up)"), effectLocalPosition, startLocalScale, goalLocalScale, 0.2f);
    }
    # endregion

    /// <summary>
    /// Called when [push advance date].
    /// </summary>
    public void OnPushAdvanceDate()
    {
        // The sound plays before the loading check, so a press during loading still clicks but
        // does nothing else.
        SoundManager.playSe(SoundManager.SE.OK);

        if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
        {
            return;
        }

        LayerFarmStableStatus status = this.DependencyLayer;
        // Reset to 1 on every press and stored in the property so the dialog callback later sends
        // the same count.
        NextSendCount = 1;
        int id = 0;
        string errMessage = string.Empty;
        // Fills id and errMessage by ref. When it returns false, there are no unfinished actions
        // for this month, so the week is sent at once and the sub menu is closed.
        bool isExistThisMonthActions = status.hasThisMonthActions(ref id, ref errMessage);
        if (isExistThisMonthActions == false)
        {
            status.sendNextWeek(NextSendCount);
            DestroySubMenu();
            return;
        }

        // id is used as an index into horseData. The horse it points to is selected without a home
        // update before the confirmation dialog appears, so the player sees which horse still has
        // actions.
        int horseId = status.horseData[id].Status.Id;

        status.goSelectHorseWithoutHomeUpdate(horseId);

        // The callback is passed by name. The name is taken from a delegate's Method.Name, so
        // renaming OnDialogCallbackHasAction keeps the string in step.
        Dialog.start(
            this.gameObject,
            -80f,
            Dialog.STYLE.OK_NG,
            errMessage,
            new Action<Dialog.BUTTON>(this.OnDialogCallbackHasAction).Method.Name
        );
    }
    /// <summary>
    /// Only OK sends next week, with the NextSendCount set in OnPushAdvanceDate. Any other button
    /// leaves the week unchanged, but the horse selected before the dialog stays selected.
    /// </summary>
    private void OnDialogCallbackHasAction(Dialog.BUTTON i_type)
    {
        LayerFarmStableStatus status = this.DependencyLayer;

        if (i_type == Dialog.BUTTON.OK)
        {
            status.sendNextWeek(NextSendCount);
        }
    }

    /// <summary>
    /// Called when [push button event banner].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    public void OnPushButtonEventBanner(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // The pressed banner is matched by its GameObject against the list built by
        // CreateEventBanners.
        EventBannerMenu.Item item = this.eventBannerMenu.FindItemByObject(i_target);
        // The URL decides the target: when ShouldLaunchOnlineRace accepts it, the scene changes to
        // the online race with argument 2 and no web view opens.
        if (UtilityProject.ShouldLaunchOnlineRace(item.url)) {
            SceneOnlineRaceMain.ChangeToOnlineRace(2);
            return;
        }

        // Otherwise the banner URL opens in the web view with an empty title.
        webView.Launch("sceneWebView", string.Empty, item.url, true, false, true);
    }

    /// <summary>
    /// Called when [push button event other banner].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    public void OnPushButtonEventOtherBanner(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // Debug banners live in the separate other-item list, so they are looked up there rather
        // than in the event banner list.
        EventBannerMenu.Item item = this.eventBannerMenu.FindOtherItemByObject(i_target);
        webView.Launch("sceneWebView", string.Empty, item.url, true, false, true);
    }

    /// <summary>
    /// Called when [push button go to home].
    /// </summary>
    public void OnPushButtonGotoHome()
    {
        SoundManager.playSe(SoundManager.SE.OK);
        DestroySubMenu();

        // Home finds LayerFarmStableStatus among the parents instead of using DependencyLayer. If
        // none is found, only the sound and the sub menu close happen.
        LayerFarmStableStatus dependency = this.gameObject.GetComponentInParent<LayerFarmStableStatus>();
        if (dependency != null) {
            dependency.SwitchToHome();
        }
    }

    /// <summary>
    /// Called when [push button go to chat].
    /// </summary>
    public void OnPushButtonGotoChat()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        DestroySubMenu();

        // When chat is released, the chat scene is pushed. Otherwise the footer fires its
        // pre-release event, which Awake routed to ShowMessagePreReleaseChat.
        if (this.footerMenu.IsReleaseChat)
        {
            SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneChat", true, true);
        }
        else
        {
            this.footerMenu.FireOnPushButtonChatPreReleaseEvent();
        }
    }

    /// <summary>
    /// Called when [push button go to shop].
    /// </summary>
    public void OnPushButtonGotoShop()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        DestroySubMenu();

        // The shop path is handed to the web view with a title; navigation beyond this point is
        // outside this layer.
        webView.Launch("sceneWebView", "ショップ", "shop/index", true, true, true);
    }

    /// <summary>
    /// Called when [push button go to stallion].
    /// </summary>
    public void OnPushButtonGotoStallion()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        DestroySubMenu();

        // Pushes the stallion scene after closing the sub menu, so the sub menu does not remain
        // over the new scene.
        SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneStallionContents", true, true);

        return;
    }

    /// <summary>
    /// Called when [push button go to gacha].
    /// </summary>
    public void OnPushButtonGotoGacha()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        DestroySubMenu();

        // The DataManager flag picks between the gacha top scene, pushed after disabling the
        // current scene, and the older web view gacha page.
        if (SingletonMonoBehaviour<DataManager>.Instance.gachaLayoutRenewalFlag)
        {
            SingletonMonoBehaviour<SceneManager>.Instance.disable();
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneGachaTop", false);
        }
        else
        {
            webView.Launch("sceneWebView", "種抽選セール", "gacha/index", true, true, false);
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is open sub menu.
    /// </summary>
    /// <value><c>true</c> if this instance is open sub menu; otherwise, <c>false</c>.</value>
    public bool IsOpenSubMenu
    {
        // True while the sub menu object exists, see subMenuObject.
        get { return this.subMenuObject != null; }
    }

    /// <summary>
    /// Called when [push button open sub menu].
    /// </summary>
    public void OnPushButtonOpenSubMenu()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // The same button toggles: a press while the sub menu is open closes it instead of opening
        // a second one.
        if (this.IsOpenSubMenu == false)
        {
            // Main content collisions are turned off so taps do not reach the farm behind the sub
            // menu. OnCloseEvent below turns them back on.
            this.MainContents.EnableCollisions = false;

            // The prefab is loaded from Resources on every open rather than cached.
            this.subMenuObject = (GameObject)Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmSubMenu"));
            // Parented under the bottom anchor and placed at y = -300 in its local space.
            this.subMenuObject.transform.SetParentNormalize(this.anchorBottom.transform);
            // 左上座標
            this.subMenuObject.transform.localPosition = new Vector3(0, -300, 0);

            // Removing the prefab's own UIPanel leaves its widgets to be drawn by the nearest
            // parent panel in this layer.
            Destroy(this.subMenuObject.GetComponent<UIPanel>());

            FarmSubMenu fsm = this.subMenuObject.GetComponent<FarmSubMenu>();
            // Badge counts and the jam caption are copied from the footer once, at open time.
            // Footer changes made while the sub menu is open are not pushed to it.
            fsm.ApplyInformationBadge(this.footerMenu.InformationBadgeCount);
            fsm.ApplyOwnerBadge(this.footerMenu.OwnerBadgeCount);
            fsm.ApplyFrienBadge(this.footerMenu.FriendBadgeCount);
            fsm.ApplyJamCaption(this.footerMenu.JamCaptionEnable);

            // Restores dock collisions whenever the sub menu reports closing, whatever closed it.
            fsm.OnCloseEvent += () =>
                {
                    this.MainContents.EnableCollisions = true;
                };
        }
        else
        {
            this.DestroySubMenu();
        }
    }

    /// <summary>
    /// Destroys the sub menu.
    /// </summary>
    public void DestroySubMenu()
    {
        // With no sub menu open, this does nothing, so handlers can call it unconditionally before
        // changing scene.
        if (this.IsOpenSubMenu)
        {
            this.subMenuObject.GetComponent<FarmSubMenu>().Close();
        }
    }

    /// <summary>
    /// Called when [push button go to medal store].
    /// </summary>
    public void OnPushButtonGotoMedalStore()
    {
        SoundManager.playSe(SoundManager.SE.OK);

        DestroySubMenu();

        // The medal store opens the payment page in the web view, reached from the header's medal
        // button.
        webView.Launch("sceneWebView", "ショップ", "payment/index", true, true, true);
    }

    /// <summary>
    /// Called when [push left side menu present].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushLeftSideMenuPresent(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);
        webView.Launch("sceneWebView", "プレゼント", "present/index", true, true, false);
        // The close callback is set on the shared web view after launching, so the video ad
        // promote is prepared when the player closes the present page.
        SingletonMonoBehaviour<DataManager>.Instance.webView.buttonCloseCallBack = () =>
        {
            this.videoAdPromoter.Prepare(VideoAdPromoter.PromoteId.ClosedPresentBox);
            
        };
    }

    /// <summary>
    /// Called when [push left side menu mission].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushLeftSideMenuMission(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // The mission icon hands control to the support character manager rather than opening a
        // page itself.
        this.leftSideMenu.SupportCharacterManager.pushIconButton();
    }

    /// <summary>
    /// Called when [push left side menue stage mission].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushLeftSideMenueStageMission(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // Stage mission entry is handled by the launcher, which ApplyStageMission configures from
        // server data.
        this.leftSideMenu.StageMissionLauncher.Launch();
    }

    /// <summary>
    /// Called when [push left side menue racing etimate].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushLeftSideMenueRacingEtimate(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // Opens the racing estimate page in the web view with a fixed title.
        webView.Launch("sceneWebView", "重賞予想チャレンジ", "racingnews/estimate", true, true, false);
    }

    /// <summary>
    /// Called when [push right side menu thanks box].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushRightSideMenuThanksBox(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        // Thanks box and pack items both store their URL on the RightSideMenu item, found by the
        // pressed GameObject.
        RightSideMenu.Item item = this.rightSideMenu.FindItemByObject(i_target);
        webView.Launch("sceneWebView", string.Empty, item.url, true, false, true);
    }

    /// <summary>
    /// Called when [push right side menu pack].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushRightSideMenuPack(GameObject i_target)
    {
        SoundManager.playSe(SoundManager.SE.OK);

        RightSideMenu.Item item = this.rightSideMenu.FindItemByObject(i_target);
        webView.Launch("sceneWebView", string.Empty, item.url, true, false, true);
    }

    /// <summary>
    /// Called when [push right side video ad].
    /// </summary>
    /// <param name="i_target">I_target.</param>
    private void OnPushRightSideVideoAd(GameObject i_target)
    {
        // The video ad button only plays a sound here and leaves branching to
        // VideoAdGachaBrancher.
        SoundManager.playSe(SoundManager.SE.OK);

        // 動画広告機能が起動する.
        VideoAdGachaBrancher.Branch();
    }

    /// <summary>
    /// Shows the online menu.
    /// </summary>
    private void ShowOnlineMenu()
    {
        // Reached when the dock reports the VS button pressed while VS is enabled.
        this.OnlineMenu.Show();
        return;
    }

    /// <summary>
    /// Shows the message close club.
    /// </summary>
    private void ShowMessageCloseClub()
    {
        // Each ShowMessage method builds its lines, starts a Comment popup under anchorUp with the
        // same face sprite, then moves it to (0, 700, -150). Text in [FFFF00]...[-] is NGUI colour
        // markup.
        string[] messages = { "クラブ機能は近日公開予定です。\n開始までしばらくお待ちください。" };
        GameObject comment = Comment.start(this.anchorUp, -150f, messages, "common_message_face_0_0");
        comment.transform.localPosition = new Vector3(0f, 700f, -150f);

        return;
    }
    /// <summary>
    /// Shows the message disable club.
    /// </summary>
    private void ShowMessageDisableClub()
    {
        // Two lines shown one after another, with the requirements highlighted in yellow.
        string[] messages = { 
            "クラブでは全国のオーナーとクラブを結成することができます。", 
            "[FFFF00]GⅠレース[-]に[FFFF00]2勝[-]するとクラブを結成できるようになりますよ！", 
        };
        GameObject comment = Comment.start(this.anchorUp, -150f, messages, "common_message_face_0_0");
        comment.transform.localPosition = new Vector3(0f, 700f, -150f);

        return;
    }
    /// <summary>
    /// Shows the message disable vs.
    /// </summary>
    private void ShowMessageDisableVS()
    {
        // Shown when the dock reports the VS button pressed while VS is disabled.
        string[] messages = { 
            "VSモードは全国のオーナーとリアルタイムでオンライン対戦を楽しむことができる「VSレース」や",
            "歴史的名レースを追体験できる「優駿の軌跡」などを楽しむことができます！", 
            "まずは[FFFF00]重賞レース勝利[-]を目指してくださいね♪", 
        };
        GameObject comment = Comment.start(this.anchorUp, -150f, messages, "common_message_face_0_0");
        comment.transform.localPosition = new Vector3(0f, 700f, -150f);

        return;
    }
    /// <summary>
    /// Shows the message disable legend cup.
    /// </summary>
    private void ShowMessageDisableLegendCup()
    {
        // Raised by the online menu when the legend cup entry is locked.
        string[] messages = { 
            "優駿の軌跡では過去の名レースに出走した史実馬と対戦できます！", 
            "[FFFF00]GⅠレース[-]に[FFFF00]1勝[-]すると挑戦できるようになりますよ！", 
        };
        GameObject comment = Comment.start(this.anchorUp, -150f, messages, "common_message_face_0_0");
        comment.transform.localPosition = new Vector3(0f, 700f, -150f);

        return;
    }
    /// <summary>
    /// Shows the message disable legend cup strongest.
    /// </summary>
    private void ShowMessageDisableLegendCupStrongest()
    {
        // Raised by the online menu when the strongest legend cup entry is locked.
        string[] messages = { 
            "最強名馬降臨では過去の名レースに出走した史実馬と対戦できます！", 
            "[FFFF00]優駿の軌跡Map6[-]をクリアすると挑戦できるようになりますよ！", 
        };
        GameObject comment = Comment.start(this.anchorUp, -150f, messages, "common_message_face_0_0");
        comment.transform.localPosition = new Vector3(0f, 700f, -150f);

        return;
    }

    private void ShowMessagePreReleaseChat()
    {
        // Raised through the footer when chat is pressed before release.
        string[] messages = { 
            "クラブやフレンドのオーナーと、よりコミュニケーションが楽しめるようになります！", 
            "開始までもうしばらくお待ち下さい♪", 
        };
        GameObject comment = Comment.start(this.anchorUp, -150f, messages, "common_message_face_0_0");
        comment.transform.localPosition = new Vector3(0f, 700f, -150f);

        return;
    }

    /// <summary>
    /// Adds the count by present icon.
    /// </summary>
    /// <param name="i">The index.</param>
    public void addCountByPresentIcon(int i)
    {
        // Adds a delta through the PresentBadgeCount getter and setter, so the setter's visibility
        // rule applies. For example, a count of 3 with i = -3 gives 0, and the present item is
        // deactivated.
        this.leftSideMenu.PresentBadgeCount += i;
    }

    /// <summary>
    /// Sets the count by support character icon.
    /// </summary>
    /// <param name="i">The index.</param>
    public void setCountBySupportCharacterIcon(int i)
    {
        // Overwrites the mission badge rather than adding to it.
        this.leftSideMenu.MissionBadgeCount = i;
    }

    /// <summary>
    /// Starts the general effect.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="start">Start.</param>
    /// <param name="goal">Goal.</param>
    /// <param name="time">Time.</param>
    /// <param name="anchor">Anchor.</param>
    public void startGeneralEffect(Vector3 pos, Vector3 start, Vector3 goal, float time, LayerFarmMenu.ANCHOR_POS anchor)
    {
        // Stays null for any enum value other than UP or BOTTOM.
        Transform anchorTr = null;
        switch (anchor)
        {
            case LayerFarmMenu.ANCHOR_POS.UP:
                anchorTr = this.transform.Find("Anchor(Up)");
                break;
            case LayerFarmMenu.ANCHOR_POS.BOTTOM:
                anchorTr = this.transform.Find("Anchor(Bottom)");
                break;
        }
        // Plays the general effect in LOOP mode. It keeps running until OnDisable stops it or
        // OnDestroy deletes it.
        SingletonMonoBehaviour<EffectManager>.Instance.playEffect(LayerFarmMenu.EFFECT_TAG_GENERAL, EffectManager.MODE.LOOP, anchorTr, pos, start, goal, time);
    }

    /// <summary>
    /// Shows the in-game year and month and owns the advance date button, its sprite and its
    /// highlight effect.
    /// </summary>
    [Serializable]
    public class CalendarMenu
    {
        public enum BUTTON_TYPE
        {
            NORMAL,
            FREE,
        }

        /// <summary>
        /// Effect tag created in Initialize and played, stopped or deleted by the methods below.
        /// LayerFarmMenu.OnDestroy deletes it.
        /// </summary>
        private const string EFFECT_TAG_ADVANCEDATE = "NextWeek";

        [SerializeField]
        NGUISpriteAnimator pageAnimator;
        [SerializeField]
        UILabel yearLabel;
        [SerializeField]
        UISprite monthSprite;
        [SerializeField]
        GameObject advanceDateButtonObject;
		/// <summary>
		/// 次週に進むボタンの画像
		/// </summary>
		[SerializeField]
		UISprite advanceDateButtonSprite;
        /// <summary>
        /// Set once by Initialize and used to reach the owner's OnPushAdvanceDate.
        /// </summary>
        LayerFarmMenu owner;
        /// <summary>
        /// Starts at 0, so the first ApplyDate with any month from 1 to 12 counts as a change and
        /// plays the page animation.
        /// </summary>
        private int month;

		/// <summary>
		/// nowButtonTypeは、ボタン画像を入れ替えるために使用
		/// </summary>
		private CalendarMenu.BUTTON_TYPE nowButtonType;

        /// <summary>
        /// Write-only switch for the advance date button's UIButton.
        /// </summary>
        public bool EnableButtonAdvanceDate
        {
            set
            {
                this.advanceDateButtonObject.GetComponent<UIButton>().isEnabled = value;
            }
        }

        public void Initialize(LayerFarmMenu i_owner)
        {
            this.owner = i_owner;
            // Creates the "NextWeek" wave effect once per Initialize call, before any
            // PlayEffectAdvanceDatePickup.
            SingletonMonoBehaviour<EffectManager>.Instance.createEffect(EffectManager.TYPE.WAVE, EFFECT_TAG_ADVANCEDATE);

            // The page-turn animator is hidden until a month change shows it.
            this.pageAnimator.gameObject.SetActivateSafety(false);

            // Sends presses of the advance date button to the owner's OnPushAdvanceDate.
            UtilityNGUI.SetButtonMessageEvent(this.advanceDateButtonObject, this.owner.gameObject, this.owner.OnPushAdvanceDate);
        }

        public void ApplyDate(int i_year, int i_month)
        {
            // The year label is the number followed by a fixed suffix, for example 2 gives "2年目".
            this.yearLabel.text = i_year.ToString() + "年目";

            if (this.month != i_month)
            {
                // The month is padded to two digits for the sprite name. For example, 3 gives
                // "FarmCalendarMonth03".
                this.monthSprite.spriteName = string.Format("FarmCalendarMonth{0:D2}", i_month);

                this.pageAnimator.gameObject.SetActivateSafety(true);
                // The animator is shown, plays, and hides itself again in the completion callback.
                this.pageAnimator.PlayAniation(0, 0, () =>
                    {
                        this.pageAnimator.gameObject.SetActivateSafety(false);
                    });
            }

            // Stored after the comparison so the next call compares against this month.
            this.month = i_month;
        }

        /// <summary>
        /// ボタンのスプライトを変える
        /// </summary>
        /// <param name="buttonType"></param>
        public void changeButtonSprite(BUTTON_TYPE buttonType)
        {
            // 同じのはスルー
            if (buttonType == this.nowButtonType)
            {
                // nowButtonType starts at NORMAL, the enum's zero value. A first call with NORMAL
                // therefore returns here and keeps whatever sprite the inspector set.
                return;
            }

            // ボタン切り替え
            switch (buttonType)
            {
                // 通常
                case BUTTON_TYPE.NORMAL:
                    this.advanceDateButtonSprite.spriteName = "btn_nextmonth";
                    break;
                // 無料
                case BUTTON_TYPE.FREE:
                    this.advanceDateButtonSprite.spriteName = "btn_nextmonth_zero";
                    break;
                // それ以外はpass
                default:
                    // Any value outside the enum returns before nowButtonType is updated, so the
                    // recorded type still matches the shown sprite.
                    return;
            }

            // 表示ボタンを記録
            this.nowButtonType = buttonType;
        }

        public void PlayEffectAdvanceDatePickup()
        {
            // エフェクト発生座標は再生時指定.
            var effectLocalPosition = new Vector3(0, -10f, -20.0f);
            var startLocalScale = new Vector3(7.75f, 5.5f, 1);
            var goalLocalScale = new Vector3(18.6f, 13.2f, 1);
            // Loops the effect on the button's own transform, scaling from (7.75, 5.5) to (18.6,
            // 13.2) over 0.2.
            SingletonMonoBehaviour<EffectManager>.Instance.playEffect(EFFECT_TAG_ADVANCEDATE, EffectManager.MODE.LOOP, this.advanceDateButtonObject.transform, effectLocalPosition, startLocalScale, goalLocalScale, 0.2f);
        }

        public void DestroyEffectAdvaceDatePickup()
        {
            // Delete removes the effect created in Initialize, while StopEffectAdvaceDatePickup
            // only stops playback.
            SingletonMonoBehaviour<EffectManager>.Instance.delete(CalendarMenu.EFFECT_TAG_ADVANCEDATE);
        }

        public void StopEffectAdvaceDatePickup()
        {
            // Stops playback but keeps the effect, so PlayEffectAdvanceDatePickup can play it
            // again.
            SingletonMonoBehaviour<EffectManager>.Instance.stopEffect(CalendarMenu.EFFECT_TAG_ADVANCEDATE);
        }
    }

    /// <summary>
    /// Builds event banner buttons from the connection's info icons. It keeps two lists: real
    /// banners under root and debug items under otherRoot.
    /// </summary>
    [Serializable]
    public class EventBannerMenu : SideMenu<LayerFarmMenu>
    {
        [Serializable]
        public class Item : SideMenuBase<LayerFarmMenu>.ItemBase
        {
            public string url = string.Empty;
        }

        /// <summary>
        /// Cap on real event banners. Debug items do not count toward it.
        /// </summary>
        private const int LIMITED_EVENT_BANNER_COUNT = 3;

        [SerializeField]
        GameObject otherRoot;
        /// <summary>
        /// Loaded once in Initialize and instantiated for each banner.
        /// </summary>
        UnityEngine.Object eventBannerItemResource;
        List<Item> itemList = new List<Item>();
        List<Item> otherItemList = new List<Item>();

        public override void Initialize(LayerFarmMenu i_owner)
        {
            base.Initialize(i_owner);

            this.eventBannerItemResource = Resources.Load("prefabs/layers/layerFarm/parts/HeaderMenu/EventBannerItem");
        }

        public void CreateEventBanners(HttpConnectionFarm i_connection)
        {
            // Existing items are destroyed first, so calling this again rebuilds the banners
            // instead of adding to them.
            this.DestroyItems();

            List<Hashtable> iconInfoList = i_connection.infoIconArray.ToList<Hashtable>();
            // With no icon info, the method stops after the clear, which leaves no banners.
            if (iconInfoList == null || iconInfoList.Count <= 0)
            {
                return;
            }

            foreach (Hashtable iconInfo in iconInfoList)
            {
                // The loop ends once three real banners exist, so any debug items listed later are
                // skipped too.
                if (this.itemList.Count >= LIMITED_EVENT_BANNER_COUNT)
                {
                    break;
                }

                // Entries are filtered by numeric id. A non-numeric id string makes int.Parse
                // throw.
                int id = int.Parse(iconInfo[KEY_ID] as string);
                FarmEventIconManager.ICON_TYPE type = (FarmEventIconManager.ICON_TYPE)id;
                if (type != FarmEventIconManager.ICON_TYPE.EVENT_NOTICE)
                {
                    continue;
                }

                // URLs starting with "debug" become debug items under otherRoot and are laid out
                // again after each addition.
                if ((iconInfo["url"] as string).StartsWith("debug"))
                {
                    this.otherItemList.Add(this.CreateOtherItem(iconInfo, "prefabs/layers/layerFarm/parts/HeaderMenu/DebugItem"));
                    this.PlacementHorizontal(this.otherItemList.Select(x => x.itemObject).ToList());
                    continue;
                }

                // Banners are kept in the order the server lists them.
                this.itemList.Add(this.CreateEventBannerItem(iconInfo));
            }

            // Lays out all real banners horizontally in one pass after the loop.
            this.PlacementHorizontal(this.itemList.Select(x => x.itemObject).ToList());
        }

        private Item CreateEventBannerItem(Hashtable i_hash)
        {
            Item item = new Item();

            // Each banner is instantiated from the cached resource, renamed to "Item" and parented
            // under root from the base class.
            item.itemObject = Instantiate(this.eventBannerItemResource) as GameObject;
            item.itemObject.name = "Item";
            item.itemObject.transform.SetParentNormalize(this.root.transform);
            item.url = i_hash["url"] as string;

            SideMenuItem menuItem = item.itemObject.GetComponent<SideMenuItem>();
            menuItem.ApplyImageByAssetBundle(i_hash["image"] as string, true);
            // Presses go to the owner's OnPushButtonEventBanner, which finds this item again by
            // its GameObject to read the URL.
            menuItem.OnPushItemEvent += this.owner.OnPushButtonEventBanner;

            UIBadge badge = item.itemObject.GetComponent<UIBadge>();
            // The badge shows the news_count parsed from the icon info.
            badge.Apply(int.Parse(i_hash[KEY_NEWS_COUNT] as string));

            // Removes the prefab's own UIPanel, the same way as for the sub menu.
            Destroy(item.itemObject.GetComponent<UIPanel>());

            return item;
        }

        private Item CreateOtherItem(Hashtable i_hash, string i_resourcePath)
        {
            Item item = new Item();

            // Unlike real banners, the resource is loaded from the given path on each call.
            item.itemObject = Instantiate(Resources.Load(i_resourcePath)) as GameObject;
            item.itemObject.name = "Item";
            item.itemObject.transform.SetParentNormalize(this.otherRoot.transform);
            item.url = i_hash["url"] as string;

            SideMenuItem menuItem = item.itemObject.GetComponent<SideMenuItem>();
            // Debug item presses go to OnPushButtonEventOtherBanner, which searches otherItemList.
            menuItem.OnPushItemEvent += this.owner.OnPushButtonEventOtherBanner;

            Destroy(item.itemObject.GetComponent<UIPanel>());

            return item;
        }

        public void DestroyItems()
        {
            // Iterates backwards so RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = this.itemList.Count - 1; i >= 0; i--)
            {
                Destroy(this.itemList[i].itemObject);
                this.itemList.RemoveAt(i);
            }

            for (int i = this.otherItemList.Count - 1; i >= 0; i--)
            {
                Destroy(this.otherItemList[i].itemObject);
                this.otherItemList.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns null when no item owns the given object.
        /// </summary>
        public Item FindItemByObject(GameObject i_object)
        {
            return this.itemList.Find(
                x =>
                {
                    return x.itemObject == i_object;
                });
        }

        /// <summary>
        /// Same search as FindItemByObject, over the debug item list.
        /// </summary>
        public Item FindOtherItemByObject(GameObject i_object)
        {
            return this.otherItemList.Find(
                x =>
                {
                    return x.itemObject == i_object;
                });
        }
    }

    /// <summary>
    /// Displays medals and money, exposes the action point widget, and wires the medal button to
    /// the medal store.
    /// </summary>
    [Serializable]
    public class HeaderMenu
    {
        [SerializeField]
        GameObject medalButtonObject;
        [SerializeField]
        UILabel medalLabel;
        [SerializeField]
        UILabel moneyLabel;
        [SerializeField]
        ActionPoint actionPoint;
        [SerializeField]
        GameObject eventBannerRoot;

        public string Medal
        {
            set
            {
                // Appends a fixed suffix to the medal value.
                this.medalLabel.text = value + "枚";
            }
        }

        public string Money
        {
            set
            {
                // An empty string leaves the money label unchanged. Any other value must be an
                // integer string for int.Parse.
                if (value == string.Empty)
                {
                    return;
                }
                this.moneyLabel.text = UtilityProject.getShellString(int.Parse(value), true);
            }
        }

        /// <summary>
        /// Gets the action point.
        /// </summary>
        /// <value>The action point.</value>
        public ActionPoint ActionPoint { get { return this.actionPoint; } }


        /// <summary>
        /// Initialize the specified i_owner.
        /// </summary>
        /// <param name="i_owner">I_owner.</param>
        public void Initialize(LayerFarmMenu i_owner)
        {
            var go = i_owner.gameObject;

            // The medal button opens the medal store through the owner.
            UtilityNGUI.SetButtonMessageEvent(this.medalButtonObject, go, i_owner.OnPushButtonGotoMedalStore);
        }
    }

    /// <summary>
    /// Wires the six footer buttons to the owner and manages their badges, captions and the chat
    /// release state.
    /// </summary>
    [Serializable]
    public class FooterMenu
    {
        [SerializeField]
        private GameObject buttonGotoHomeObject;
        [SerializeField]
        private GameObject buttonGotoChatObject;          // チャットへ遷移
        [SerializeField]
        private GameObject buttonGotoShopObject;
        [SerializeField]
        private GameObject buttonGotoStallionObject;      // 種牡馬へ遷移
        [SerializeField]
        private GameObject buttonGotoGachaObject;
        [SerializeField]
        private GameObject buttonOpenSubMenuObject;

        /// <summary>
        /// Backing field of IsReleaseChat. OnPushButtonGotoChat reads it to choose between the chat
        /// scene and the pre-release message.
        /// </summary>
        private bool isReleaseChat;

        /// <summary>
        /// Write-only switch for the shop button's UIButton.
        /// </summary>
        public bool EnableButtonShop
        {
            set
            {
                buttonGotoShopObject.GetComponent<UIButton>().isEnabled = value;
            }
        }
        public bool EnableButtonGacha
        {
            set
            {
                buttonGotoGachaObject.GetComponent<UIButton>().isEnabled = value;
            }
        }

        /// <summary>
        /// The chat button stays clickable when not released. Only its colour changes, and the
        /// click handler checks this flag.
        /// </summary>
        public bool IsReleaseChat
        {
            get
            {
                return this.isReleaseChat;
            }

            set
            {
                this.isReleaseChat = value;

                // ボタン画像色
                var button = this.buttonGotoChatObject.GetComponent<UIButton>();
                if (!this.isReleaseChat)
                {
                    // Default and hover are both set to mid grey (0.5) before release and to white
                    // after it, so hovering does not undo the dimming.
                    button.defaultColor = button.hover = new Color(0.5f, 0.5f, 0.5f);
                }
                else
                {
                    button.defaultColor = button.hover = new Color(1f, 1f, 1f);
                }
                // Applies the new colours at once instead of waiting for the next state change.
                button.UpdateColor(true, false);
            }
        }

        /// <summary>
        /// Gets or sets the information badge count.
        /// </summary>
        /// <value>The information badge count.</value>
        public int InformationBadgeCount { get; set; }
        /// <summary>
        /// Gets or sets the owner badge count.
        /// </summary>
        /// <value>The owner badge count.</value>
        public int OwnerBadgeCount { get; set; }
        /// <summary>
        /// Gets or sets the frien badge count.
        /// </summary>
        /// <value>The frien badge count.</value>
        public int FriendBadgeCount { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LayerFarmMenu+FooterMenu"/> jam caption enable.
        /// </summary>
        /// <value><c>true</c> if jam caption enable; otherwise, <c>false</c>.</value>
        public bool JamCaptionEnable { get; set; }


        /// <summary>
        /// Exposes only add and remove, so code outside FooterMenu can subscribe but only
        /// FireOnPushButtonChatPreReleaseEvent can raise it.
        /// </summary>
        public event Action OnPushButtonChatPreReleaseEvent
        {
            add
            {
                this.onPushButtonChatPreReleaseEvent += value;
            }

            remove
            {
                this.onPushButtonChatPreReleaseEvent -= value;
            }
        }
        private event Action onPushButtonChatPreReleaseEvent;


        /// <summary>
        /// Initialize the specified i_owner.
        /// </summary>
        /// <param name="i_owner">I_owner.</param>
        public void Initialize(LayerFarmMenu i_owner)
        {
            var go = i_owner.gameObject;

            // Each footer button sends its press to the matching owner handler.
            UtilityNGUI.SetButtonMessageEvent(this.buttonGotoHomeObject, go, i_owner.OnPushButtonGotoHome);
            UtilityNGUI.SetButtonMessageEvent(this.buttonGotoChatObject, go, i_owner.OnPushButtonGotoChat);
            UtilityNGUI.SetButtonMessageEvent(this.buttonGotoShopObject, go, i_owner.OnPushButtonGotoShop);
            UtilityNGUI.SetButtonMessageEvent(this.buttonGotoStallionObject, go, i_owner.OnPushButtonGotoStallion);
            UtilityNGUI.SetButtonMessageEvent(this.buttonGotoGachaObject, go, i_owner.OnPushButtonGotoGacha);
            UtilityNGUI.SetButtonMessageEvent(this.buttonOpenSubMenuObject, go, i_owner.OnPushButtonOpenSubMenu);

            // Resets every footer badge to 0 and every caption to off, so the server data applied
            // later starts from a known state.
            this.ApplyChatBadge(0);
            this.ApplyShopCaption(false);
            this.ApplyStallionCaption(false);
            this.ApplyGachaCaption(false, false, false);
            this.ApplySubMenuCaptionBadge(0);
            this.ApplyGachaCaptionBadge(0);
            this.ApplyChatBadge(0);

            // Passes a limit of 99 and the format "{0}+" to the chat button's UIBadge.
            this.SetBadgeLimitFormat(this.buttonGotoChatObject, 99, "{0}+");
        }

        private GameObject GetLmitedEditionCaption(GameObject i_parent)
        {
            // Returns the child named "LimitedEditionCaption" under the given button, or null when
            // it is missing.
            var node = i_parent.transform.Find("LimitedEditionCaption");
            if (node != null)
            {
                return node.gameObject;
            }

            return null;
        }
        private GameObject GetGacha100EditionCaption(GameObject i_parent)
        {
            // Returns the child named "Gacha100Caption", or null when it is missing.
            var node = i_parent.transform.Find("Gacha100Caption");
            if (node != null)
            {
                return node.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Applies the chat badge.
        /// </summary>
        /// <param name="i_count">I_count.</param>
        public void ApplyChatBadge(int i_count)
        {
            // Forwards the count to the chat button's UICaptionBadge.
            UICaptionBadge cb = buttonGotoChatObject.GetComponent<UICaptionBadge>();
            cb.Apply(i_count);
        }
        /// <summary>
        /// Applies the shop caption.
        /// </summary>
        /// <param name="i_activateCaption">If set to <c>true</c> i_activate caption.</param>
        public void ApplyShopCaption(bool i_activateCaption)
        {
            // Toggles only the caption part of the shop button's UICaptionBadge.
            UICaptionBadge cb = this.buttonGotoShopObject.GetComponent<UICaptionBadge>();
            cb.ActivateCaption = i_activateCaption;
        }
        /// <summary>
        /// Applies the stallion caption.
        /// </summary>
        /// <param name="i_activateCaption">If set to <c>true</c> i_activate caption.</param>
        public void ApplyStallionCaption(bool i_activateCaption)
        {
            var cb = this.buttonGotoStallionObject.GetComponent<UICaptionBadge>();
            cb.ActivateCaption = i_activateCaption;
        }

        /// <summary>
        /// Priority is limited edition, then the 100 caption, then the plain caption. For example,
        /// with both edition flags true, only the limited caption is activated, caption100 is left
        /// as it was and i_activateCaption is ignored.
        /// </summary>
        public void ApplyGachaCaption(bool i_activateCaption, bool i_isLimitedEdition, bool i_isGacha100Edition)
        {
            GameObject caption = GetLmitedEditionCaption(this.buttonGotoGachaObject);
            GameObject caption100 = GetGacha100EditionCaption(this.buttonGotoGachaObject);

            if (caption != null && i_isLimitedEdition != false)
            {
                caption.SetActivateSafety(true);
            }
            else if (caption100 != null && i_isGacha100Edition != false)
            {
                caption100.SetActivateSafety(true);
            }
            else
            {
                // The plain caption flag is applied only on this branch, where both special
                // captions are also hidden.
                var cb = this.buttonGotoGachaObject.GetComponent<UICaptionBadge>();
                cb.ActivateCaption = i_activateCaption;
                if (caption != null)
                {
                    caption.SetActivateSafety(false);
                }
                if (caption100 != null)
                {
                    caption100.SetActivateSafety(false);
                }
            }
        }
        /// <summary>
        /// Applies the gacha caption badge.
        /// </summary>
        /// <param name="i_count">I_count.</param>
        public void ApplyGachaCaptionBadge(int i_count)
        {
            // The gacha count goes to the same UICaptionBadge whose caption ApplyGachaCaption
            // toggles.
            UICaptionBadge cb = this.buttonGotoGachaObject.GetComponent<UICaptionBadge>();
            cb.Apply(i_count);
        }
        /// <summary>
        /// Applies the sub menu caption badge.
        /// </summary>
        /// <param name="i_count">I_count.</param>
        public void ApplySubMenuCaptionBadge(int i_count)
        {
            UICaptionBadge cb = buttonOpenSubMenuObject.GetComponent<UICaptionBadge>();
            cb.Apply(i_count);
        }

        /// <summary>
        /// Fires the on push button chat pre release event.
        /// </summary>
        public void FireOnPushButtonChatPreReleaseEvent()
        {
            // With no subscriber, firing does nothing.
            if (this.onPushButtonChatPreReleaseEvent == null)
            {
                return;
            }

            this.onPushButtonChatPreReleaseEvent();
        }

        /// <summary>
        /// Applies a badge display limit, doing nothing when the object or its UIBadge is missing.
        /// </summary>
        private void SetBadgeLimitFormat(GameObject i_badgeObject, int i_limit, string i_format)
        {
            if (i_badgeObject == null)
            {
                return;
            }

            UIBadge badge = i_badgeObject.GetComponent<UIBadge>();
            if (badge == null)
            {
                return;
            }

            badge.SetLimit(i_limit, i_format);
        }
    }

    /// <summary>
    /// Adds lookups of server icon info by numeric id to SideMenuBase, shared by the left, right
    /// and event banner menus.
    /// </summary>
    [Serializable]
    public class SideMenu<T> : SideMenuBase<T> where T : class
    {
        /// <summary>
        /// Keys read from each info icon Hashtable. Both values are expected as strings and parsed
        /// with int.Parse.
        /// </summary>
        protected const string KEY_ID = "id";
        protected const string KEY_NEWS_COUNT = "news_count";

        /// <summary>
        /// Returns the first entry whose id equals i_id, or null when there is none.
        /// </summary>
        protected Hashtable FindApplyDataByIconId(HttpConnectionFarm i_connection, int i_id)
        {
            List<Hashtable> iconInfoList = i_connection.infoIconArray.ToList<Hashtable>();
            return iconInfoList.Find(
                x =>
                {
                    return int.Parse(x[KEY_ID] as string) == i_id;
                });
        }

        /// <summary>
        /// Returns every entry with the id, or an empty list when there are none.
        /// </summary>
        protected List<Hashtable> FindApplyDatumByIconId(HttpConnectionFarm i_connection, int i_id)
        {
            List<Hashtable> iconInfoList = i_connection.infoIconArray.ToList<Hashtable>();
            return iconInfoList.FindAll(
                x =>
                {
                    return int.Parse(x[KEY_ID] as string) == i_id;
                });
        }
    }

    /// <summary>
    /// Left column items come from the inspector list, one per tag. Server data updates their
    /// badges, visibility and launch state.
    /// </summary>
    [Serializable]
    public class LeftSideMenu : SideMenu<LayerFarmMenu>
    {
        public enum ItemTag
        {
            Present,
            Mission,
            StageMission,
            RacingEstimate
        }

        [Serializable]
        public class Item : SideMenuBase<LayerFarmMenu>.ItemBase
        {
            /// <summary>
            /// Identifies the item for FindItemByTag. Each tag is expected to appear once in
            /// itemList.
            /// </summary>
            public ItemTag tag = ItemTag.Present;
        }


        private const int PRESENT_NUM_MAX = 200;
        /// <summary>
        /// ApplyPresent shows the present notification from this count upward.
        /// </summary>
        private const int PRESENT_NOTIFICATION_NUM_MAX = 180;

        /// <summary>
        /// Numeric ids of the info icons read by the Apply methods.
        /// </summary>
        private const int ICON_ID_PRESENT = 7;
        private const int ICON_ID_MISSION = 13;
        private const int ICON_ID_RACING_ESTIMATE = 15;
        private const int ICON_ID_STAGE_MISSION = 16;

        [SerializeField]
        FarmSupportCharacterManager supportCharacterManager;
        [SerializeField]
        StageMissionLauncher stageMissionLauncher;

        /// <summary>
        /// Filled in the inspector. FindItemByTag returns the first entry with a matching tag.
        /// </summary>
        [SerializeField]
        List<Item> itemList = new List<Item>();


        /// <summary>
        /// Flag prosess color present mission.
        /// </summary>
        public bool IsEnableColorMission
        {
            // Both colour switches go through UpdateColorToEnable, which ignores a missing item.
            set { this.UpdateColorToEnable(ItemTag.Mission, value); }
        }
        /// <summary>
        /// Flag prosess color present.
        /// </summary>
        public bool IsEnableColorPresent
        {
            set { this.UpdateColorToEnable(ItemTag.Present, value); }
        }

        /// <summary>
        /// Gets or sets the count by present icon.
        /// </summary>
        /// <value>The count by present icon.</value>
        public int PresentBadgeCount
        {
            get
            {
                var item = this.FindItemByTag(ItemTag.Present);
                // Reads the count back from the present item's UIBadge, so the badge itself is the
                // only store of the value.
                return item.itemObject.GetComponent<UIBadge>().Count;
            }

            set
            {
                var go = this.FindItemByTag(ItemTag.Present).itemObject;

                go.GetComponent<UIBadge>().Apply(value);

                // The present item is shown only while the count is positive. 0 or a negative
                // value deactivates it.
                if (value > 0)
                {
                    go.SetActivateSafety(true);
                }
                else
                {
                    go.SetActivateSafety(false);
                }
            }
        }

        /// <summary>
        /// Sets the count by support character icon.
        /// </summary>
        /// <value>The count by support character icon.</value>
        public int MissionBadgeCount
        {
            set
            {
                // Unlike the present badge, this does not change the item's visibility.
                var item = this.FindItemByTag(ItemTag.Mission);
                item.itemObject.GetComponent<UIBadge>().Apply(value);
            }
        }
        /// <summary>
        /// Sets the racing estimate badge count.
        /// </summary>
        /// <value>The racing estimate badge count.</value>
        public int RacingEstimateBadgeCount
        {
            set
            {
                var item = this.FindItemByTag(ItemTag.RacingEstimate);
                item.itemObject.GetComponent<UIBadge>().Apply(value);
            }
        }
        /// <summary>
        /// Sets the stage mission badge count.
        /// </summary>
        /// <value>The stage mission badge count.</value>
        public int StageMissionBadgeCount
        {
            set
            {
                var item = this.FindItemByTag(ItemTag.StageMission);
                item.itemObject.GetComponent<UIBadge>().Apply(value);
            }
        }
        /// <summary>
        /// Gets the support character manager.
        /// </summary>
        /// <value>The support character manager.</value>
        public FarmSupportCharacterManager SupportCharacterManager { get { return this.supportCharacterManager; } }
        /// <summary>
        /// Gets the stage mission launcher.
        /// </summary>
        /// <value>The stage mission launcher.</value>
        public StageMissionLauncher StageMissionLauncher { get { return this.stageMissionLauncher; } }

        /// <summary>
        /// Nested types can reach LayerFarmMenu's private handlers, so each of the four tagged
        /// items is wired to its own handler.
        /// </summary>
        public override void Initialize(LayerFarmMenu i_owner)
        {
            base.Initialize(i_owner);
            this.FindItemByTag(ItemTag.Present).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushLeftSideMenuPresent;
            this.FindItemByTag(ItemTag.Mission).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushLeftSideMenuMission;
            this.FindItemByTag(ItemTag.StageMission).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushLeftSideMenueStageMission;
            this.FindItemByTag(ItemTag.RacingEstimate).itemObject.GetComponent<SideMenuItem>().OnPushItemEvent += i_owner.OnPushLeftSideMenueRacingEtimate;

            // Lays out the inspector items vertically in list order.
            this.PlacementVertical(this.itemList.Select(x => x.itemObject).ToList());
        }

        public void ApplyPresent(HttpConnectionFarm i_connection)
        {
            Hashtable iconInfo = this.FindApplyDataByIconId(i_connection, ICON_ID_PRESENT);
            if (iconInfo == null)
            {
                return;
            }

            string newsCount = iconInfo[KEY_NEWS_COUNT] as string;
            // A null or empty news_count counts as 0 rather than failing int.Parse.
            int num = string.IsNullOrEmpty(newsCount) ? 0 : int.Parse(newsCount);
            this.PresentBadgeCount = num;

            FarmPresentNotification notification = this.FindItemByTag(ItemTag.Present).itemObject.GetComponentInChildren<FarmPresentNotification>();
            if (notification != null)
            {
                // The notification is shown at 180 or more. For example, 179 hides it and 180
                // shows it.
                if (num >= PRESENT_NOTIFICATION_NUM_MAX)
                {
                    notification.Show();
                }
                else
                {
                    notification.Hide();
                }
            }
        }

        public void ApplyMission(HttpConnectionFarm i_connection, LayerFarmStableStatus i_dependencyLayer, int i_secretaryMissionStep)
        {
            Hashtable iconInfo = this.FindApplyDataByIconId(i_connection, ICON_ID_MISSION);
            if (iconInfo == null)
            {
                return;
            }

            string newsCount = iconInfo[KEY_NEWS_COUNT] as string;
            int num = string.IsNullOrEmpty(newsCount) ? 0 : int.Parse(newsCount);
            this.MissionBadgeCount = num;

            // The support character manager gets the layer, the secretary mission step and the
            // count before it builds its notification from the same icon info.
            this.supportCharacterManager.Lfss = i_dependencyLayer;
            this.supportCharacterManager.SecretaryMissionStep = i_secretaryMissionStep;
            this.supportCharacterManager.setCountByAllMissionIcon(num);
            this.supportCharacterManager.createNotificationObject(iconInfo);
        }

        public void ApplyRacingEstimate(HttpConnectionFarm i_connection)
        {
            Hashtable iconInfo = this.FindApplyDataByIconId(i_connection, ICON_ID_RACING_ESTIMATE);
            if (iconInfo == null)
            {
                return;
            }

            string newsCount = iconInfo[KEY_NEWS_COUNT] as string;
            int num = string.IsNullOrEmpty(newsCount) ? 0 : int.Parse(newsCount);
            this.RacingEstimateBadgeCount = num;
        }

        public void ApplyStageMission(HttpConnectionFarm i_connection)
        {
            // Returns early when no launcher is assigned, so scenes without stage missions skip
            // this.
            if (this.stageMissionLauncher == null) { return; }
            Hashtable iconInfo = this.FindApplyDataByIconId(i_connection, ICON_ID_STAGE_MISSION);
            if (iconInfo == null) { return; }

            Item item = this.FindItemByTag(ItemTag.StageMission);
            SideMenuItem sideMenu = item.itemObject.GetComponent<SideMenuItem>();
            if (sideMenu == null) { return; }

            // Converts the Hashtable to JSON so the integer helper can read fields with a default
            // of 0.
            JSONObject jsonObject = JsonUtility.convertHashtableToJsonObject(iconInfo);

            int entranceState = JsonUtility.getByJsonToStringWithParseInteger(jsonObject, "entrance_state", 0);
            // Only an exact 1 enables the signpost. A missing field defaults to 0, which means
            // false.
            bool isUseSignpost = JsonUtility.getByJsonToStringWithParseInteger(jsonObject, "use_signpost", 0) == 1;

            // The integer is cast straight to the launcher's enum without a range check.
            this.stageMissionLauncher.ApplyByEntranceState((StageMissionLauncher.EntranceState)entranceState, isUseSignpost);

            int newsCount = JsonUtility.getByJsonToStringWithParseInteger(jsonObject, KEY_NEWS_COUNT, 0);
            this.StageMissionBadgeCount = newsCount;
        }

        private Item FindItemByTag(ItemTag i_tag)
        {
            return this.itemList.Find(
                x =>
                {
                    return x.tag == i_tag;
                });
        }

        /// <summary>
        /// Does nothing when no item has the tag or its object is gone.
        /// </summary>
        private void UpdateColorToEnable(ItemTag i_tag, bool i_toEnableColor)
        {
            var item = this.FindItemByTag(i_tag);
            if (item == null || item.itemObject == null)
            {
                return;
            }

            var button = item.itemObject.GetComponent<UIButton>();
            button.UpdateColor(i_toEnableColor, false);
        }
    }

    /// <summary>
    /// Right column items are created from server data, capped at three, and relaid out when a pack
    /// item destroys itself.
    /// </summary>
    [Serializable]
    public class RightSideMenu : SideMenu<LayerFarmMenu>
    {
        public enum ItemTag
        {
            ThanksBox,
            Pack,
            VideoAd,
        }

        [Serializable]
        public class Item : SideMenuBase<LayerFarmMenu>.ItemBase
        {
            public ItemTag tag = ItemTag.ThanksBox;
            /// <summary>
            /// Items with dontDestroy survive DestroyItems. The Create methods here leave it false,
            /// so only inspector entries can set it.
            /// </summary>
            public bool dontDestroy = false;
            public string url = string.Empty;
        }

        /// <summary>
        /// Cap on right side items, checked before each new item is added.
        /// </summary>
        private const int LIMITED_ITEM_COUNT = 3;

        [SerializeField]
        UIButtonAction videoAdButtonAction;
        [SerializeField]
        List<Item> itemList = new List<Item>();
        UnityEngine.Object sideMenuItemThanksBoxResource;
        UnityEngine.Object sideMenuItemPackResource;

        public override void Initialize(LayerFarmMenu i_owner)
        {
            base.Initialize(i_owner);

            // Each prefab is loaded once and reused if Initialize runs again.
            if (this.sideMenuItemThanksBoxResource == null)
            {
                this.sideMenuItemThanksBoxResource = Resources.Load("prefabs/layers/layerFarm/parts/SideMenu/SideMenuThanksBox");
            }

            if (this.sideMenuItemPackResource == null)
            {
                this.sideMenuItemPackResource = Resources.Load("prefabs/layers/layerFarm/parts/SideMenu/SideMenuPack");
            }

            // Video ad button presses go to the owner's OnPushRightSideVideoAd.
            this.videoAdButtonAction.OnInteractionButtonEvent += i_owner.OnPushRightSideVideoAd;
        }

        public void CreateItems(HttpConnectionFarm i_connection)
        {
            // Clears the created items first, keeping dontDestroy entries, which then count toward
            // the cap below.
            this.DestroyItems();

            List<Hashtable> iconInfoList = i_connection.infoIconArray.ToList<Hashtable>();
            if (iconInfoList == null || iconInfoList.Count <= 0)
            {
                return;
            }

            foreach (Hashtable iconInfo in iconInfoList)
            {
                if (this.itemList.Count >= LIMITED_ITEM_COUNT)
                {
                    break;
                }

                int id = int.Parse(iconInfo[KEY_ID] as string);
                FarmEventIconManager.ICON_TYPE type = (FarmEventIconManager.ICON_TYPE)id;
                // Only PACK and SPECIAL_OFFER icons create items. Every other type is skipped.
                switch (type)
                {
                    case FarmEventIconManager.ICON_TYPE.PACK:
                        {
                            this.itemList.Add(this.CreateMenuItemPack(iconInfo));
                            break;
                        }

                    case FarmEventIconManager.ICON_TYPE.SPECIAL_OFFER:
                        {
                            this.itemList.Add(this.CreateMenuItemThanksBox(iconInfo));
                            break;
                        }
                }
            }

            // Relays out every remaining item vertically, including any kept by dontDestroy.
            this.PlacementVertical(this.itemList.Select(x => x.itemObject).ToList());
        }

        public void ApplyVideoAd(HttpConnectionFarm i_connection)
        {
            // Shows or hides the video ad button from the connection's flag.
            this.videoAdButtonAction.gameObject.SetActive(i_connection.videoAdOpenFlag);
        }

        private Item CreateMenuItemPack(Hashtable i_hash)
        {
            Item item = new Item();
            item.tag = ItemTag.Pack;

            item.itemObject = Instantiate(this.sideMenuItemPackResource) as GameObject;
            item.itemObject.transform.SetParentNormalize(this.root.transform);
            item.url = i_hash["url"] as string;
            SideMenuItemLimitedEdition menuItem = item.itemObject.GetComponent<SideMenuItemLimitedEdition>();
            // The end time comes from DateTime.Parse on the "date" field. Parsing follows the
            // current culture and throws on text it cannot read.
            menuItem.Initialize(System.DateTime.Parse(i_hash["date"].ToString()), i_hash["resttime_connective_text"].ToString());
            menuItem.OnPushItemEvent += this.owner.OnPushRightSideMenuPack;

            // When the pack item destroys itself, ReplacementOnDestroyPack removes it from the
            // list and closes the gap.
            menuItem.OnDestroyEvent += this.ReplacementOnDestroyPack;
            menuItem.ApplyImageByAssetBundle(i_hash["image"] as string, false);

            Destroy(item.itemObject.GetComponent<UIPanel>());

            return item;
        }

        private Item CreateMenuItemThanksBox(Hashtable i_hash)
        {
            Item item = new Item();
            item.tag = ItemTag.ThanksBox;

            item.itemObject = Instantiate(this.sideMenuItemThanksBoxResource) as GameObject;
            item.itemObject.transform.SetParentNormalize(this.root.transform);
            item.url = i_hash["url"] as string;

            string dateString = i_hash["date"].ToString();
            // An empty date is parsed from "00:00", which DateTime.Parse resolves to midnight of
            // the current day.
            System.DateTime unlockedTime = string.IsNullOrEmpty(dateString) ? System.DateTime.Parse("00:00") : System.DateTime.Parse(dateString);
            // A missing unlocked_message becomes an empty string.
            string message = i_hash["unlocked_message"] == null ? string.Empty : i_hash["unlocked_message"].ToString();
            var menuItem = item.itemObject.GetComponent<SideMenuItemTimeUnlock>();
            menuItem.Initialize(unlockedTime, message, i_hash["resttime_connective_text"].ToString());
            menuItem.OnPushItemEvent += this.owner.OnPushRightSideMenuThanksBox;

            Destroy(item.itemObject.GetComponent<UIPanel>());

            return item;
        }

        public void DestroyItems()
        {
            // Walks backwards so removals keep indices valid, skipping entries marked dontDestroy.
            for (int i = this.itemList.Count - 1; i >= 0; i--)
            {
                if (this.itemList[i].dontDestroy)
                {
                    continue;
                }
                Destroy(this.itemList[i].itemObject);
                this.itemList.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns null when no item owns the given object.
        /// </summary>
        public Item FindItemByObject(GameObject i_object)
        {
            return this.itemList.Find(
                x =>
                {
                    return x.itemObject == i_object;
                });
        }

        private void ReplacementOnDestroyPack(SideMenuItemLimitedEdition i_item)
        {
            // Matches the list entry by the destroyed item's GameObject.
            int removeIndex = this.itemList.FindIndex(
                x =>
                {
                    return x.itemObject == i_item.gameObject;
                }
            );
            // An unknown item is ignored. Otherwise it is removed and the rest are stacked again
            // without a gap.
            if (removeIndex == -1) { return; }
            this.itemList.RemoveAt(removeIndex);
            this.PlacementVertical();
        }

        public void PlacementVertical()
        {
            // Relays out the current items without rebuilding them.
            this.PlacementVertical(this.itemList.Select(x => x.itemObject).ToList());
        }
    }
}
