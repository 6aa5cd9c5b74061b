// Stand-in for the Unity engine (not rebuilt): the player loop that runs the scripts frame by frame, and the message calls by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private class Pending
		{
			public MonoBehaviour behaviour;
			public string methodName;
			public Object target;
			public float time;
		}

		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Pending> invokes = new List<Pending>();
		private static readonly List<Pending> destroys = new List<Pending>();

		// Set by Application.Quit: the loop ends after the current frame.
		public static bool QuitRequested { get; internal set; }

		internal static void Register(MonoBehaviour behaviour)
		{
			PlayerLoop.behaviours.Add(behaviour);
		}

		internal static void AddCoroutine(Coroutine coroutine)
		{
			PlayerLoop.coroutines.Add(coroutine);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in PlayerLoop.coroutines)
			{
				if (c.owner == (object)owner && (match == null || match(c)))
				{
					c.done = true;
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour behaviour, string methodName, float time)
		{
			PlayerLoop.invokes.Add(new Pending { behaviour = behaviour, methodName = methodName, time = Time.time + time });
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			PlayerLoop.destroys.Add(new Pending { target = target, time = Time.time + delay });
		}

		/// <summary>Runs the given number of frames (or fewer, if Application.Quit is called).</summary>
		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !PlayerLoop.QuitRequested; i++)
			{
				PlayerLoop.RunFrame();
			}
		}

		/// <summary>One frame: Start, Update, Invoke and coroutines, LateUpdate, the cameras' render messages, end-of-frame Destroy, then Time steps.</summary>
		public static void RunFrame()
		{
			PlayerLoop.RunStarts();
			foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
			{
				if (b.started && !b.isDestroyed && b.isActiveAndEnabled)
				{
					Messages.Call(b, "Update");
				}
			}
			foreach (Pending invoke in PlayerLoop.invokes.ToArray())
			{
				if (invoke.time <= Time.time && PlayerLoop.invokes.Remove(invoke) && !invoke.behaviour.isDestroyed)
				{
					Messages.Call(invoke.behaviour, invoke.methodName);
				}
			}
			foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
			{
				if (!c.done && c.IsReady())
				{
					c.Step();
				}
			}
			PlayerLoop.coroutines.RemoveAll(c => c.done);
			PlayerLoop.RunStarts();
			foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
			{
				if (b.started && !b.isDestroyed && b.isActiveAndEnabled)
				{
					Messages.Call(b, "LateUpdate");
				}
			}
			// Each enabled camera renders, drawing nothing: the scripts beside it hear OnPreCull, OnPreRender and OnPostRender.
			foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
			{
				Camera camera = !b.isDestroyed && b.isActiveAndEnabled ? b.GetComponent<Camera>() : null;
				if (camera != null && camera.enabled)
				{
					Messages.Call(b, "OnPreCull");
					Messages.Call(b, "OnPreRender");
					Messages.Call(b, "OnPostRender");
				}
			}
			PlayerLoop.RunGUI(EventType.Layout);
			PlayerLoop.RunGUI(EventType.Repaint);
			foreach (Pending destroy in PlayerLoop.destroys.ToArray())
			{
				if (destroy.time <= Time.time && PlayerLoop.destroys.Remove(destroy))
				{
					PlayerLoop.DestroyNow(destroy.target);
				}
			}
			Time.Advance();
		}

		// OnGUI once for each GUI event of a frame without input: Layout, then Repaint.
		private static void RunGUI(EventType type)
		{
			Event.current = new Event { type = type };
			foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
			{
				if (!b.isDestroyed && b.isActiveAndEnabled)
				{
					Messages.Call(b, "OnGUI");
				}
			}
			Event.current = null;
		}

		// Start, once, before the first Update of each enabled script on an active object.
		private static void RunStarts()
		{
			foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
			{
				if (!b.started && !b.isDestroyed && b.isActiveAndEnabled)
				{
					b.started = true;
					object result = Messages.Call(b, "Start");
					if (result is System.Collections.IEnumerator && b.isActiveAndEnabled)
					{
						b.StartCoroutine((System.Collections.IEnumerator)result);
					}
				}
			}
		}

		/// <summary>Sends OnApplicationQuit to every script, as the player does when it closes.</summary>
		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour b in PlayerLoop.behaviours.ToArray())
			{
				if (!b.isDestroyed)
				{
					Messages.Call(b, "OnApplicationQuit");
				}
			}
		}

		/// <summary>Destroys every object in the scene at once and resets the clock: a clean start for the next test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.SceneObjects())
			{
				if (go.transform.parent == null)
				{
					PlayerLoop.DestroyNow(go);
				}
			}
			PlayerLoop.behaviours.Clear();
			PlayerLoop.coroutines.Clear();
			PlayerLoop.invokes.Clear();
			PlayerLoop.destroys.Clear();
			PlayerLoop.QuitRequested = false;
			Time.Restart();
			Input.Drag(new Vector3[0]);
			Taps.Clear();
		}

		// Runs a change of the hierarchy (active flag, parent) and sends Awake/OnEnable or OnDisable to the objects whose active state it changed.
		internal static void ChangeHierarchy(GameObject go, Action change)
		{
			List<GameObject> subtree = new List<GameObject>();
			PlayerLoop.CollectSubtree(go, subtree);
			bool[] before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++)
			{
				before[i] = subtree[i].activeInHierarchy;
			}
			change();
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject node = subtree[i];
				bool after = node.activeInHierarchy;
				if (after == before[i])
				{
					continue;
				}
				foreach (Component c in node.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.isDestroyed)
					{
						continue;
					}
					if (after && node.activeInHierarchy)
					{
						b.Activate();
					}
					else if (!after)
					{
						b.Deactivate();
					}
				}
			}
		}

		private static void CollectSubtree(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.transform.children)
			{
				PlayerLoop.CollectSubtree(child.gameObject, result);
			}
		}

		// Destroys at once: OnDisable then OnDestroy for the scripts that ran, then the object reads as null.
		internal static void DestroyNow(Object target)
		{
			if (target.isDestroyed)
			{
				return;
			}
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go != null)
			{
				List<GameObject> subtree = new List<GameObject>();
				PlayerLoop.CollectSubtree(go, subtree);
				foreach (GameObject node in subtree)
				{
					foreach (Component c in node.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null)
						{
							b.Deactivate();
						}
					}
				}
				foreach (GameObject node in subtree)
				{
					foreach (Component c in node.components.ToArray())
					{
						PlayerLoop.DestroyComponent(c);
					}
				}
				Transform parent = go.transform.parent;
				if (parent != null)
				{
					parent.children.Remove(go.transform);
				}
				foreach (GameObject node in subtree)
				{
					node.isDestroyed = true;
					GameObject.Forget(node);
				}
			}
			else if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (component != null)
			{
				MonoBehaviour b = component as MonoBehaviour;
				if (b != null)
				{
					b.Deactivate();
				}
				PlayerLoop.DestroyComponent(component);
				if (component.owner != null)
				{
					component.owner.components.Remove(component);
				}
			}
			else
			{
				target.isDestroyed = true;
			}
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				PlayerLoop.StopCoroutines(b, null);
				PlayerLoop.invokes.RemoveAll(p => p.behaviour == (object)b);
				if (b.awoken)
				{
					Messages.Call(b, "OnDestroy");
				}
				PlayerLoop.behaviours.Remove(b);
			}
			c.isDestroyed = true;
		}
	}

	// Unity's message calls: an instance method of any visibility, found by name on the script's class or a base class.
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			MethodInfo found;
			if (Messages.cache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
			}
			Messages.cache[key] = found;
			return found;
		}

		// Calls a message without argument; an exception is logged and the frame goes on.
		internal static object Call(MonoBehaviour target, string name)
		{
			MethodInfo method = Messages.Find(target.GetType(), name, 0);
			return method != null ? Messages.Invoke(target, method, null) : null;
		}

		// SendMessage: a method taking the value (if one is sent), or one taking nothing.
		internal static bool Send(MonoBehaviour target, string name, bool hasValue, object value)
		{
			MethodInfo method = hasValue ? Messages.Find(target.GetType(), name, 1) : null;
			if (method != null && (value == null ? !method.GetParameters()[0].ParameterType.IsValueType : method.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				Messages.Invoke(target, method, new object[] { value });
				return true;
			}
			method = Messages.Find(target.GetType(), name, 0);
			if (method != null)
			{
				Messages.Invoke(target, method, null);
				return true;
			}
			return false;
		}

		private static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}
	}
}
