/*
 * Keeps two copies of the gacha grass effect moving as a looping conveyor. Both copies are created
 * in Awake and the second is placed at z = 100. While convey is true, each frame slides both
 * toward negative z, and a copy that passes -18 jumps back to 100. Both copies are destroyed along
 * with this component.
 */
using UnityEngine;

public class ConveyorGrass : MonoBehaviour {
	
	public bool convey;
	private GameObject grassPrefab1;
	private GameObject grassPrefab2;
	// Use this for initialization
	void Awake () {
		grassPrefab1 = (GameObject)(Resources.Load ("prefabs/effects/gacha/grass"));
		grassPrefab2 = (GameObject)(Resources.Load ("prefabs/effects/gacha/grass"));
		// The loaded asset reference is replaced by the scene instance, so OnDestroy destroys the
		// instances and not the resource.
		grassPrefab1 = (GameObject) Instantiate(grassPrefab1);
		grassPrefab2 = (GameObject) Instantiate(grassPrefab2);
		grassPrefab1.name = "grass1";
		grassPrefab2.name = "grass2";
		// Only the first copy loses its directional light, so a single light remains between the
		// two copies.
		Destroy( grassPrefab1.transform.Find("Directional light").transform.gameObject);
		grassPrefab2.transform.localPosition = new Vector3(grassPrefab1.transform.localPosition.x, grassPrefab1.transform.localPosition.y, 100);
	}
	
	void OnDestroy () {
		Destroy(grassPrefab1);
		Destroy(grassPrefab2);
	}
	
	// Update is called once per frame
	void Update () {
		if(convey){
			// The step is a fixed 0.4 per frame with no deltaTime scaling. A copy starting at z =
			// 100 passes -18 after about 296 frames.
			grassPrefab1.transform.localPosition = new Vector3(grassPrefab1.transform.localPosition.x, grassPrefab1.transform.localPosition.y, grassPrefab1.transform.localPosition.z - 0.4f);
			grassPrefab2.transform.localPosition = new Vector3(grassPrefab1.transform.localPosition.x, grassPrefab1.transform.localPosition.y, grassPrefab2.transform.localPosition.z - 0.4f);
			if(grassPrefab1.transform.localPosition.z < -18){
				grassPrefab1.transform.localPosition = new Vector3(grassPrefab1.transform.localPosition.x, grassPrefab1.transform.localPosition.y, 100);	
			}
			if(grassPrefab2.transform.localPosition.z < -18){
				grassPrefab2.transform.localPosition = new Vector3(grassPrefab2.transform.localPosition.x, grassPrefab2.transform.localPosition.y, 100);	
			}
		}
	}
}
