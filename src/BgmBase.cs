using UnityEngine;

/// <summary>
/// Holds an intro clip and a loop clip for background music.
/// </summary>
public class BgmBase : MonoBehaviour
{
    public AudioClip introduction;
    public AudioClip loop;
    
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }
}
