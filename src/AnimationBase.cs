/*
 * Drives the legacy Animation component on the same GameObject. Clips are fetched through the
 * AnimationBank singleton and added to the component. Each clip also gets an event just before its
 * end that calls playAnimation. nowPlayAnimation holds the name last started by changeAnimationNow
 * or playAnimationNow, and playAnimation, checkStopAnimation, isAnimation and the speed setter all
 * act on that name. A clip has to be registered through setAnimationEvent or addAnimationEvent
 * before it can be played by name.
 */
using UnityEngine;

public class AnimationBase : MonoBehaviour {

	 /// <summary>
	 /// Backing field of nowPlayAnimation; set back to null by stop().
	 /// </summary>
	 public string _nowPlayAnimation;
    
    protected string eventCallBack;
    
    public float _crossFadeSpeed = 0.3f;//クロスフェードの速度
	public float Speed = 1f;//アニメーション再生スピード
	public string nowPlayAnimation
	{
		get{ return _nowPlayAnimation; }
		set{ _nowPlayAnimation = value; }
	}
	public float crossFadeSpeed
	{
		get{ return _crossFadeSpeed; }
		set{ _crossFadeSpeed = value; } 
	}
	public float speed
	{
		get{ return Speed; }
		// The value goes to the state named by nowPlayAnimation; Speed, which later play calls
		// apply, keeps its old value.
		set
		{
			if(nowPlayAnimation != null)
			{
			this.gameObject.GetComponent<Animation>()[nowPlayAnimation].speed = value;
			}
		}
	}

	///
	/// アニメーションイベント設定
	/// 
	public void setAnimationEvent(string[] nameArray , string animationPass)
	{
		// Each name is used both as the file name appended to animationPass and as the key under
		// which the clip is cached and added to the component.
		for(int i=0; i<nameArray.Length; i++)
		{
			//animations/player/horseJockeyGatein
            var animationClip = SingletonMonoBehaviour<AnimationBank>.Instance.Load(animationPass + nameArray[i], nameArray[i]);

			//Animationに登録
			this.gameObject.GetComponent<Animation>().AddClip(animationClip, nameArray[i]);

			//AnimationEvent設定
			AnimationEvent animationEvent = new AnimationEvent();
			// アニメーションの最後の手前に登録
			animationEvent.time = this.gameObject.GetComponent<Animation>()[nameArray[i]].length - 0.01f;
			//繰り返しのアニメーションを設定
			animationEvent.functionName = "playAnimation";
			// The event fires 0.01 seconds before the end, for example at 0.99 for a 1.0 second
			// clip. It calls playAnimation on this object, which restarts the tracked clip if it
			// has stopped.
			this.gameObject.GetComponent<Animation>()[nameArray[i]].clip.AddEvent(animationEvent);
		}
	}
	
	///
	/// 単体登録
	/// 
	public void addAnimationEvent(string name , string animationPass)
	{
		// Same steps as one pass of the loop in setAnimationEvent, for a single clip.
		var animationClip = SingletonMonoBehaviour<AnimationBank>.Instance.Load(animationPass + name, name);

		//Animationに登録
		this.gameObject.GetComponent<Animation>().AddClip(animationClip, name);

		//AnimationEvent設定
		AnimationEvent animationEvent = new AnimationEvent();
		// アニメーションの最後の手前に登録
		animationEvent.time = this.gameObject.GetComponent<Animation>()[name].length - 0.01f;
		//繰り返しのアニメーションを設定
		animationEvent.functionName = "playAnimation";
		this.gameObject.GetComponent<Animation>()[name].clip.AddEvent(animationEvent);
	}

	///
	/// 停止
	/// 
	public void stop()
	{
		// Clearing the name makes checkStopAnimation skip restarting until a new clip is played.
		this.gameObject.GetComponent<Animation>().Stop();
		nowPlayAnimation = null;
	}
	
	///
	/// アニメーション切り替え
	/// 
	public void changeAnimationNow(string animName,WrapMode playMode = WrapMode.Loop)
	{
		// A clip that is already playing is left as it is, so its fade is not restarted and its
		// speed and wrap mode are not set again.
		if(this.gameObject.GetComponent<Animation>().IsPlaying(animName) == false)
		{
			nowPlayAnimation = animName;
			this.gameObject.GetComponent<Animation>().CrossFade(animName,crossFadeSpeed);
			this.gameObject.GetComponent<Animation>()[animName].speed = Speed;
			this.gameObject.GetComponent<Animation>()[animName].wrapMode = playMode;
		}
	}
	
	///
	/// アニメーション再生
	/// 
	public void playAnimationNow(string animName, float time = 0 , WrapMode playMode = WrapMode.Loop)
	{
		nowPlayAnimation = animName;
		// Play starts the clip at once without a fade; speed, start time in seconds and wrap mode
		// are then set on its state.
		this.gameObject.GetComponent<Animation>().Play(animName);
		this.gameObject.GetComponent<Animation>()[nowPlayAnimation].speed = Speed;
		this.gameObject.GetComponent<Animation>()[nowPlayAnimation].time = time;
		this.gameObject.GetComponent<Animation>()[animName].wrapMode = playMode;
	}
	
	///
	/// アニメーション中か判定
	/// 
	public bool isAnimation()
	{
		// Checks only the tracked clip, not any other clip the component may be playing.
		return this.gameObject.GetComponent<Animation>().IsPlaying(nowPlayAnimation);
	}
	
	///
	/// 登録したアニメーションイベント
	/// 
	void playAnimation()
	{
		// Reached from the clip event; if the tracked clip is no longer playing, it fades back in
		// as a loop at Speed.
		if(this.gameObject.GetComponent<Animation>().IsPlaying(nowPlayAnimation) == false)
		{
			this.gameObject.GetComponent<Animation>().CrossFade(nowPlayAnimation,crossFadeSpeed);
			this.gameObject.GetComponent<Animation>()[nowPlayAnimation].wrapMode = WrapMode.Loop;
			this.gameObject.GetComponent<Animation>()[nowPlayAnimation].speed = Speed;
		}
	}
	
	/// <summary>
	/// アニメーションが動いていない時ループ設定でアニメーションを再生する
	/// </summary>
	public void checkStopAnimation()
	{
		//アニメーションが動いていない時ループ設定でアニメーションを再生
		if(this.GetComponent<Animation>().isPlaying == false && !string.IsNullOrEmpty(nowPlayAnimation)){
			// Restarts the tracked clip as a loop when the component has stopped entirely, for
			// example after a non-looping clip finished.
			this.changeAnimationNow(nowPlayAnimation, WrapMode.Loop);
		}
	}
	
	
}
