/*
 * Drives a UISlider from a done/total pair and mirrors the slider value in an optional label.
 * Works stores the total in workload and sets the slider to progress divided by that total.
 * OnSliderChange, when given a slider value, rewrites the label through MakeProgressFormatString
 * and raises the finished event once the value reaches 1. The Workload label format multiplies the
 * value back by the stored total, so it shows real counts only after Works has been called.
 */
using System;
using UnityEngine;

/// <summary>
/// UIプログレスバー
/// </summary>
[RequireComponent( typeof( UISlider ) )]
public class UIProgressBar : MonoBehaviour
{
	public enum ProgressLabelFormatType
	{
		Workload,
		Rate,
	}

	private event Action onProgressFinishedEvent;

	public event Action OnProgressFinishedEvent
	{
		add { onProgressFinishedEvent += value; }
		remove { onProgressFinishedEvent -= value; }
	}

	/// <summary>
	/// プログレスバーの色
	/// </summary>
	public UnityEngine.Color ProgressForegroundColor
	{
		set
		{
			UIFilledSprite uiFilledSprite = slider.foreground.GetComponent<UIFilledSprite>();
			if( uiFilledSprite == null )
			{
				return;
			}

			uiFilledSprite.color = value;
		}
	}

	/// <summary>
	/// ラベルフォーマットを設定
	/// </summary>
	public ProgressLabelFormatType ProgressFormatType
	{
		set { progressFormatType = value; }
	}

	[SerializeField]
	private UILabel progressLabel = null;
	/// <summary>ラベルのフォーマットタイプ</summary>
	[SerializeField]
	private ProgressLabelFormatType progressFormatType = default( ProgressLabelFormatType );
	/// <summary>スライダ(Inspectorには表示しない)</summary>
	[SerializeField, HideInInspector]
	private UISlider slider = null;
	/// <summary>総作業量</summary>
	private int workload = 0;

	private void Awake()
	{
	}

	/// <summary>
	/// プログレスバーを進捗
	/// </summary>
	/// <param name="i_progressValue"></param>
	/// <param name="i_workload"></param>
	public void Works( int i_progressValue, int i_workload )
	{
		// Negative progress or a total of zero or less returns early, leaving both the slider and
		// the stored workload unchanged; this also keeps the division below from using a zero
		// total.
		if( i_progressValue < 0 || i_workload <= 0 )
		{
			return;
		}

		workload = i_workload;

		// Example: 3 of 8 gives 0.375. Progress above the total is not clamped here, so 12 of 8
		// gives 1.5.
		slider.sliderValue = ( float )i_progressValue / ( float )workload;
		slider.ForceUpdate();
	}

	/// <summary>
	/// スライダーが変化した時のイベント
	/// </summary>
	private void OnSliderChange( float i_stepValue )
	{
		if( progressLabel != null )
		{
			progressLabel.text = MakeProgressFormatString( i_stepValue );
		}

		// The check is at or above 1 rather than equal to 1, so every change that lands at or
		// beyond full raises the event again.
		if( i_stepValue >= 1f && onProgressFinishedEvent != null )
		{
			onProgressFinishedEvent();
		}
	}

	/// <summary>
	/// 変更されたスライダーの値と、ProgressFormatTypeとからフォーマットを生成
	/// </summary>
	private string MakeProgressFormatString( float i_stepValue )
	{
		// A format type other than the two handled cases leaves the label empty.
		string formatString = string.Empty;
		switch( progressFormatType )
		{
			case ProgressLabelFormatType.Workload:
				// Example: a value of 0.375 with a workload of 8 floors 3.0 to 3, giving "3/8".
				formatString = Mathf.FloorToInt( i_stepValue * workload ) + "/" + workload;
				break;
			case ProgressLabelFormatType.Rate:
				// Example: 0.375 times 100 floors to 37, giving "37%".
				formatString = Mathf.FloorToInt( i_stepValue * 100f ) + "%";
				break;
		}

		return formatString;
	}
}
