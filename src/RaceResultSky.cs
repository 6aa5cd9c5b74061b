using UnityEngine;

/// <summary>
/// Turns the sky slowly about Y.
/// </summary>
public class RaceResultSky : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// 0.01 degrees per frame, so speed follows frame rate.
		transform.Rotate(0,0.01f,0);
	}

}
