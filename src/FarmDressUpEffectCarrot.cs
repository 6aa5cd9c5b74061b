using UnityEngine;

public class FarmDressUpEffectCarrot : FarmDressUpEffectBase
{
	// Use this for initialization
	protected override void Start()
	{
		// Removes the prefab's NGUI panel when the effect starts.
		Destroy(base.GetComponent<UIPanel>());
	}
}
