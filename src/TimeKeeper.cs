/*
 * Times a set duration on either scaled game time or real time. ElapsedTime is capped at the
 * duration. IsTimeLimit and GetPeriod are both derived from it, and Update calls the optional
 * callback once the limit is reached, then drops it.
 */
using System;
using UnityEngine;

/// <summary>
/// 時間計測
/// 
/// MeasureStart で指定した時間の経過を計る。経過割合(0～1)は GetPeriod、
/// 時間切れは IsTimeLimit で取れる。コールバックを渡すと時間切れの時に一度だけ呼ばれる。
/// </summary>
public class TimeKeeper : MonoBehaviour
{
	private float measureTime = 0.0f;		//!< 計測する時間
	private float startTime = 0.0f;			//!< 計測開始時刻
	private bool isMeasuring = false;		//!< 計測中か
	private bool isRealTime = false;		//!< Time.timeScale の影響を受けない実時間で計るか
	private Action timeLimitCallback = null;	//!< 時間切れ時コールバック

	/// <summary>
	/// 計測開始からの経過時間（計測時間で頭打ち）
	/// </summary>
	public float ElapsedTime
	{
		get
		{
			if (!this.isMeasuring)
			{
				return 0.0f;
			}
			// Because of the cap, IsTimeLimit becomes true exactly when the raw elapsed time
			// reaches measureTime.
			return Mathf.Min(this.GetNowTime() - this.startTime, this.measureTime);
		}
	}

	void Update()
	{
		// After MeasureReset both values are 0, so IsTimeLimit returns true while idle; the
		// callback is null then, so nothing fires.
		if (this.timeLimitCallback == null || !this.IsTimeLimit())
		{
			return;
		}

		// 呼び出し中に再計測されても消さないよう、先に外してから呼ぶ
		Action callback = this.timeLimitCallback;
		this.timeLimitCallback = null;
		callback();
	}

	/// <summary>
	/// 計測開始
	/// </summary>
	/// <param name="i_time">計測する時間(秒)</param>
	/// <param name="i_isRealTime">実時間で計るか</param>
	/// <param name="i_timeLimitCallback">時間切れ時コールバック</param>
	public void MeasureStart(float i_time, bool i_isRealTime = false, Action i_timeLimitCallback = null)
	{
		// A negative time becomes 0, so the limit is reached at once and GetPeriod returns 1.
		this.measureTime = Mathf.Max(i_time, 0.0f);
		this.isRealTime = i_isRealTime;
		// isRealTime is set first so that startTime is taken from the same clock that GetNowTime
		// will read later.
		this.startTime = this.GetNowTime();
		this.timeLimitCallback = i_timeLimitCallback;
		this.isMeasuring = true;
	}

	/// <summary>
	/// 計測をやめて初期状態に戻す. コールバックは呼ばれない.
	/// </summary>
	public void MeasureReset()
	{
		this.measureTime = 0.0f;
		this.startTime = 0.0f;
		this.timeLimitCallback = null;
		this.isMeasuring = false;
	}

	/// <summary>
	/// 計測時間を過ぎたか
	/// </summary>
	public bool IsTimeLimit()
	{
		return this.ElapsedTime >= this.measureTime;
	}

	/// <summary>
	/// 経過割合 (0～1)
	/// </summary>
	public float GetPeriod()
	{
		if (this.measureTime <= 0.0f)
		{
			return this.isMeasuring ? 1.0f : 0.0f;
		}
		// Example: measuring 2 s with 0.5 s elapsed gives 0.25.
		return Mathf.Clamp01(this.ElapsedTime / this.measureTime);
	}

	private float GetNowTime()
	{
		return this.isRealTime ? Time.realtimeSinceStartup : Time.time;
	}
}
