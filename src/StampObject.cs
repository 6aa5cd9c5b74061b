using System;
using UnityEngine;

/// <summary>
/// Stamp object.
/// </summary>
[Serializable]
public class StampObject : ScriptableObject
{
	[SerializeField] private Texture2D texture = null;

	[SerializeField] [HideInInspector] private string guid = string.Empty;

	[SerializeField] [HideInInspector] private string textureFileExtension = string.Empty;

	// constructor.
	public StampObject()
	{
		// The field initializer has just set guid to empty, so every new instance gets a fresh
		// guid here. A serialized value is applied after the constructor.
		if( string.IsNullOrEmpty( this.guid ) )
		{
			this.AssignGuid();
		}
	}

	/// <summary>
	/// Gets the guid.
	/// </summary>
	public string Guid
	{
		get{ return this.guid; }
	}

	/// <summary>
	/// Gets the media identifier.
	/// </summary>
	public string MediaId
	{
		// Example: guid "…-4f2a" with extension ".png" gives "…-4f2a.png". A stamp without a
		// texture always yields an empty id.
		get{ return ( this.Texture != null ) ? ( this.guid + this.textureFileExtension ) : string.Empty; }
	}

	/// <summary>
	/// Gets the texture.
	/// </summary>
	public Texture2D Texture
	{
		get{ return this.texture; }
	}

	/// <summary>
	/// Reassign the guid.
	/// </summary>
	/// <param name="i_guid">guid.</param>
	public void ReassignGuid( string i_guid )
	{
		this.AssignGuid( i_guid );
	}

	/// <summary>
	/// Assign the guid.
	/// </summary>
	/// <param name="i_guid">guid.</param>
	private void AssignGuid( string i_guid = "" )
	{
		// A malformed or null id makes the Guid constructor throw. The catch logs it and keeps the
		// previous guid.
		try
		{
			var guid = ( i_guid != string.Empty ) ? new System.Guid( i_guid ) : System.Guid.NewGuid();

			// Stored in the hyphenated lowercase form, so ids in other casing or formats come out
			// normalized.
			this.guid = guid.ToString();
		}
		catch
		{
			Debug.LogWarningFormat( "StampObject : {0} is invalid.", i_guid );
		}
	}
}
