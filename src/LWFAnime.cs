using UnityEngine;
using LWF;

/// <summary>
/// A plain LWF player that loads data and textures through Resources.Load.
/// </summary>
public class LWFAnime : LWFObject {
	
	void Start () {
		setLoader();
	}
	
	/// <summary>
	/// init anime with lib.
	/// </summary>
	/// <param name="lwfFile">lwf file.[ex.png.lwf]</param>
	/// <param name="imagePath">image path.[ex."Animations/Hinoaraiyose/Hinoaraiyose_A"]</param>
	public void startAnimation(string lwfFile, string imagePath) {
		Load (lwfFile, imagePath);
	}
	
	/// <summary>
	/// Set position for lib's object.
	/// </summary>
	/// <param name="x">offset position from left side.</param>
	/// <param name="y">offset position from down.</param>
	public void setOffset(float x, float y) {
		// Positive arguments move the object left and down, because they are negated before Move.
		Move(-x, -y);
	}
	
	/// <summary>
	/// set loader function.
	/// </summary>
	private void setLoader() {
		// This registers a static loader shared by every LWFObject; the most recent call replaces
		// it.
		LWFObject.SetLoader (
			name => {
				TextAsset text = Resources.Load(name) as TextAsset;
				// Missing resources return null, which LWF treats as a failed load.
				if (text == null) {
					return null;
				}
				return text.bytes;
			},
			name => {
				Texture2D texture = Resources.Load(name) as Texture2D;
				if (texture == null){
					return null;
				}
				return texture;
			},
			null
		);
	}
}
