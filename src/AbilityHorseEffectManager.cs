/*
 * Spawns the ability effect prefab from Resources and parents it under a target, falling back to
 * TargetHorse when no target is passed.
 */
using UnityEngine;

public class AbilityHorseEffectManager : MonoBehaviour {
    private GameObject TargetHorse { get; set; }
    // Use this for initialization
    private void Start ()
    {
       
    }
	
	// Update is called once per frame
	private void Update ()
    {
	
	}

    // ダメージエフェクト再生
    private void EffectStart(GameObject target = null)
    {
        // Unity's bool test on a GameObject treats destroyed objects as missing too.
        if (!target)
        {
            target = this.TargetHorse;
        }

        GameObject effect = Instantiate(Resources.Load("prefabs/effects/ability/AbilityHorseEffects")) as GameObject;
        effect.transform.parent = target.transform;

    }

}
