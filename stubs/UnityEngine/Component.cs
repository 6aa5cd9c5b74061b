// Stand-in for the Unity engine (not rebuilt): Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return this.owner; }
		}

		public Transform transform
		{
			get { return this.owner != null ? this.owner.transform : null; }
		}

		public override string name
		{
			get { return this.owner != null ? this.owner.name : base.name; }
			set
			{
				if (this.owner != null)
				{
					this.owner.name = value;
				}
			}
		}

		/// <summary>
		/// This stub only compares the strings, so a tag that is not defined just gives false;
		/// Unity reports a tag that is not defined as an error.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.owner.tag == tag;
		}

		public Component GetComponent(Type type)
		{
			return this.owner.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return this.owner.GetComponentInChildren<T>();
		}

		public T GetComponentInParent<T>()
		{
			return this.owner.GetComponentInParent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			this.owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			this.owner.SendMessage(methodName, value);
		}
	}
}
