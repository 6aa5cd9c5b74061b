/*
 * Shows the video ad badge and a status label: a notice that a draw is possible, the remaining
 * view count, or a countdown to the next view. Refresh asks the server for view info and picks a
 * state for the state machine that Update executes each frame. Each State_ method only installs a
 * Begin handler, and the countdown state also installs an Update handler. The countdown
 * re-requests info once its target time passes. Label changes also resize the label background and
 * shift the information root by line count.
 */
using System;
using UnityEngine;

/// <summary>
/// ビデオアド通知機能.
/// </summary>
public class VideoAdViewInformation : MonoBehaviour
{
	#region DEFINE

	/// <summary>
	/// 残り時間表示用背景Xマージン.
	/// </summary>
	private const float MARGIN_X_RESTTIME_BACKGROUND = 10.0f;

	/// <summary>
	/// 残り時間表示用背景Yマージン.
	/// </summary>
	private const float MARGIN_Y_RESTTIME_BACKGROUND = 6.0f;

	/// <summary>
	/// 残り時間表示ラベルの行間.
	/// </summary>
	private const int REST_LABEL_VERTICAL_SPACING = -8;

	#endregion

	#region VARIABLE OBJECTS

	/// <summary>
	/// 残り回数表示.
	/// </summary>
	[SerializeField] private UILabel restLabel;

	/// <summary>
	/// 残り回数表示用背景.
	/// </summary>
	[SerializeField] private UISprite restLabelBackground;

	/// <summary>
	/// バッジ.
	/// </summary>
	[SerializeField] private UISprite badgeSprite;

	#endregion

	#region MEMBER VARIABLES

	/// <summary>
	/// Information root.
	/// </summary>
	[SerializeField] private Transform informationRoot;

	/// <summary>
	/// 残り回数.
	/// </summary>
	private int restCount = 0;

	/// <summary>
	/// 情報.親.のデフォルトポジション.
	/// </summary>
	private Vector3 informationRootDefaultPosition = Vector3.zero;

	/// <summary>
	/// 視聴可能になるまで時間表示用.
	/// </summary>
	private DateTime canViewVideoAdDateTime = new DateTime();

	/// <summary>
	/// ステートマシン.
	/// </summary>
	private StateMachine stateMachine = new StateMachine ();

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// The default position is captured once, so the line-count offsets in ApplyViewLabel are
		// always measured from it and never accumulate.
		informationRootDefaultPosition = informationRoot.localPosition;

