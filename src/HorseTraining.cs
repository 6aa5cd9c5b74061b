using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour of its own.
/// </summary>
public class HorseTraining : HorseBase {
	//---------------------------------------------
	// プロトタイプ宣言
	//---------------------------------------------
	//implements MonoBehaviour.
	void Start () {}
	
	//implements MonoBehaviour.
	void Update () {
	}
}
