/*
 * Fades a WebViewObject's alpha in or out over a given time. FadeStart stores the target,
 * direction and callback, starts the TimeKeeper and switches the state machine to State_Fading.
 * Update runs the machine each frame, which feeds the elapsed period into UpdateAlpha until the
 * time limit returns it to State_Idle. Awake must run first, since it creates the TimeKeeper.
 */
using UnityEngine;

// ===================================================================
// webViewFader.
//
public class webViewFader : MonoBehaviour
{
	public enum E_FADE_TYPE
	{
		NONE = -1,
		OUT,
		IN,
	}

	private E_FADE_TYPE	fadeType 		= E_FADE_TYPE.NONE;
	private WebViewObject webViewObject;
	private StateMachine stateMachine 	= new StateMachine();
	private System.Action finishedCallback;
	private TimeKeeper timeKeeper;

	//------------------------------------------------------
	void Awake()
	{
		timeKeeper = gameObject.AddComponent<TimeKeeper>();

		// 待機
		stateMachine.SetState(State_Idle, true);
	}

	//------------------------------------------------------
	void Update()
	{
		// ステート更新.
		stateMachine.Execute();
	}

	//------------------------------------------------------
	// 開始
	public void FadeStart(WebViewObject i_webViewObject, E_FADE_TYPE i_fadeType, float i_time, System.Action i_finishedCallback = null)
	{
		// fadeType is never reset to NONE, so once a fade-in has run, another fade-in is ignored
		// until a fade-out has been started, and vice versa.
		if (fadeType == i_fadeType
		|| i_fadeType == E_FADE_TYPE.NONE) {
			// 指示種別が同じ場合は無視.
			return;
		}

		webViewObject = i_webViewObject;
		fadeType = i_fadeType;
		finishedCallback = i_finishedCallback;

		// 計測設定.
		timeKeeper.MeasureStart(i_time);

		// フェード中.
		stateMachine.SetState(State_Fading, true);
	}

	//------------------------------------------------------
	// フェード中か.
	public bool IsFading()
	{
		return stateMachine.IsSameState(State_Fading) == true;
	}

	//------------------------------------------------------
	// アルファ値の更新.
	void UpdateAlpha(float i_period)
	{
		// アルファ値更新.
		float a = Mathf.Clamp(i_period, 0.0f, 1.0f);
		float alpha = 0.0f;
		// Period 0.25 gives alpha 0.25 for IN and 0.75 for OUT, and a period of 1.3 clamps to 1,
		// giving 1 for IN and 0 for OUT.
		switch(fadeType)
		{
			case E_FADE_TYPE.IN:
			{
				alpha = a;
				break;
			}
			case E_FADE_TYPE.OUT:
			{
				alpha = 1.0f - a;
				break;
			}
		}
		webViewObject.SetAlpha(alpha);
	}

	//------------------------------------------------------
	// ステート : 待機
	void State_Idle()
	{
	}

	// ステート : フェード中
	void State_Fading()
	{
		// フェード中.
		stateMachine.Begin  = () => {
			UpdateAlpha(timeKeeper.GetPeriod());
		};
		// The alpha is written before the limit check, so the last frame sets the final value
		// before the state returns to idle.
		stateMachine.Update = () => {
			UpdateAlpha(timeKeeper.GetPeriod());

			// 時間経過したら待機に戻る.
			if (timeKeeper.IsTimeLimit()) {
				stateMachine.SetState(State_Idle, true);
			}
		};
		stateMachine.End    = () => {
			if (finishedCallback != null) {
				finishedCallback();
			}
		};
	}
}
