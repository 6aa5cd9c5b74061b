using UnityEngine;

/// <summary>
/// ピンチ操作：タッチ点の計算
/// </summary>
public partial class UIPinch
{
	/// <summary>
	/// 1点目から2点目のタッチ位置へのベクトルを求める
	/// </summary>
	/// <param name="o_vector">求めたベクトル</param>
	/// <returns>2点以上タッチされていれば true</returns>
	private bool CalculateTouch2PointVector(ref Vector2 o_vector)
	{
		if (Input.touchCount < 2)
		{
			return false;
		}
		o_vector = Input.GetTouch(1).position - Input.GetTouch(0).position;
		return true;
	}
}
