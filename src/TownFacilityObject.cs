/*
 * A tappable town facility whose click runs one of two handlers: its configured touch action, or a
 * server level-up request when a level-up is available. SwitchTouchActionEventDefaultOrLvUp picks
 * the handler, driven by the canLvUp flag through the CanLvUp setter. Level-specific looks come
 * from DataBank, and the capsule collider is resized to the sprite after each change. A level-up
 * disables the map's buttons and scrolling, sends the current LV, and stores the returned level.
 * It then plays an effect and shows a dialog, and the dialog's button handler restores input and
 * destroys the effect.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TownFacilityObject : TownTouchObject
{
    /// <summary>
    /// Each value except None has an entry in townTouchActionTable that names the touch action
    /// class it stands for.
    /// </summary>
    public enum ActionType { None, ToScene, ToLayer, ToDock }


    private const string PREFABNAME_EFFECT_LVUP = "TownFacilityLvUpEffect";


    [SerializeField] private TownFacilityAssetDataBank.FacilityId facilityId;
    [SerializeField] private bool fixedObjectMode;


    [SerializeField] private GameObject namePlateRoot;
    [SerializeField] private UISprite popMainSprite;
    [SerializeField] private UISprite popNewSprite;


    [SerializeField]
    private ActionType actionType;

    [UnityEngine.SerializeField, UnityEngine.HideInInspector]
    private TownTouchActionBase touchAction;

    /// <summary>
    /// Scales the capsule collider to 90% of the sprite's size, in both radius and height and in
    /// the center offset.
    /// </summary>
    private float COLLIDER_SCALE_RATE = 0.9f;



    public TownFacilityAssetDataBank.FacilityId FacilityId
    {
        get
        {
            return facilityId;
        }
    }

    public bool IsFixedObjectMode
    {
        get
        {
            return fixedObjectMode;
        }
    }
    
    public TownFacilityAssetDataBank DataBank
    {
        get;
        set;
    }

    public int LV
    {
        get;
        private set;
    }

    private Dictionary<ActionType, System.Type> townTouchActionTable;
    public TownFacilityObject()
    {
        var xs = new Dictionary<ActionType, System.Type>();
        xs.Add(ActionType.ToScene, typeof(TownTouchActionToScene));
        xs.Add(ActionType.ToLayer, typeof(TownTouchActionToLayer));
        xs.Add(ActionType.ToDock, typeof(TownTouchActionToDock));
        townTouchActionTable = xs;
    }
    protected override void Awake()
    {
        base.Awake();
        // Runs before any level is applied. canLvUp starts false, so the next call subscribes the
        // default touch action, and the notify icon starts hidden to match.
        LV = 0;
        SwitchTouchActionEventDefaultOrLvUp(canLvUp);
        EventNovifyIconActive = false;
        // Applies the serialized fixedObjectMode so the button and name plate match the Inspector
        // setting from the start.
        ToFixedObjectMode(fixedObjectMode);
    }

    public void ChangePop(string i_name, bool i_isNewShow)
    {
        ChangePopMain(i_name);
        ShowNewOnPop(i_isNewShow);
    }

    private void ChangePopMain(string i_name)
    {
        if (popMainSprite == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(i_name))
        {
            ActivatePopMain(false);
            return;
        }

        ActivatePopMain(true);
        UtilityNGUI.ApplySprite(popMainSprite, i_name, true);
    }

    private void ShowNewOnPop(bool i_show)
    {
        if (popNewSprite == null)
        {
            return;
        }

        // The "new" badge is only shown next to a visible main pop; if the main sprite is missing
        // or inactive, the badge is hidden whatever i_show says.
        if (
            popMainSprite == null ||
            popMainSprite.gameObject.activeSelf == false
        )
        {
            ActivatePopNew(false);
            return;
        }

        ActivatePopNew(i_show);
        if (i_show)
        {
            Vector3 i_localPos = popNewSprite.transform.localPosition;
            Vector3 i_baseSpriteScale = popMainSprite.cachedTransform.localScale;
            // Puts the badge's center to the left of the main sprite's left edge. For a main scale
            // x of 100 and a badge scale x of 40: x = -50 + -20 = -70.
            i_localPos.x = (-i_baseSpriteScale.x / 2) + ((-popNewSprite.transform.localScale.x) / 2);
            popNewSprite.transform.localPosition = i_localPos;
        }
    }

    private void SwitchTouchActionEventDefaultOrLvUp(bool i_canLvUp)
    {
        // Removing a delegate that was never subscribed does nothing in C#, so each branch can
        // safely remove the other handler before adding its own.
        if (i_canLvUp == false)
        {
            OnClickActionFinishedEvent -= OnTouchActionLvUp;
            if (touchAction != null)
            {
                OnClickActionFinishedEvent += touchAction.Action;
            }
            return;
        }

        if (touchAction != null)
        {
            OnClickActionFinishedEvent -= touchAction.Action;
        }
        OnClickActionFinishedEvent += OnTouchActionLvUp;
    }

    /// <summary>
    /// Fixed mode disables the UIButton and hides the name plate; passing false enables and shows
    /// them again.
    /// </summary>
    public void ToFixedObjectMode(bool i_flag)
    {
        fixedObjectMode = i_flag;

        UIButton button = buttonObject.GetComponent<UIButton>();
        if (button != null)
        {
            button.isEnabled = !i_flag;
        }

        if (namePlateRoot != null)
        {
            namePlateRoot.SetActive(!i_flag);
        }
    }

    public void ActivatePopMain(bool i_activate)
    {
        if (popMainSprite == null)
        {
            return;
        }

        popMainSprite.gameObject.SetActive(i_activate);
    }

    public void ActivatePopNew(bool i_activate)
    {
        if (popNewSprite == null)
        {
            return;
        }

        popNewSprite.gameObject.SetActive(i_activate);
    }

    public void ApplyLvAppearance(int i_lv)
    {
        // With no DataBank, LV is left unchanged and nothing is redrawn.
        if (DataBank == null)
        {
            return;
        }

        LV = i_lv;
        DataBank.ApplyLvAppearance(facilityId, ObjectSprite, this.LivelyAnimation, i_lv);

        // The collider is rebuilt from the sprite's scale, so it must run after DataBank has
        // applied the new level's sprite.
        AdjustCollider();

        if (LivelyAnimation != null)
        {
            // Places the animation one unit lower on z than the facility sprite, the same -1 z
            // offset PickUp gives the specular effect.
            LivelyAnimation.transform.SetLocalPositionZ(ObjectSprite.transform.localPosition.z - 1.0f);
            NGUISpriteAnimator.AnimationSet setting = LivelyAnimation.CurrentAnimationSet;
            // Plays from the start only when the current set has a sprite list and a positive
            // interval; otherwise the animation object is hidden.
            if (
                setting != null &&
                setting.spriteNameList != null &&
                setting.intervalTime > 0
            )
            {
                LivelyAnimation.PlayAniation(0, 0);
                LivelyAnimation.gameObject.SetActive(true);
            }
            else
            {
                LivelyAnimation.gameObject.SetActive(false);
            }
        }
    }

    public void ApplyDisableAppearance()
    {
        if (DataBank == null)
        {
            return;
        }

        // A disabled facility is also put into fixed mode, which makes its button non-interactive.
        this.ToFixedObjectMode(true);
        DataBank.ApplyDisableAppearance(facilityId, ObjectSprite);
    }

    private void AdjustCollider() 
    {
        /* Collider の位置、大きさを調整 */
        Vector2 offsetBeforePivotCalc = new Vector3(0.5f, -0.5f);
        // (0.5, -0.5) plus the sprite's pivotOffset gives the center as a fraction of the sprite
        // scale. With pivotOffset (0,0) and a 200x100 sprite, the center is (0.5*200*0.9,
        // -0.5*100*0.9) = (90, -45).
        Vector2 globalPivotOffset = offsetBeforePivotCalc + ObjectSprite.pivotOffset;

        /* Collider サイズ調整 */
        CapsuleCollider cc = buttonObject.GetComponent<CapsuleCollider>();
        Vector3 sizeBeforeAdjust = ObjectSprite.transform.localScale;
        float min = Mathf.Min(sizeBeforeAdjust.x, sizeBeforeAdjust.y) / 2;
        float max = Mathf.Max(sizeBeforeAdjust.x, sizeBeforeAdjust.y);
        // The capsule runs along the longer side, with its radius set from half the shorter side.
        // For a 200x100 sprite: direction 0 (x), radius 50*0.9 = 45, height 200*0.9 = 180.
        cc.direction = (sizeBeforeAdjust.x < sizeBeforeAdjust.y) ? 1 : 0;//x:0, y:1, z:2
        cc.radius = min * COLLIDER_SCALE_RATE;
        cc.height = max * COLLIDER_SCALE_RATE;
        cc.center = new Vector3(globalPivotOffset.x * sizeBeforeAdjust.x * COLLIDER_SCALE_RATE, globalPivotOffset.y * sizeBeforeAdjust.y * COLLIDER_SCALE_RATE, ObjectSprite.transform.localPosition.z);
    }


    /// <summary>
    /// Clears the atlas references on the sprite and the lively animation; it does nothing when
    /// buttonObject is null.
    /// </summary>
    public void ClearReferenceFacilitySpriteAtlas()
    {
        if (buttonObject == null)
        {
            return;
        }
        if (ObjectSprite != null)
        {
            this.ObjectSprite.atlas = null;
        }
        if (this.LivelyAnimation != null)
        {
            this.LivelyAnimation.Sprite.atlas = null;
        }
    }

    public void PickUp()
    {
        // Each call adds a new specular component that copies the sprite's texture, material,
        // scale, parent and pivot, and places it one z unit lower.
        UITextureSpecularEffect specular = gameObject.AddComponent<UITextureSpecularEffect>();
        specular.MainTexture = UtilityNGUI.ConvertUISpriteToTexture2d(ObjectSprite);
        specular.UseMaterial = ObjectSprite.material;
        specular.UseSharedMaterial = false;
        specular.Scale = ObjectSprite.transform.localScale;
        specular.Parent = ObjectSprite.transform.parent;
        specular.Pivot = ObjectSprite.pivot;
        Vector3 position = ObjectSprite.transform.localPosition;
        position.z += -1;
        specular.Position = position;
    }

    private TownFacilityLvUpEffect lvUpEffect;
    private bool canLvUp = false;
    public bool CanLvUp
    {
        get
        {
            return canLvUp;
        }
        set
        {
            // Setting the same value is ignored. A change toggles the notify icon and swaps the
            // click handler to match.
            if (canLvUp == value)
            {
                return;
            }
            canLvUp = value;
            EventNovifyIconActive = value;
            SwitchTouchActionEventDefaultOrLvUp(canLvUp);
        }
    }
    private void OnTouchActionLvUp(TownObjectBase i_actionObject)
    {
        // Input stays blocked until OnPushDialogButtonLvUpAfterDiscription runs, after the effect
        // and dialog.
        this.MapView.DependentLayer.EnableAllButtonsIncludeLayer(false);
        this.MapView.ScrollEnabled = false;

        // Removes an effect left over from an earlier level-up whose dialog was never confirmed
        // with OK.
        if (lvUpEffect != null)
        {
            GameObject.Destroy(lvUpEffect.gameObject);
            lvUpEffect = null;
        }

        HttpConnectionTownContents.ConnectionFacilityLvUp lvUpConnection = new HttpConnectionTownContents.ConnectionFacilityLvUp();


        HttpConnectionTownContents.ConnectionFacilityLvUp.SendParameter lvUpConnectionSendParameter = new HttpConnectionTownContents.ConnectionFacilityLvUp.SendParameter();
        lvUpConnectionSendParameter.facilityId = (int)this.facilityId;
        // Sends the level before the level-up; the new level comes back as receive.CurrentLv.
        lvUpConnectionSendParameter.lv = this.LV;
        lvUpConnection.initSendData(lvUpConnectionSendParameter);
        LayerConnection.ConnectionStart(lvUpConnection, (HttpConnectionScriptBase i_connection) =>
            {
                HttpConnectionTownContents.ConnectionFacilityLvUp receive = (HttpConnectionTownContents.ConnectionFacilityLvUp)i_connection;


                this.LV = receive.CurrentLv;

                // Switches clicks back to the default action while the effect plays; CanLvUp is
                // set again from the server's answer once the effect ends.
                this.CanLvUp = false;

                GameObject i_effectObject = GameObject.Instantiate(Resources.Load("prefabs/town/effect/" + PREFABNAME_EFFECT_LVUP)) as GameObject;
                i_effectObject.transform.SetParentNormalize(this.transform.parent);
                lvUpEffect = i_effectObject.GetComponent<TownFacilityLvUpEffect>();
                lvUpEffect.Play(this, receive.CurrentLv, () =>
                    {
                        string discription = "LV" + this.LV + "\n\n" + receive.Description;
                        // The dialog receives the handler as a method name string on this object,
                        // so renaming OnPushDialogButtonLvUpAfterDiscription would break the
                        // callback.
                        GameObject i_dialog = Dialog.start(this.gameObject, -100, Dialog.STYLE.OK, discription, "OnPushDialogButtonLvUpAfterDiscription", this.gameObject);
                        i_dialog.transform.SetPositionY(0);

                        this.CanLvUp = receive.CanLvUp;

                    });
            });
    }

    void OnPushDialogButtonLvUpAfterDiscription(Dialog.BUTTON i_buttonType)
    {
        // Input is restored for any button; only OK also destroys the level-up effect.
        this.MapView.DependentLayer.EnableAllButtonsIncludeLayer(true);
        this.MapView.ScrollEnabled = true;

        switch (i_buttonType)
        {
            case Dialog.BUTTON.OK:
                GameObject.Destroy(lvUpEffect.gameObject);
                lvUpEffect = null;
                break;
        }
    }

}
