/*
 * Shows how far the leader has gone, as a slider fill plus a marker that slides along the bar.
 * Awake resets the slider and hooks its change event, and UpdateProgress sets the value each
 * frame. The change handler then moves the marker from its starting x by the same fraction of the
 * bar's width.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI：到着進捗.
/// </summary>
public class UIRaceProgressArrival : MonoBehaviour
{
	/// <summary>バー.</summary>
	[SerializeField]
	private UISlider slider;

	/// <summary>現在位置を表す印のスプライト.</summary>
	[SerializeField]
	private UISprite currentMarkSprite;

	/// <summary>反転の対象となる Transform.</summary>
	[SerializeField]
	private List<Transform> flipTargets = new List<Transform>();

	/// <summary>現在位置を表す印の初期位置.</summary>
	private Vector3 markPositionDefault = Vector3.zero;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		// The marker's starting position is captured before anything moves it; it is the zero
		// point for OnSliderValudeChanged.
		this.markPositionDefault = this.currentMarkSprite.transform.localPosition;
		this.slider.onValueChange += OnSliderValudeChanged;
		this.slider.sliderValue = 0;
		UIFilledSprite markSprite = this.slider.foreground.GetComponent<UIFilledSprite>();
		markSprite.fillAmount = 0.0f;
		markSprite.fillDirection = UIFilledSprite.FillDirection.Horizontal;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="i_isInverse">反転するか.</param>
	public void Initialize(bool i_isInverse)
	{
		if (i_isInverse)
		{
			this.flipTargets.ForEach(x => x.FlipX());
		}
	}

	/// <summary>
	/// 進捗を更新する.
	/// </summary>
	/// <param name="i_currentDistance">現在の対象の距離.</param>
	/// <param name="i_arrivalDistance">目標の距離.</param>
	public void UpdateProgress(float i_currentDistance, float i_arrivalDistance)
	{
		// Reaching or passing the target pins the bar at full; this also covers a target of zero
		// when the current distance is not negative, so no division by zero occurs.
		if (i_currentDistance >= i_arrivalDistance)
		{
			this.slider.sliderValue = 1.0f;
			return;
		}

		// For example, 600 out of 2400 gives 0.25.
		this.slider.sliderValue = Mathf.Clamp01(i_currentDistance / i_arrivalDistance);
	}

	/// <summary>
	/// スライダーの値が変更されたときに行う処理.
	/// </summary>
	/// <param name="i_value">スライダーの値.</param>
	private void OnSliderValudeChanged(float i_value)
	{
		// With a full width of 300 and a value of 0.25, the marker sits 75 units right of its
		// starting x.
		this.currentMarkSprite.transform.SetLocalPositionX(this.markPositionDefault.x + (this.slider.fullSize.x * i_value)) ;
	}
}
