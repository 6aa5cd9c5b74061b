/*
 * Handles a horse's first awakening. After the base class gets a successful execute response, this
 * layer stores the next awakening level in the scene's shared enhance data. When the effect loads,
 * it puts the horse's hair-colour sprite onto the effect and plays a sound. When the player
 * touches the screen after the effect, it shows the new level, clears the transition text and
 * starts a staggered release effect on each active ability frame. The finish callback on the frame
 * at index 0 zeroes the added rates, restores the back and close buttons, and swaps Decide for
 * Return and Next. Next then copies this horse's material list from the execute response into
 * shared data.
 */
using System;
using UnityEngine;

/// <summary>
/// 覚醒能力解放層.
/// </summary>
public class layerAwakeningConfirm : layerAwakeningConfirmBase
{
    /// <summary>Gets the confirm dialog message.</summary>
    /// <value>確認ダイアログメッセージ</value>
    protected override string ConfirmDialogMessage
    {
        // The horse name comes from EnhanceHorseName, which is empty when no stallion frame or
        // visualizer is assigned.
        get { return string.Format("素材を消費して\n「{0}」\nを覚醒しますか？", EnhanceHorseName); }
    }

    /// <summary>
    /// 覚醒強化の実行Connection処理と連携したデータ更新.
    /// </summary>
    /// <param name="i_connection">覚醒強化の実行HTTP通信クラス</param>
    protected override void UpdateDataFromAwakeningExecuteConnection(HttpConnectionAwakeningExecute i_connection)
    {
        // This runs on a successful execute response, before the effect plays, and stores the
        // displayed level plus one: a displayed 0 is stored as "1". OnTouchedTouchSreenSign later
        // shows this stored value.
        base.UpdateDataFromAwakeningExecuteConnection(i_connection);
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        var statusVisualizer = this.frameEnhanceStallion.StatusVisualizer;
        scene.EnhanceShareData.enhanceStallionStatus.awakeningLevel = (statusVisualizer.AwakeningLevelValue + 1).ToString();
    }

    /// <summary>
    /// 強化エフェクトのLWFロード完了コールバック.
    /// </summary>
    /// <param name="i_lwfObject">アニメのLWFオブジェクト.</param>
    protected override void OnLoadedEnhanceEffectLFW(LWFObject i_lwfObject)
    {
        base.OnLoadedEnhanceEffectLFW(i_lwfObject);
        LWFAnimation enhanceEffect = i_lwfObject as LWFAnimation;

        // The sprite is converted to a texture and swapped into the effect under the name
        // evolution_5, so the effect shows this horse's hair colour.
        UISprite sprite = this.frameEnhanceStallion.StatusVisualizer.HairColorSprite;
        enhanceEffect.ChangeTexture(UtilityNGUI.ConvertUISpriteToTexture2d(sprite), "evolution_5");
        //SE再生
        SoundManager.playSe(SoundManager.SE.JOCKEY_APPEAR);
    }

    /// <summary>
    /// 画面の任意の場所をタッチ時のイベント.
    /// </summary>
    protected override void OnTouchedTouchSreenSign()
    {
        // The base destroys the effect animation first; only then is the level saved in
        // UpdateDataFromAwakeningExecuteConnection shown and the transition text cleared.
        base.OnTouchedTouchSreenSign();
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        this.frameEnhanceStallion.SetCurrentEnhanceLevel(scene.EnhanceShareData.enhanceStallionStatus.awakeningLevel);
        this.frameEnhanceStallion.SetEnhanceTransition(string.Empty);
        // The delay grows with the list index, not with the number of active frames. Index 0
        // starts at once and index 3 starts at 0.3, and a skipped inactive frame still leaves its
        // gap.
        float delay = 0.1f;
        for (int i = 0; i < this.abillityFrameList.Count; i++)
        {
            var obj = this.abillityFrameList[i].gameObject;
            // A frame gets no effect if it is hidden itself or sits under a hidden parent.
            if (!obj.activeSelf || !obj.activeInHierarchy)
            {
                continue;
            }
            FrameAbility.ReleaseEffectInformation info = new FrameAbility.ReleaseEffectInformation();
            info.releaseChangeTimingCallback = OnCallbackReleaseChangeTiming;
            // Only the frame at index 0 gets the finish callback, so the reset in
            // OnFinishedAbilityReleaseEffect runs once per touch.
            if (i == 0)
            {
                info.finishedCallback = OnFinishedAbilityReleaseEffect;
            }
            info.startDelay = delay * i;

            this.abillityFrameList[i].StartAbilityReleaseEffect(info);
        }

        //SE再生
        SoundManager.playSe(SoundManager.SE.SKILL_FOUND);
    }

