/*
 * Pops the effect in with a scale tween after 0.1 s and drifts it upward each frame. After 1 s it
 * fades the sprite by 0.05 per frame and destroys the object at zero alpha.
 */
using UnityEngine;

public class TrainingPowerUpEffect : MonoBehaviour {
	float time = 0;
	bool tweenStarted = false;
	GachaTween tweener;
	UISprite uiSprite;
	
	void Awake() {
		tweener = gameObject.AddComponent<GachaTween>();
		GameObject obj = gameObject.transform.Find("Sprite (PowerUpEffect)").gameObject;
		if (obj != null) {
			uiSprite = obj.GetComponent<UISprite>();
		}
	}
	
	void Update () {
		time += Time.deltaTime;
		
		if (time > 0.1f && !tweenStarted) {
			tweenStarted = true;
			if (tweener != null) {
				tweener.tween(50, 0.01f, 1.0f, 2);
			}
		}
		
		if (!tweener.ended) {
			transform.localScale = new Vector3(tweener.value, tweener.value, 1);
		}
		
		transform.position = new Vector3(transform.position.x, transform.position.y+0.02f, transform.position.z+0.0001f);
		
		if (time > 1f) {
			// Without the child sprite, the object never fades or destroys itself.
			if (uiSprite != null) {
				uiSprite.alpha -= 0.05f;
				if (uiSprite.alpha <= 0f) {
					Destroy(gameObject);
				}
			}
		}
	}
}
