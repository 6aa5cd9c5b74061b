// Stand-in for the NCMB mobile-backend push SDK (the push service is not rebuilt): the error every call answers with, and the SDK's constants.
using System;

namespace NCMB
{
	public class NCMBException : Exception
	{
		internal const string NotAvailableMessage = "NCMB service not available";

		public string ErrorCode { get; set; }

		public NCMBException(string errorCode, string message) : base(message)
		{
			this.ErrorCode = errorCode;
		}

		/// <summary>The answer to every call: the service is not there (503, service unavailable).</summary>
		internal static NCMBException NotAvailable()
		{
			return new NCMBException("E503001", NotAvailableMessage);
		}
	}
}

namespace NCMB.Internal
{
	public static class CommonConstant
	{
		public const string DOMAIN_URL = "https://mbaas.example";
		public const string API_VERSION = "2013-09-01";
	}
}
