/*
 * Scroll-list frame that shows one ability through an AbilityVisualizer and plays a release effect
 * on it. Static helpers fill a pool of frames from a list of ability information and stack the
 * active frames vertically under a shared root. The release effect is a coroutine that fades an
 * image in, calls back at full cover, fades it out and calls back again. A detail button opens a
 * dialog with the ability's name and explanation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrameAbility : UIScrollItem
{
    #region inner classes

    /// <summary>
    /// Callbacks and delay for one release effect. releaseChangeTimingCallback runs when the image
    /// is fully covered and finishedCallback after it has faded out again; either may be null.
    /// </summary>
    public class ReleaseEffectInformation
    {
        public System.Action<FrameAbility> releaseChangeTimingCallback = null;

        public System.Action finishedCallback = null;

        public float startDelay = 0.0f;

        public ReleaseEffectInformation() {}

        public ReleaseEffectInformation(System.Action<FrameAbility> i_releaseChangeTimingCallback, System.Action i_finishedCallback, float i_startDelay)
        {
            this.releaseChangeTimingCallback = i_releaseChangeTimingCallback;
            this.finishedCallback = i_finishedCallback;
            this.startDelay = i_startDelay;
        }
    }

    #endregion
    #region data members

    private const float EFFECT_FADE_TIME = 0.4f;

    [SerializeField]
    AbilityVisualizer abilitiVisualizer = null;

    [SerializeField]
    bool frameBGEnable = false;

    [SerializeField]
    UISprite frameBGSprite = null;

    [SerializeField]
    UISprite separatorSprite = null;

    [SerializeField]
    ImageFadeEffect imageFadeEffect = null;

    [SerializeField]
    UIButtonMessage detailButtonMessage = null;

    #endregion
    #region methods

    public bool SeparatorEnable
    {
        set
        {
            if (this.separatorSprite == null)
            {
                return;
            }
            this.separatorSprite.gameObject.SetActive(value);
        }
    }

    public AbilityVisualizer AbilityVisualizer
    {
        get
        {
            return this.abilitiVisualizer;
        }
    }

    /// <summary>
    /// Index of the shown ability, or -1 when no visualizer is assigned.
    /// </summary>
    public int Index
    {
        get
        {
            if (this.abilitiVisualizer == null)
            {
                return -1;
            }
            return this.abilitiVisualizer.AbilityInformaiton.index;
        }
    }

    public static void JointAbilityFrames(GameObject i_jointParent, List<FrameAbility> i_frameList, Vector3 i_offset)
    {
        // Reuses a child named AbilityFramesJointRoot, or creates one so later calls find it.
        var root = i_jointParent.transform.Find("AbilityFramesJointRoot");
        if (root == null)
        {
            var rootObject = new GameObject("AbilityFramesJointRoot");
            rootObject.transform.SetParentNormalize(i_jointParent.transform);
            root = rootObject.transform;
        }

        int count = i_frameList.Count;
        // Frames whose own active flag is off are skipped. Each placed frame's y is offset.y minus
        // a running total that starts at -0.5 and grows by the frame's ItemSize.y. With heights of
        // 100, the first frame sits at offset.y + 0.5 and the second at offset.y - 99.5.
        float valueY = -0.5f;
        for (int i = 0; i < count; i++)
        {
            var frame = i_frameList[i];
            if (!frame.gameObject.activeSelf)
            {
                continue;
            }
            frame.gameObject.SetActive(true);
            frame.transform.SetParentNormalize(root);
            frame.transform.localPosition = new UnityEngine.Vector3(i_offset.x, i_offset.y - valueY, i_offset.z);
            valueY += frame.ItemSize.y;
        }
    }

    /// <summary>
    /// Hides every frame and its separator, then activates and fills frames in order until either
    /// list runs out. With 5 frames and 3 entries, frames 0 to 2 are shown and frames 3 and 4 stay
    /// hidden. Only the last filled frame gets a separator, and only if its frame background is
    /// enabled.
    /// </summary>
    public static void ApplyToList(ref List<FrameAbility> i_frameList, ref List<AbilityVisualizer.AbilityInformation> i_informations)
    {
        foreach (var frame in i_frameList)
        {
            frame.gameObject.SetActive(false);
            frame.SeparatorEnable = false;
        }

        int i;
        for (i = 0; i < i_frameList.Count; i++)
        {
            if (i >= i_informations.Count)
            {
                break;
            }
            i_frameList[i].gameObject.SetActive(true);
            i_frameList[i].Apply(i_informations[i]);
        }

        if (i > 0 && i_frameList[i - 1].frameBGEnable)
        {
            i_frameList[i - 1].SeparatorEnable = true;
        }
    }

    public void Apply(AbilityVisualizer.AbilityInformation i_information)
    {
        if (this.abilitiVisualizer == null)
        {
            return;
        }

        this.abilitiVisualizer.Apply(i_information);
    }

    protected override void Awake()
    {
        base.Awake();

        if (this.detailButtonMessage != null)
        {
            this.detailButtonMessage.gameObject.SetButtonMessageEvent(base.gameObject,
                this.OnPushButtonAbilityDetail, UIButtonMessage.Trigger.OnClick);
        }
    }

    public void StartAbilityReleaseEffect(ReleaseEffectInformation i_information)
    {
        // Stopping all coroutines first means a new request cancels any effect still running on
        // this frame, along with its pending callbacks.
        base.StopAllCoroutines();
        base.StartCoroutine("AbilityReleaseEffectProcess", i_information);
    }

    IEnumerator AbilityReleaseEffectProcess(ReleaseEffectInformation i_information)
    {
        // With no fade effect or no information, the coroutine ends at once and neither callback
        // runs.
        if (this.imageFadeEffect == null || i_information == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(i_information.startDelay);

        TimeKeeper timeKeeper = base.gameObject.GetComponent<TimeKeeper>();
        if (timeKeeper == null)
        {
            timeKeeper = base.gameObject.AddComponent<TimeKeeper>();
        }

        // The first pass raises Range with the timer's period over EFFECT_FADE_TIME seconds. It
        // then snaps Range to exactly 1, since the last value read may fall short.
        this.imageFadeEffect.Flip = false;
        timeKeeper.MeasureStart(EFFECT_FADE_TIME);
        while (!timeKeeper.IsTimeLimit())
        {
            this.imageFadeEffect.Range = timeKeeper.GetPeriod();
            yield return null;
        }
        this.imageFadeEffect.Range = 1.0f;

        if (i_information.releaseChangeTimingCallback != null)
        {
            i_information.releaseChangeTimingCallback(this);
        }

        // The second pass runs with Flip set and lowers Range as 1 minus the period, clamped to
        // 0..1. It then snaps Range to 0 before finishedCallback.
        this.imageFadeEffect.Flip = true;

        timeKeeper.MeasureStart(EFFECT_FADE_TIME);
        while (!timeKeeper.IsTimeLimit())
        {
            this.imageFadeEffect.Range = Mathf.Clamp(1.0f - timeKeeper.GetPeriod(), 0.0f, 1.0f);
            yield return null;
        }
        this.imageFadeEffect.Range = 0.0f;

        if (i_information.finishedCallback != null)
        {
            i_information.finishedCallback();
        }

        yield return null;
    }

    public void OnPushButtonAbilityDetail()
    {
        // Lays out the ability's name in large text above its explanation in smaller, narrower
        // text, both pivoted at the top left.
        var dialogObject = Dialog.start(this.gameObject, -200.0f, Dialog.STYLE.OK, Dialog.BUTTON_ALIGN.OUTSIDE_UNDER);
        dialogObject.transform.SetPositionY(0.0f);

        Dialog comp = dialogObject.GetComponent<Dialog>();
        comp.LabelTextOK = "閉じる";

        comp.AddLabel(this.AbilityVisualizer.AbilityInformaiton.name, new Vector3(-240.0f, 160.0f, -10.0f), new Vector3(42.0f, 42.0f, 1.0f), 520, UIWidget.Pivot.TopLeft);
        comp.AddLabel(this.AbilityVisualizer.AbilityInformaiton.explain, new Vector3(-220.0f, 90.0f, -10.0f), new Vector3(28.0f, 28.0f, 1.0f), 460, UIWidget.Pivot.TopLeft);
    }

    /// <summary>
    /// The stored flag changes only when a background sprite exists; ApplyToList reads it to decide
    /// on the separator.
    /// </summary>
    public void ActivateFrameBackgroundView(bool i_enable)
    {
        if (this.frameBGSprite == null)
        {
            return;
        }

        this.frameBGEnable = i_enable;
        this.frameBGSprite.gameObject.SetActive(i_enable);
    }

    #endregion
}
