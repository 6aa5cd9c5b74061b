/*
 * Recognises single-finger flicks and reports each one as a direction event. A two-state machine
 * driven from Update waits in idle until a touch appears. It then samples the first touch's scaled
 * position every frame into a short history. On release it measures motion from the oldest
 * retained sample to the last one and rejects touches held too long or moved too little. Otherwise
 * it turns the vector into an angle, snaps it to the nearest entry of the 4- or 8-direction degree
 * table, raises the matching event and returns to idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISwipe : MonoBehaviour
{
  #region Serialized variables

  [SerializeField]
  private Detection detectionType;

  [SerializeField]
  private float swipeEffectiveTime = 0.3f;

  [SerializeField]
  private float swipeVectorThreshold = 60f;

  #endregion


  #region Private variables

  /// <summary>
  /// With the check in AddToTouchPositionHistory the queue grows to six entries before it drops one
  /// per sample, so Peek returns the position five samples before the latest.
  /// </summary>
  private const int TOUCHPOSITION_HISTORY_SIZE = 5;

  private Vector2 currentPosition;

  /// <summary>
  /// Recent positions of the active touch, oldest first; its head is the start point of the release
  /// vector.
  /// </summary>
  private Queue<Vector2> touchPositionHistory = new Queue<Vector2>();

  private float touchHoldTime;

  /// <summary>
  /// Holds the current state's Begin and Update delegates; each State_ method installs its own, and
  /// Update calls Execute on it every frame.
  /// </summary>
  private StateMachine stateMachine = new StateMachine();

  /// <summary>
  /// The Around entry at 360 lies on the far side of the circle from Right. An angle such as 350 is
  /// 10 from Around but 350 from Right, so it resolves to Around, which PostSwipeEvent raises as a
  /// right swipe.
  /// </summary>
  private Dictionary<Direction, float> degreeTable4Direction = new Dictionary<Direction, float>()
  {
    { Direction.Right , 0f   },
    { Direction.Up    , 90f  },
    { Direction.Left  , 180f },
    { Direction.Down  , 270f },
    { Direction.Around, 360f },
  };

  private Dictionary<Direction, float> degreeTable8Direction = new Dictionary<Direction, float>()
  {
    { Direction.Right , 0f   },
    { Direction.RightUp, 45f },
    { Direction.Up    , 90f  },
    { Direction.LeftUp, 135f },
    { Direction.Left  , 180f },
    { Direction.LeftDown, 225f },
    { Direction.Down  , 270f },
    { Direction.RightDown  , 315f },
    { Direction.Around, 360f },
  };

  #endregion


  #region Events

  /// <summary>
  /// Private backing delegates that only this class can invoke; the public accessors below let
  /// other code subscribe and unsubscribe.
  /// </summary>
  private event System.Action onSwipeRightEvent;

  private event System.Action onSwipeRightUpEvent;

  private event System.Action onSwipeUpEvent;

  private event System.Action onSwipeLeftUpEvent;

  private event System.Action onSwipeLeftEvent;

  private event System.Action onSwipeLeftDownEvent;

  private event System.Action onSwipeDownEvent;

  private event System.Action onSwipeRightDownEvent;

  public event System.Action OnSwipeRightEvent
  {
    add {
      onSwipeRightEvent += value;
    }
    remove {
      onSwipeRightEvent -= value;
    }
  }

  public event System.Action OnSwipeRightUpEvent
  {
    add {
      onSwipeRightUpEvent += value;
    }
    remove {
      onSwipeRightUpEvent -= value;
    }
  }

  public event System.Action OnSwipeUpEvent
  {
    add {
      onSwipeUpEvent += value;
    }
    remove {
      onSwipeUpEvent -= value;
    }
  }

  public event System.Action OnSwipeLeftUpEvent
  {
    add {
      onSwipeLeftUpEvent += value;
    }
    remove {
      onSwipeLeftUpEvent -= value;
    }
  }

  public event System.Action OnSwipeLeftEvent
  {
    add {
      onSwipeLeftEvent += value;
    }
    remove {
      onSwipeLeftEvent -= value;
    }
  }

  public event System.Action OnSwipeLeftDownEvent
  {
    add {
      onSwipeLeftDownEvent += value;
    }
    remove {
      onSwipeLeftDownEvent -= value;
    }
  }

  public event System.Action OnSwipeDownEvent
  {
    add {
      onSwipeDownEvent += value;
    }
    remove {
      onSwipeDownEvent -= value;
    }
  }

  public event System.Action OnSwipeRightDownEvent
  {
    add {
      onSwipeRightDownEvent += value;
    }
    remove {
      onSwipeRightDownEvent -= value;
    }
  }

  #endregion


  /// <summary>
  /// Write-only; chooses which degree table GetDegreeTable returns for the next swipe onward.
  /// </summary>
  public Detection DetectionType { set { detectionType = value; } }

  private enum Direction
  {
    Right,
    RightUp,
    Up,
    LeftUp,
    Left,
    LeftDown,
    Down,
    RightDown,
    Around,
  }

  public enum Detection
  {
    Direction4,
    Direction8,
  }


  #region MonoBehaviour methods

  /// <summary>
  /// Starts in idle, so the first frames only poll for a touch.
  /// </summary>
  private void Awake()
  {
    stateMachine.SetState(State_Idle);
  }

  private void Update()
  {
    stateMachine.Execute();
  }

  #endregion


  #region Private methods

  private bool IsTouch()
  {
    return (Input.touchCount > 0);
  }

  private Vector2 GetCurrentInputPosition()
  {
    // Only the first touch is tracked; its screen position is multiplied by CameraScale, so the
    // distance threshold applies in those scaled units.
    return Input.GetTouch(0).position * ResolutionSupport.Instance().CameraScale;
  }

  private Dictionary<Direction, float> GetDegreeTable()
  {
    switch (detectionType)
    {
      case Detection.Direction4: return degreeTable4Direction;
      case Detection.Direction8: return degreeTable8Direction;
    }

    // Fallback for any value not handled above, keeping 4-direction behaviour.
    return degreeTable4Direction;
  }

  private void PostSwipeEvent(Direction i_direction)
  {
    // The selected delegate is copied into a local so the null check and the call use the same
    // reference; Around raises the right event because 360 degrees points the same way as 0.
    System.Action e = null;

    switch (i_direction)
    {
      case Direction.Right    : e = onSwipeRightEvent; break;
      case Direction.RightUp  : e = onSwipeRightUpEvent; break;
      case Direction.Up       : e = onSwipeUpEvent; break;
      case Direction.LeftUp   : e = onSwipeLeftUpEvent; break;
      case Direction.Left     : e = onSwipeLeftEvent; break;
      case Direction.LeftDown : e = onSwipeLeftDownEvent; break;
      case Direction.Down     : e = onSwipeDownEvent; break;
      case Direction.RightDown: e = onSwipeRightDownEvent; break;
      case Direction.Around   : e = onSwipeRightEvent; break;
    }

    if (e != null) e();
  }

  /// <summary>
  /// Scans the table for the entry whose degree is numerically closest to i_degree. In the
  /// 4-direction table, 50 is 50 from Right and 40 from Up, giving Up; in the 8-direction table it
  /// is 5 from RightUp. The strict comparison keeps the first entry seen on a tie, and an empty
  /// table yields Around.
  /// </summary>
  private Direction DicisionForwardDirection(Dictionary<Direction, float> i_degreeTable, float i_degree)
  {
    var direction = Direction.Around;
    var diffMin = 360f;

    foreach (var pair in i_degreeTable)
    {
      var targetDirection = pair.Key;
      var targetDegree = pair.Value;

      var diff = Mathf.Abs(targetDegree - i_degree);

      if (diff < diffMin)
      {
        diffMin = diff;
        direction = targetDirection;
      }
    }

    return direction;
  }

  private void AddToTouchPositionHistory(Vector2 i_position)
  {
    if (touchPositionHistory.Count > TOUCHPOSITION_HISTORY_SIZE)
      touchPositionHistory.Dequeue();
    touchPositionHistory.Enqueue(i_position);
  }

  #endregion


  #region States

  private void State_Idle()
  {
    // Idle only polls, switching to detection on the first frame that any touch is present.
    stateMachine.Update = () =>
    {
      if (!IsTouch())
        return;

      stateMachine.SetState(State_SwipeDetection);
    };
  }

  private void State_SwipeDetection()
  {
    // Resets the hold timer and history for a new touch and seeds the history with the first
    // position, which the release branch reads through Peek.
    stateMachine.Begin = () =>
    {
      touchHoldTime = 0;
      touchPositionHistory.Clear();
      currentPosition = GetCurrentInputPosition();
      AddToTouchPositionHistory(currentPosition);
    };

    stateMachine.Update = () =>
    {
      if (IsTouch())
      {
        // While the finger stays down, hold time accumulates and sampling continues; nothing is
        // decided until release.
        touchHoldTime += Time.deltaTime;
        currentPosition = GetCurrentInputPosition();
        AddToTouchPositionHistory(currentPosition);
        return;
      }

      // タッチ終了時の入力ベクトル
      Vector3 releaseVector = currentPosition - touchPositionHistory.Peek();

      // 一定以上画面タッチを維持してたらflick動作ではないと判定
      // 移動量が閾値以下ならflick動作ではないと判定
      if (touchHoldTime > swipeEffectiveTime || releaseVector.sqrMagnitude < Mathf.Pow(swipeVectorThreshold, 2))
      {
        // Rejected touches go straight back to idle with no event. With the defaults, a release
        // after 0.25 s with 80 units of motion passes (0.25 is not above 0.3, and 6400 is not
        // below 3600), while a 0.4 s hold or a 50-unit move (2500) fails.
        stateMachine.SetState(State_Idle);
        return;
      }

      // ベクトルの角度算出
      float degree = UtilityMathFunction.Vector2ToDegree(Vector2.right, releaseVector );

      // 入力方向決定
      Direction direction = DicisionForwardDirection(GetDegreeTable(), degree);

      // Invokes the subscribed handlers, if any, for the snapped direction.
      PostSwipeEvent(direction);

      // Every release ends in idle, so each touch produces at most one event.
      stateMachine.SetState(State_Idle);
    };
  }

  #endregion
}
