// Stand-in for the LWF Flash-animation runtime (a renderer, not rebuilt): the component that loads a movie, plays it on Update and calls its load callbacks; it draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	private static Func<string, byte[]> dataLoader;
	private static Func<string, Texture2D> textureLoader;
	private static Action<Texture2D> textureUnloader;

	public LWF.LWF lwf;

	/// <summary>Whether Update advances the movie.</summary>
	public bool callUpdate;

	private readonly List<Action<LWFObject>> loadCallbacks = new List<Action<LWFObject>>();

	/// <summary>Sets the loaders shared by every LWFObject; the stand-in keeps them and reads no data.</summary>
	public static void SetLoader(Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> lwfTextureLoader, Action<Texture2D> lwfTextureUnloader)
	{
		dataLoader = lwfDataLoader;
		textureLoader = lwfTextureLoader;
		textureUnloader = lwfTextureUnloader;
	}

	/// <summary>Makes the movie named by the path (the file is not read) and calls the load callbacks.</summary>
	public virtual bool Load(string path, string texturePrefix = "", string fontPrefix = "", float zOffset = 0f, float zRate = 1f, int renderQueueOffset = 0, Camera renderCamera = null, Camera inputCamera = null, bool autoUpdate = true, bool useAdditionalColor = false, Func<LWF.Data, bool> lwfDataCallback = null, Action<LWFObject> lwfLoadCallback = null, Action<LWFObject> lwfDestroyCallback = null, Func<string, byte[]> lwfDataLoader = null, Func<string, Texture2D> lwfTextureLoader = null, Action<Texture2D> lwfTextureUnloader = null, string shaderName = "LWF")
	{
		if (string.IsNullOrEmpty(path))
		{
			return false;
		}
		if (lwfLoadCallback != null)
		{
			this.loadCallbacks.Add(lwfLoadCallback);
		}
		this.lwf = new LWF.LWF(new LWF.Data { name = Path.GetFileName(path) });
		this.callUpdate = autoUpdate;
		List<Action<LWFObject>> callbacks = new List<Action<LWFObject>>(this.loadCallbacks);
		this.loadCallbacks.Clear();
		callbacks.ForEach(x => x(this));
		return true;
	}

	/// <summary>Called once the movie is loaded, at once when it already is.</summary>
	public void AddLoadCallback(Action<LWFObject> callback)
	{
		if (this.lwf != null)
		{
			callback(this);
			return;
		}
		this.loadCallbacks.Add(callback);
	}

	public void SetAutoUpdate(bool autoUpdate)
	{
		this.callUpdate = autoUpdate;
	}

	/// <summary>Moves the root movie by the offset given.</summary>
	public void Move(float x, float y)
	{
		if (this.lwf == null)
		{
			return;
		}
		this.lwf.rootMovie.x += x;
		this.lwf.rootMovie.y += y;
	}

	public virtual void Update()
	{
		if (this.lwf != null && this.callUpdate)
		{
			this.lwf.Exec(Time.deltaTime);
		}
	}
}
