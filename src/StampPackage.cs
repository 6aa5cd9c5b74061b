using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stamp package.
/// </summary>
public class StampPackage : ScriptableObject
{
	[SerializeField] private Texture labelTexture = null;

	[SerializeField] private List<StampObject> stamps = new List<StampObject>();

	/// <summary>
	/// Gets the texture.
	/// </summary>
	public Texture LabelTexture
	{
		get{ return this.labelTexture; }
	}

	/// <summary>
	/// Gets the stamps.
	/// </summary>
	public List<StampObject> Stamps
	{
		get{ return this.stamps; }
	}

	/// <summary>
	/// Find the stamp object.
	/// </summary>
	/// <param name="i_mediaId">media id.</param>
	public StampObject Find( string i_mediaId )
	{
		// Returns the first match or null. An empty id matches the first stamp that has no
		// texture.
		return stamps.Find( x => x.MediaId == i_mediaId );
	}
}
