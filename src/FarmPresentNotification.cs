/*
 * Shows or hides a three-part notification with a short vertical grow or shrink animation. Awake
 * finds the background, message and close button, records their scales, flattens them and starts
 * in the Hide state. Show and Hide choose a direction from lerpTable and a finish callback, then
 * switch to State_Animation, which Update runs every frame. When lerpRate reaches either end the
 * callback runs once and moves to State_Show, or deactivates the parts and moves to State_Hide.
 */
using UnityEngine;

public class FarmPresentNotification : MonoBehaviour {
    private void Update()
    {
        if (state != null) state();
    }

    private void OnClose()
    {
        Hide();
    }

    public void Show()
    {
        // A repeat Show is ignored only once the panel is fully shown. A call during an animation
        // restarts from the table's start value and replaces the callback, and Hide behaves the
        // same way.
        if (state == State_Show) return;

        lerpMode = LERP_MODE.ADD;
        // The row of lerpTable is the mode: ADD starts at 0 and adds 0.2 each frame, while MIN
        // starts at 1 and subtracts 0.2, so each animation takes about five frames.
        lerpRate = lerpTable[(int)lerpMode, 0];
        ActivateAllObjectParts(true);
        animationFinishedCallback = ShowAnimationFinished;
        SetState(State_Animation);
    }
    public void Hide()
    {
        if (state == State_Hide) return;

        lerpMode = LERP_MODE.MIN;
        lerpRate = lerpTable[(int)lerpMode, 0];
        animationFinishedCallback = HideAnimationFinished;
        SetState(State_Animation);
    }

    private void ShowAnimationFinished()
    {
        SetState(State_Show);
    }
    private void HideAnimationFinished()
    {
        ActivateAllObjectParts(false);
        SetState(State_Hide);
    }

    private void State_Show()
    {
    }
    private void State_Hide()
    {
    }
    private void State_Animation()
    {
        lerpRate += lerpTable[(int)lerpMode, 1];
        for (int i = 0; i < (int)OBJECT_LIST.MAX; i++)
        {
            // The x scale is kept while y and z grow toward the recorded scale; for example, a
            // lerpRate of 0.4 gives y = 0.4 × originScale.y.
            Vector3 zero = Vector3.Lerp(new Vector3(objectParts[i].originScale.x, 0f, 0f), objectParts[i].originScale, lerpRate);
            objectParts[i].gameObject.transform.localScale = new Vector3(zero.x, zero.y, zero.z);
        }
        lerpRate = Mathf.Clamp(lerpRate, 0f, 1f);
        if ((lerpRate <= 0f) || (lerpRate >= 1f))
        {
            if (animationFinishedCallback != null)
            {
                animationFinishedCallback();
                // The callback is cleared so it runs only once. The state stays State_Animation
                // until the callback sets another state.
                animationFinishedCallback = null;
            }
        }
    }

    private void SetState(State i_state)
    {
        if (i_state == null) return;

        state = i_state;
    }

    private void ActivateAllObjectParts(bool i_flag)
    {
        for (int i = 0; i < (int)OBJECT_LIST.MAX; i++)
        {
            objectParts[i].gameObject.SetActive(i_flag);
        }
    }

    private void Awake()
    {
        string[] strArray = new string[] { "MessageBackground", "Message", "CloseButton" };
        for (int i = 0; i < (int)OBJECT_LIST.MAX; i++)
        {
            GameObject obj2 = base.gameObject.transform.Find(strArray[i]).gameObject;
            if (obj2 == null)
            {
                Debug.Log("FarmPresentNotification : " + strArray[i] + " not found.");
            }
            else
            {
                objectParts[i].gameObject = obj2;
                objectParts[i].originScale = new Vector3(obj2.transform.localScale.x, obj2.transform.localScale.y, obj2.transform.localScale.z);
                // The y and z scales are flattened at start-up so the first Show grows the parts
                // from a thin line.
                objectParts[i].gameObject.transform.localScale = new Vector3(objectParts[i].originScale.x, 0f, 0f);
                objectParts[i].gameObject.SetActive(false);
            }
        }
        SetState(State_Hide);
    }

    private AnimationFinished animationFinishedCallback;
    private float lerpRate;
    private const float lerpAdd = 0.2f;
    private LERP_MODE lerpMode;
    private int reserved;
    private ObjectParts[] objectParts = new ObjectParts[3];
    /// <summary>
    /// The first row, used by ADD, holds the start value 0 and the step +0.2; the second row, used
    /// by MIN, holds the start value 1 and the step -0.2.
    /// </summary>
    private float[,] lerpTable = new float[,] { { 0f, 0.2f }, { 1f, -0.2f } };
    private State state;

    private enum LERP_MODE
    {
        ADD,
        MIN,
        MAX
    }

    private enum OBJECT_LIST
    {
        MESSAGE_BACKGROUND,
        MESSAGE,
        CLOSE_BUTTON,
        MAX
    }

    private struct ObjectParts
    {
        public GameObject gameObject;
        public Vector3 originScale;
    }

    private delegate void AnimationFinished();
    private delegate void State();
}
