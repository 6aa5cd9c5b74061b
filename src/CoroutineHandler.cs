/*
 * Lets code without its own MonoBehaviour start coroutines by running them on the CoroutineHandler
 * held in SingletonMonoBehaviour's Instance.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHandler : SingletonMonoBehaviour<CoroutineHandler>
{
  #region Public Static Methods

  public static Coroutine StartStaticCoroutine(IEnumerator i_coroutine) {
    return SingletonMonoBehaviour<CoroutineHandler>.Instance.StartCoroutine(i_coroutine);
  }
  #endregion
}