    /// <summary>
    /// 能力開放タイミングのコールバック.
    /// </summary>
    /// <param name="i_frameAbility">能力のFrameクラス</param>
    private void OnCallbackReleaseChangeTiming(FrameAbility i_frameAbility)
    {
        var scene = this.dependentScene as SceneStallionAwakening;
        // The shared ability entry is found by the frame's index so its plate colour can be set to
        // blue below, matching the frame.
        var abilityInfo = scene.AwakeningShareData.FindAwakeningStallionHasAbitilyInformation(i_frameAbility.Index);
        i_frameAbility.AbilityVisualizer.ChangePlateColor(AbilityVisualizer.PlateColorType.Color_Blue);
        i_frameAbility.AbilityVisualizer.LockColor = false;

        var statusVisualizer = this.frameEnhanceStallion.StatusVisualizer;
        var status = statusVisualizer.Status;
        // A copy of the status gets icon type "1" and is re-applied so the horse's status display
        // refreshes.
        status.abilityIconType = "1";
        statusVisualizer.Apply(status);

        //HINT: ここで能力覚醒アイコンの更新もしたいのだが、育成データなどを取得すりためのコネクションが存在しないため、特殊な対応を行っている。
        abilityInfo.plateColorType = AbilityVisualizer.PlateColorType.Color_Blue;
    }

    /// <summary>
    /// 覚醒確定後の能力演出終了時のコールバック.
    /// プレイヤーがタッチさえしなければ消失しない関係上、終了時のコールバックでゲージをゼロにしている.
    /// </summary>
    private void OnFinishedAbilityReleaseEffect()
    {
        // This modifier is passed to the base helper. It sets addRate to "0" only on the clone
        // that is applied to each frame, so the shared list keeps the response's add rate.
        Func<AbilityVisualizer.AbilityInformation, AbilityVisualizer.AbilityInformation> zeroingAdditionalEnhance
            = origin =>
        {
            origin.addRate = "0";
            return origin;
        };
        this.UpdateAbilityInformationFromAwakeningExecuteConnection(zeroingAdditionalEnhance);
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        // Back and close are turned on again only here, after the effect; the execute response
        // handler switched back off.
        scene.EnableBackAndCloseButton(true, true);
        // Decide is switched off and Return and Next are switched on, leaving only navigation
        // after the awakening.
        this.frameDecideButton.ActivateEnableButton((int)DecideButtonType.Decide, false, false);
        this.frameDecideButton.ActivateEnableButton((int)DecideButtonType.Return, true, true);
        this.frameDecideButton.ActivateEnableButton((int)DecideButtonType.Next, true, true);
    }

    /// <summary>
    /// 「次へ」のボタン押下処理.
    /// </summary>
    protected override void OnPushDecideButtonTypeNext()
    {
        // The base plays the sound and advances to the level-up layer. This horse's material list,
        // taken from the stored execute response, goes into the shared data that
        // layerEnhanceConfirm.onFocus reads to build material frames.
        base.OnPushDecideButtonTypeNext();
        SceneStallionAwakening scene = this.dependentScene as SceneStallionAwakening;
        scene.EnhanceShareData.enhanceMaterialData.informationList = this.enhanceExecuteConnection.CreateMaterialInformationListByHorseId(this.frameEnhanceStallion.StatusVisualizer.Status.horseId);
    }
}
