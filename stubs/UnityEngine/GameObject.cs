// Stand-in for the Unity engine (not rebuilt): GameObject, the holder of components in the scene hierarchy, with active state, tags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every live GameObject, scene objects and prefab templates alike, in creation order.
		private static readonly List<GameObject> liveObjects = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		private bool isActiveSelf = true;
		// False for a prefab template (Resources.Load): it is not in the scene, so nothing in it runs.
		internal bool inScene = true;
		// A blank object standing for one the asset holds (Placeholders): Find by path passes it by.
		internal bool isPlaceholder;
		private string objectTag = "Untagged";

		/// <summary>
		/// Any int is kept in this stub, whereas Unity accepts only layers 0 to 31 and reports an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.owner = this;
			this.components.Add(t);
			GameObject.liveObjects.Add(this);
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in GameObject.liveObjects)
			{
				if (go.IsInScene())
				{
					result.Add(go);
				}
			}
			return result;
		}

		internal static void Forget(GameObject go)
		{
			GameObject.liveObjects.Remove(go);
		}

		public Transform transform
		{
			get { return (Transform)this.components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return this.objectTag; }
			// Any string is stored here, whereas Unity throws when the tag is not defined in its
			// tag manager.
			set { this.objectTag = value; }
		}

		internal bool IsInScene()
		{
			Transform root = this.transform.root;
			return root.gameObject.inScene;
		}

		// Active here and in every parent, whether or not in the scene.
		internal bool IsActiveChain()
		{
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				if (!t.gameObject.isActiveSelf)
				{
					return false;
				}
			}
			return true;
		}

		public bool activeInHierarchy
		{
			get { return !this.isDestroyed && this.IsActiveChain() && this.IsInScene(); }
		}

		public bool activeSelf
		{
			get { return this.isActiveSelf; }
		}

		public void SetActive(bool value)
		{
			if (this.isActiveSelf == value)
			{
				return;
			}
			PlayerLoop.ChangeHierarchy(this, () => this.isActiveSelf = value);
		}

		internal void SetActiveQuietly(bool value)
		{
			this.isActiveSelf = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (this.GetComponent(require.m_Type0) == null)
				{
					this.AddComponent(require.m_Type0);
				}
			}
			Component component = GameObject.Construct(componentType, this);
			this.components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && this.activeInHierarchy)
			{
				behaviour.Activate();
			}
			return component;
		}

		// The script's constructor runs with its GameObject already set; an exception in it is logged, as Unity does.
		internal static Component Construct(Type componentType, GameObject owner)
		{
			Component component = (Component)RuntimeHelpers.GetUninitializedObject(componentType);
			component.owner = owner;
			ConstructorInfo constructor = componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				constructor.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in this.components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in this.components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			this.CollectComponents<T>(result);
			return result.ToArray();
		}

		private void CollectComponents<T>(List<T> result)
		{
			foreach (Component c in this.components)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
		}

		// Depth first, this object first; inactive objects are skipped unless asked for.
		private void CollectInChildren<T>(bool includeInactive, List<T> result)
		{
			if (!includeInactive && !this.IsActiveChain())
			{
				return;
			}
			this.CollectComponents<T>(result);
			foreach (Transform child in this.transform.children)
			{
				child.gameObject.CollectInChildren<T>(includeInactive, result);
			}
		}

		public T GetComponentInChildren<T>()
		{
			List<T> result = new List<T>();
			this.CollectInChildren<T>(false, result);
			return result.Count > 0 ? result[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> result = new List<T>();
			this.CollectInChildren<T>(false, result);
			return result.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = this.transform; t != null; t = t.parent)
			{
				if (t.gameObject.IsActiveChain())
				{
					T found = t.gameObject.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			this.Send(methodName, false, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			this.Send(methodName, true, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.Send(methodName, false, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			this.Send(methodName, true, value, options);
		}

		private void Send(string methodName, bool hasValue, object value, SendMessageOptions options)
		{
			bool received = false;
			if (this.activeInHierarchy)
			{
				foreach (Component c in this.components.ToArray())
				{
					MonoBehaviour behaviour = c as MonoBehaviour;
					if (behaviour != null && !behaviour.isDestroyed && Messages.Send(behaviour, methodName, hasValue, value))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (go.activeInHierarchy && !go.isPlaceholder && go.MatchesPath(parts, fromRoot))
				{
					return go;
				}
			}
			return null;
		}

		internal bool MatchesPath(string[] parts, bool fromRoot)
		{
			Transform t = this.transform;
			int i = parts.Length - 1;
			for (; i >= 0 && parts[i].Length > 0; i--)
			{
				if (t == null || t.name != parts[i])
				{
					return false;
				}
				t = t.parent;
			}
			return !fromRoot || t == null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (go.activeInHierarchy && go.objectTag == tag)
				{
					return go;
				}
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
