// Stand-in for the Unity engine (not rebuilt): Animation, the legacy animation component. Clips have no curves, so nothing moves; the states play, fade,
// loop and stop on the game clock as in Unity, worked out from Time.time whenever they are asked. Events added to clips are kept, not sent.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private List<AnimationState> stateList = new List<AnimationState>();

		private float advancedTo;

		// The clips the asset gives the component (its Animations list), each a state named after its clip.
		[SerializeField]
		private AnimationClip[] animations = new AnimationClip[0];

		// The default clip, played by Play() without a name.
		public AnimationClip clip { get; set; }

		public bool playAutomatically { get; set; } = true;

		// Used by the states that have no wrap mode of their own.
		public WrapMode wrapMode { get; set; }

		// A copy made by Instantiate starts out with the original's list: it takes the clips and
		// settings, as Unity's copy does, in states of its own.
		private List<AnimationState> states
		{
			get
			{
				foreach (AnimationClip clip in this.animations)
				{
					this.stateList.Add(new AnimationState(this, clip, clip.name));
				}
				this.animations = new AnimationClip[0];
				if (this.stateList.Count > 0 && this.stateList[0].owner != this)
				{
					this.stateList = this.stateList.ConvertAll(s => s.CopyFor(this));
				}
				return this.stateList;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				this.Advance();
				return this.states.Find(s => s.name == name);
			}
		}

		public bool isPlaying
		{
			get
			{
				this.Advance();
				return this.states.Exists(s => s.enabled);
			}
		}

		// Brings the states up to the present. Time does not pass for a disabled component or one
		// on an inactive object, as far as that can be told when asked.
		internal void Advance()
		{
			float deltaTime = Time.time - this.advancedTo;
			this.advancedTo = Time.time;
			if (deltaTime <= 0f || !this.isActiveAndEnabled)
			{
				return;
			}
			foreach (AnimationState state in this.states)
			{
				state.Advance(deltaTime, this.wrapMode);
			}
		}

		// Adds the clip under the name, replacing a state of the same name.
		public void AddClip(AnimationClip clip, string newName)
		{
			this.Advance();
			this.states.RemoveAll(s => s.name == newName);
			this.states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			this.states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this.states.Find(s => s.name == name);
			return state != null ? state.clip : null;
		}

		// Plays the state from its current time and stops all the others at once.
		public bool Play(string animation)
		{
			this.Advance();
			AnimationState target = this.states.Find(s => s.name == animation);
			if (target == null)
			{
				return false;
			}
			foreach (AnimationState state in this.states)
			{
				if (state != target)
				{
					state.Stop();
				}
			}
			target.enabled = true;
			target.fadeOutEnd = float.PositiveInfinity;
			return true;
		}

		// Plays the state and lets the others play on until they have faded out over fadeLength seconds.
		public void CrossFade(string animation, float fadeLength)
		{
			this.Advance();
			AnimationState target = this.states.Find(s => s.name == animation);
			if (target == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			foreach (AnimationState state in this.states)
			{
				if (state != target && state.enabled)
				{
					state.fadeOutEnd = Mathf.Min(state.fadeOutEnd, Time.time + fadeLength);
				}
			}
			target.enabled = true;
			target.fadeOutEnd = float.PositiveInfinity;
		}

		// Stops every state and rewinds it.
		public void Stop()
		{
			foreach (AnimationState state in this.states)
			{
				state.Stop();
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}
	}
}
