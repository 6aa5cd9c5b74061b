/*
 * Moves one rain mesh down through a box-shaped area and wraps it back to the top. It also drags
 * its parent to the camera each frame so the whole rain area follows the view.
 */
using UnityEngine;

/// <summary>
/// ベンチマーク用の雨罐涛
/// </summary>
public class RainEntity : MonoBehaviour {
	public Mesh[] meshes;
	private const float		MINY		= 1.0f;
	private const float		AREA_SIZE	= 10.0f; 
	private const float		AREA_HEIGHT = 5.0f; 
	
	private MeshFilter 		mf;
	private Transform		parent;
	private GameObject		cameraObject;

	private int				mesheIndex;
	public float fallSpeed = 16.0f;



	/// <summary>
	/// 谷莉梗ヾc・ユ報蝪
	/// </summary>
	void Start () {
		mf = gameObject.GetComponent<MeshFilter>();
		// Picks a mesh by mesheIndex modulo the array length, so the array must not be empty.
		mf.sharedMesh = meshes[mesheIndex++ % meshes.Length];
		parent = gameObject.transform.parent;
		cameraObject = GameObject.Find("Camera(3D)");
	}
	
	/// <summary>
	/// 刼蝪
	/// </summary>
	void Update () {
		//めり餌隠、繁恷恆宥穃ヾェ笊栖豚扮慎ヮカ靴甞毳つ盜を ]コンポン貧匯
		if( parent != null && cameraObject != null )
		{
			// Moves the parent, not this object, so every sibling shifts together while its own
			// local fall continues.
			parent.transform.position = cameraObject.transform.position;
		}
		
		// At the default speed of 16 and a 0.02 s frame, each frame moves the drop 0.32 down.
		gameObject.transform.localPosition -= Vector3.up * Time.deltaTime * fallSpeed;
		
		// Wraps once y drops below MINY minus AREA_HEIGHT, which is -4. Adding 2 * AREA_HEIGHT
		// then moves y = -4.1 to 5.9.
		if( gameObject.transform.localPosition.y + AREA_HEIGHT < MINY)
		{
			gameObject.transform.localPosition = gameObject.transform.localPosition + Vector3.up * AREA_HEIGHT * 2;
		}
		
	}
	
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Draws the AREA_SIZE by AREA_HEIGHT box with its base at the object's position.
		Gizmos.DrawWireCube(gameObject.transform.position + gameObject.transform.up * AREA_HEIGHT * 0.5f, new Vector3(AREA_SIZE,AREA_HEIGHT,AREA_SIZE));
	}
}
