// Stand-in for the Unity engine (not rebuilt): MonoBehaviour, the base of the game's scripts: life cycle messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnableSent;

		// The object became active in the scene (or the script was added to an active object).
		internal void Activate()
		{
			if (!this.awoken)
			{
				this.awoken = true;
				PlayerLoop.Register(this);
				Messages.Call(this, "Awake");
			}
			if (this.enabled && !this.onEnableSent && !this.isDestroyed && this.owner.activeInHierarchy)
			{
				this.onEnableSent = true;
				Messages.Call(this, "OnEnable");
			}
		}

		// The object left the active hierarchy, or the script is being destroyed: coroutines stop, as in Unity.
		internal void Deactivate()
		{
			PlayerLoop.StopCoroutines(this, null);
			if (this.onEnableSent)
			{
				this.onEnableSent = false;
				Messages.Call(this, "OnDisable");
			}
		}

		internal override void EnabledChanged()
		{
			if (!this.awoken || this.isDestroyed || !this.owner.activeInHierarchy)
			{
				return;
			}
			if (this.enabled && !this.onEnableSent)
			{
				this.onEnableSent = true;
				Messages.Call(this, "OnEnable");
			}
			else if (!this.enabled && this.onEnableSent)
			{
				this.onEnableSent = false;
				Messages.Call(this, "OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return this.StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return this.StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Find(this.GetType(), methodName, value != null ? 1 : 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			// As Unity, a method that is not a coroutine is just called.
			IEnumerator routine = method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
			if (routine == null)
			{
				return null;
			}
			return this.StartCoroutine(routine, methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (this.owner == null || !this.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			PlayerLoop.AddCoroutine(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			PlayerLoop.StopCoroutines(this, c => c.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			PlayerLoop.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			PlayerLoop.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.AddInvoke(this, methodName, time);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
