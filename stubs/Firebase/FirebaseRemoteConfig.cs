// Stand-in for the Firebase SDK (Remote Config service not rebuilt): a fetch completes with nothing fetched, so the values are the defaults the game sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public struct ConfigValue
	{
		public string StringValue { get; internal set; }
	}

	public static class FirebaseRemoteConfig
	{
		// Callers set and read from task continuations, off the main thread.
		private static readonly object valuesLock = new object();
		private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

		public static void SetDefaults(IDictionary<string, object> values)
		{
			lock (valuesLock)
			{
				defaults.Clear();
				foreach (KeyValuePair<string, object> pair in values)
				{
					defaults[pair.Key] = pair.Value;
				}
			}
		}

		public static Task FetchAsync()
		{
			return FetchAsync(TimeSpan.FromHours(12));
		}

		/// <summary>No service: completes at once, nothing fetched.</summary>
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			return Task.CompletedTask;
		}

		/// <summary>Nothing was fetched, so nothing is activated.</summary>
		public static bool ActivateFetched()
		{
			return false;
		}

		/// <summary>The default for the key, or an empty string.</summary>
		public static ConfigValue GetValue(string key)
		{
			lock (valuesLock)
			{
				object value;
				defaults.TryGetValue(key, out value);
				return new ConfigValue { StringValue = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty };
			}
		}
	}
}
