// Stand-in for the Unity engine (not rebuilt): UnityEngine.Object, the base of every engine object, with Unity's "fake null" for destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId;
		private int instanceId = --Object.nextInstanceId;
		private string objectName = string.Empty;
		// Set when the object is destroyed; from then on it compares equal to null, as in Unity.
		internal bool isDestroyed;

		public HideFlags hideFlags { get; set; }

		public virtual string name
		{
			// Still returns the name after the object is destroyed, whereas Unity throws a
			// MissingReferenceException when a destroyed object's name is read.
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		// Instantiate of an asset that is not a GameObject: a copy of its fields under a new id.
		internal Object CloneObject()
		{
			Object copy = (Object)this.MemberwiseClone();
			copy.instanceId = --Object.nextInstanceId;
			return copy;
		}

		public override int GetHashCode()
		{
			return this.instanceId;
		}

		public override bool Equals(object other)
		{
			Object otherObject = other as Object;
			if (other != null && (object)otherObject == null)
			{
				return false;
			}
			return Object.CompareObjects(this, otherObject);
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.isDestroyed;
		}

		private static bool CompareObjects(Object a, Object b)
		{
			if ((object)a == null)
			{
				return !Object.IsAlive(b);
			}
			if ((object)b == null)
			{
				return !Object.IsAlive(a);
			}
			return (object)a == (object)b;
		}

		public static bool operator ==(Object x, Object y)
		{
			return Object.CompareObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !Object.CompareObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return Object.IsAlive(exists);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, false, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, null, null);
		}

		public static void Destroy(Object obj)
		{
			Object.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (Object.IsAlive(obj))
			{
				PlayerLoop.ScheduleDestroy(obj, t);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (Object.IsAlive(obj))
			{
				PlayerLoop.DestroyNow(obj);
			}
		}

		public static void DestroyObject(Object obj)
		{
			Object.Destroy(obj, 0f);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Scenes are never unloaded here, so every object already survives.
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Object.FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = Object.FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0
	}
}
