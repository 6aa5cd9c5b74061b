using UnityEngine;

/// <summary>
/// Lightning.
/// </summary>
public class LightningSubEffect : MonoBehaviour
{
	
}
