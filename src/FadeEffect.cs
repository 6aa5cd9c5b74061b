/*
 * Draws a full-screen texture in OnGUI, black when baseColour is 0 and white when it is 1, with
 * alpha currentFade. After play, each Repaint moves the alpha by deltaTime/duration, down to 0 for
 * direction 0 or up to maxLimit for direction 1. When the target is reached, checkEnd either
 * reverses the direction once (after playAndReturn) or raises FADE_END_EVENT. If selfDestruct is
 * set, it then also removes the component. Fields are clamped at the start of every OnGUI, so
 * callers may set out-of-range values.
 */
using UnityEngine;

public class FadeEffect : MonoBehaviour {
	
	#region Event
	public  delegate void      EventHandler();
	public  event EventHandler FADE_END_EVENT;


	#endregion
	public float _duration = 1.0f;
	public float _currentFade = 1.0f;
	public int _direction = 1;
	public float _maxLimit = 1.0f;
	public int _baseColour = 0;
	public static class BASECOLOUR { public const int BLACK = 0; public const int WHITE = 1; }
	public static class FadeType { public const int FADE_BLACK = 0; public const int FADE_WHITE = 1; }
	// The screen cover fades out (direction 0, toward clear) or in (direction 1, toward maxLimit).
	public static class FadeDirection { public const int FADE_OUT = 0; public const int FADE_IN = 1; }
	public bool _selfDestruct;
	public bool isPlaying;
	
	private bool returnFade;
	private Texture2D texture;
	private const string TEXTURE_PATH = "textures/effects/";
	private const string TEXTURE_NAME = "WhiteOut";
	
	
	void Awake () {
		this.texture = (Texture2D)Resources.Load ( TEXTURE_PATH + TEXTURE_NAME );
		if(this.texture == null){
			// A missing texture only logs a warning, and OnGUI then returns before drawing or
			// advancing the fade.
			Debug.LogWarning ( "(FlashEffect) : Texture not found" );

		}
	}
	
	void OnGUI () {
		
		if ( !this.texture )
		{
			return;
		}
		
		// currentFade is kept within [0, maxLimit] and baseColour within 0..1 before they are used
		// as colour components.
		if(this.currentFade > this.maxLimit){
			this.currentFade = this.maxLimit;
		}
		
		if(this.currentFade < 0){
			this.currentFade = 0;
		}
		
		
		if(this.baseColour > 1){
			
			this.baseColour = 1;
			
		}
		
		if(this.baseColour < 0){
			
			this.baseColour = 0;
			
		}
		
		
		// OnGUI runs for several events per frame, so stepping only on Repaint advances the fade
		// once per drawn frame.
		if(this.isPlaying && Event.current.type == EventType.Repaint){
			
			// Directions other than 0 or 1 never advance the fade and never reach checkEnd, so
			// isPlaying stays true.
			if(this.direction == 0){
				
				if(this.currentFade > 0){
					
					// Example: duration 0.5 and deltaTime 0.02 give a step of 0.04, so a fade from
					// 1 to 0 takes 25 repaints. Clamp01 caps a single step at 1.
					this.currentFade -= Mathf.Clamp01(Time.deltaTime/this.duration);
					
				}else{
					
					this.currentFade = 0;
					// Any undershoot is clamped on the next OnGUI, so checkEnd runs one repaint
					// after the value first reaches 0.
					this.checkEnd();
				}
			}
			
			if(this.direction == 1){
				
				if(this.currentFade < this.maxLimit){
					
					this.currentFade += Mathf.Clamp01(Time.deltaTime/this.duration);
					
					
				}else{
					
					this.currentFade = this.maxLimit;
					this.checkEnd();
				}
			}
		}
		
		
		GUI.color = new Color ( (float)this.baseColour, (float)this.baseColour, (float)this.baseColour,this.currentFade);
		GUI.DrawTexture ( new Rect ( 0, 0, Screen.width, Screen.height ), this.texture, ScaleMode.StretchToFill, true, 0);
	}
	
	/// <summary>
	/// Playing does not reset currentFade; the fade continues from whatever value is currently set.
	/// </summary>
	public void play(){
		
		this.isPlaying = true;
	}
	
	/**play and return to default fade value after ending */
	
	public void playAndReturn(){
		
		// The return leg reverses the direction in checkEnd. FADE_END_EVENT fires only when that
		// second leg ends.
		this.returnFade = true;
		this.isPlaying = true;
	}
	
	public float duration{
		get{
			
			return this._duration;
		}
		set{
			
			this._duration = value;
		}
		
	}

	
	public int baseColour{
		
		get{
			
			return this._baseColour;
		}
		set{
			
			this._baseColour = value;
		}
		
	}
	
	
	public float currentFade{
		
		get{
			
			return this._currentFade;
		}
		set{
			
			this._currentFade = value;
		}
		
	}
	
	
	public int direction{
		
		get{
			
			return this._direction;
		}
		set{
			
			this._direction = value;
		}
		
		
	}
	
	public float maxLimit{
		
		get{
			
			return this._maxLimit;
		}
		set{
			
			this._maxLimit = value;
		}
		
	}

	
	public bool selfDestruct{
		
		get{
			
			return this._selfDestruct;
		}
		
		set{
			
			this._selfDestruct = value;
		}
		
	}
	
	
	private void checkEnd(){
		
		this.isPlaying = false;
		
		// returnFade is cleared here, so a fade reverses at most once per playAndReturn call.
		if(this.returnFade){
			
			if(this.direction == 0){
				
				this.direction = 1;
				
			}else{
				
				this.direction = 0;
			}
			
			this.returnFade = false;
			this.isPlaying = true;
			
		}else{
			
			if(FADE_END_EVENT != null) {
				
				this.FADE_END_EVENT();
			}
			
			if(this.selfDestruct){
				
				
				// Only this component is destroyed; its GameObject stays.
				Destroy (this);
			}
			
		}
		
	}
	
}
