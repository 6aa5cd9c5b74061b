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
		i_self.parent = i_parent;
		i_self.localPosition = Vector3.zero;
		i_self.localRotation = Quaternion.identity;
		i_self.localScale = Vector3.one;
	}

	public static void SetPositionX(this Transform i_self, float i_x)
	{
		Vector3 position = i_self.position;
		position.x = i_x;
		i_self.position = position;
	}

	public static void SetPositionY(this Transform i_self, float i_y)
	{
		Vector3 position = i_self.position;
		position.y = i_y;
		i_self.position = position;
	}

	public static void SetPositionZ(this Transform i_self, float i_z)
	{
		Vector3 position = i_self.position;
		position.z = i_z;
		i_self.position = position;
	}

	public static void SetLocalPositionX(this Transform i_self, float i_x)
	{
		Vector3 position = i_self.localPosition;
		position.x = i_x;
		i_self.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform i_self, float i_y)
	{
		Vector3 position = i_self.localPosition;
		position.y = i_y;
		i_self.localPosition = position;
	}

	public static void SetLocalPositionZ(this Transform i_self, float i_z)
	{
		Vector3 position = i_self.localPosition;
		position.z = i_z;
		i_self.localPosition = position;
	}

	public static void AddLocalPositionX(this Transform i_self, float i_x)
	{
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
		i_self.SetScaleX(-i_self.localScale.x);
	}

	public static void SetScaleX(this Transform i_self, float i_x)
	{
		Vector3 scale = i_self.localScale;
		scale.x = i_x;
		i_self.localScale = scale;
	}

	public static void SetScaleY(this Transform i_self, float i_y)
	{
		Vector3 scale = i_self.localScale;
		scale.y = i_y;
		i_self.localScale = scale;
	}

	public static void SetScaleZ(this Transform i_self, float i_z)
	{
		Vector3 scale = i_self.localScale;
		scale.z = i_z;
		i_self.localScale = scale;
	}
}
