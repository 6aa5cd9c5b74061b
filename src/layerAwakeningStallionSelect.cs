/*
 * Lists horses that can be awakened, paged and sorted, with sort preferences stored under the
 * AWAKENING category. It requests the list, fills one stallion frame per returned horse, and marks
 * horses with a non-zero finish_flag as maxed with their select button disabled. Once the material
 * atlas loads, it passes the atlas and each frame's materials to that frame. Selecting a horse
 * copies its abilities and max flag into the scene's awakening shared data. The layer then
 * switches to the first-awakening layer at level 0 or below, or to the level-up layer otherwise. A
 * tutorial starts when the response is flagged as first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 覚醒可能な馬選択に使うレイヤクラス.
/// </summary>
public class layerAwakeningStallionSelect : layerEnhanceStallionSelect
{
    /// <summary>
    /// プレファレンスキーにカテゴリを付与するために使われるキー.
    /// </summary>
    private static string PLAYER_PREFS_CATEGORY_KEY = "AWAKENING";

    /// <summary>
    /// 表情コメント付き吹き出し.
    /// </summary>
    [SerializeField]
    private UILayoutFaceCommentWindow faceCommentWindow;

    /// <summary>
    /// 条件を満たさない馬がいないとき表示するフレームテキスト.
    /// </summary>
    [SerializeField]
    private FrameText nothingAwakeningStallionFrameText;

    /// <summary>
    /// 受信した覚醒選択のHTTP通信クラス.
    /// </summary>
    private HttpConnectionAwakeningSelect connection;

    /// <summary>
    /// Sets a value indicating whether this <see cref="layerAwakeningStallionSelect"/> activate face comment window.
    /// </summary>
    public bool ActivateFaceCommentWindow
    {
        // Setting the value does nothing when no window is assigned.
        set
        {
            if (this.faceCommentWindow == null)
            {
                return;
            }
            this.faceCommentWindow.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// チュートリアル時のいい子いい子中はスクロールなどのイベントを制限する.
    /// </summary>
    /// <param name="i_enable">このレイヤ内のボタンやページャが操作可能になっているかどうか</param>
    public void SwitchToEnableButtonsOnTutorial(bool i_enable)
    {
        // Every UIButton found under this layer gets the same enabled state; the pager is handled
        // separately below.
        List<UIButton> buttons = UtilityFunction.findInChildren<UIButton>(base.gameObject, true);
        buttons.ForEach(x => x.isEnabled = i_enable);
        //無効にしても有効にしてもPagerだけは操作に反応してしまうのでisEnabledの切り替えでは回避できない
        //ScrollViewとPagerはスクロールの方法が違うが、指定のGameObject内に配置することで一つのScrollViewとして扱われてしまう点が影響している
        //しかし、ScrollViewと違いContentsの切り替えでは回避できないので、PagerのRefeshを使って回避する
        this.pager.Refresh(this.connection.TotalHorseCount, false);
    }

    /// <summary>
    /// 画面に必要なデータ取得処理開始.
    /// </summary>
    /// <param name="i_connection">コネクションクラス</param>
    protected override void ConnectionStartGetLayerInformation(HttpConnectionScriptBase i_connection)
    {
        HttpConnectionAwakeningSelect connection = i_connection as HttpConnectionAwakeningSelect;
        // The base receives the cast connection before the sort parameters are set, and those
        // parameters are then sent with this request.
        base.ConnectionStartGetLayerInformation(connection);
        // Sort preferences are read under the AWAKENING category key.
        HorseSortBox.HorseSortBoxPrefsParams sortParams = new HorseSortBox.HorseSortBoxPrefsParams(PLAYER_PREFS_CATEGORY_KEY);
        this.sendParameter.sortParams = sortParams;
        connection.initSendData(this.sendParameter);
        HttpConnection.CallBack callBack = this.OnReceiveGetLayerInformation;
        //HINT: コネクションの生成はもっと上の階層に任せているが、こちらのタイミングのほうが素材のスプライトを読み込んだりとローディングアニメしやすいので関数の上書きで回避している.
        LayerConnection.ConnectionStart(connection, callBack);
    }

    /// <summary>
    /// 画面に必要なデータ取得処理.
    /// </summary>
    /// <param name="i_connection">コネクションクラス</param>
    protected override void OnReceiveGetLayerInformation(HttpConnectionScriptBase i_connection)
    {
        base.OnReceiveGetLayerInformation(i_connection);
        // The response is kept because paging, the atlas callback and selection all read it.
        this.connection = (HttpConnectionAwakeningSelect)i_connection;

        this.uiScrollView.RemoveAllItems(false, true);

        this.uiScrollView.ClipResize();
        // An empty list shows the notice frame instead of horses. If that frame is not assigned,
        // the loop below runs over zero items.
        if (this.connection.HorsesJson.Count <= 0 && this.nothingAwakeningStallionFrameText != null)
        {
            this.nothingAwakeningStallionFrameText.gameObject.SetActive(true);
            this.uiScrollView.AddItem(this.nothingAwakeningStallionFrameText.gameObject, true);
        }
        else
        {
            if (this.nothingAwakeningStallionFrameText != null)
            {
                this.nothingAwakeningStallionFrameText.gameObject.SetActive(false);
            }

            for (int i = 0; i < this.connection.HorsesJson.list.Count; i++)
            {
                JSONObject json = this.connection.HorsesJson[i];
                // Frames are matched to horses by index, so stallionFrameObjects must hold at
                // least as many entries as the response has horses.
                var go = this.stallionFrameObjects[i];
                var frameAwakeningStallion = go.GetComponent<FrameEnhanceStallion>();
                var horseVisualizer = go.GetComponent<HorseStatusVisualizer>();
                if (horseVisualizer != null)
                {
                    horseVisualizer.Apply(ref json);
                }

                this.uiScrollView.AddItem(go, false);
                // Any non-zero finish_flag, with 0 as the fallback, marks the horse as maxed and
                // disables its select button.
                frameAwakeningStallion.IsMaxEnhanced = JsonUtility.getByJsonToStringWithParseInteger(json, "finish_flag", 0) != 0 ? true : false;
                if (frameAwakeningStallion.IsMaxEnhanced)
                {
                    frameAwakeningStallion.EnableSelectButton = false;
                }
                else
                {
                    frameAwakeningStallion.EnableSelectButton = true;
                }
            }
        }
        // ひとまず、側がUIScrollViewに依存しない・されたくないので、この順序で呼んでいる. この部分は万全でない可能性がある.
        this.LoadMaterialBaseAtlas();
        // The link frame is added after the horses, and the clip is resized again for the final
        // content.
        this.uiScrollView.AddItem(this.gachaLinkButtonFrame.gameObject, false);
        this.uiScrollView.ClipResize();

        // The page reset flag is used once and then cleared, so later reloads keep the current
        // page until something sets the flag again.
        this.pager.Refresh(this.connection.TotalHorseCount, this.IsPageReset);
        this.IsPageReset = false;

        //HINT: Layerレイヤのリンクボタンを押下時もこの処理を通過してしまうので注意
        if (this.connection.IsFirst)
        {
            SceneStallionAwakening scene = (SceneStallionAwakening)this.dependentScene;
            // This path also runs on reloads, so IsFirst alone decides whether the tutorial plays.
            scene.PlayTutorial();
        }
    }

    /// <summary>
    /// ベースとなるUIAtlasロード完了時の処理.
    /// </summary>
    /// <param name="i_baseAtlas">ベースとして利用するUIAtlasクラス</param>
    protected override void OnFinishedLoadMaterialBaseAtlas(UIAtlas i_baseAtlas)
    {
        base.OnFinishedLoadMaterialBaseAtlas(i_baseAtlas);

        // 送られてきたアトラスを、必要な部分に伝えてあげる処理.
        for (int i = 0; i < this.stallionFrameObjects.Count; i++)
        {
            var frame = this.stallionFrameObjects[i].GetComponent<FrameEnhanceStallion>();
            if (frame == null)
            {
                continue;
            }

            // Frames whose index has no material list are skipped, as are objects without a
            // FrameEnhanceStallion.
            var materials = this.connection.CreateMaterialInformationListByIndex(i);
            if (materials == null)
            {
                continue;
            }
            frame.EnhanceMaterialManager.BaseAtlas = i_baseAtlas;
            frame.EnhanceMaterialManager.CreateMaterialFrames(materials);
        }
    }

    /// <summary>
    /// フレーム選択ボタンを押下時の処理.
    /// </summary>
    /// <param name="i_target">押下したと思われるオブジェクト</param>
    protected override void OnPushFrameSelectButton(GameObject i_target)
    {
        base.OnPushFrameSelectButton(i_target);
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;

        // The pressed object can be a child of the frame, so the frame is found by walking up the
        // parents.
        var frameAwakeningStallion = UtilityFunction.findInParents<FrameEnhanceStallion>(i_target.transform);
        if (frameAwakeningStallion != null)
        {
            // The selected horse's abilities and max flag go into the shared data that the confirm
            // layers read in onFocus.
            JSONObject horseData = this.connection.FindHorseJsonData(frameAwakeningStallion.StatusVisualizer.Status.horseId);
            if (horseData == null)
            {
                Debug.Log("layerAwakeningStallionSelect OnPushFrameSelectButton : not found data.");
                return;
            }
            scene.AwakeningShareData.awakeningStallionHasAbitilyInformationList = AbilityVisualizer.CreateAbilityInformationListByJson(horseData);
            scene.AwakeningShareData.isMaxAwakeningEnhancedMaxOnSelectedStallion = frameAwakeningStallion.IsMaxEnhanced;
        }

        // Level 0 or below goes to the first-awakening layer; any higher level goes to the
        // level-up layer.
        if (frameAwakeningStallion.StatusVisualizer.AwakeningLevelValue <= 0)
        {
            scene.SwitchToAwakeningConfirmLayer();
        }
        else
        {
            scene.SwitchToAwakeningEnhanceConfirmLayer();
        }
    }

    /// <summary>
    /// ソートボタンを押下時の処理.
    /// </summary>
    /// <param name="i_target">押下したと思われるオブジェクト</param>
    /// <param name="i_index">配置順に割り当てられた押下したオブジェクトに対応する数値</param>
    protected override void OnPushSortButton(GameObject i_target, int i_index)
    {
        // The OK handler is passed by name, taken from a delegate's method name.
        HorseSortBox.start(this.gameObject, -200.0f, "prefabs/Layout/Enhance/HorseAwakeningSortBox", new Action<HorseSortBox.BUTTON>(this.OnPushButtonSortBoxOk).Method.Name, null);
    }

    /// <summary>
    /// ソートボックスが表示中にOKボタンを押下時の処理.
    /// </summary>
    /// <param name="i_buttonType">ダイアログは基本３択なので、OK/NG/CANCEL</param>
    protected virtual void OnPushButtonSortBoxOk(HorseSortBox.BUTTON i_buttonType)
    {
        // NG returns without reloading; any other button calls ReconnectionStart(true).
        if (i_buttonType == HorseSortBox.BUTTON.NG)
        {
            return;
        }

        this.ReconnectionStart(true);
    }
}
