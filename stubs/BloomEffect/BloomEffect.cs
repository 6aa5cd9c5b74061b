// Stand-in for the bloom camera image effect (a renderer, not rebuilt): a component that draws nothing.
using UnityEngine;

public class BloomEffect : MonoBehaviour
{
}
