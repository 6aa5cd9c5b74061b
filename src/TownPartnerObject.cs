/*
 * Shows the town partner panel: portrait, typed comment, favorability bar and a button to the
 * selection page. ApplyToSubscriptionLayout and ApplyToUnsubscriptionLayout store a Parameter and
 * request the partner's comment. Each then applies a portrait from a TownPartnerAssetDataBank and
 * switches the background and widgets for one of three layout modes. The default data bank loads
 * at once from Resources, while a chosen partner's bank arrives later through an asset bundle
 * callback. The Refresh methods change the stored Parameter in place and reapply it, so one of the
 * Apply methods must have run first. Comment requests are not repeated for the same partner id
 * while one is pending.
 */
using System.Collections.Generic;
using UnityEngine;

public class TownPartnerObject : TownTouchObject
{
    /// <summary>
    /// Has no initializer, so its value is 0.
    /// </summary>
    public static readonly int DRESS_ID_DEFAULT;

    /* 01(I) 立ち絵のサイズ調整用 */
    private const float ADJUST_HEIGHT = 200f;

    /* 02(I) パートナー登録時、背景のサイズ調整用 */
    private const float WIDTH_BACKGROUND_SELECTED_PARTNER = 640;

    /* 03(I) パートナー未登録時、背景のサイズ調整用 */
    private const float WIDTH_BACKGROUND_NONSELECTED_PARTNER = 187;

    /* 04(I) 未登録時のコメントポジション */
    private const float COMMENTWINDOW_POSITION_Y_UNSUBSCRIPTION = 40.0f;

    /* 05(I) 登録時のコメントポジション */
    private const float COMMENTWINDOW_POSITION_Y_SUBSCRIPTION = 88.0f;

    /// <summary>
    /// Unsubscription and NonSelect share the same narrow "off" background; they differ in which
    /// widgets show and where the comment sits.
    /// </summary>
    private enum LayoutMode
    {
        PartnerUnsubscription,
        PartnerNonSelect,
        PartnerSelected
    }

    public class BackgroundLayout
    {
        private string backgroundSpriteName = string.Empty;
        private float width;

        public BackgroundLayout(string i_backgroundSpriteName, float i_width)
        {
            backgroundSpriteName = i_backgroundSpriteName;
            width = i_width;
        }

        /// <summary>
        /// Sets the sprite name and stretches the sliced background's x scale to the stored width,
        /// 187 or 640.
        /// </summary>
        public void Apply(UISlicedSprite i_backgroundSprite)
        {
            UtilityNGUI.ApplySprite(i_backgroundSprite, backgroundSpriteName, true);
            i_backgroundSprite.transform.SetScaleX(width);
        }
    }

    private Dictionary<LayoutMode, BackgroundLayout> backgroundLayoutTable;

    public TownPartnerObject()
    {
        var xs = new Dictionary<LayoutMode, BackgroundLayout>();
        xs.Add(LayoutMode.PartnerUnsubscription, new BackgroundLayout("img_partner_base_off", TownPartnerObject.WIDTH_BACKGROUND_NONSELECTED_PARTNER));
        xs.Add(LayoutMode.PartnerNonSelect, new BackgroundLayout("img_partner_base_off", TownPartnerObject.WIDTH_BACKGROUND_NONSELECTED_PARTNER));
        xs.Add(LayoutMode.PartnerSelected, new BackgroundLayout("img_partner_base_on", TownPartnerObject.WIDTH_BACKGROUND_SELECTED_PARTNER));
        this.backgroundLayoutTable = xs;
    }

    public enum DressState
    {
        CLOSE,  // なし
        OPEN,   // あり
    }

    [SerializeField, Path] private string defaultPartnerAssetDataBankPath = string.Empty;
    [SerializeField] private NGUILabelTypewriter typewriter;
    [SerializeField] private UIProgressBar favorabilityProgress;
    [SerializeField] private UIButtonMessage selectPageButtonMessage;
    [SerializeField] private UISprite imageColorBoard;
    [SerializeField] private UISlicedSprite background;

    /// <summary>
    /// パートナー関連情報。
    /// </summary>
    public class Parameter
    {
        public int PartnerId { get; set; }
        public int DressId { get; set; }
        public int PortraitIndex { get; set; }
        public int Favorability { get; set; }

        public Parameter()
        {
            // By default no partner is chosen and the dress is the default one.
            PartnerId = PARTNER_ID_INVALID;
            DressId = DRESS_ID_DEFAULT;
            PortraitIndex = 0;
            Favorability = 0;
        }

        public Parameter(int i_partnerId, int i_dressId, int i_portraitIndex, int i_favorability)
        {
            this.PartnerId = i_partnerId;
            this.DressId = i_dressId;
            this.PortraitIndex = i_portraitIndex;
            this.Favorability = i_favorability;
        }
    }

