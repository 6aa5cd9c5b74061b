/*
 * Abstract base for stallion enhance screens in a scroll view. onFocus applies the shared horse
 * status and builds material frames from the scene's shared material data, or calls the manager's
 * no-materials display when there is no list. The decide button frame routes presses by index to
 * the Decide, Return or Next handlers. Decide checks the materials and shows a confirmation
 * dialog. On OK it checks the materials again before calling the subclass's
 * ConnectionEnhanceExecute.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 強化層クラスの各パターンの基底クラス.
/// </summary>
public abstract class layerEnhanceConfirm : ScrollViewLayer
{
    /// <summary>
    /// スクロールビュー上端までの距離.
    /// </summary>
    private const float TOP_DISTANCE = 128f;

    /// <summary>
    /// 強化対象の馬のフレーム.
    /// </summary>
    [SerializeField]
    protected FrameEnhanceStallion frameEnhanceStallion;
    /// <summary>
    /// 強化画面上部のフレーム化していないオブジェクトを格納するゲームオブジェクト
    /// </summary>
    [SerializeField]
    protected GameObject frameEnhanceRoot;
    /// <summary>
    /// 扱う素材を纏めたフレームのマネージャ.
    /// </summary>
    [SerializeField]
    protected FrameEnhanceMaterialManager enhanceMaterialManager;
    /// <summary>
    /// 決定ボタンフレーム.
    /// </summary>
    [SerializeField]
    protected FrameButton frameDecideButton;

    /// <summary>
    /// 能力をひとまとめにした配列.
    /// </summary>
    protected List<FrameAbility> abillityFrameList = new List<FrameAbility>();

    /// <summary>Gets the confirm dialog message.</summary>
    /// <value>確認ダイアログメッセージ</value>
    protected abstract string ConfirmDialogMessage { get; }
    /// <summary>
    /// Gets the shortage materials dialog message.
    /// </summary>
    /// <value>素材が足りない場合のダイアログメッセージ</value>
    protected virtual string ShortageMaterialsDialogMessage
    {
        // Subclasses may override this. It is shown both on Decide and after confirming, whenever
        // materials fall short.
        get { return "必要な素材が足りません。"; }
    }

    /// <summary>
    /// 能力強化のHTTP通信を生成、実行.
    /// </summary>
    protected abstract void ConnectionEnhanceExecute();

    /// <summary>Gets the name of the enhance horse.</summary>
    /// <value>強化対象の馬の名前</value>
    public string EnhanceHorseName
    {
        get
        {
            string enhanceHorseName = string.Empty;
            // Returns an empty string when the frame or its visualizer is missing.
            if (this.frameEnhanceStallion != null
                && this.frameEnhanceStallion.StatusVisualizer != null)
            {
                enhanceHorseName = this.frameEnhanceStallion.StatusVisualizer.Status.name;
            }
            return enhanceHorseName;
        }
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (this.frameDecideButton != null)
        {
            // Presses are routed through OnPushDecideButton. Decide starts active and Return
            // starts inactive.
            this.frameDecideButton.OnPushButtonEvent += this.OnPushDecideButton;
            this.frameDecideButton.ActivateButton((int)DecideButtonType.Decide, true);
            this.frameDecideButton.ActivateButton((int)DecideButtonType.Return, false);
        }
    }

    /// <summary>
    /// スクロールビューの上端位置を計算.
    /// </summary>
    /// <returns>スクロールビューの上端位置</returns>
    protected override float CalculateScrollViewTop()
    {
        // The top is fixed at 128 + 144 = 272.
        return layerEnhanceConfirm.TOP_DISTANCE + 144f;
    }

    /// <summary>
    /// 画面の起動処理.
    /// </summary>
    public override void onFocus()
    {
        base.onFocus();

        SceneStallionEnhanceBase scene = this.dependentScene as SceneStallionEnhanceBase;
        // Only scenes derived from SceneStallionEnhanceBase get status and material setup;
        // otherwise only the base focus runs.
        if (scene != null)
        {
            SceneStallionEnhanceBase.EnhanceLayerShareData shareData = scene.EnhanceShareData;

            if (this.frameEnhanceStallion != null)
            {
                HorseStatusVisualizer horse = this.frameEnhanceStallion.StatusVisualizer;
                if (horse != null && shareData.enhanceStallionStatus != null)
                {
                    horse.Apply(shareData.enhanceStallionStatus);
                }
            }

            if (this.enhanceMaterialManager != null)
            {
                SceneStallionEnhanceBase.EnhanceMaterialData materialData = shareData.enhanceMaterialData;
                // A null list leads to DisplayUnnecessaryWords instead of material frames.
                if (materialData.informationList != null)
                {
                    // The atlas and name texture container are set before the frames are created
                    // from the list.
                    this.enhanceMaterialManager.BaseAtlas = materialData.baseAtlas;
                    this.enhanceMaterialManager.MaterialTextureContainer = shareData.enhanceMaterialNameTextureContainer;
                    this.enhanceMaterialManager.CreateMaterialFrames(shareData.enhanceMaterialData.informationList);
                }
                else
                {
                    this.enhanceMaterialManager.DisplayUnnecessaryWords();
                }
            }
        }
    }

    /// <summary>
    /// 決定ボタンの押下処理.
    /// </summary>
    /// <param name="i_target">ゲームオブジェクト</param>
    /// <param name="i_index">ボタン配置順</param>
    private void OnPushDecideButton(GameObject i_target, int i_index)
    {
        // The button index maps to the enum order: 0 Decide, 1 Return, 2 Next; other indexes are
        // ignored.
        switch ((DecideButtonType)i_index)
        {
            case DecideButtonType.Decide:
                this.OnPushDecideButtonTypeDecide();
                break;
            case DecideButtonType.Return:
                this.OnPushDecideButtonTypeReturn();
                break;
            case DecideButtonType.Next:
                this.OnPushDecideButtonTypeNext();
                break;
        }
    }

    /// <summary>
    /// 「決定」のボタン押下処理.
    /// </summary>
    protected virtual void OnPushDecideButtonTypeDecide()
    {
        SoundManager.playSe(SoundManager.SE.OK);
        // Checking here avoids showing the confirm dialog when materials are short.
        if (!this.enhanceMaterialManager.CanUseMaterials())
        {
            Dialog.start(base.gameObject, -200.0f, Dialog.STYLE.OK, ShortageMaterialsDialogMessage, string.Empty);
        }
        else
        {
            // The callback name passed here matches OnPushButtonConfirmDialog below.
            Dialog.start(base.gameObject, -200.0f, Dialog.STYLE.OK_NG, ConfirmDialogMessage, "OnPushButtonConfirmDialog");
        }
    }

    /// <summary>
    /// 「戻る」のボタン押下処理.
    /// </summary>
    protected virtual void OnPushDecideButtonTypeReturn()
    {
        SoundManager.playSe(SoundManager.SE.OK);
        // This direct cast throws if the scene is not a SceneStallionEnhanceBase, whereas onFocus
        // checks the type first.
        SceneStallionEnhanceBase scene = (SceneStallionEnhanceBase)this.DependentScene;
        scene.BackLayer(false);
    }

    /// <summary>
    /// 「次へ」のボタン押下処理.
    /// </summary>
    protected virtual void OnPushDecideButtonTypeNext()
    {
        SoundManager.playSe(SoundManager.SE.OK);
    }

    /// <summary>
    /// 確認ダイアログのボタン押下処理.
    /// </summary>
    /// <param name="i_type">ダイアログの共通ボタン種類</param>
    private void OnPushButtonConfirmDialog(Dialog.BUTTON i_type)
    {
        // Only OK proceeds; any other button returns without action.
        if (i_type != Dialog.BUTTON.OK)
        {
            return;
        }
        // Materials are checked again after the dialog, so the request is sent only if they are
        // still usable at that moment.
        if (!this.enhanceMaterialManager.CanUseMaterials())
        {
            Dialog.start(base.gameObject, -200.0f, Dialog.STYLE.OK, ShortageMaterialsDialogMessage, string.Empty);
        }
        else
        {
            this.ConnectionEnhanceExecute();
        }
    }

    /// <summary>
    /// 決定ボタンのボタン種別.
    /// </summary>
    protected enum DecideButtonType
    {
        /// <summary>
        /// These values are compared with the decide frame's button indexes, so their order must
        /// match the button layout.
        /// </summary>
        Decide,
        Return,
        Next,
    }
}
