// Stand-in for the NCMB mobile-backend push SDK (the push service is not rebuilt): the installation keeps its fields; saving, queries and pushes answer "not available" through their callbacks.
using System.Collections.Generic;

namespace NCMB
{
	/// <summary>This device's installation record: fields kept locally, never saved.</summary>
	public class NCMBInstallation
	{
		private static NCMBInstallation current;

		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public string ObjectId { get; set; }

		public static NCMBInstallation getCurrentInstallation()
		{
			if (current == null)
			{
				current = new NCMBInstallation();
				foreach (KeyValuePair<string, object> pair in NCMBManager.installationDefaultProperty)
				{
					current.fields[pair.Key] = pair.Value;
				}
			}
			return current;
		}

		public static NCMBQuery<NCMBInstallation> GetQuery()
		{
			return new NCMBQuery<NCMBInstallation>();
		}

		public object this[string key]
		{
			get { return this.fields[key]; }
			set { this.fields[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return this.fields.ContainsKey(key);
		}

		public void Add(string key, object value)
		{
			this.fields.Add(key, value);
		}

		public void SaveAsync()
		{
			this.SaveAsync(null);
		}

		public void SaveAsync(NCMBCallback callback)
		{
			if (callback != null)
			{
				callback(NCMBException.NotAvailable());
			}
		}

		/// <summary>No device, no token: answers null with the error.</summary>
		public void GetDeviceToken(NCMBGetTokenCallback callback)
		{
			if (callback != null)
			{
				callback(null, NCMBException.NotAvailable());
			}
		}
	}

	public class NCMBQuery<T>
	{
		private readonly Dictionary<string, object> conditions = new Dictionary<string, object>();

		public NCMBQuery<T> WhereEqualTo(string key, object value)
		{
			this.conditions[key] = value;
			return this;
		}

		/// <summary>Finds nothing: an empty list with the error.</summary>
		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			if (callback != null)
			{
				callback(new List<T>(), NCMBException.NotAvailable());
			}
		}
	}

	public class NCMBPush
	{
		public IDictionary<string, object> SearchCondition { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		public bool ContentAvailable { get; set; }
		public int Badge { get; set; }
		public bool BadgeIncrementFlag { get; set; }

		/// <summary>No service: nothing is sent.</summary>
		public void SendPush()
		{
		}
	}
}
