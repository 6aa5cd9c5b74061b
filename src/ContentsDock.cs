/*
 * Drives a dock panel that slides open and closed through a two-state machine whose Begin, Update
 * and End delegates are installed by State_Show and State_Hide. The toggle button, Toggle, Show
 * and Hide all switch the state, and Update runs the current state each frame. Entering a state
 * sets IsTransition, swaps the toggle sprite and starts the base widget's timed show or hide. The
 * base widget's finished event then clears the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContentsDock : UIDockWidget
{
    [SerializeField]
    UISprite toggleSprite = null;

    [SerializeField]
    UIButtonMessage toggleButtonMessage = null;

    [SerializeField]
    string toggleOnSpriteName = string.Empty;

    [SerializeField]
    string toggleOffSpriteName = string.Empty;

    /// <summary>
    /// True from the moment a state's Begin runs until the matching show or hide finished event
    /// fires; Show and Hide refuse to switch while it is set.
    /// </summary>
    public bool IsTransition { get; protected set; }

    public float TransitionTime { get; set; }

    public float DefaultTransitionTime { private get; set; }

    public bool ActivateBackground
    {
        set
        {
            if (this.background == null)
            {
                return;
            }
            this.background.gameObject.SetActivateSafety(value);
        }
    }

    public bool ActivateToggleButton
    {
        set
        {
            if (this.toggleButtonMessage == null)
            {
                return;
            }
            this.toggleButtonMessage.gameObject.SetActivateSafety(value);
        }
    }

    StateMachine stateMachine = new StateMachine();

    protected override void Awake()
    {
        base.Awake();
        // The handler name is taken from the method itself, so the registered name follows the
        // method if it is renamed.
        this.toggleButtonMessage.SetButtonMessageEvent(this.gameObject, new Action(this.OnPushToggleButton).Method.Name, UIButtonMessage.Trigger.OnClick);

        // The transformer is set to play once back and forth rather than loop. Its configured
        // transformTime seeds both the default and the current transition time.
        var bezierTransformer = this.GetComponent<BezierTransformer>();
        bezierTransformer.isLoop = false;
        bezierTransformer.isPingPong = true;
        float defaultTransitionTime = bezierTransformer.transformTime;
        this.DefaultTransitionTime = defaultTransitionTime;
        this.TransitionTime = defaultTransitionTime;
    }

    void Update()
    {
        this.stateMachine.Execute();
    }

    void OnPushToggleButton()
    {
        this.Toggle();
    }

    public void Toggle()
    {
        // Any state other than Hide, including no state yet, leads to Hide, so the first toggle
        // hides the dock. Unlike Show and Hide, this does not check IsTransition.
        if (this.stateMachine.IsSameState(State_Hide))
        {
            this.stateMachine.SetState(this.State_Show);
        }
        else
        {
            this.stateMachine.SetState(this.State_Hide);
        }
    }
    
    public void Show()
    {
        if (this.IsTransition)
        {
            return;
        }
        this.stateMachine.SetState(this.State_Show);
    }

    public void Hide()
    {
        if (this.IsTransition)
        {
            return;
        }
        this.stateMachine.SetState(this.State_Hide);
    }

    public List<T> FindComponentsInDock<T>() where T : UnityEngine.Component
    {
        // Returns null rather than an empty list when the transformer has no target.
        var transformTarget = this.GetComponent<BezierTransformer>().transformTarget;
        if (transformTarget == null)
        {
            return null;
        }

        List<T> result = UtilityFunction.findInChildren<T>(transformTarget.gameObject, true);
        return result;
    }

    /// <summary>
    /// The finished handler is kept in a local so that End unsubscribes exactly the instance Begin
    /// subscribed, leaving the event clear for the next state.
    /// </summary>
    void State_Show()
    {
        Action onTransformFinished = null;
        onTransformFinished = () => 
        {
            this.IsTransition = false;
        };

        this.stateMachine.Begin = () =>
        {
            this.IsTransition = true;
            this.OnFinishedShowTransformEvent += onTransformFinished;

            if (toggleSprite != null)
            {
                // Showing displays the off sprite; State_Hide does the reverse.
                this.toggleSprite.spriteName = this.toggleOffSpriteName;
            }

            this.Show(this.TransitionTime);
        };

        this.stateMachine.Update = () =>
        {
        };

        this.stateMachine.End = () =>
        {
            this.OnFinishedShowTransformEvent -= onTransformFinished;
        };
    }

    void State_Hide()
    {
        Action onTransformFinished = null;
        onTransformFinished = () =>
        {
            this.IsTransition = false;
        };

        this.stateMachine.Begin = () =>
        {
            this.IsTransition = true;
            this.OnFinishedHideTransformEvent += onTransformFinished;

            if (toggleSprite != null)
            {
                this.toggleSprite.spriteName = this.toggleOnSpriteName;
            }

            this.Hide(this.TransitionTime);
        };

        this.stateMachine.Update = () =>
        {
        };

        this.stateMachine.End = () =>
        {
            this.OnFinishedHideTransformEvent -= onTransformFinished;
        };
    }
}
