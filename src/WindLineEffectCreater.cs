/*
 * Repeatedly spawns WindLineEffectLocal prefabs as children, each with a random start and end
 * position, every 3 to 5 frames, until deleteTime seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class WindLineEffectCreater : MonoBehaviour {
	
	public float deleteTime;
	private bool isCreateStop;
	
	// Use this for initialization
	void Start () {
		nextActionSet();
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
	
	private void nextActionSet()
	{
		// The integer range gives a wait of 3, 4 or 5 frames. The stop flag is checked after
		// creating, so a wait already pending when the flag turns true still spawns one more
		// effect.
		StartCoroutine(DelayActionMethod(UnityEngine.Random.Range(3,6), () => {
			createEffect();
			if(!isCreateStop){
				nextActionSet();
			}
		}));
	}
	
	private IEnumerator DelayActionMethod(int delayFrameCount, System.Action action)
	{
		for (int i = 0; i < delayFrameCount; i++) {
			yield return null;
		}
		action ();
	}
	
	private void createEffect()
	{
		GameObject effect = Instantiate(UnityEngine.Resources.Load("prefabs/effects/ability/WindLineEffectLocal")) as GameObject;
		effect.transform.parent = transform;
		effect.transform.position = transform.position;
		effect.transform.rotation = transform.rotation;
		effect.transform.localScale = transform.localScale;
		WindLineEffectLocal component = (effect.GetComponent("WindLineEffectLocal")) as WindLineEffectLocal;
		// Instantiate has already run the component's Awake, which zeroes these, so the values
		// assigned here stand, and its later Start reads them.
		component.StartPos = new Vector3(UnityEngine.Random.Range(-0.5f,0.5f),UnityEngine.Random.Range(0f,0.3f),UnityEngine.Random.Range(-1f,0.8f));
		component.EndPos = new Vector3(UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(0.2f,2.25f),UnityEngine.Random.Range(-6f,-4f));
		
	}
}
