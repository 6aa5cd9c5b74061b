/*
 * Handles awakening level-ups for a horse that is already awakened. After an execute response it
 * stores the displayed level plus one. On a touch after the effect, it reads the new level and
 * finish_flag from the response and refreshes the level display, materials and abilities. It then
 * either re-enables Decide for another level-up or switches the stallion frame to its max text and
 * icon.
 */
using UnityEngine;

/// <summary>
/// 覚醒強化の強化層.
/// </summary>
public class layerAwakeningEnhanceConfirm : layerAwakeningConfirmBase
{
    /// <summary>Gets the confirm dialog message.</summary>
    /// <value>確認ダイアログメッセージ</value>
    protected override string ConfirmDialogMessage
    {
        get { return string.Format("素材を消費して\n「{0}」\nを覚醒LvUPさせますか？", EnhanceHorseName); }
    }

    /// <summary>
    /// 強化エフェクトのLWFロード完了コールバック.
    /// </summary>
    /// <param name="i_lwfObject">アニメのLWFオブジェクト.</param>
    protected override void OnLoadedEnhanceEffectLFW(LWFObject i_lwfObject)
    {
        base.OnLoadedEnhanceEffectLFW(i_lwfObject);
        //SE再生
        SoundManager.playSe(SoundManager.SE.QUEST_SUCCESS);
    }

    /// <summary>
    /// 覚醒強化の実行Connection処理と連携したデータ更新.
    /// </summary>
    /// <param name="i_connection">覚醒強化の実行HTTP通信クラス</param>
    protected override void UpdateDataFromAwakeningExecuteConnection(HttpConnectionAwakeningExecute i_connection)
    {
        base.UpdateDataFromAwakeningExecuteConnection(i_connection);
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        var statusVisualizer = this.frameEnhanceStallion.StatusVisualizer;
        // The level goes into shared enhance data, e.g. a displayed 2 is saved as "3".
        scene.EnhanceShareData.enhanceStallionStatus.awakeningLevel = (statusVisualizer.AwakeningLevelValue + 1).ToString();
    }

    /// <summary>
    /// 画面の任意の場所をタッチ時のイベント.
    /// </summary>
    protected override void OnTouchedTouchSreenSign()
    {
        base.OnTouchedTouchSreenSign();
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        int horseId = this.frameEnhanceStallion.StatusVisualizer.Status.horseId;
        // The level is read from the response's awakening_level, not from the shared value, and
        // the transition shows one more, e.g. 3 then 4. int.Parse throws if the field is not
        // numeric.
        JSONObject horseData = this.enhanceExecuteConnection.FindHorseJsonData(this.frameEnhanceStallion.StatusVisualizer.Status.horseId);
        string awakeningLevel = JsonUtility.getByJsonToString(horseData, "awakening_level");
        this.frameEnhanceStallion.SetCurrentEnhanceLevel(awakeningLevel);
        this.frameEnhanceStallion.SetEnhanceTransition((int.Parse(awakeningLevel) + 1).ToString());
        scene.EnableBackAndCloseButton(true, true);
        this.UpdateMaterialsInformationFromAwakeningExecuteConnection();
        // This call passes no override, so the frames keep the response's add rates, unlike the
        // first-awakening layer.
        this.UpdateAbilityInformationFromAwakeningExecuteConnection();
        this.frameDecideButton.ActivateEnableButton((int)DecideButtonType.Return, true, true);

        //「決定」ボタンを押せるのかどうか
        var finishFlag = JsonUtility.getByJsonToString(horseData, "finish_flag");
        // Only "0" re-enables Decide; any other value shows the max transition text and sets icon
        // type "3".
        if (finishFlag == "0") //全ての能力が解放されている場合は押せない状態でも問題ない。
        {
            this.frameDecideButton.ActivateEnableButton((int)DecideButtonType.Decide, true, true);
        }
        else
        {
            this.frameEnhanceStallion.ChangeToEnhanceTransitionMaxText();
            var status = this.frameEnhanceStallion.StatusVisualizer.Status;
            status.abilityIconType = "3";
            this.frameEnhanceStallion.StatusVisualizer.Apply(status);
        }
    }
}
