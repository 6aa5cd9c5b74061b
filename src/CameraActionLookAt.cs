/*
 * Turns the camera toward a target transform's position shifted by lookAtOffset, on the state
 * machine's Begin and Update and, in edit mode, from OnGUI. With no target assigned, the rotation
 * is left unchanged.
 */
using UnityEngine;

/// <summary>
/// カメラに特定物を注視する能力を付与するクラス
/// </summary>

[ExecuteInEditMode]
public class CameraActionLookAt : CameraAction
{
	// 注視ターゲット
	public Transform lookAtTargetTransform;

	// 影響するズレ
	public Vector3 lookAtOffset = Vector3.zero;

	/// <summary>
	/// アクションに対する状態定義を行うのでオーバーライドする
	/// </summary>
	protected override void State_Action()
	{
		stateMachine.Begin = () =>
		{
			UpdateLookAt();
		};

		stateMachine.Update = () =>
		{
			UpdateLookAt();
		};
	}

	private void UpdateLookAt()
	{
		// ターゲットがなければ何もしない　※エラー回避
		if (lookAtTargetTransform == null)
		{
			return;
		}

		// 回転計算された座標
		var targetPosition = lookAtTargetTransform.position;
		targetPosition += lookAtOffset;

		// 相対座標にオフセット位置を加算
		transform.LookAt(targetPosition);
	}

	private void OnGUI()
	{
		if (editMode)
		{
			UpdateLookAt();
		}
	}
}
