// Stand-in for the bloom camera image effect (a renderer, not rebuilt): a component that keeps its settings and draws nothing.
using UnityEngine;

public class BloomEffect : MonoBehaviour
{
	public float threshold = 0.8f;
	public float intensity = 1f;
}
