// Stand-in for NGUI (not in the repository, not served by a registry): UIRoot, marks the top of a UI hierarchy (its transform gives the UI's space).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
