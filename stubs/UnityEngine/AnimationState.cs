// Stand-in for the Unity engine (not rebuilt): AnimationState, one clip on an Animation component: whether it plays, its time, speed and wrap mode.
namespace UnityEngine
{
	public class AnimationState
	{
		internal readonly Animation owner;

		private float stateTime;

		// While the state fades out after a cross-fade: the Time.time at which it stops.
		internal float fadeOutEnd = float.PositiveInfinity;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			this.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public AnimationClip clip { get; }

		internal string name { get; }

		internal bool enabled;

		public float speed { get; set; } = 1f;

		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return this.clip != null ? this.clip.length : 0f; }
		}

		public float time
		{
			get
			{
				this.owner.Advance();
				return this.stateTime;
			}
			set
			{
				this.owner.Advance();
				this.stateTime = value;
			}
		}

		internal AnimationState CopyFor(Animation animation)
		{
			AnimationState copy = new AnimationState(animation, this.clip, this.name);
			copy.speed = this.speed;
			copy.wrapMode = this.wrapMode;
			return copy;
		}

		internal void Stop()
		{
			this.enabled = false;
			this.stateTime = 0f;
			this.fadeOutEnd = float.PositiveInfinity;
		}

		// Moves a playing state on by deltaTime seconds of the component's clock. A state that does
		// not loop stops, rewound, when it runs past its end; a fading one stops when its fade ends.
		internal void Advance(float deltaTime, WrapMode componentWrapMode)
		{
			if (!this.enabled)
			{
				return;
			}
			if (Time.time >= this.fadeOutEnd)
			{
				this.Stop();
				return;
			}
			this.stateTime += deltaTime * this.speed;
			WrapMode mode = this.wrapMode != WrapMode.Default ? this.wrapMode : componentWrapMode;
			if (mode != WrapMode.Loop && (this.speed >= 0f ? this.stateTime >= this.length : this.stateTime <= 0f))
			{
				this.Stop();
			}
		}
	}
}
