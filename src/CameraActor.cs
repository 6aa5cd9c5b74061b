using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カメラに様々な能力を付与し、それら全てを制御するクラス
/// </summary>
class CameraActor : MonoBehaviour
{
	// 実行中のカメラの振る舞い
	private CameraAction executeCameraAction;

	// 達成可能なカメラの振る舞い
	[SerializeField]
	private List<CameraAction> cameraActionList = new List<CameraAction>();

	// 操作対象となるカメラのTransform
	[SerializeField]
	private Transform cameraTransform;

	// 次のカメラの振る舞い
	private CameraAction nextCameraAction;

	// 遷移時間
	private float transitionTime;

	// 遷移割合
	public float TransitionRate { get; private set; }

	// 遷移時経過時間
	private float transitioningTime;

	// カメラシェイクの方向
	private Vector2 shakeDirection = Vector2.one;

	// カメラシェイク中かどうか
	public bool IsShake { get; private set; }

	// カメラシェイクのシェイク回数
	private const int shakeCountMax = 10;

	// カメラシェイクの現在のシェイク回数
	private int shakeCount;

	// 遷移にイージングを付けるかどうか
	public bool IsEasing { get; private set; }

	// 遷移にイージングを付ける場合のイージングの種類
	public EasingLerps.EasingLerpsType EasingLerpType { private get; set; }

	public EasingLerps.EasingInOutType EasingInOutType { private get; set; }

	// アクション停止中かどうか
	bool isStopAction = false;

	// カメラ動かすなら
	public Transform CameraTransform
	{
		set
		{
			cameraTransform = value;
		}
	}

	// カメラ操作してるカメラ持ってるやつ
	public Camera Camera
	{
		get
		{
			return cameraTransform.GetComponent<Camera>();
		}
	}

	// 状態マシン
	StateMachine stateMachine = new StateMachine();

	/// <summary>
	/// 数で揺らす時
	/// </summary>
	/// <param name="i_shakeCount"> カウント. </param>
	public void Shake(int i_shakeCount = shakeCountMax)
	{
		Shake(i_shakeCount, Vector2.one);
	}

	/// <summary>
	/// 揺らす方向を変える場合はコチラから呼ぶ
	/// </summary>
	/// <param name="i_shakeDirection"> 揺れの方向 </param>
	public void Shake(Vector2 i_shakeDirection)
	{
		Shake(shakeCountMax, i_shakeDirection);
	}

	/// <summary>
	/// シェイクする
	/// </summary>
	/// <param name="i_shakeCount">The shake count.</param>
	/// <param name="i_shakeDirection">The shake direction.</param>
	public void Shake(int i_shakeCount, Vector2 i_shakeDirection)
	{
		// 引数をセット
		shakeDirection = i_shakeDirection;
		shakeCount = i_shakeCount;

		// シェイク開始
		IsShake = true;
	}

	/// <summary>
	/// Shakes the stop.
	/// </summary>
	public void StopShake()
	{
		// 初期化
		shakeCount = 0;
		shakeDirection = Vector2.zero;

		// シェイク終了
		IsShake = false;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Starts in idle, so nothing moves the camera until SwitchAction is called.
		stateMachine.SetState(State_ActionIdle, true);
	}

