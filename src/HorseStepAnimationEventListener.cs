/*
 * Receives Unity animation events, called by method name on the horse's GameObject, and re-raises
 * each one as a C# event carrying that GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// 馬の歩行アニメーションのフレームイベントを扱うスクリプト
/// </summary>
public class HorseStepAnimationEventListener : MonoBehaviour {

	public event Action<GameObject> horseStepFirstEvent;
	public event Action<GameObject> horseStepSecondEvent;
	public event Action<GameObject> horseStepThirdEvent;
	public event Action<GameObject> playAnimationEvent;
	
	/// <summary>
	/// アニメーションフレームのイベントを受け取る処理
	/// </summary>
	private void eventHorseStepFirst(){
		// The null check skips the call when nothing is subscribed; the other three handlers
		// follow the same pattern.
		if( horseStepFirstEvent != null ){
			horseStepFirstEvent(this.gameObject);
		}
	}
	
	private void eventHorseStepSecond(){
		if( horseStepSecondEvent != null ){
			horseStepSecondEvent(this.gameObject);
		}
	}
	
	private void eventHorseStepThird(){
		if( horseStepThirdEvent != null ){
			horseStepThirdEvent(this.gameObject);
		}
	}
	
	private void playAnimation(){
		if( playAnimationEvent != null ){
			playAnimationEvent(this.gameObject);
		}
	}
	
}