    /// <summary>
    /// -1 marks "no partner chosen"; both layout and portrait code branch on it.
    /// </summary>
    public static readonly int PARTNER_ID_INVALID = -1;
    private Parameter parameter;
    public string Comment
    {
        set
        {
            if (typewriter == null)
            {
                return;
            }

            typewriter.SetText(value);
        }
    }
    public int PartnerId
    {
        get
        {
            return parameter.PartnerId;
        }
    }
    public int DressId
    {
        get
        {
            return parameter.DressId;
        }
    }
    private TownPartnerAssetDataBank databank;


    /* MonoBehaviour method */
    protected override void Awake()
    {
        base.Awake();

        // Routes portrait taps and select-page taps to handlers on this object.
        UtilityNGUI.SetButtonMessageEvent(buttonObject, this.gameObject, OnPushPartnerPortrait, UIButtonMessage.Trigger.OnClick);
        UtilityNGUI.SetButtonMessageEvent(selectPageButtonMessage.gameObject, this.gameObject, OnPushSelectPageButton, UIButtonMessage.Trigger.OnClick);
    }

    public void ApplyToSubscriptionLayout(Parameter i_parameter)
    {
        parameter = i_parameter;
        // The comment is requested before branching, so both the no-partner and chosen-partner
        // cases fetch one.
        ConnectionGetComment(parameter.PartnerId);

        if (parameter.PartnerId == PARTNER_ID_INVALID)
        {
            LoadDefaultPartner();
            ApplyLayout(LayoutMode.PartnerNonSelect);
            return;
        }

        /* Apply Databank Setting */
        AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback();
        callback.gameObject = this.gameObject;
        // Takes the handler name from a delegate instead of a string literal, so a rename of
        // OnLoadedPartnerAssetDataBank stays in step.
        callback.function = ((System.Action<Dictionary<string, object>>)OnLoadedPartnerAssetDataBank).Method.Name;
        int currentPartnerId = parameter.PartnerId;
        SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(TownPartnerAssetDataBank.MakeAssetKey(currentPartnerId), callback);


        // The layout switches right away, while the portrait and colors are applied later, when
        // the bundle callback runs.
        ApplyLayout(LayoutMode.PartnerSelected);

        // Favorability assign 
        int maxFavorability = 100;
        // Clamps to 0..100 before display; for example, 130 shows as 100 and -5 as 0.
        this.favorabilityProgress.Works(Mathf.Clamp(i_parameter.Favorability, 0, maxFavorability), maxFavorability);
    }

    public void ApplyToUnsubscriptionLayout(Parameter i_parameter)
    {
        parameter = i_parameter;
        ConnectionGetComment(parameter.PartnerId);

        LoadDefaultPartner();
        ApplyLayout(LayoutMode.PartnerUnsubscription);
    }

    private void LoadDefaultPartner()
    {
        TownPartnerAssetDataBank targetDataBank = Resources.Load(UtilityFunction.ConvertAbsoluteToResourcesPath(defaultPartnerAssetDataBankPath)) as TownPartnerAssetDataBank;

        // If the bank is missing, a warning is logged and the portrait is left as it was.
        if (targetDataBank == null)
        {
            Debug.LogWarning("TownPartnerObject Appply : DefaultPartnerAssetDataBankPath not found!");
            return;
        }

        ApplyToObjectsByDatabank(targetDataBank);
    }

    private void OnLoadedPartnerAssetDataBank(Dictionary<string, object> i_parameter)
    {
        // Expects the asset bundle under the "Asset" key, and loads the asset whose name
        // FindAssetName finds for ".asset".
        AssetBundle bundle = (AssetBundle)i_parameter["Asset"];
        TownPartnerAssetDataBank targetDataBank = bundle.LoadAsset<TownPartnerAssetDataBank>(UtilityFunction.FindAssetName(bundle, ".asset", true));
        ApplyToObjectsByDatabank(targetDataBank);
    }

    private void ApplyToObjectsByDatabank(TownPartnerAssetDataBank i_databank)
    {
        databank = i_databank;
        // A partner id of -1 uses DRESS_ID_DEFAULT instead of the stored dress.
        if (parameter.PartnerId != PARTNER_ID_INVALID)
        {
            databank.ApplyPortraitForOldVersion(ObjectSprite, parameter.PortraitIndex, DressId, true);
        }
        else
        {
            databank.ApplyPortraitForOldVersion(ObjectSprite, parameter.PortraitIndex, DRESS_ID_DEFAULT, true);
        }
        // 縦幅で調整
        ObjectSprite.pivot = UIWidget.Pivot.Top;
        Vector2 spriteSize = ObjectSprite.transform.localScale;
        // Scales to a height of 200 and keeps the aspect ratio. A 300x400 sprite gets a rate of
        // 0.5 and becomes 150x200.
        float scaledRate = (ADJUST_HEIGHT / spriteSize.y);
        spriteSize.x *= scaledRate;
        spriteSize.y *= scaledRate;
        ObjectSprite.transform.localScale = spriteSize;
        ObjectSprite.transform.SetLocalPositionX(databank.GetNowDressPositionX(parameter.PartnerId != PARTNER_ID_INVALID ? DressId : DRESS_ID_DEFAULT));

        /* Collider の調整 */
        BoxCollider boxCollider = buttonObject.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            float padding = 0.0f;
            if (ObjectSprite.sprite.hasPadding)
            {
                // With padding, the collider is moved further down by half of inner height times
                // paddingTop.
                padding = ((ObjectSprite.sprite.inner.height * ObjectSprite.sprite.paddingTop) / 2);
            }
            boxCollider.size = new Vector3(spriteSize.x, spriteSize.y, 0);
            // With a Top pivot the sprite hangs below its origin, so the collider is centered at
            // -height/2; a 200-high sprite without padding gives y = -100.
            boxCollider.center = new Vector3(ObjectSprite.transform.localPosition.x, ((-ObjectSprite.transform.localScale.y) / 2) - padding, 0);
        }

