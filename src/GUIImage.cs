/*
 * Creates a separate GameObject at viewport centre with a GUITexture showing texture, its pixel
 * inset centred on that point at the texture's full size.
 */
using UnityEngine;

public class GUIImage : MonoBehaviour 
{
	GUITexture gt;
	GameObject go;
	public Texture2D texture;

	void Start ()
	{
		go = new GameObject ();
		go.transform.position = new Vector3 (0.5f, 0.5f, 0);
		gt = new GUITexture ();
		go.AddComponent (gt.GetType ());
		go.GetComponent<GUITexture> ().texture = texture;
		go.GetComponent<GUITexture> ().pixelInset = new Rect (-texture.width * 0.5f, -texture.height * 0.5f, texture.width, texture.height);
		go.transform.localScale = new Vector3 (0, 0, 0.5f);
	}
}
