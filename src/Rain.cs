/*
 * Spawns a rain prefab as a child of this object and keeps it placed in front of the SuperCamera
 * on the same object. Each frame, while enabled, the rain is set to depth MAX_POSITION / zoom and
 * tilted by whether the object's yaw rose, fell or stayed the same since the previous frame.
 * windDirection sets a fixed tilt, and fallSpeed forwards to the prefab's RainEntity.
 */
using UnityEngine;

public class Rain : MonoBehaviour
{
	public const float MAX_POSITION = 600;
	
	private GameObject rainObject;
	private SuperCamera superCamera;
	/// <summary>
	/// Yaw from the previous Update, starting at 0.
	/// </summary>
	private float lastY;
	
	private bool _isEnabled = true;
	
	private void Awake ()
	{
		this.rainObject = (GameObject)Instantiate (Resources.Load ("prefabs/effects/rain/rain"));
		this.rainObject.transform.parent = this.gameObject.transform;
		this.rainObject.name = "rain";
		this.rainObject.transform.localPosition = Vector3.one;
		this.superCamera = this.gameObject.GetComponent<SuperCamera> ();
	}
		
	private void Update ()
	{
		if (this.isEnabled && this.superCamera != null && this.rainObject != null) {
			// Example: zoom 2 puts the rain at z 300. x is reset to 0 and y is kept.
			this.rainObject.transform.localPosition = new Vector3 (0, this.rainObject.transform.localPosition.y, MAX_POSITION / this.superCamera.zoom);
			this.assessWindDirection ();
		}
	}
	
	void OnDestroy ()
	{
		Destroy (this.rainObject);
	}
	
	private void assessWindDirection ()
	{
		// Yaw from eulerAngles wraps, so turning from 359 to 1 degree counts as a decrease and
		// tilts the rain +20.
		if (this.lastY == gameObject.transform.eulerAngles.y) {
			this.rainObject.transform.localEulerAngles = Vector3.one;
		} else if (this.lastY < gameObject.transform.eulerAngles.y) {
			this.rainObject.transform.localEulerAngles = new Vector3 (0, 0, -20);
		} else if (this.lastY > gameObject.transform.eulerAngles.y) {
			this.rainObject.transform.localEulerAngles = new Vector3 (0, 0, 20);
		} 
		
		this.lastY = gameObject.transform.eulerAngles.y;
	}
	
	
	public int fallSpeed {
		set {
			if (this.rainObject != null) {
				// This needs a RainEntity on the prefab root. Values set before Awake, when
				// rainObject is still null, are ignored.
				this.rainObject.GetComponent<RainEntity> ().fallSpeed = value;
				Debug.Log("FALLSPEED : " + value);
			}
		}
	}
	
	public bool isEnabled {
		get { return _isEnabled; }
		set { this._isEnabled = value; }
	}
	
	public int windDirection {
		set {
			// A value matching none of the three cases leaves the current tilt unchanged. The next
			// Update tilt may override it while the component is enabled.
			switch (value) {
				
			case (int)VisibilityDefineBO.WIND_DIRECTION.NORTH:
				this.rainObject.transform.localEulerAngles = Vector3.one;
				break;
				
			case (int)VisibilityDefineBO.WIND_DIRECTION.EAST_AND_WEST:
				this.rainObject.transform.localEulerAngles = new Vector3 (0, 0, -20);
				break;
				
			case (int)VisibilityDefineBO.WIND_DIRECTION.SOUTH:
				this.rainObject.transform.localEulerAngles = new Vector3 (0, 0, 20);
				break;
					
			}
		}
	}
}
