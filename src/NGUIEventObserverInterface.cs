using UnityEngine;

/// <summary>
/// Base of the objects that observe the NGUI events of their collision objects: the collider
/// that NGUI hits forwards each event to the observer by SendMessage as RedirectedOnClick,
/// RedirectedOnPress(bool), RedirectedOnDragStart and so on (see NGUIButtonMessageObserver), and the
/// observer handles them in private methods of those names.
/// </summary>
public abstract class NGUIEventObserverInterface : MonoBehaviour
{
}
