// Stand-in for the Unity engine (not rebuilt): Bounds, an axis-aligned box by centre and extents.
using System;

namespace UnityEngine
{
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;

		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return this.m_Center; } }

		public Vector3 size { get { return this.m_Extents * 2f; } }

		public Vector3 extents { get { return this.m_Extents; } }

		public Vector3 min { get { return this.m_Center - this.m_Extents; } }

		public Vector3 max { get { return this.m_Center + this.m_Extents; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			this.SetMinMax(Vector3.Min(this.min, point), Vector3.Max(this.max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			this.Encapsulate(bounds.center - bounds.extents);
			this.Encapsulate(bounds.center + bounds.extents);
		}

		public bool Equals(Bounds other) { return this.m_Center.Equals(other.m_Center) && this.m_Extents.Equals(other.m_Extents); }

		public override bool Equals(object other) { return other is Bounds && this.Equals((Bounds)other); }

		public override int GetHashCode() { return this.m_Center.GetHashCode() ^ (this.m_Extents.GetHashCode() << 2); }

		public override string ToString()
		{
			return "Center: " + this.m_Center.ToString() + ", Extents: " + this.m_Extents.ToString();
		}
	}
}
