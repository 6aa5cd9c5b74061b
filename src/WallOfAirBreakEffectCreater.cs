/*
 * Spawns a single WallOfAirBreakEffectUseAnimation prefab as a child ten frames after Start,
 * copying this object's position, rotation and local scale onto it. A second coroutine sets
 * isCreateStop once deleteTime seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class WallOfAirBreakEffectCreater : MonoBehaviour {
	
	public float deleteTime;
	private bool isCreateStop;
	
	// Use this for initialization
	void Start () {
		nextActionSet(10);
		stopActionSet();
	}

	// Update is called once per frame
	void Update () {

	}
	
	private void stopActionSet()
	{
		StartCoroutine(DelayStopMethod(deleteTime, () =>{
			isCreateStop = true;
		}));
	}
	
	private IEnumerator DelayStopMethod(float waitTime, System.Action action)
	{
		yield return new WaitForSeconds (waitTime);
		action ();
	}
	
	private void nextActionSet(int delayFrame)
	{
		StartCoroutine(DelayActionMethod(delayFrame, () => {
			createEffect();
		}));
	}
	
	/// <summary>
	/// Yields once per frame, so the action runs after delayFrameCount frames; with zero or less it
	/// runs at once inside StartCoroutine.
	/// </summary>
	private IEnumerator DelayActionMethod(int delayFrameCount, System.Action action)
	{
		for (int i = 0; i < delayFrameCount; i++) {
			yield return null;
		}
		action ();
	}
	
	private void createEffect()
	{
		GameObject effect = Instantiate(UnityEngine.Resources.Load("prefabs/effects/ability/WallOfAirBreakEffectUseAnimation")) as GameObject;
		effect.transform.parent = transform;
		effect.transform.position = transform.position;
		effect.transform.rotation = transform.rotation;
		effect.transform.localScale = transform.localScale;
		
	}
}
