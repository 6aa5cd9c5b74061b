/*
 * Declares a scene type that adds nothing to SceneBase's behaviour.
 */
using UnityEngine;

public class SceneRaceStart : SceneBase {
}
