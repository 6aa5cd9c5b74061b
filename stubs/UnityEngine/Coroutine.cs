// Stand-in for the Unity engine (not rebuilt): Coroutine and the yield instructions it waits on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		// What the routine waits on: null for the next frame, else a condition checked every frame.
		private int yieldFrame;
		private float resumeTime;
		private Func<bool> condition;
		private readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal bool IsReady()
		{
			if (this.condition != null)
			{
				return this.condition();
			}
			return Time.frameCount > this.yieldFrame && Time.time >= this.resumeTime;
		}

		// Runs the routine up to its next yield; a nested routine or a finished one continues at once.
		internal void Step()
		{
			while (!this.done)
			{
				object current;
				try
				{
					if (!this.routine.MoveNext())
					{
						this.Finish();
						return;
					}
					current = this.routine.Current;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					this.Finish();
					return;
				}
				this.condition = null;
				this.yieldFrame = Time.frameCount;
				this.resumeTime = 0f;
				if (current is IEnumerator && !(current is Coroutine))
				{
					current = this.owner.StartCoroutine((IEnumerator)current);
					if (current == null)
					{
						continue;
					}
				}
				Coroutine inner = current as Coroutine;
				WaitForSeconds wait = current as WaitForSeconds;
				WWW www = current as WWW;
				AsyncOperation operation = current as AsyncOperation;
				if (inner != null)
				{
					if (inner.done)
					{
						continue;
					}
					inner.waiters.Add(this);
					this.condition = () => inner.done;
				}
				else if (wait != null)
				{
					this.resumeTime = Time.time + wait.seconds;
				}
				else if (www != null)
				{
					this.condition = () => www.isDone;
				}
				else if (operation != null)
				{
					this.condition = () => operation.isDone;
				}
				return;
			}
		}

		internal void Finish()
		{
			this.done = true;
			foreach (Coroutine waiter in this.waiters)
			{
				if (!waiter.done && waiter.owner)
				{
					waiter.Step();
				}
			}
			this.waiters.Clear();
		}
	}
}
