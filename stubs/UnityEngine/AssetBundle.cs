// Stand-in for the Unity engine (not rebuilt): AssetBundle, its requests, the bundle cache and Hash128; no bundle's art exists here, so loads give nothing,
// but a bundle whose download is a plain view (as Resources' views) holds that one prefab, named after the bundle's file.
using System;
using System.IO;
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
		private string prefabName;
		private string[] view;

		// Reads the downloaded bundle: a plain view, or nothing.
		internal AssetBundle Read(string url, byte[] body)
		{
			if (this.view == null && body.Length > 0)
			{
				this.prefabName = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath);
				this.view = Encoding.UTF8.GetString(body).Split('\n');
			}
			return this;
		}

		private Object Prefab(string name)
		{
			return this.view != null && name == this.GetAllAssetNames()[0] ? Resources.CreatePrefab(this.prefabName, this.view) : null;
		}

		public Object LoadAsset(string name)
		{
			return this.Prefab(name);
		}

		public Object LoadAsset(string name, Type type)
		{
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return new AssetBundleRequest { asset = this.Prefab(name) };
		}

		public string[] GetAllAssetNames()
		{
			return this.view == null ? new string[0] : new[] { "assets/" + this.prefabName + ".prefab" };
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
