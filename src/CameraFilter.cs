/*
 * Creates a translucent overlay from a resource prefab, parents it under the scene object named
 * "Camera(2D)" when one exists, and tints the overlay's child sprite by filter type. Assigning
 * `type` stores the value and recolors at once. The overlay is destroyed together with this
 * component.
 */
using UnityEngine;

public class CameraFilter : MonoBehaviour
{
	public GameObject transparentFilter;
	private const string TEXTURE_PATH = "textures/race/effects/";
	private const string PREFAB_PATH = "transparentFilter";
	
	public const int FILTER_CLOUDY = 1;
	public const int FILTER_RAIN = 2;
	
	public int _type = FILTER_CLOUDY;
	
	private void Awake () {
		transparentFilter = Instantiate (Resources.Load (TEXTURE_PATH + PREFAB_PATH)) as GameObject;
		GameObject targetObj = GameObject.Find("Camera(2D)");
		if(targetObj != null)
		{
			// When "Camera(2D)" is missing, the overlay is still instantiated but left unparented
			// and unrenamed, and OnDestroy still destroys it.
			transparentFilter.transform.SetParentNormalize (targetObj.transform);
			transparentFilter.transform.SetLocalPositionZ (10);
			transparentFilter.name = "cameraTransparentFilter";
		}

		
	}
	
	void OnDestroy ()
	{
		Destroy (transparentFilter);
	}
	
	/// <summary>
	/// Awake never calls this, so no tint is applied until `type` is assigned, even though `_type`
	/// starts as FILTER_CLOUDY.
	/// </summary>
	private void changeFilter ()
	{
		// Base tint shared by every filter; only the alpha is changed per type below.
		Color color = new Color (0.015625f, 0.015625f, 0.015625f, 0.1484375f);
		
		switch (this.type) {
		case FILTER_CLOUDY:
			color.a = 0.1484375f;
			break;
			
		case FILTER_RAIN:
			color.a = 0.25f;
			break;
			
		default:
			// Any value other than the two filter constants returns without touching the sprite's
			// current color.
			return;
		}
		
		// The child name must match the prefab's hierarchy, because Find looks up a direct child
		// by that exact name.
		Transform transform = transparentFilter.transform.Find ("Sprite (cameraTransparentFilter)");
		NGUISupport.changeSpriteColor (transform.gameObject, color);
	}
	
	/// <summary>
	/// Writing the public `_type` field directly skips changeFilter, so only this setter updates
	/// the color.
	/// </summary>
	public int type {
		get { return _type; }
		set {
			this._type = value;
			changeFilter ();
		}
	}
	
}
