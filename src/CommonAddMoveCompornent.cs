/*
 * Static helpers that start NGUI tween and spring animations on a GameObject for entrances, exits
 * and loops. Most entrance helpers first push the object away from its current position or scale
 * and then animate it back to the saved value. They also set each UITexture, UISprite or UILabel
 * on the object to alpha 0 and fade it back to the alpha it had before. Exit helpers animate
 * toward an offset or toward alpha 0 without resetting anything first. The loop helpers switch the
 * tween that was just started to PingPong so it repeats.
 */
using UnityEngine;

public class CommonAddMoveCompornent {
	
	/// <summary>
	/// STANDARD（下から上へ。薄く出す）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_STANDARD(GameObject obj){
		
		// The current position is saved first because it is the spring's target; moving before
		// saving would make the spring return to the offset spot.
		Vector3 basePos = obj.transform.localPosition;
		
		// Example: with localPosition.y at 100, the object jumps to 50 and springs back to 100
		// with strength 5.
		obj.transform.SetLocalPositionY(basePos.y - 50);
		SpringPosition.Begin (obj, basePos, 5);
		
		
		UITexture tex = obj.GetComponent<UITexture> ();
		// Each widget type present is checked separately; for each one, alpha is zeroed before the
		// fade starts, so the tween runs from 0 up to the saved value (for example 0 to 0.8).
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.5f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.5f, buff);	

		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.5f, buff);	
		}
	}
	
	/// <summary>
	/// CHARACTER（右から左へ。スケールなし）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_CHARACTER(GameObject obj){
		
		Vector3 basePos = obj.transform.localPosition;
		
		// Example: with x at 0, the object starts at -150 and springs back to 0. Only x is offset.
		obj.transform.SetLocalPositionX(basePos.x - 150);
		SpringPosition.Begin (obj, basePos, 5);
		
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.5f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.5f, buff);	
			
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.5f, buff);	
		} 
	}
	
	/// <summary>
	/// CHARACTER_short（右から現在の座標へ少しだけ移動）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_CHARACTER_short(GameObject obj, Vector3 newPos){
		(obj.transform).SetLocalPositionX(newPos.x - 50);
		(obj.transform).SetLocalPositionY(newPos.y);
		SpringPosition.Begin (obj, newPos, 10);
		
		//スピードが速いためhide時にはこのtweenを入れる
		//黒い箱がちらつくので
		float tweenStand = 1;
		
		// Unlike the other entrances, the fade ends at 1 (tweenStand), not at the widget's
		// previous alpha.
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, tweenStand);	
		}
			
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, tweenStand);	
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			lavel.alpha = 0;	
			TweenAlpha.Begin(obj, 0.3f, tweenStand);	
		} 
	}
	
	
	/// <summary>
	/// CHARACTER_short_delete（右へ消去。再配置はしない）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_CHARACTER_short_delete(GameObject obj){
		
		Vector3 basePos = obj.transform.localPosition;
		
		// Only the target is offset here; the object springs from where it is toward a point 50 to
		// the left.
		basePos.x = basePos.x - 50;
		SpringPosition.Begin (obj, basePos, 10);
		
		
		// The fade goes from the current alpha down to 0, and alpha is not reset first.
		float tweenStand = 0;
		
		UITexture tex = obj.GetComponent<UITexture>();
		if (tex) {
			TweenAlpha.Begin(obj, 0.3f, tweenStand);
		}
		
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			TweenAlpha.Begin(obj, 0.3f, tweenStand);
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			TweenAlpha.Begin(obj, 0.3f, tweenStand);
		} 
	}
	
	
	/// <summary>
	/// addMoveComponent_CHARACTER_default_move(指定時刻へ移動。阿修羅用)
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_CHARACTER_default_move(GameObject obj, Vector3 newPos){

		// Springs straight to newPos with no offset and no fade.
		SpringPosition.Begin (obj, newPos, 10);
	}
	
	/// <summary>
	/// REDUCTION（拡縮。縮小）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_REDUCTION(GameObject obj){
		
		//拡縮。縮小。
		Vector3 basePos = obj.transform.localScale;
		
		// Example: a scale of 1 is set to 4 on x and y, then tweens back to 1 over 0.3s. The z
		// scale is left alone.
		obj.transform.SetScaleX(basePos.x * 4);
		obj.transform.SetScaleY(basePos.y * 4);
		TweenScale.Begin (obj, 0.3f, basePos);
		
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.3f, buff);	
		} 
	}
	
	/// <summary>
	/// EXPANSION（拡縮。拡大）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_EXPANSION(GameObject obj){
		
		//拡縮。拡大。
		Vector3 basePos = obj.transform.localScale;
		
		// Multiplying by 0 starts x and y at zero scale, so the tween grows the object back to its
		// saved scale.
		obj.transform.SetScaleX(basePos.x * 0 );
		obj.transform.SetScaleY(basePos.y * 0);
		TweenScale.Begin (obj, 0.3f, basePos);
		
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.3f, buff);	
		} 
	}
	
	
	/// <summary>
	/// ROTATION_LIGHT（回転なしで拡大）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_ROTATION_LIGHT_L(GameObject obj){
		
		//拡縮。拡大。
		Vector3 basePos = obj.transform.localScale;
		
		obj.transform.SetScaleX(basePos.x * 0 );
		obj.transform.SetScaleY(basePos.y * 0);
		TweenScale.Begin (obj, 0.3f, basePos);
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.3f, buff);	
		} 
		
		// This is the same grow-and-fade as EXPANSION, with a RotationAdd added using a z value of
		// 3.
		RotationAdd.Begin (obj, new Vector3(0,0,3));   //左回転
	}
	
	/// <summary>
	/// ROTATION_LIGHT（回転なしで拡大）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_ROTATION_LIGHT_R(GameObject obj){
		
		//拡縮。拡大。
		Vector3 basePos = obj.transform.localScale;
		
		obj.transform.SetScaleX(basePos.x * 0 );
		obj.transform.SetScaleY(basePos.y * 0);
		TweenScale.Begin (obj, 0.3f, basePos);
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.3f, buff);	
			
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.3f, buff);	
		}     
		
		// Same as the _L variant, but RotationAdd gets a z value of -2.
		RotationAdd.Begin (obj, new Vector3(0,0,-2));   //時計回り
	}
	
	
	/// <summary>
	/// ALPHA（アルファで出す（透明度50%））
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_ALPHA(GameObject obj){

		// Fade-in only: no position or scale change, over 0.5s.
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 0.5f, buff);	
			
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 0.5f, buff);	
			
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 0.5f, buff);	
		} 
	}
	
	/// <summary>
	/// 回転なしで左下へ移動（クラッシュ演出で使用）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_CLASH_LEFT_MOVE(GameObject obj){
		
		// The whole motion is handed to ClashMove; the bool is false here and true in the
		// right-hand variant.
		ClashMove.Begin (obj,false);
	}
	
	/// <summary>
	/// 回転なしで右下へ移動（クラッシュ演出で使用）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_CLASH_RIGHT_MOVE(GameObject obj){
		ClashMove.Begin (obj,true);

	}
	
	
	/// <summary>
	/// アルファ点滅（遅い）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_ALPHA_LOOP_SLOW(GameObject obj){
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			TweenAlpha.Begin(obj, 1.3f, buff);	
			// This reads back the TweenAlpha that Begin just started on obj and makes it loop
			// between 0 and the saved alpha every 1.3s.
			obj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 1.3f, buff);	
			obj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 1.3f, buff);
			obj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
	}
	
	
	/// <summary>
	/// アルファ点滅（早い）
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_ALPHA_LOOP_FAST(GameObject obj){
		
		UITexture tex = obj.GetComponent<UITexture> ();
		if (tex) {
			var buff = tex.alpha;
			tex.alpha = 0;
			// Same as the slow loop but with a 1s duration.
			TweenAlpha.Begin(obj, 1f, buff);
			obj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite) {
			var buff = sprite.alpha;
			sprite.alpha = 0;
			TweenAlpha.Begin(obj, 1f, buff);	
			obj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
		
		UILabel lavel = obj.GetComponent<UILabel>();
		if (lavel) {
			var buff = lavel.alpha;
			lavel.alpha = 0;
			
			TweenAlpha.Begin(obj, 1f, buff);	
			obj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
	}
	
	
	/// <summary>
	/// 上下アニメーションループ
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void addMoveComponent_UD_MOVE_ROOP(GameObject obj){
		
		Vector3 basePos = obj.transform.localPosition;
		
		// Example: with y at 0, the object is moved to 30 and the ping-pong tween then runs
		// between 30 and 0 every 0.3s.
		obj.transform.SetLocalPositionY(basePos.y + 30);
		TweenPosition.Begin(obj, 0.3f, basePos);
		obj.GetComponent<TweenPosition>().style = UITweener.Style.PingPong;
	}
	
}
