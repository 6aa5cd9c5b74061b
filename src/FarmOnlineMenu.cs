/*
 * The farm popup that leads into the online race modes. The Unlock setters store each mode's
 * unlock flag and show or hide its lock label. Show opens the panel with a scale tween, greys out
 * locked buttons and applies the cached next-race text. Each button handler sets
 * DataManager.online_race_type, pushes "sceneOnlineRaceMain" and deactivates the menu. A locked
 * Legend Cup button raises its Disable event instead of opening the scene. Close collapses the
 * panel and deactivates it when the tween ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//---------------------------------------------------
//  牧場上の伝説カップ入り口
//-----------------------------------------------------
public class FarmOnlineMenu : MonoBehaviour
{
    // 変数
    [SerializeField] private GameObject  panel                      = null;     // 背景
    [SerializeField] private GameObject  vsButtonObject             = null;     // VSボタンのオブジェクト
    [SerializeField] private GameObject  lcButtonObject             = null;     // LCボタンのオブジェクト
    [SerializeField] private GameObject  lcStrongestButtonObject    = null;     // LC最強馬決定戦ボタンのオブジェクト
    [SerializeField] private GameObject  limitedButtonObject        = null;     // 期間限定レースボタンオブジェクト
    [SerializeField] private UILabel     lockLabelLegendCup         = null;     // LCボタンのロック用ラベル
    [SerializeField] private UISprite    eventSpriteLegendCup       = null;     // LCボタンのイベント告知スプライト
    [SerializeField] private UILabel     lockLabelLegendCupStrongest= null;     // LC最強馬決定戦ボタンのロック用ラベル
    [SerializeField] private UISprite    eventSpriteLegendCupStrongest = null;  // LC最強馬決定戦ボタンのイベント告知スプライト
    [SerializeField] private UILabel     lockLabelLimitedRace       = null;     // 期間限定レースボタンのロック用ラベル
    [SerializeField] private NGUILabelAutoScroller    nextRaceLabelScroller;     // 次の出走予定レースラベル用スクローラ

    /// <summary>
    /// The custom accessors forward subscriptions to the private event fields declared at the
    /// bottom, which the button handlers invoke.
    /// </summary>
    public event Action OnPushButtonLegendCupDisableEvent                           // LCボタンがロックされていて押された
    {
        add
        {
            onPushButtonLegendCupDisableEvent += value;
        }
        remove
        {
            onPushButtonLegendCupDisableEvent -= value;
        }
    }
    public event Action OnPushButtonLegendCupStrongestDisableEvent                  // LC最強馬決定戦ボタンがロックされていて押された
    {
        add
        {
            onPushButtonLegendCupStrongestDisableEvent += value;
        }
        remove
        {
            onPushButtonLegendCupStrongestDisableEvent -= value;
        }
    }
    public bool UnlockLegendCup                     // LCのロック解除
    {
        set
        {
            unlockFlagLegendCup = value;
            // The lock label is visible exactly when the mode is locked. The flag stored here is
            // read later by Show, CaptionTypeLC and the button handlers.
            lockLabelLegendCup.gameObject.SetActivateSafety(!value);
        }
    }
    public bool UnlockLegendCupStrongest            // LC最強馬決定戦のロック解除
    {
        set
        {
            unlockFlagLegendCupStrongest = value;
            lockLabelLegendCupStrongest.gameObject.SetActivateSafety(!value);
        }
    }
    public bool UnlockLimitedRace                   // 期間限定レースのロック解除
    {
        set
        {
            unlockFlagLimitedRace = value;
            lockLabelLimitedRace.gameObject.SetActivateSafety(!value);
        }
    }

    // ボタンの見た目変更
    void ChangeButtonColor(UIButton i_uiButton,bool i_activate)
    {
        // ボタンがない
        if(i_uiButton == null){
            return;
        }

        // 有効か
        if (i_activate) {
            // Sets hover to the same colour as default so a locked button stays grey while the
            // pointer is over it.
            i_uiButton.defaultColor = i_uiButton.hover = new Color(1.0f, 1.0f, 1.0f);
        }
        else {
            i_uiButton.defaultColor = i_uiButton.hover = new Color(0.5f, 0.5f, 0.5f);
        }

        // 色を更新
        i_uiButton.UpdateColor(true, false);
    }

    // 特別なボタンのアイコンタイプ設定
    public int CaptionTypeLC
    {
        set
        {
            // 0 hides both event sprites. Any other value shows a sprite only for buttons that are
            // already unlocked and never hides one, so the Unlock setters should run before this
            // setter.
            switch(value)
            {
                case 0:               // キャンペーンが起きていない
                    eventSpriteLegendCup.gameObject.SetActivateSafety(false);
                    eventSpriteLegendCupStrongest.gameObject.SetActivateSafety(false);
                    break;
                default:
                    if (unlockFlagLegendCup)
                    {
                        eventSpriteLegendCup.gameObject.SetActivateSafety(true);
                    }
                    if (unlockFlagLegendCupStrongest)
                    {
                        eventSpriteLegendCupStrongest.gameObject.SetActivateSafety(true);
                    }
                    break;
            }
        }
    }

    public void UpdateNextRace(LayerFarmStableStatus.VSRaceEntryState i_state,string i_timeText,string i_nameText)
    {
        // The text is cached so that Show can apply it later even if this call comes in while the
        // menu is inactive.
        nextRaceText = i_timeText + "  " + i_nameText;

        // アクティブの場合は文字列の設定も行う
        if (this.gameObject.activeSelf)
        {
            nextRaceLabelScroller.SetText(nextRaceText, true);
        }
    }


    // 表示
    public void Show()
    {
        if (panel != null) {
            // Collapses the panel to zero height and depth, then tweens it back to full size over
            // 0.1 seconds.
            panel.transform.localScale = new Vector3(1, 0, 0);
            TweenScale.Begin(panel, 0.1f, new Vector3(1, 1, 1));
        }

        // 全ボタンの色を変更
        this.gameObject.SetActivateSafety(true);
        // The button tints are recomputed on every Show, so unlock changes made while the menu was
        // hidden appear when it opens.
        ChangeButtonColor(lcButtonObject.GetComponent<UIButton>(),unlockFlagLegendCup);
        ChangeButtonColor(lcStrongestButtonObject.GetComponent<UIButton>(),unlockFlagLegendCupStrongest);
        ChangeButtonColor(limitedButtonObject.GetComponent<UIButton>(),unlockFlagLimitedRace);

        // 出走文字列設定
        nextRaceLabelScroller.SetText(nextRaceText, true);
    }

    // 閉じる
    public void Close()
    {
        if (panel != null) {
            // A 0.25-second collapse; the tween then calls OnCloseTweenFinish by name, and that
            // method deactivates the menu.
            TweenScale scale = TweenScale.Begin(panel, 0.25f, new Vector3(1, 0, 0));
            scale.eventReceiver = gameObject;
            scale.callWhenFinished = "OnCloseTweenFinish";
        }
    }

    // Vsボタン
    private void OnPushButtonVS(GameObject i_object)
    {
        // The VS button plays no sound and has no lock check. It always sets race type 3 and
        // pushes the online race scene.
        SingletonMonoBehaviour<DataManager>.Instance.online_race_type = 3;
        SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
        SingletonMonoBehaviour<SceneManager>.Instance.push("sceneOnlineRaceMain");

        this.gameObject.SetActivateSafety(false);
    }

    // LCボタン
    private void OnPushButtonLC(GameObject i_object)
    {
        SoundManager.playSe(SoundManager.SE.OK, 1f);                // 音を再生
        if (unlockFlagLegendCup)                                    // ロックされていない
        {
            SingletonMonoBehaviour<DataManager>.Instance.online_race_type = 7;
            SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneOnlineRaceMain");
        }
        else if (onPushButtonLegendCupDisableEvent != null)         // イベント設定されている
        {
            onPushButtonLegendCupDisableEvent();
        }

        // The menu hides after the press whether the mode was opened or the locked event was
        // raised.
        this.gameObject.SetActivateSafety(false);
    }

    // LC最強馬決定戦ボタン
    private void OnPushButtonLCStrongest(GameObject i_object)
    {
        SoundManager.playSe(SoundManager.SE.OK, 1f);                                    // 音を再生
        if (unlockFlagLegendCupStrongest)                                               // ロックされていない
        {
            SingletonMonoBehaviour<DataManager>.Instance.online_race_type = 8;
            SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneOnlineRaceMain");
        }
        else if (onPushButtonLegendCupStrongestDisableEvent != null)                    // イベント設定されている
        {
            onPushButtonLegendCupStrongestDisableEvent();
        }

        this.gameObject.SetActivateSafety(false);
    }

    // 期間限定レースボタン
    private void OnPushButtonLimitedRace(GameObject i_object)
    {
        SoundManager.playSe(SoundManager.SE.OK, 1f);                                    // 音を再生
        if (unlockFlagLimitedRace)                                                      // ロックされていない
        {
            SingletonMonoBehaviour<DataManager>.Instance.online_race_type = 6;
            SingletonMonoBehaviour<SceneManager>.Instance.disable(false);
            SingletonMonoBehaviour<SceneManager>.Instance.push("sceneOnlineRaceMain");
        }

        // The limited-race button has no locked event, so a locked press only plays the sound and
        // closes the menu.
        this.gameObject.SetActivateSafety(false);
    }

    // 閉じるボタン
    private void OnPushButtonClose(GameObject i_object)
    {
        Close();
    }

    // 閉じる演出終了
    private void OnCloseTweenFinish(TweenScale scale)
    {
        this.gameObject.SetActivateSafety(false);
    }

    // プリセット
    private LegendCupUnlockButtonType unlockButtonTypeLegendCup;             // LCボタンの解禁タイプ
    private LegendCupUnlockButtonType unlockButtonTypeLegendCupStrongest;    // LC最強馬決定戦ボタンの解禁タイプ
    private event Action onPushButtonLegendCupDisableEvent;                  // LCボタンがロックされていて押された
    private event Action onPushButtonLegendCupStrongestDisableEvent;         // LC最強馬決定戦ボタンがロックされていて押された
    /// <summary>
    /// The flags default to true, so every mode counts as unlocked until a setter says otherwise.
    /// </summary>
    private bool unlockFlagLegendCup = true;           // LCボタンをロック解除しているか
    private bool unlockFlagLegendCupStrongest = true;  // LC最強馬決定戦ボタンをロック解除しているか
    private bool unlockFlagLimitedRace = true;         // 期間限定レースボタンをロック解除しているか
    private string nextRaceText = String.Empty;        // 次に出走するレース
    private List<Hashtable> nextRaceInformationList;
    private DateTime? nextRaceShowExpire;

    public enum LegendCupUnlockButtonType       // LCが解禁されるためのボタンタイプ
    {
        G1Win10 = 0,    // G1レース10勝していないとダメ
        G1Win1  = 1,    // G1レース1勝していないとダメ
        ClearMap6 = 2,  // ナイター6章クリアしていないとダメ
    }
}
