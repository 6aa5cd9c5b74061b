/*
 * Wraps this object's own Transform with setters and getters for world position, world and local
 * Euler rotation, and local scale, either one axis at a time or as whole vectors. Each single-axis
 * setter reads the other two components back from the transform and writes a fresh Vector3,
 * because Vector3 is a struct and a component of transform.position cannot be assigned in place.
 * Position is world space, while scale is always localScale.
 */
using UnityEngine;

public class SuperGameObject : MonoBehaviour {

public void moveTo( float x, float y, float z )
{
  transform.position = new Vector3(x, y, z);
}
/// <summary>
/// Adds the offset to the world position, for example (1,2,3) moved by (0,1,0) becomes (1,3,3).
/// </summary>
public void moveBy( float x, float y, float z)
{
  transform.position += new Vector3(x, y, z);
}

public void rotateTo( float x, float y, float z )
{
  transform.eulerAngles = new Vector3(x, y, z);
}

/// <summary>
/// Adds to the Euler angles read back from the rotation, so the triple stored afterwards may differ
/// from the sum while still describing the same rotation.
/// </summary>
public void rotateBy( float x, float y, float z )
{
  transform.eulerAngles += new Vector3(x, y, z);
}

public void scaleTo( float x, float y, float z )
{
  transform.localScale = new Vector3(x, y, z);
}

/// <summary>
/// Scales additively rather than multiplying, so a scale of (2,2,2) grown by (1,1,1) becomes
/// (3,3,3).
/// </summary>
public void scaleBy( float x, float y, float z )
{
  transform.localScale += new Vector3(x, y, z);
}
public float x
{
  set {
    transform.position = new Vector3(value, transform.position.y, transform.position.z);
  }
  get {
    return transform.position.x;
  }
}

public float y
{
  set {
    transform.position = new Vector3(transform.position.x, value, transform.position.z);
  }
  get {
    return transform.position.y;
  }
}

public float z
{
  set {
    transform.position = new Vector3(transform.position.x, transform.position.y, value);
  }
  get {
    return transform.position.z;
  }
}

public float rotationX
{
  set {
    transform.eulerAngles = new Vector3(value, transform.eulerAngles.y, transform.eulerAngles.z);
  }
  // Unity returns Euler angles normalized to 0–360, so setting -30 reads back as 330.
  get {
    return transform.eulerAngles.x;;
  }
}

public float rotationY
{
  set {
    transform.eulerAngles = new Vector3(transform.eulerAngles.x, value, transform.eulerAngles.z);
  }
  get {
    return transform.eulerAngles.y;;
  }
}

public float rotationZ
{
  set {
    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, value);
  }
  get {
    return transform.eulerAngles.z;;
  }
}
 
public float localRotationX
{
  set {
    transform.localEulerAngles = new Vector3(value, transform.localEulerAngles.y, transform.localEulerAngles.z);
  }
  get {
    return transform.localEulerAngles.x;;
  }
}

public float localRotationY
{
  set {
    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, value, transform.localEulerAngles.z);
  }
  get {
    return transform.localEulerAngles.y;;
  }
}

public float localRotationZ
{
  set {
    transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, value);
  }
  get {
    return transform.localEulerAngles.z;;
  }
}

public float scaleX
{
  set {
    transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z);
  }
  get {
    return transform.localScale.x;;
  }
}

public float scaleY
{
  set {
    transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z);
  }
  get {
    return transform.localScale.y;;
  }
}

public float scaleZ
{
  set {
    transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, value);
  }
  get {
    return transform.localScale.z;;
  }
}

	/// <summary>
	/// Whole-vector forms of scaleX/Y/Z and the rotation axes, with the same world or local space
	/// as their per-axis counterparts.
	/// </summary>
	public Vector3 scale{
		set{
			transform.localScale = value;
		}
		get{
			return transform.localScale;
		}
	}
	public Vector3 rotation{
		set{
			transform.eulerAngles = value;
		}
		get{
			return transform.eulerAngles;
		}
	}
	public Vector3 localRotation{
		set{
			transform.localEulerAngles = value;
		}
		get{
			return transform.localEulerAngles;
		}
	}
	
	
	
}
