// Stand-in for the Unity engine (not rebuilt): AssetBundle, its requests, the bundle cache and Hash128; no bundles exist here, so loads give nothing but a blank prefab where one is asked for by type,
// and a bundle whose download is a plain view (as Resources' views) holds that one prefab, named after the bundle's file.
using System;
using System.Text;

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
		private string[] view;

		// Reads the downloaded bundle: a plain view, or nothing.
		internal AssetBundle Read(byte[] body)
		{
			if (this.view == null && body.Length > 0)
			{
				this.view = Encoding.UTF8.GetString(body).Split('\n');
			}
			return this;
		}

		private GameObject Prefab(string name)
		{
			return this.view != null && name == this.GetAllAssetNames()[0] ? Resources.CreatePrefab(this.name, this.view) : null;
		}

		public Object LoadAsset(string name)
		{
			return this.Prefab(name);
		}

		// A prefab asked for by type (an atlas, a board) is the view's, or a blank one, as missing art is; an atlas's (named for an
		// atlas, as the item and roulette atlases are) carries a blank NGUI atlas, which the game takes off it.
		public Object LoadAsset(string name, Type type)
		{
			if (type != typeof(GameObject))
			{
				return null;
			}
			GameObject prefab = this.view != null ? Resources.CreatePrefab(this.name, this.view) : new GameObject(name) { inScene = false };
			if (name.EndsWith("atlas", StringComparison.OrdinalIgnoreCase) && prefab.GetComponent<UIAtlas>() == null)
			{
				prefab.AddComponent<UIAtlas>();
			}
			return prefab;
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
			return this.view == null ? new string[0] : new[] { "assets/" + this.name + ".prefab" };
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
