// Stand-in for the NCMB mobile-backend push SDK (the push service is not rebuilt): keeps the settings; with push on, device registration is answered "not available".
using UnityEngine;

namespace NCMB
{
	public class NCMBSettings : MonoBehaviour
	{
		public static string ApplicationKey { get; set; }
		public static string ClientKey { get; set; }
		public static string DomainURL { get; set; }
		public static string APIVersion { get; set; }

		public string applicationKey;
		public string clientKey;
		public string domainURL;
		public string apiVersion;
		public bool usePush;
		public bool useAnalytics;
		public bool responseValidation;

		private void Awake()
		{
			// The SDK registers the device for push here; there is no push service to register with.
			if (this.usePush && NCMBManager.onRegistration != null)
			{
				NCMBManager.onRegistration(NCMBException.NotAvailableMessage);
			}
		}
	}
}