		// 行間を設定.
		restLabel.font.verticalSpacing = REST_LABEL_VERTICAL_SPACING;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		stateMachine.SetState (State_None, true);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		stateMachine.Execute ();
	}

	/// <summary>
	/// 情報を更新.
	/// </summary>
	public void Refresh(System.Action i_callback = null)
	{
		// ローディング中でスピナーが表示されていない時.
		bool viewBackdrop = true;

		LayerNowLoading loader;
		// The backdrop flag of an existing loading layer is read before the connection starts and
		// written back after ConnectionStart returns. With no loading layer, the flag is false.
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading () == true) 
		{
			loader = SingletonMonoBehaviour<SceneManager>.Instance.getLayerNowLoading().GetComponent<LayerNowLoading>();
			viewBackdrop = loader.IsEnableBackground;
		}
		else 
		{
			viewBackdrop = false;
		}

		// ビデオアドの表示者情報要求通信.
		HttpConnectionVideoAdGachaGetViewInfo connection = new HttpConnectionVideoAdGachaGetViewInfo ();
		connection.initSendData (NeighUtilityPlugin.getIDFA(), null);
		LayerConnection.ConnectionStart(connection,
		(i_receivedConnection) =>
		{
			// States are chosen in priority order: a possible draw wins, then a positive remaining
			// count, then a non-zero remaining time, and otherwise the empty state.
			var receivedData = (HttpConnectionVideoAdGachaGetViewInfo)i_receivedConnection;

			// 抽選可能な時.
			if (receivedData.CanCast == true)
			{
				stateMachine.SetState (State_ViewCanCast, false);
			}
			// 残り回数を見ることができる.
			else if (receivedData.RestCount > 0)
			{
				restCount = receivedData.RestCount;
				stateMachine.SetState (State_ViewRestCount, false);
			}
			// 残り時間が残っている.
			else if (receivedData.RestTime != new TimeSpan ())
			{
				// The server's remaining span becomes an absolute local time. For example, 1 h 30
				// m received at 12:00:00 counts down to 13:30:00.
				canViewVideoAdDateTime = DateTime.Now + receivedData.RestTime;
				stateMachine.SetState (State_ViewRestTime, false);
			}
			// みれない.
			else
			{
				stateMachine.SetState (State_None, true);
			}

			if(i_callback != null)
			{
				i_callback ();
			}
		});

		SingletonMonoBehaviour<SceneManager>.Instance.getLayerNowLoading().GetComponent<LayerNowLoading>().setBackdroundEnabled(viewBackdrop);
	}

	/// <summary>
	/// ステートを.なしに設定.
	/// </summary>
	public void StateToNone()
	{
		stateMachine.SetState (State_None, true);
	}
	#endregion

	#region PRIVATE METHODS

	/// <summary>
	/// ビデオアドが見れるまでの残り時間を計算する.
	/// </summary>
	/// <returns>The rest time text.</returns>
	private TimeSpan CalculateRestTimeSpan()
	{
		return canViewVideoAdDateTime - DateTime.Now;
	}

	/// <summary>
	/// 残り時間表記文字列を作る.
	/// </summary>
	/// <returns>The rest time text.</returns>
	/// <param name="i_restTimeSpan">I rest time span.</param>
	private string MakeRestTimeText(TimeSpan i_restTimeSpan)
	{
		// Adding the span to tick zero formats it as a time of day, so only spans under a day show
		// in full. For example, 1 h 5 m 9 s gives 01:05:09, while 25 h gives 01:00:00.
		DateTime convertTime = new DateTime (0);
		return convertTime.Add (i_restTimeSpan).ToString ("HH:mm:ss");
	}

	/// <summary>
	/// 残り時間表記用のラベルの背景を整形する.
	/// </summary>
	private void AdjustRestLabelBackground()
	{
		if(restLabelBackground == null)
		{
			return;
		}

		if (restLabel.text != string.Empty) 
		{
			// Background size is label size times label scale plus a margin. A relativeSize.x of 5
			// at scale 20 gives a width of 5 × 20 + 10 = 110.
			restLabelBackground.transform.SetScaleX (restLabel.relativeSize.x * restLabel.transform.localScale.x + MARGIN_X_RESTTIME_BACKGROUND);
			restLabelBackground.transform.SetScaleY (restLabel.relativeSize.y * restLabel.transform.localScale.y + MARGIN_Y_RESTTIME_BACKGROUND);
		} 
		else 
		{
			restLabelBackground.transform.SetScaleX (0.0f);
			restLabelBackground.transform.SetScaleY (0.0f);
		}
	}

	/// <summary>
	/// 表記開始.
	/// </summary>
	/// <param name="i_text">I text.</param>
	private void ApplyViewLabel(string i_text)
	{
		restLabel.gameObject.SetActive (true);
		restLabel.text = i_text;

		if (restLabel.text != string.Empty) 
		{
			restLabelBackground.gameObject.SetActive (true);			
			AdjustRestLabelBackground ();

			// Each line past the first moves the root down 3 units from its default position, so a
			// label counted as two lines gets an offset of -3.
			int lineCount = UtilityNGUI.CalculateLabelLineCount (restLabel) - 1;
			float marginY = lineCount * -3.0f;
			informationRoot.transform.SetLocalPositionY (informationRootDefaultPosition.y + marginY);
		} 
		else 
		{
			// Empty text hides both the label and its background.
			restLabel.gameObject.SetActive (false);
			restLabelBackground.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// バッジを表示するかを切り替える.
	/// </summary>
	/// <param name="i_activate">I activate.</param>
	private void BadgeActivate(bool i_activate)
	{
		if(badgeSprite == null)
		{
			return;
		}

		badgeSprite.gameObject.SetActive (i_activate);
	}

	/// <summary>
	/// Empty State.
	/// </summary>
	private void State_None()
	{
		stateMachine.Begin = () => 
		{
			ApplyViewLabel(string.Empty);
			BadgeActivate(false);
		};
	}

	/// <summary>
	/// Stateを見ることができる回数に設定.
	/// </summary>
	private void State_ViewRestCount()
	{
		stateMachine.Begin = () => 
		{
			// Refresh stores restCount before setting this state, so the text shows the latest
			// server count.
			string text = string.Format("あと{0}回\n視聴可能!", restCount);
			ApplyViewLabel(text);
			BadgeActivate(true);
		};
	}

	/// <summary>
	/// Stateを次の視聴までの時間に設定.
	/// </summary>
	private void State_ViewRestTime()
	{
		// 残り時間の更新処理.
		Action updateRestTime = () =>
		{
			// The text is rebuilt from the current clock on each call, so the shown time follows
			// the real remaining span.
			string text = string.Format("視聴可能まで\n{0}", MakeRestTimeText(CalculateRestTimeSpan()));
			ApplyViewLabel(text);
			BadgeActivate(false);
		};

		// 開始時に残り時間を更新する.
		stateMachine.Begin = () => 
		{
			updateRestTime();
			AdjustRestLabelBackground();
		};

		// 更新時に.
		stateMachine.Update = () =>
		{
			// At or past the target time the countdown stops: Refresh requests fresh view info and
			// the state is set to empty.
			if(CalculateRestTimeSpan() <= TimeSpan.Zero)
			{
				Refresh();
				stateMachine.SetState (State_None, true);
				return;
			}
			else
			{
				updateRestTime();
				AdjustRestLabelBackground();
			}
		};
	}

	/// <summary>
	/// Stateをビデオアドが視聴できる状態に設定.
	/// </summary>
	private void State_ViewCanCast()
	{
		stateMachine.Begin = () => 
		{
			ApplyViewLabel("抽選可能!");
			BadgeActivate(true);
		};
	}
	#endregion
}
