/*
 * Forwards Unity's pre-cull, pre-render and post-render callbacks for the attached Camera to C#
 * events, so other code can react to this camera's rendering without its own component. Each
 * callback returns early when nothing is subscribed.
 */
using System;
using UnityEngine;

/// <summary>
/// MonoBehaviour that exposes camera rendering events
/// </summary>
[RequireComponent (typeof (Camera))]
public class CameraRenderHandler : MonoBehaviour
{

  void OnPreCull ()
  {
    // Invoking an event with no subscribers would throw a NullReferenceException, so this check is
    // required; the same pattern guards the other two callbacks.
    if (this.onPreCullEvent == null)
      return;

    this.onPreCullEvent ();
  }

  void OnPreRender ()
  {
    if (this.onPreRenderEvent == null)
      return;

    this.onPreRenderEvent ();
  }

  void OnPostRender ()
  {
    if (this.onPostRenderEvent == null)
      return;

    this.onPostRenderEvent ();
  }

  event Action onPreCullEvent;
  /// <summary>
  /// The public accessors only add or remove handlers, so outside code can subscribe but only this
  /// class can raise the event.
  /// </summary>
  public event Action OnPreCullEvent {
    add {
      this.onPreCullEvent += value;
    }
    remove {
      this.onPreCullEvent -= value;
    }
  }

  event Action onPreRenderEvent;
  public event Action OnPreRenderEvent {
    add {
      this.onPreRenderEvent += value;
    }
    remove {
      this.onPreRenderEvent -= value;
    }
  }

  event Action onPostRenderEvent;
  public event Action OnPostRenderEvent {
    add {
      this.onPostRenderEvent += value;
    }
    remove {
      this.onPostRenderEvent -= value;
    }
  }
}
