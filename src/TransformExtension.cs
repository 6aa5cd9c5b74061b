/*
 * Extension helpers for Transform: copy local position and scale, reparent with a reset local
 * transform, and change one axis of world position, local position or local scale. Every
 * single-axis setter goes through With, which edits a copy of the Vector3 and writes it back,
 * because Transform's vector properties return copies that cannot be changed in place.
 */
using UnityEngine;

/// <summary>
/// Transform の拡張メソッド
/// </summary>
public static class TransformExtension
{
	/// <summary>
	/// Transform の値の控え
	/// </summary>
	public class TransformValues
	{
		public Vector3 localPosition;
		public Vector3 localScale;
	}

	/// <summary>
	/// 今の値を控える
	/// </summary>
	public static TransformValues ToCopyValues(this Transform i_self)
	{
		// Rotation is not stored, only local position and scale.
		TransformValues values = new TransformValues();
		values.localPosition = i_self.localPosition;
		values.localScale = i_self.localScale;
		return values;
	}

	/// <summary>
	/// 親を付け替え、ローカルの位置・回転・拡縮を初期値にする
	/// </summary>
	public static void SetParentNormalize(this Transform i_self, Transform i_parent)
	{
		// Setting parent keeps the world pose, so the locals are reset afterwards to sit exactly
		// at the parent's origin.
		i_self.parent = i_parent;
		i_self.localPosition = Vector3.zero;
		i_self.localRotation = Quaternion.identity;
		i_self.localScale = Vector3.one;
	}

	public static void SetPositionX(this Transform i_self, float i_x)
	{
		// This changes the world axis; under a rotated or scaled parent, several local components
		// may change.
		i_self.position = With(i_self.position, 0, i_x);
	}

	public static void SetPositionY(this Transform i_self, float i_y)
	{
		i_self.position = With(i_self.position, 1, i_y);
	}

	public static void SetPositionZ(this Transform i_self, float i_z)
	{
		i_self.position = With(i_self.position, 2, i_z);
	}

	public static void SetLocalPositionX(this Transform i_self, float i_x)
	{
		i_self.localPosition = With(i_self.localPosition, 0, i_x);
	}

	public static void SetLocalPositionY(this Transform i_self, float i_y)
	{
		i_self.localPosition = With(i_self.localPosition, 1, i_y);
	}

	public static void SetLocalPositionZ(this Transform i_self, float i_z)
	{
		i_self.localPosition = With(i_self.localPosition, 2, i_z);
	}

	public static void AddLocalPositionX(this Transform i_self, float i_x)
	{
		// Example: a local x of 3 with an offset of 2 becomes 5.
		i_self.SetLocalPositionX(i_self.localPosition.x + i_x);
	}

	public static void AddLocalPositionY(this Transform i_self, float i_y)
	{
		i_self.SetLocalPositionY(i_self.localPosition.y + i_y);
	}

	/// <summary>
	/// 左右反転する
	/// </summary>
	public static void FlipX(this Transform i_self)
	{
		// Negates the current value, so a second call restores the original.
		i_self.SetScaleX(-i_self.localScale.x);
	}

	public static void SetScaleX(this Transform i_self, float i_x)
	{
		i_self.localScale = With(i_self.localScale, 0, i_x);
	}

	public static void SetScaleY(this Transform i_self, float i_y)
	{
		i_self.localScale = With(i_self.localScale, 1, i_y);
	}

	public static void SetScaleZ(this Transform i_self, float i_z)
	{
		i_self.localScale = With(i_self.localScale, 2, i_z);
	}

	/// <summary>
	/// 一つの軸 (0:x 1:y 2:z) だけを替えたベクトル
	/// </summary>
	private static Vector3 With(Vector3 i_vector, int i_axis, float i_value)
	{
		// Vector3's indexer throws for an axis outside 0 to 2.
		i_vector[i_axis] = i_value;
		return i_vector;
	}
}