        // Both the color board and the favorability bar take the data bank's center image color.
        imageColorBoard.color = databank.MyImageColor.CenterColor;
        this.favorabilityProgress.ProgressForegroundColor = databank.MyImageColor.CenterColor;
    }

    public void RefreshToSubscriptionLayout(int i_partnerId, int i_favorability, int i_dressId)
    {
        // Changes the stored Parameter in place; a caller that still holds the same instance sees
        // these changes.
        parameter.PartnerId = i_partnerId;
        parameter.Favorability = i_favorability;
        parameter.DressId = i_dressId;
        ApplyToSubscriptionLayout(parameter);
    }

    public void RefreshToUnsubscriptionLayout()
    {
        parameter.PartnerId = TownPartnerObject.PARTNER_ID_INVALID;
        ApplyToUnsubscriptionLayout(parameter);
    }

    /// <summary>
    /// Holds the partner ids with a comment request still pending; the id is removed in the
    /// response callback.
    /// </summary>
    private List<int> lockConnectionGetComment = new List<int>();
    private void ConnectionGetComment(int i_partnerId)
    {
        if (lockConnectionGetComment.Contains(i_partnerId))
        {
            return;
        }
        lockConnectionGetComment.Add(i_partnerId);

        HttpConnectionTownContents.ConnectionPartnerComment partnerComment = new HttpConnectionTownContents.ConnectionPartnerComment();

        HttpConnectionTownContents.ConnectionPartnerComment.SendParameter partnerCommentSendParameter = new HttpConnectionTownContents.ConnectionPartnerComment.SendParameter();
        partnerCommentSendParameter.partnerId = parameter.PartnerId;
        partnerComment.initSendData(partnerCommentSendParameter);
        // Reads whether the loading background is enabled before starting the connection, then
        // sets it back to that value after the start call.
        bool isLoading = SingletonMonoBehaviour<SceneManager>.Instance.isEnableLoadingBackground();
        LayerConnection.ConnectionStart(partnerComment, (HttpConnectionScriptBase i_connection) =>
                {
                    HttpConnectionTownContents.ConnectionPartnerComment receive = (HttpConnectionTownContents.ConnectionPartnerComment)i_connection;
                    Comment = receive.Comment;
                    lockConnectionGetComment.Remove(i_partnerId);
                });
        SingletonMonoBehaviour<SceneManager>.Instance.enableLoadingBackground(isLoading);

    }

    private void ApplyLayout(LayoutMode i_layoutMode)
    {
        BackgroundLayout layout = null;
        // A mode with no table entry returns before any widget is changed.
        if (!this.backgroundLayoutTable.TryGetValue(i_layoutMode, out layout))
        {
            return;
        }
        layout.Apply(this.background);

        // Unsubscription hides the bar and the select button and puts the comment at y 40.
        // NonSelect shows the button with the comment at y 88, and Selected shows the bar as well.
        switch (i_layoutMode)
        {
            case LayoutMode.PartnerUnsubscription:
                this.favorabilityProgress.gameObject.SetActive(false);
                this.selectPageButtonMessage.gameObject.SetActive(false);
                this.typewriter.transform.SetLocalPositionY(COMMENTWINDOW_POSITION_Y_UNSUBSCRIPTION);
                break;
            case LayoutMode.PartnerNonSelect:
                this.favorabilityProgress.gameObject.SetActive(false);
                this.selectPageButtonMessage.gameObject.SetActive(true);
                this.typewriter.transform.SetLocalPositionY(COMMENTWINDOW_POSITION_Y_SUBSCRIPTION);
                break;
            case LayoutMode.PartnerSelected:
                this.favorabilityProgress.gameObject.SetActive(true);
                this.selectPageButtonMessage.gameObject.SetActive(true);
                this.typewriter.transform.SetLocalPositionY(COMMENTWINDOW_POSITION_Y_SUBSCRIPTION);
                break;
            default:
                break;
        }
    }

    /* TouchEvent */
    private void OnPushSelectPageButton(GameObject i_buttonObject)
    {
        SoundManager.playSe(SoundManager.SE.OK);
        // The touch action comes from the pressed button itself and is run with this object as its
        // argument.
        TownTouchActionBase action = i_buttonObject.GetComponent<TownTouchActionBase>();
        action.Action(this);
    }

    private void OnPushPartnerPortrait()
    {
        // Tapping the portrait fetches a fresh comment, unless a request for the same partner is
        // still pending.
        ConnectionGetComment(parameter.PartnerId);
    }
}
