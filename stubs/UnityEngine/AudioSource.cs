// Stand-in for the Unity engine (not rebuilt): AudioSource, which plays nothing but keeps its settings and counts as playing until its clip would have ended.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool playing;

		// When the clip starts (or would start, after a delay), in Time.unscaledTime seconds (sound does not follow the time scale).
		private float startTime;

		private float oneShotEndTime;

		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public float pitch { get; set; } = 1f;

		public bool loop { get; set; }

		public bool ignoreListenerPause { get; set; }

		public bool ignoreListenerVolume { get; set; }

		// True while a clip is playing or waiting for its delay, and while a one-shot sound lasts.
		public bool isPlaying
		{
			get
			{
				if (Time.unscaledTime < this.oneShotEndTime)
				{
					return true;
				}
				if (!this.playing || this.clip == null)
				{
					return false;
				}
				float played = (Time.unscaledTime - this.startTime) * Mathf.Abs(this.pitch);
				return this.loop || played < this.clip.length;
			}
		}

		public void Play()
		{
			this.PlayDelayed(0f);
		}

		// delay counts in samples of 44.1 kHz, as Unity's obsolete overload does.
		public void Play(ulong delay)
		{
			this.PlayDelayed(delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			this.playing = true;
			this.startTime = Time.unscaledTime + delay;
		}

		// Stops the clip and the one-shot sounds.
		public void Stop()
		{
			this.playing = false;
			this.oneShotEndTime = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
			{
				this.oneShotEndTime = Mathf.Max(this.oneShotEndTime, Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(this.pitch), 0.01f));
			}
		}
	}
}
