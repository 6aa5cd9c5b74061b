using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// object fade manager
public class SceneFader : MonoBehaviour {

  /// <summary>
  /// IS_FADING and ALREADY_FADE_END mean the request was ignored and the callback will not be
  /// called.
  /// </summary>
  public enum E_FADE_START_STATUS {
    OK,
    IS_FADING,
    ALREADY_FADE_END,
  }

  public enum E_FADE_TYPE {
    NONE  = -1,
    OUT   = 0,
    IN    = 1,
  }

  // fade plane
  private GameObject fadePlane = null;

  // fade sprite
  private GameObject fadeSprite = null;

  // fade color
  private Color fadeColor = Color.black;

  // fade type
  private E_FADE_TYPE fadeType = E_FADE_TYPE.NONE;

  // fading time
  private float fadingTime = 0.0f;

  // fade time
  private float fadeTime = 0.0f;

  // fade rate
  private float fadeRate = 0.0f;

  // fade finished callback
  private System.Action fadeFinishedCallback = null;

  // is fading
  private bool isFading = false;

  public bool IsFading {
    get {
      return isFading;
    }
  }

  // destroy
  void OnDestroy() {

    // delete fade plane
    if (fadePlane != null)
      Destroy(fadePlane);
  }

  // fade start
  public E_FADE_START_STATUS FadeStart(Color i_fadeColor, float i_fadeTime, E_FADE_TYPE i_fadeType, System.Action i_callback = null) {
    return FadeStart(this.transform, i_fadeColor, i_fadeTime, i_fadeType, i_callback);
  }

  // fade start
  public E_FADE_START_STATUS FadeStart(Transform i_parent, Color i_fadeColor, float i_fadeTime, E_FADE_TYPE i_fadeType, System.Action i_callback = null) {

    // is fading
    if (isFading) {
      return E_FADE_START_STATUS.IS_FADING;
    }

    // already fade
    if (fadeType == i_fadeType) {
      return E_FADE_START_STATUS.ALREADY_FADE_END;
    }

    // create fade plane
    if (fadePlane == null) {
      // The plane is built once and reused; later calls ignore i_parent because it is already
      // parented.
      fadePlane = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonFadePlane"));
      fadePlane.name    = "SceneFader";
      fadeSprite        = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
      fadePlane.transform.SetParent(i_parent);
      fadePlane.transform.localScale = Vector3.one;
      // Large negative z places the plane in front of other NGUI content under the same parent.
      fadePlane.transform.localPosition = new Vector3(0.0f, 0.0f, -890.0f);
    }
    
    fadeColor = i_fadeColor;
    fadingTime = 0.0f;
    fadeRate = 0.0f;
    fadeTime = i_fadeTime;
    fadeFinishedCallback = i_callback;
    fadeType = i_fadeType;
    
    // Zero or negative duration jumps to the end state and calls the callback synchronously.
    if(fadeTime <= 0.0f) {
      // set fade color
      UpdateFadeColor(1.0f);
      FadingFinished();
    } else {
      StartCoroutine("FadeCoroutine");
    }

    return E_FADE_START_STATUS.OK;
  }

  // fade coroutine
  IEnumerator FadeCoroutine() {

    isFading = true;

    // Loops while rate is at most 1, e.g. a 0.5 s fade at 60 fps runs about 31 frames before the
    // final exact update.
    while (fadeRate <= 1.0f) {
      fadingTime += Time.deltaTime;
      fadeRate = fadingTime / fadeTime;

      // set fade color
      UpdateFadeColor(fadeRate);

      yield return null;
    }
    
    // last update
    UpdateFadeColor(1.0f);

    FadingFinished();
  }

  // update fade color
  void UpdateFadeColor(float i_rate) {

    float alpha = i_rate;
    if (fadeType == E_FADE_TYPE.IN) {
      // IN runs alpha from 1 to 0, OUT from 0 to 1.
      alpha = Mathf.Clamp(1.0f - i_rate, 0.0f, 1.0f);
    }
    else {
      alpha = Mathf.Clamp(i_rate, 0.0f, 1.0f);
    }

    // change fade sprite color
    if (fadeSprite != null) {
      NGUISupport.changeSpriteColor(fadeSprite, new Color(fadeColor.r, fadeColor.g, fadeColor.b, alpha));
    }
  }

  // fading finished
  void FadingFinished() {
    isFading = false;

    if (fadeFinishedCallback != null) {
      System.Action callback = fadeFinishedCallback;
      // Cleared before calling, so a callback that starts a new fade keeps its new callback.
      fadeFinishedCallback = null;
      callback();
    }
  }
}
