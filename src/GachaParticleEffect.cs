/*
 * Setting type instantiates particle prefab 0 or 1 and keeps it; the position property then moves
 * it, and the instance is destroyed with this component.
 */
using UnityEngine;

public class GachaParticleEffect : MonoBehaviour {

	private int _type;
	private GameObject particleEffect;

	void OnDestroy () {
		Destroy(particleEffect);
	}
	
	public Vector3 position{
		get { 
			return particleEffect.transform.position;
		}
		
		set {
			// The position setter does nothing until type has created an instance.
			if(particleEffect != null){
				particleEffect.transform.position = new Vector3(value.x, value.y, value.z);
			}
		}
	}

	public int type {
		get { 
			return _type;
		}
		set {
			_type = value;
			if(type == 0){
				// Each set of type creates a new instance and replaces the reference.
				particleEffect = (GameObject) Instantiate(Resources.Load ("prefabs/effects/gacha/particleEffect"));	
			}else if(type == 1){
				particleEffect = (GameObject) Instantiate(Resources.Load ("prefabs/effects/gacha/particleEffect2"));	
			}
			particleEffect.name = "gachaParticleEffect";
		}
	}
}
