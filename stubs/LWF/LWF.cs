// Stand-in for the LWF Flash-animation runtime (a renderer, not rebuilt): a movie is a timeline of frames that plays on the engine's frames and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace LWF
{
	/// <summary>What a loaded file gives: its name and a fixed one-second timeline (the data is not read).</summary>
	public class Data
	{
		public string name;
		public int frameRate = 30;
		public int totalFrames = 30;
	}

	/// <summary>A timeline: it starts playing at frame 1 and stops on its last frame.</summary>
	public class Movie
	{
		public int currentFrame = 1;
		public int totalFrames;
		public bool playing = true;
		public float x;
		public float y;

		public void Play()
		{
			this.playing = true;
		}

		public void Stop()
		{
			this.playing = false;
		}
	}

	public class LWF
	{
		public Data data;
		public Movie rootMovie;

		/// <summary>Time played on the root movie, in seconds; 0 is its first frame.</summary>
		public float progress;

		public LWF(Data data)
		{
			this.data = data;
			this.rootMovie = new Movie { totalFrames = data.totalFrames };
		}

		/// <summary>Advances the root movie by the time given.</summary>
		public void Exec(float tick)
		{
			if (!this.rootMovie.playing)
			{
				return;
			}
			this.progress += tick;
			this.rootMovie.currentFrame = Mathf.Min(1 + (int)(this.progress * this.data.frameRate), this.rootMovie.totalFrames);
			if (this.rootMovie.currentFrame >= this.rootMovie.totalFrames)
			{
				this.rootMovie.Stop();
			}
		}
	}
}

namespace LWF.UnityRenderer
{
	public class TextureContext
	{
		public Material material;
	}

	public class TextureItem
	{
		private readonly TextureContext context;

		public TextureContext Entity()
		{
			return this.context;
		}
	}

	/// <summary>The renderer's texture cache; nothing is drawn, so it stays empty.</summary>
	public class ResourceCache
	{
		private static readonly ResourceCache instance = new ResourceCache();

		public Dictionary<string, TextureItem> textureCache = new Dictionary<string, TextureItem>();

		public static ResourceCache SharedInstance()
		{
			return instance;
		}
	}
}
