/*
 * Builds the horses for a gacha scene. createHorse first makes a single shared glow horse, then a
 * body named "horse" plus the index, with textures applied only in SceneMain. createHorse does not
 * store the horse it returns. Callers set horseAmount to allocate horses, fill the array, then set
 * positions and glowChildIndex to place the horses and reparent the glow. OnDestroy and the
 * positions setter both read horses.Length, so horseAmount must be set before either runs.
 */
using UnityEngine;

public class GachaHorses : MonoBehaviour {

	private GameObject _starHorse;
	private int _horseAmount;
	private GameObject[] _horses;
	private float[,] _positions;
	private int _glowChildIndex;
	// Data for the glow around the horse
	private GameObject _horseGlow;
	private GameObject mainHorseRef;
	private Color _glowChildColour = Color.blue;

	void OnDestroy () {

		for(int i = 0; i < horses.Length; i++){
			Destroy ( horses [ i ] );
		}
	}

	public GameObject createHorse(int index, int bodyColour, int headMark, int legFR, int legFL, int legBR, int legBL){
		GameObject horse;
		// The glow is built only on the first call. Later calls reuse it, so its run or spurt clip
		// follows the first index passed.
		createHorseGlow ( index );
		horse = createHorseBody ( index );
		assignTextures( horse, bodyColour, headMark, legFR, legFL, legBR, legBL );
		return horse;

	}

	public GameObject createDummyHorse(int name){
		GameObject horse;
		// A dummy uses the glow prefab tinted white and is not stored in horseGlow, so
		// destroyGlowHorse and OnDestroy leave it alone.
		horse = (GameObject) Instantiate( Resources.Load("prefabs/horses/glowHorse") );
		horse.GetComponent<Animation>().AddClip( (AnimationClip) Resources.Load("animations/horse/horseBody/horseBodyRun"), "run");
		horse.GetComponent<Animation>()[ "run" ].speed = 1.0f;
		horse.GetComponent<Animation>()[ "run" ].wrapMode = WrapMode.Loop;
		horse.GetComponent<Animation>().Play("run");
		horse.transform.localScale = new Vector3 ( 1.06f, 1.03f, 1.06f );

		Transform nodeObj = horse.transform.Find ("HorseSkeleton2/Reference");
		if (nodeObj != null) {
			SkinnedMeshRenderer renderer = nodeObj.GetComponent<SkinnedMeshRenderer> ();
			if (renderer != null) {
				renderer.material.color = Color.white;
			} 
		} 
		// offset staggers the repeated sound start per horse; index 3 waits 0.3 s.
		horse.AddComponent<GachaHorseSound> ().offset = (name * 0.1f);

		return horse;

	}

	private GameObject createHorseBody(int name){
		GameObject horse = null;
		horse = (GameObject) Instantiate( Resources.Load("prefabs/horses/horseBody") );
		horse.name = "horse" + name.ToString();
		// Index 1 gets the spurt clip under the same "run" name. It is also the horse
		// activateMainHorseBody looks up as "horse1".
		if (name == 1) {
			horse.GetComponent<Animation>().AddClip( (AnimationClip) Resources.Load("animations/horse/horseBody/horseBodySpurt"), "run");
		} else {
			horse.GetComponent<Animation>().AddClip( (AnimationClip) Resources.Load("animations/horse/horseBody/horseBodyRun"), "run");
		}

		horse.GetComponent<Animation>()[ "run" ].speed = 1.0f;
		horse.GetComponent<Animation>()[ "run" ].wrapMode = WrapMode.Loop;
		horse.GetComponent<Animation>().Play("run");
		horse.AddComponent<GachaHorseSound> ().offset = (name * 0.1f);

		return horse;

	}

	private void assignTextures(GameObject horse,int bodyColour, int headMark, int legFR, int legFL, int legBR, int legBL){
		string sceneName = Application.loadedLevelName;
		if (sceneName == "SceneMain") {
			HorseBase.STATUS status = new HorseBase.STATUS();
			HorseBase script = HorseBase.setHorse<HorseBase> ( status, horse );

			// bodyColour 0 asks for a random look. For example, Random.value 0.5 gives body colour
			// 5 and leg mark 1. headMark is never randomised.
			if (bodyColour == 0) {
				bodyColour = (int)Mathf.Floor (1 + Random.value * 8);
				legFR = (int)Mathf.Floor (Random.value * 3);
				legFL = (int)Mathf.Floor (Random.value * 3);
				legBR = (int)Mathf.Floor (Random.value * 3);
				legBL = (int)Mathf.Floor (Random.value * 3);
			}
			script.setMaterialNakedBody (bodyColour);
			script.setMaterialNakedMark (headMark, legFR, legFL, legBR, legBL);
		}
	}

