// Stand-in for the Unity engine (not rebuilt): Matrix4x4, a 4x4 transform matrix (column vectors, as Unity).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		// mRC: row R, column C.
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			this.m00 = column0.x;
			this.m10 = column0.y;
			this.m20 = column0.z;
			this.m30 = column0.w;
			this.m01 = column1.x;
			this.m11 = column1.y;
			this.m21 = column1.z;
			this.m31 = column1.w;
			this.m02 = column2.x;
			this.m12 = column2.y;
			this.m22 = column2.z;
			this.m32 = column2.w;
			this.m03 = column3.x;
			this.m13 = column3.y;
			this.m23 = column3.z;
			this.m33 = column3.w;
		}

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		// Index in column order: 0..3 is the first column.
		public float this[int index]
		{
			get
			{
				switch (index)
				{
				case 0: return this.m00;
				case 1: return this.m10;
				case 2: return this.m20;
				case 3: return this.m30;
				case 4: return this.m01;
				case 5: return this.m11;
				case 6: return this.m21;
				case 7: return this.m31;
				case 8: return this.m02;
				case 9: return this.m12;
				case 10: return this.m22;
				case 11: return this.m32;
				case 12: return this.m03;
				case 13: return this.m13;
				case 14: return this.m23;
				case 15: return this.m33;
				default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
				case 0: this.m00 = value; break;
				case 1: this.m10 = value; break;
				case 2: this.m20 = value; break;
				case 3: this.m30 = value; break;
				case 4: this.m01 = value; break;
				case 5: this.m11 = value; break;
				case 6: this.m21 = value; break;
				case 7: this.m31 = value; break;
				case 8: this.m02 = value; break;
				case 9: this.m12 = value; break;
				case 10: this.m22 = value; break;
				case 11: this.m32 = value; break;
				case 12: this.m03 = value; break;
				case 13: this.m13 = value; break;
				case 14: this.m23 = value; break;
				case 15: this.m33 = value; break;
				default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return default(Matrix4x4); } }

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4(new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 1f, 0f), new Vector4(0f, 0f, 0f, 1f)); }
		}

		// Translation * rotation * scale: scales, then rotates, then moves a point.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 cx = q * new Vector3(s.x, 0f, 0f);
			Vector3 cy = q * new Vector3(0f, s.y, 0f);
			Vector3 cz = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4(new Vector4(cx.x, cx.y, cx.z, 0f), new Vector4(cy.x, cy.y, cy.z, 0f), new Vector4(cz.x, cz.y, cz.z, 0f), new Vector4(pos.x, pos.y, pos.z, 1f));
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 result = zero;
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					result[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return result;
		}

		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++)
			{
				if (!this[i].Equals(other[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override bool Equals(object other) { return other is Matrix4x4 && this.Equals((Matrix4x4)other); }

		/// <summary>
		/// The value differs from Unity's, which combines the hash codes of the four columns
		/// instead.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;
			for (int i = 0; i < 16; i++)
			{
				hash = hash * 31 + this[i].GetHashCode();
			}
			return hash;
		}

		public override string ToString()
		{
			string s = "";
			for (int r = 0; r < 4; r++)
			{
				s += string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
			}
			return s;
		}
	}
}
