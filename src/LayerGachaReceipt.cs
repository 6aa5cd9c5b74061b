/*
 * Declares an empty MonoBehaviour component that defines no state or behaviour.
 */
using UnityEngine;

public class LayerGachaReceipt : MonoBehaviour {

}
