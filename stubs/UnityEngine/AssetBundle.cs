// Stand-in for the Unity engine (not rebuilt): AssetBundle, its requests, the bundle cache and Hash128; no bundle's art exists here, so loads give nothing
// but a blank prefab where one is asked for by type, and the data assets (ScriptableObject) that a bundle file describes.
using System;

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
		public Object asset
		{
			get { return null; }
		}
	}

	public class AssetBundle : Object
	{
		// What the bundle file holds of its data assets (ScriptableObject), a line a value as a view gives one:
		// "Type.field.field[index] = value". The bundle's art is not there.
		internal string data = string.Empty;

		public Object LoadAsset(string name)
		{
			return null;
		}

		// A data asset asked for by its type: a blank one with the values the bundle file gives it. A prefab asked for by type (an
		// atlas, a board) is a blank one, as missing art is; an atlas's (named for an atlas, as the item and roulette atlases are)
		// carries a blank NGUI atlas, which the game takes off it.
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
			GameObject prefab = new GameObject(name) { inScene = false };
			if (name.EndsWith("atlas", StringComparison.OrdinalIgnoreCase))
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
			return new AssetBundleRequest();
		}

		public string[] GetAllAssetNames()
		{
			return new string[0];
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
