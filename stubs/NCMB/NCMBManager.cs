// Stand-in for the NCMB mobile-backend push SDK (the push service is not rebuilt): the callbacks the SDK raises and the installation's default fields.
using System.Collections.Generic;
using UnityEngine;

namespace NCMB
{
	public class NCMBManager : MonoBehaviour
	{
		public delegate void OnRegistrationDelegate(string errorMessage);

		public delegate void OnNotificationReceivedDelegate(NCMBPushPayload payload);

		/// <summary>Called with the registration error, empty on success.</summary>
		public static OnRegistrationDelegate onRegistration;

		/// <summary>Never called: no push arrives.</summary>
		public static OnNotificationReceivedDelegate onNotificationReceived;

		public static Dictionary<string, object> installationDefaultProperty = new Dictionary<string, object>();
	}

	/// <summary>A received push; none ever arrives.</summary>
	public class NCMBPushPayload
	{
	}
}
