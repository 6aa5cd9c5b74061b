/*
 * Replays SoundManager's seList entry 9 at the "Camera(3D)" position, pitched to 0.5 at volume
 * 0.6, through a temporary GameObject that is destroyed after the clip's length. A non-zero SE
 * preference stops playback, but the temporary objects are still created.
 */
using UnityEngine;

public class GachaHorseSound : MonoBehaviour {

	public AudioClip clip;
	public float offset;

	private bool seFlag = true;
	private float time;
	private GameObject _camera;

	void Awake(){
		int musRandom = 9;
		clip = SingletonMonoBehaviour<SoundManager>.Instance.seList[musRandom];
		_camera = GameObject.Find("Camera(3D)");

	int seValue	= PreviewLabs.PlayerPrefs.GetInt("SOUND_MANAGER_FLAG_SE", 0);
		if (seValue != 0) {
			seFlag = false;
		}
	}

	void Update () {
		time += Time.deltaTime;
		// Because time resets to 0 after each play, the repeat interval is roughly the larger of
		// offset and 0.2 seconds. For example, offset 0.3 repeats about every 0.3 s.
		if (time <= offset) {
			return;
		}
		if (clip != null && time > 0.2f) {
			time = 0.0f;
			AudioSource audio = playAudioAt (clip, _camera.transform.position);
			audio.pitch = 0.5f;
			audio.volume = 0.6f;
		}
	}
	 private AudioSource playAudioAt(AudioClip clip , Vector3 pos)

    {

        GameObject go = new GameObject();
       go.name = "customOneShot";

        go.transform.position = pos;


        AudioSource source = go.AddComponent<AudioSource>();

        source.clip = clip;
		if (seFlag) {
			source.Play ();
		}
        // auto-destroy attached gamobject after the clip has finished playing
       Destroy(go , clip.length);

        return source;

    }

}