	private void createHorseGlow(int name){
		if(horseGlow == null){
			horseGlow = (GameObject) Instantiate( Resources.Load("prefabs/horses/glowHorse") );
			if (name == 1) {
				horseGlow.GetComponent<Animation>().AddClip( (AnimationClip) Resources.Load("animations/horse/horseBody/horseBodySpurt"), "run");
			} else {
				horseGlow.GetComponent<Animation>().AddClip( (AnimationClip) Resources.Load("animations/horse/horseBody/horseBodyRun"), "run");
			}

			horseGlow.GetComponent<Animation>()[ "run" ].speed = 1.0f;
			horseGlow.GetComponent<Animation>()[ "run" ].wrapMode = WrapMode.Loop;
			horseGlow.GetComponent<Animation>().Play("run");
			horseGlow.transform.localScale = new Vector3 ( 1.06f, 1.03f, 1.06f );
		}
	}

	public void destroyGlowHorse () {
		Destroy (horseGlow);
	}

	public void activateMainHorseBody (bool activate) {

		// The renderer object is cached because GameObject.Find only finds active objects. Without
		// the cache, a body hidden here could not be found again to reactivate.
		if (mainHorseRef == null) {
			mainHorseRef = GameObject.Find ("horse1/HorseSkeleton2/Reference");
		}
		if (mainHorseRef != null) {
			SkinnedMeshRenderer script = mainHorseRef.GetComponent<SkinnedMeshRenderer> ();
			if (script != null) {
				script.gameObject.SetActive (activate);
			}
		} else {
			Debug.LogWarning ("Was null");
		}
	}
	
	public void activateHorseBody (GameObject horse, bool activate) {
		
		Transform nodeObj = horse.transform.Find ("HorseSkeleton2/Reference");
		if (nodeObj != null) {
			SkinnedMeshRenderer renderer = nodeObj.GetComponent<SkinnedMeshRenderer> ();
			if (renderer != null) {
				renderer.gameObject.SetActive ( activate );
			}
		} else {
			Debug.LogWarning ("Was null");
		}
	}

	public void activateGlowHorse(bool value){
		this.activateHorseBody ( horseGlow, value );
	}

	public GameObject[] horses{
		
		get{
			return _horses;
		}
		
		set{
			_horses = value;
		}
		
	}

	public GameObject starHorse{
		get{
			return _starHorse;
		}
		set{
			_starHorse = value;
		}
	}

	
	public float[,] positions{
		
		get{
			return _positions;
		}
		set{
			_positions = value;
			// Horse i is placed at x = positions[i,0], y = 0, z = positions[i,1]. The array needs
			// at least horses.Length rows.
			for(int i = 0; i < horses.Length;i++){
				horses [ i ].transform.position = new Vector3 ( positions[i, 0], 0, positions[i, 1] );
			}
		}
		
	}

	public int glowChildIndex{
		get{
			return _glowChildIndex;
		}
		set{
			_glowChildIndex = value;
			if( horseGlow != null ) {
				// The glow becomes a child of the chosen horse with a 0.03 downward offset, so it
				// follows that horse's movement.
				horseGlow.transform.parent = horses [ value ].transform;
				horseGlow.transform.localPosition = new Vector3 ( 0.0f, -0.03f, 0f );
		
			}
		}
	}
	
	public Color glowChildColour{
		get{
			return _glowChildColour;
		}
		set{
			_glowChildColour = value;
			if(horseGlow != null){
				Transform nodeObj = horseGlow.transform.Find ("HorseSkeleton2/Reference");
				if (nodeObj != null) {
					SkinnedMeshRenderer renderer = nodeObj.GetComponent<SkinnedMeshRenderer> ();
					if (renderer != null) {
						renderer.material.color = value;
					}
				}
			}
		}
	}
	

	
	public int horseAmount{
		get{
			return _horseAmount;
		}
		set{
			_horseAmount = value;
			// A new empty array replaces the old one; horses from the old array are no longer
			// destroyed by OnDestroy.
			horses = new GameObject[value];
		}
	}
	
	public GameObject horseGlow{
		get{
			return _horseGlow;
		}
		set{
			_horseGlow = value;
		}
	}

}
