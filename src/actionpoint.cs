/*
 * Shows a recovering point counter. Setup sets the current and maximum points and the seconds left
 * until the next point. A state machine driven from Update then counts down while the points are
 * below the maximum. Each time the countdown passes zero, one point is added and the timer
 * restarts at recoverTime; at the maximum it returns to idle. No state is set until Setup has been
 * called.
 */
using System;
using UnityEngine;

public class ActionPoint : MonoBehaviour
{
    private StateMachine stateMachine = new StateMachine();

    [SerializeField]
    UILabel currentPointLabel = null;
    [SerializeField]
    UILabel maxPointLabel = null;
    [SerializeField]
    UILabel restTimeLabal = null;

    private int recoverTime = RECOVER_TIME_DEFAULT;
    private float restTimeToRecover;

    public int MaxPoint { get; private set; }
    public int CurrentPoint { get; private set; }
    private const int RECOVER_TIME_DEFAULT = 300; // なぜか分ではなく秒指定！！

    private void Update()
    {
        stateMachine.Execute();
    }

    public void Setup(int i_initialPoint, int i_maxPoint, int i_elapsedTime, int i_recoverTime = RECOVER_TIME_DEFAULT)
    {
        CurrentPoint = i_initialPoint;
        MaxPoint = i_maxPoint;
        recoverTime = i_recoverTime;
        // At or above the maximum the timer is 0; otherwise, for example, recoverTime 300 and 120
        // seconds elapsed leave 180 seconds.
        restTimeToRecover = IsOverMaxPoint() ? 0f : i_recoverTime - i_elapsedTime;

        currentPointLabel.text = CurrentPoint.ToString();
        maxPointLabel.text = "/" + MaxPoint.ToString();
        ApplyRestTimeText(restTimeToRecover);

        stateMachine.SetState(State_Idle);
    }

    private void ApplyRestTimeText(float i_restTime)
    {
        // Rounds up, so 179.2 seconds left shows as "(3:00)".
        int time = (int)Math.Ceiling(i_restTime);
        int minutes = (time) / 60;
        int seconds = (time) % 60;
        restTimeLabal.text = string.Format("({0:0}:{1:00})", minutes, seconds);
    }

    private bool IsOverMaxPoint()
    {
        return MaxPoint <= CurrentPoint;
    }

    private void State_Idle()
    {
        stateMachine.Update = () =>
        {
            // Stays idle while the points are at or above the maximum; CurrentPoint changes only
            // through Setup and the countdown.
            if (IsOverMaxPoint()) { return; }

            stateMachine.SetState(State_TimeElapseRecover);
        };
    }

    private void State_TimeElapseRecover()
    {
        stateMachine.Update = () =>
        {
            restTimeToRecover -= Time.deltaTime;
            ApplyRestTimeText(restTimeToRecover);

            // One point is added per frame that crosses zero, and the timer then restarts at the
            // full recoverTime.
            if (restTimeToRecover < 0)
            {
                CurrentPoint += 1;
                currentPointLabel.text = CurrentPoint.ToString();

                if (!IsOverMaxPoint())
                {
                    restTimeToRecover = recoverTime;
                    ApplyRestTimeText(restTimeToRecover);
                }
                else
                {
                    restTimeToRecover = 0f;
                    ApplyRestTimeText(restTimeToRecover);
                    stateMachine.SetState(State_Idle);
                }
            }
        };
    }
}
