// Stand-in for the Unity engine (not rebuilt): AssetBundle, its requests, the bundle cache and Hash128; no bundle's art exists here, so loads give nothing
// but a blank prefab where one is asked for by type, and the data assets (ScriptableObject) and the one prefab that a bundle file describes; a bundle
// from the list's textures/ folder holds one blank texture.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundle : Object
	{
		// What the bundle file holds of its data assets (ScriptableObject), a line a value as a view gives one:
		// "Type.field.field[index] = value", and the plain view of its one prefab, if it holds one, in the lines of Resources'
		// views ("Path/Of/Child: Component, ..." or ": Component.field = value", the colon before any '='). The bundle's art is not there.
		internal string data = string.Empty;

		// From the list's textures/ folder: the bundle holds one texture (a place badge, a jockey's face), named as the bundle.
		internal bool holdsTextures;

		private string[] View
		{
			get { return this.data.Split('\n').Where(x => x.IndexOf(':') >= 0 && (x.IndexOf('=') < 0 || x.IndexOf(':') < x.IndexOf('='))).ToArray(); }
		}

		// The prefab, asked for by its path in the bundle or by its own name, the short form Unity takes, which the bundle file does not
		// give: any name with no folder (the result board's); or as a GameObject, by any name.
		private GameObject Prefab(string name)
		{
			return this.View.Length > 0 && (name == this.GetAllAssetNames()[0] || !name.Contains("/")) ? Resources.CreatePrefab(this.name, this.View) : null;
		}

		public Object LoadAsset(string name)
		{
			return this.holdsTextures ? new Texture2D(1, 1) { name = name } : (Object)this.Prefab(name);
		}

		// A data asset asked for by its type: a blank one with the values the bundle file gives it. A prefab asked for by type (an
		// atlas, a board) is the bundle file's (an atlas's carries a blank NGUI atlas, an environment sound's an AudioSource), or a blank one, as
		// missing art is.
		public Object LoadAsset(string name, Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Object asset = Resources.CreatePlaceholder(type);
				foreach (string line in this.data.Split('\n'))
				{
					int equals = line.IndexOf('=');
					if (equals > 0 && line.StartsWith(type.Name + "."))
					{
						Resources.SetFields(null, asset, line.Substring(0, equals).Trim().Split('.'), line.Substring(equals + 1).Trim());
					}
				}
				Placeholders.Fill((ScriptableObject)asset);
				return asset;
			}
			if (type != typeof(GameObject))
			{
				return null;
			}
			return this.View.Length > 0 ? this.Prefab(this.GetAllAssetNames()[0]) : new GameObject(name) { inScene = false };
		}

		// The same, named after the bundle where the game finds no asset name in it (the roulette's atlas).
		public T LoadAsset<T>(string name) where T : Object
		{
			return this.LoadAsset(name.Length > 0 ? name : this.name, typeof(T)) as T;
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return new AssetBundleRequest { asset = this.Prefab(name) };
		}

		public string[] GetAllAssetNames()
		{
			return this.View.Length > 0 ? new[] { "assets/" + this.name + ".prefab" } : this.holdsTextures ? new[] { this.name } : new string[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static long spaceFree
		{
			get { return Caching.maximumAvailableDiskSpace; }
		}

		public static long maximumAvailableDiskSpace
		{
			get { return 4L * 1024 * 1024 * 1024; }
		}

		public static bool CleanCache()
		{
			return true;
		}

		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			return false;
		}
	}

	public struct Hash128
	{
		private readonly string hex;

		private Hash128(string hex)
		{
			this.hex = hex;
		}

		public static Hash128 Parse(string hashString)
		{
			return new Hash128(hashString);
		}

		public override string ToString()
		{
			return this.hex ?? "00000000000000000000000000000000";
		}
	}
}
