// Stand-in for the Unity engine (not rebuilt): Transform, position, rotation and scale of a GameObject and its place in the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return this.parentTransform; }
			set { this.SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			this.SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == this.parentTransform)
			{
				return;
			}
			for (Transform t = parent; t != null; t = t.parentTransform)
			{
				if (t == (object)this)
				{
					Debug.LogError("Cannot make a transform its own parent or a parent of its parent.");
					return;
				}
			}
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			Vector3 worldScale = this.lossyScale;
			PlayerLoop.ChangeHierarchy(this.gameObject, () =>
			{
				if (this.parentTransform != null)
				{
					this.parentTransform.children.Remove(this);
				}
				this.parentTransform = parent;
				if (parent != null)
				{
					parent.children.Add(this);
				}
			});
			if (worldPositionStays)
			{
				this.position = worldPosition;
				this.rotation = worldRotation;
				this.m_localScale = parent == null ? worldScale : Transform.Divide(worldScale, parent.lossyScale);
			}
		}

		// Parenting while a copy is built, before anything in it runs.
		internal void AttachQuietly(Transform parent)
		{
			this.parentTransform = parent;
			parent.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(this.children).GetEnumerator();
		}

		public int GetSiblingIndex()
		{
			// A transform without a parent gives 0 in this stub, while Unity gives its place among
			// the scene's root objects.
			return this.parentTransform != null ? this.parentTransform.children.IndexOf(this) : 0;
		}

		public void SetSiblingIndex(int index)
		{
			// Without a parent this stub returns and changes nothing, while Unity moves the
			// transform among the scene's root objects.
			if (this.parentTransform == null)
			{
				return;
			}
			List<Transform> siblings = this.parentTransform.children;
			siblings.Remove(this);
			siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
		}

		// A path of child names separated by '/', relative to this transform; inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					// This stub passes over children whose game object has isPlaceholder set,
					// unlike Unity's Find, which matches any child of that name.
					if (child.name == part && !child.gameObject.isPlaceholder)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Vector3 localPosition
		{
			get { return this.m_localPosition; }
			set { this.m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return this.m_localRotation; }
			set { this.m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return this.m_localScale; }
			set { this.m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return this.m_localRotation.eulerAngles; }
			set { this.m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return this.parentTransform != null ? this.parentTransform.TransformPoint(this.m_localPosition) : this.m_localPosition; }
			set { this.m_localPosition = this.parentTransform != null ? this.parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return this.parentTransform != null ? this.parentTransform.rotation * this.m_localRotation : this.m_localRotation; }
			set { this.m_localRotation = this.parentTransform != null ? Quaternion.Inverse(this.parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// This stub multiplies the parent's lossyScale by the local scale axis by axis and
			// ignores every rotation. Unity derives lossyScale from the world matrix, so under a
			// rotated parent with uneven scale its axes differ from this product.
			get { return this.parentTransform != null ? Vector3.Scale(this.parentTransform.lossyScale, this.m_localScale) : this.m_localScale; }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = this.m_localPosition + this.m_localRotation * Vector3.Scale(this.m_localScale, position);
			return this.parentTransform != null ? this.parentTransform.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = this.parentTransform != null ? this.parentTransform.InverseTransformPoint(position) : position;
			return Transform.Divide(Quaternion.Inverse(this.m_localRotation) * (p - this.m_localPosition), this.m_localScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			this.position += this.rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			this.Translate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			this.m_localRotation = this.m_localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Transform target)
		{
			this.LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - this.position;
			if (direction != Vector3.zero)
			{
				this.rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}

		// Component-wise division; a zero scale gives zero rather than infinity.
		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}
	}
}
