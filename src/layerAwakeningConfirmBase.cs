/*
 * Shared base for the awakening confirm layers. On Start it adds ability-frame prefabs and
 * collects their FrameAbility components. onFocus shows the current and next awakening level,
 * joins the frames under the status view, fills them from the scene's shared ability list and lays
 * out the scroll view. When the confirm dialog is accepted, it sends an awakening execute request
 * for the shown horse; a response without an error lets the subclass update data, disables input
 * and plays an effect animation. When the animation reaches its last frame a touch sign appears,
 * and the touch handler destroys the effect, which subclasses extend with the rebuild helpers
 * below.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 覚醒能力解放層の基底クラス.
/// </summary>
public class layerAwakeningConfirmBase : layerEnhanceConfirm
{
    /// <summary>
    /// フレーム能力のプレハブディレクトリ.
    /// </summary>
    private const string FEAMEABILITY_PREFAB_DIRECTORY = "prefabs/Layout/Ability/";

    /// <summary>
    /// 強化エフェクトのLWFのルートパス.
    /// </summary>
    private const string LWF_ROOT_PATH_AWAKENING_EFFECT = "effects/";

    /// <summary>
    /// 能力枠プレハブの既定の配置数.
    /// </summary>
    private const int DEFAULT_FRAME_INSTANCE_COUNT = 4;

    /// <summary>
    /// 強化エフェクトのLWFアニメーションクラス.
    /// </summary>
    protected LWFAnimation lwfEnhanceAnimation;
    /// <summary>
    /// 覚醒強化の実行HTTP通信クラス.
    /// </summary>
    protected HttpConnectionAwakeningExecute enhanceExecuteConnection;

    /// <summary>
    /// 能力枠の情報.
    /// </summary>
    [SerializeField]
    protected AbilityFrameInformation abilityFrameInformation = new AbilityFrameInformation();
    /// <summary>
    /// 強化エフェクトのLWF.
    /// </summary>
    [SerializeField]
    private string enhanceEffectLWFName = string.Empty;

    /// <summary>Gets the confirm dialog message.</summary>
    /// <value>確認ダイアログメッセージ</value>
    protected override string ConfirmDialogMessage
    {
        // Empty here; both subclasses return a dialog text containing the horse name.
        get { return string.Empty; }
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Adds instanceCount copies of the prefab at FramePrefabPath, by default
        // prefabs/Layout/Ability/FrameAbility four times, passing OnAddedAbilityFramePrefab as the
        // per-object callback.
        this.AddPrefabItems(this.abilityFrameInformation.FramePrefabPath, this.abilityFrameInformation.instanceCount, this.OnAddedAbilityFramePrefab);
    }

    /// <summary>
    /// 能力フレームのプレハブ追加時のコールバック.
    /// </summary>
    /// <param name="i_target">追加されたゲームオブジェクト</param>
    protected virtual void OnAddedAbilityFramePrefab(GameObject i_target)
    {
        var frameAbility = i_target.GetComponent<FrameAbility>();
        // Objects without a FrameAbility component are left out, so abillityFrameList can hold
        // fewer entries than instanceCount.
        if (frameAbility == null)
        {
            return;
        }

        this.abillityFrameList.Add(frameAbility);
    }

    /// <summary>
    /// 処理開始処理.
    /// </summary>
    public override void onFocus()
    {
        base.onFocus();

        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        HorseStatusVisualizer statusVisualizer = this.frameEnhanceStallion.StatusVisualizer;
        // The max flag was copied by the select layer from the chosen frame, which set it from the
        // horse's finish_flag.
        this.frameEnhanceStallion.IsMaxEnhanced = scene.AwakeningShareData.isMaxAwakeningEnhancedMaxOnSelectedStallion;

        string currentAwakeningLevel;
        currentAwakeningLevel = statusVisualizer.AwakeningLevelValue.ToString();
        // At max level no transition is set. Otherwise the transition shows the level plus one,
        // e.g. current 2 and next 3.
        if (!this.frameEnhanceStallion.IsMaxEnhanced)
        {
            this.frameEnhanceStallion.SetEnhanceTransition((statusVisualizer.AwakeningLevelValue + 1).ToString());
        }

        this.frameEnhanceStallion.SetCurrentEnhanceLevel(currentAwakeningLevel);

        // The scroll view is emptied before the ability frames are joined under the status
        // visualizer with offset (0, -136, 0) and filled from the shared ability list.
        this.uiScrollView.RemoveAllItems(false, true);
        FrameAbility.JointAbilityFrames(statusVisualizer.gameObject, this.abillityFrameList, new Vector3(0f, -136f, 0f));
        FrameAbility.ApplyToList(ref this.abillityFrameList, ref scene.AwakeningShareData.awakeningStallionHasAbitilyInformationList);

        {
            List<UIScrollItem> abilityList = this.abillityFrameList.ConvertAll<UIScrollItem>(x => x);
            // The view area is the scroll top from CalculateScrollViewTop (128 + 144 = 272) minus
            // the total height of the ability frames.
            this.uiScrollView.SetViewArea(this.CalculateScrollViewTop() - UI2DLayoutItem.CalculateTotalItemHeight(abilityList, false));
            this.uiScrollView.AddItem(this.frameEnhanceRoot, true);
            this.uiScrollView.AddItem(this.frameDecideButton.gameObject, true);
            // Only the Decide button is activated, and it is disabled again when the horse is
            // already at max awakening.
            this.frameDecideButton.ActivateButtonOnly((int)DecideButtonType.Decide);

            if (this.frameEnhanceStallion.IsMaxEnhanced)
            {
                this.frameDecideButton.EnableButton((int)DecideButtonType.Decide, false);
            }

            // The explain button is added only when a material manager is assigned.
            if (this.enhanceMaterialManager != null)
            {
                this.enhanceMaterialManager.CreateExplainButton("カップは、\nレジェンドカップなどで獲得できます。");
            }
        }
    }

    /// <summary>
    /// 強化エフェクトの再生.
    /// </summary>
    protected void PlayEnhanceEffect()
    {
        // Any previous effect object is destroyed first, so a repeated execute does not leave the
        // old animation behind.
        if (this.lwfEnhanceAnimation != null)
        {
            Destroy(this.lwfEnhanceAnimation.gameObject);
        }

        // The effect is loaded from effects/ plus the serialized LWF name and placed on this layer
        // at z -200. The load callback lets subclasses retexture it and play sounds.
        this.lwfEnhanceAnimation = LWFAnimation.Create(LWF_ROOT_PATH_AWAKENING_EFFECT + this.enhanceEffectLWFName, base.gameObject, true, new Vector3(0f, 0f, -200f));
        this.lwfEnhanceAnimation.AddLoadCallback(OnLoadedEnhanceEffectLFW);

        // The separator board is parented under the animation at local z 10 with unit scale, so
        // destroying the effect's game object removes it too.
        GameObject separater = Resources.Load("prefabs/Common/SceneSeparatorBoard") as GameObject;

        separater = Instantiate(separater) as GameObject;
        separater.transform.SetParent(this.lwfEnhanceAnimation.transform);
        separater.transform.localScale = Vector3.one;
        separater.transform.localPosition = new Vector3(0, 0, 10);

        // The end of the animation brings up the touch sign; the handler unsubscribes itself.
        this.lwfEnhanceAnimation.OnArrivedTotalFramesEvent += OnFinishedEnhanceLWFAnimation;
    }

    /// <summary>
    /// 強化エフェクトのLWFロード完了コールバック.
    /// </summary>
    /// <param name="i_lwfObject">アニメのLWFオブジェクト.</param>
    protected virtual void OnLoadedEnhanceEffectLFW(LWFObject i_lwfObject)
    {
    }

    /// <summary>
    /// 強化確定のHTTP通信を生成、実行.
    /// </summary>
    protected override void ConnectionEnhanceExecute()
    {
        HttpConnectionAwakeningExecute connection = new HttpConnectionAwakeningExecute();
        // The request carries only the horse id of the status currently shown.
        connection.initSendData(this.frameEnhanceStallion.StatusVisualizer.Status.horseId);

        LayerConnection.ConnectionStart(connection, this.OnReceiveAwakeningExecute);
    }

    /// <summary>
    /// 強化確定に関するコネクション受信時の処理.
    /// </summary>
    /// <param name="i_connection">強化確定のHTTP通信クラス</param>
    private void OnReceiveAwakeningExecute(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionAwakeningExecute connection = i_connection as HttpConnectionAwakeningExecute;
        // The connection is stored even when it carries an error, so the rebuild helpers always
        // read the last response received.
        this.enhanceExecuteConnection = connection;
        // On an error message nothing else happens: the buttons stay as they were and no effect
        // plays.
        if (string.IsNullOrEmpty(connection.ErrorMessage))
        {
            var scene = this.dependentScene as SceneStallionAwakening;
            // The subclass hook runs first, while the display still shows the old level. Then the
            // select layer is flagged for refresh, all decide buttons are disabled and used
            // materials are marked before the effect starts.
            this.UpdateDataFromAwakeningExecuteConnection(connection);
            scene.EnhanceShareData.selectLayerRefreshRequestFlag = true;
            scene.EnableBackAndCloseButton(false, true);
            this.frameDecideButton.EnableAllButton(false);
            this.enhanceMaterialManager.UsedHasUpdates();
            this.PlayEnhanceEffect();
        }
    }

    /// <summary>
    /// 覚醒強化の実行Connection処理と連携した素材データ更新.
    /// </summary>
    protected void UpdateMaterialsInformationFromAwakeningExecuteConnection()
    {
        // Without a stored execute response there is nothing to rebuild from.
        if (this.enhanceExecuteConnection == null)
        {
            return;
        }

        // The list built from the response for this horse replaces both the material frames and
        // the scene's shared material list.
        var materialsBase = new List<FrameEnhanceMaterial.MaterialInformation>();
        materialsBase = this.enhanceExecuteConnection.CreateMaterialInformationListByHorseId(this.frameEnhanceStallion.StatusVisualizer.Status.horseId);
        this.enhanceMaterialManager.CreateMaterialFrames(materialsBase);
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        scene.EnhanceShareData.enhanceMaterialData.informationList = materialsBase;
    }

    /// <summary>
    /// 覚醒強化の実行Connection処理と連携した能力データ更新.
    /// </summary>
    /// <param name="i_overrideApplyElements">強化確定後に能力情報そのものを上書きしてから更新する場合のオーバーライドメソッド</param>
    protected void UpdateAbilityInformationFromAwakeningExecuteConnection(Func<AbilityVisualizer.AbilityInformation, AbilityVisualizer.AbilityInformation> i_overrideApplyElements = null)
    {
        if (this.enhanceExecuteConnection == null)
        {
            return;
        }

        // Nothing is updated if the response has no entry for the shown horse.
        JSONObject horseData = this.enhanceExecuteConnection.FindHorseJsonData(this.frameEnhanceStallion.StatusVisualizer.Status.horseId);
        if (horseData == null)
        {
            return;
        }

        var abilitiesBase = AbilityVisualizer.CreateAbilityInformationListByJson(horseData);
        var optimizedInformationList = new List<AbilityVisualizer.AbilityInformation>();
        // Frames and response abilities are matched by position. Frames beyond the response's
        // count are skipped and left out of the shared list, so four frames with three abilities
        // give a three-entry list.
        for (int i = 0; i < this.abillityFrameList.Count; i++)
        {
            if (i >= abilitiesBase.Count)
            {
                continue;
            }
            var frameAbility = this.abillityFrameList[i];
            var apiAbility = abilitiesBase[i];
            // Only the invoked and add rates come from the response; the other fields of the
            // frame's current information are kept.
            var currentInformation = frameAbility.AbilityVisualizer.AbilityInformaiton;
            currentInformation.invokedRate = apiAbility.invokedRate;
            currentInformation.addRate = apiAbility.addRate;

            // With an override, a clone is changed and applied to the frame, while the unchanged
            // information goes to the shared list.
            if (i_overrideApplyElements != null)
            {
                var newInformation = currentInformation.Clone();
                frameAbility.Apply(i_overrideApplyElements(newInformation));
            }
            else
            {
                frameAbility.Apply(currentInformation);
            }

            optimizedInformationList.Add(currentInformation);
        }
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        // The shared list is replaced as a whole; onFocus feeds it back into the frames.
        scene.AwakeningShareData.awakeningStallionHasAbitilyInformationList = optimizedInformationList;
    }

    /// <summary>
    /// 覚醒強化の実行Connection処理と連携したデータ更新.
    /// </summary>
    /// <param name="i_connection">覚醒強化の実行HTTP通信クラス</param>
    protected virtual void UpdateDataFromAwakeningExecuteConnection(HttpConnectionAwakeningExecute i_connection)
    {
    }

    /// <summary>
    /// LWFの再生アニメが終了した時のコールバック.
    /// </summary>
    private void OnFinishedEnhanceLWFAnimation()
    {
        // Unsubscribing first makes the touch sign appear once per effect.
        this.lwfEnhanceAnimation.OnArrivedTotalFramesEvent -= OnFinishedEnhanceLWFAnimation;
        // The sign sits at z -300 on this layer and, with the 1.0 argument, calls
        // OnTouchedTouchSreenSign when the screen is touched.
        var sign = TouchScreenSign.Create(this.gameObject, -300.0f);
        sign.StartSign(1.0f, OnTouchedTouchSreenSign);
    }

    /// <summary>
    /// 画面の任意の場所をタッチ時のイベント.
    /// </summary>
    protected virtual void OnTouchedTouchSreenSign()
    {
        // Subclasses call this first, so the effect and its separator child are gone before the
        // new level and abilities are shown.
        GameObject.Destroy(this.lwfEnhanceAnimation.gameObject);
    }

    /// <summary>
    /// 「次へ」のボタン押下処理.
    /// </summary>
    protected override void OnPushDecideButtonTypeNext()
    {
        base.OnPushDecideButtonTypeNext();
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        // Path.GetFileName keeps only layerAwakeningEnhanceConfirm. The "(Clone)" suffix matches
        // the name Unity gives to instantiated objects.
        string nextLayerName = Path.GetFileName("layerEnhance/layerAwakeningEnhanceConfirm");
        scene.AdvanceLayer(nextLayerName + "(Clone)", false, false);
    }

    /// <summary>
    /// 能力枠に関する情報.
    /// </summary>
    [Serializable]
    public class AbilityFrameInformation
    {
        /// <summary>
        /// 能力枠プレハブ名.
        /// </summary>
        public string framePrefabName = "FrameAbility";

        /// <summary>
        /// プレハブを何回配置するか.
        /// </summary>
        /// <remarks>ScrollViewLayerでプレハブを配置できる最大数</remarks>
        public int instanceCount = DEFAULT_FRAME_INSTANCE_COUNT;

        /// <summary>
        /// Gets prefab path of frame ability.
        /// </summary>
        public string FramePrefabPath
        {
            // The prefab path is the fixed directory plus the serialized prefab name.
            get { return FEAMEABILITY_PREFAB_DIRECTORY + this.framePrefabName; }
        }
    }
}