	/// <summary>
	/// 対象のカメラを引っ張ってくる
	/// </summary>
	void Start()
	{
		if (cameraTransform == null)
		{
			if (GetComponent<Camera>() != null)
			{
				cameraTransform = transform;
			}
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// ステートマシンの実行
		if (stateMachine != null)
		{
			stateMachine.Execute();
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// アクション格納用リストに登録されているものを削除
		foreach (var action in cameraActionList)
		{
			Destroy(action.gameObject);
		}
	}

	/// <summary>
	/// 次のアクションに行く
	/// </summary>
	void SwitchToNextAction()
	{
		if (nextCameraAction == null)
		{
			return;
		}
		if (executeCameraAction != null)
		{
			// アクション終了処理
			executeCameraAction.ActionEnd();

			// 前アクションのカメラの位置を引き継いで実行したい場合はここ
			if (nextCameraAction.isTakeOverPreviousCameraTransform)
			{
				// The next action starts from the camera transform the previous action was
				// producing, not from its own stored one.
				var takenCameraTransform = executeCameraAction.CameraTransform;
				nextCameraAction.CameraTransform = takenCameraTransform;
			}
		}

		executeCameraAction = nextCameraAction;

		// 次アクション開始
		executeCameraAction.ActionStart();
		stateMachine.SetState(State_ActionExecute, true);
	}

	/// <summary>
	/// アクション切り替え
	/// </summary>
	///
	/// <param name="i_name">i_Name / 切り替えたいアクションの名前.</param>
	public void SwitchAction(string i_name)
	{
		SwitchAction(i_name, 0, false);
	}

	/// <summary>
	/// SwitchAction
	/// </summary>
	/// <param name="i_name">I_Name / 切り替えたいアクションの名前.</param>
	/// <param name="i_targetTime">target time</param>
	public void SwitchAction(string i_name, float i_targetTime)
	{
		SwitchAction(i_name, i_targetTime, false);
	}

	/// <summary>
	/// SwitchAction
	/// </summary>
	/// <param name="i_name">I_Name / 切り替えたいアクションの名前.</param>
	/// <param name="i_targetTime">target time</param>
	/// <param name="i_isEasing">Transitionをイージングかけるかどうか</param>
	public void SwitchAction(string i_name, float i_targetTime, bool i_isEasing)
	{
		int listCount = cameraActionList.Count;
		for (int listIndex = 0; listIndex < listCount; listIndex++)
		{
			if (cameraActionList[listIndex].GetObjectName() != i_name)
			{
				continue;
			}

			nextCameraAction = cameraActionList[listIndex];
			transitioningTime = 0;

			// 即時切り替えならステートマシン変更せずに切り替える
			if (i_targetTime <= 0)
			{
				SwitchToNextAction();
			}
			else
			{
				transitionTime = i_targetTime;
				IsEasing = i_isEasing;
				stateMachine.SetState(State_Transition, true);
			}
			return;
		}
		// An unknown name leaves the current action and state unchanged.
		Debug.Log("CameraActor SwitchAction() : not found action in cameraActionList.");
	}

	/// <summary>
	/// 現在のアクションが終了しているかどうか
	/// </summary>
	public bool IsActionFinished()
	{
		return stateMachine.IsSameState(State_ActionFinished);
	}

	/// <summary>
	/// アクション間遷移が終了しているかどうか
	/// </summary>
	public bool IsSwitchActionFinished()
	{
		// transitioningTime is reset to zero when a switch is requested and when a transition
		// completes, so this also reads true before any transition has started.
		if (transitioningTime <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// シェイクの更新
	/// </summary>
	private void UpdateShake()
	{
		if (!IsShake)
		{
			return;
		}

		// カメラを揺らすように見せかける
		float x = Random.Range(-0.5f, 0.5f) * shakeDirection.x;
		float y = Random.Range(-0.5f, 0.5f) * shakeDirection.y;
		Vector3 shake = new Vector3(x, y, 0);
		cameraTransform.position += shake;

		// シェイクが指定回数に達したら終わり
		if ((--shakeCount) <= 0)
		{
			StopShake();
		}
	}

	/// <summary>
	/// アクション間遷移中かどうか
	/// </summary>
	public bool IsTransition()
	{
		return stateMachine.IsSameState(State_Transition);
	}

	/// <summary>
	/// 作用停止
	/// </summary>
	public void StopAction()
	{
		isStopAction = true;
	}

	/// <summary>
	/// アクション再開
	/// </summary>
	public void ResumeAction()
	{
		isStopAction = false;
	}

	/// <summary>
	/// アクションを追加する
	/// </summary>
	public T AddAction<T>(string i_name = "") where T : MonoBehaviour
	{
		// T型が不正な時は無視
		if (!typeof(CameraAction).IsAssignableFrom(typeof(T)))
		{
			return null;
		}

		// Actionが既に登録されてないかのチェック
		// リストから使いたい型のアクションを探す
		System.Predicate<CameraAction> match = (x) => x.GetType() == typeof(T);
		var searchAction = cameraActionList.Find(match);
		// Only one action of each exact type is allowed; a second request returns null.
		if (searchAction != null)
		{
			return null;
		}

		// 名前指定が無ければクラス名をそのまま転用する
		var createName = i_name != string.Empty ? i_name : typeof(T).Name;

		// 追加作業を始める
		var go = new GameObject(createName);
		var action = go.AddComponent<T>();
		go.transform.SetParentNormalize(transform);

		// リストに追加
		cameraActionList.Add(action as CameraAction);
		return action;
	}

	/// <summary>
	/// ステート_動作アイドリング
	/// </summary>
	private void State_ActionIdle()
	{

	}

	/// <summary>
	/// ステート_動作実行
	/// </summary>
	private void State_ActionExecute()
	{
		stateMachine.Update = () =>
		{
			// While stopped, neither the action nor the shake advances, and the finished check is
			// skipped.
			if (isStopAction)
			{
				return;
			}
			// アクションに応じてカメラ位置を決まる座標で更新させる
			executeCameraAction.UpdateAction(cameraTransform);

			// もし、実行しているアクションが終了していたら終了状態に変更
			if (executeCameraAction.IsActionFinished())
			{
				stateMachine.SetState(State_ActionFinished, true);
			}

			// Shake runs after the action has set the position, so its offset lands on top of that
			// frame's position.
			UpdateShake();
		};
	}

	/// <summary>
	/// ステート_動作遷移
	/// </summary>
	private void State_Transition()
	{
		// 次アクションから新しい座標を調べる用に事前に一度走らせておく
		stateMachine.Begin = () =>
		{
			TransitionRate = 0;
			// The next action is started here so it can produce a target pose that is blended
			// toward during the transition.
			nextCameraAction.ActionStart();
		};

		stateMachine.Update = () =>
		{
			// Passing null lets both actions work out their poses without moving the real camera;
			// only the blend below writes to it.
			nextCameraAction.UpdateAction(null);
			var newPosition = nextCameraAction.CameraTransform;

			// 現在のアクションを取得
			Transform currentPosition;
			if (executeCameraAction != null)
			{
				executeCameraAction.UpdateAction(null);
				currentPosition = executeCameraAction.CameraTransform;
			}
			else
			{
				currentPosition = cameraTransform;
			}

			transitioningTime += Time.deltaTime;
			// 遷移のイージング計算
			float changeRate = IsEasing ?
				EasingLerps.EasingLerp(EasingLerpType, EasingInOutType, transitioningTime, 0, transitionTime, transitionTime)
				: transitioningTime;

			// Clamped so that overshoot past the duration lands exactly on 1, which ends the
			// transition. Example: 0.6 s elapsed with 0.5 s set gives 1.2, which clamps to 1.
			TransitionRate = Mathf.Clamp01(changeRate / transitionTime);

			// カメラ座標の更新
			cameraTransform.position = Vector3.Lerp(currentPosition.position, newPosition.position, TransitionRate);
			cameraTransform.rotation = Quaternion.Lerp(currentPosition.rotation, newPosition.rotation, TransitionRate);

			UpdateShake();

			// 遷移が終わったら
			if (TransitionRate >= 1)
			{
				// Reset before switching so IsSwitchActionFinished reports true and the next
				// transition starts from zero.
				transitioningTime = 0;
				SwitchToNextAction();
			}
		};
	}

	/// <summary>
	/// ステート_動作終了
	/// </summary>
	private void State_ActionFinished()
	{

	}
}
