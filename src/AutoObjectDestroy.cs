/*
 * Destroys its own GameObject after deleteTime seconds, or at once through DeleteNow; destroying
 * it early also stops the pending coroutine.
 */
using UnityEngine;
using System.Collections;
using System;

public class AutoObjectDestroy : MonoBehaviour {
    /// <summary>
    /// Whole seconds only; the value is widened to float for the wait.
    /// </summary>
    public int deleteTime;

	// Use this for initialization
	private void Start () {
	    StartCoroutine(DelayMethod(deleteTime, () => {
            DestroyObject(gameObject);
        }));
    }
	
    // delay % action 
    private IEnumerator DelayMethod(float waitTime, Action action) {
        yield return new WaitForSeconds(waitTime);
        action();
    }

    public void DeleteNow() {
        DestroyObject(gameObject);
    }
}
