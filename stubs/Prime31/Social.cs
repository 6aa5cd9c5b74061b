// Stand-in for the Prime31 Twitter and Facebook plugins (the sign-in services are not rebuilt): never signed in; a sign-in or request fails through its event.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class TwitterAndroid
	{
		private const string NotAvailable = "Twitter not available";

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
		{
		}

		public static bool isLoggedIn()
		{
			return false;
		}

		public static void showLoginDialog(bool useExternalBrowser)
		{
			TwitterManager.loginFailed(NotAvailable);
		}

		public static void logout()
		{
		}

		public static void getHomeTimeline()
		{
			TwitterManager.requestFailed(NotAvailable);
		}

		public static void postStatusUpdate(string status)
		{
			TwitterManager.requestFailed(NotAvailable);
		}
	}

	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;
		public static event Action<bool> tweetSheetCompletedEvent;

		internal static void loginFailed(string error)
		{
			if (loginFailedEvent != null)
			{
				loginFailedEvent(error);
			}
		}

		internal static void requestFailed(string error)
		{
			if (requestDidFailEvent != null)
			{
				requestDidFailEvent(error);
			}
		}
	}

	/// <summary>Never signed in: no token, no session, no dialog.</summary>
	public static class FacebookAndroid
	{
		public static void init(bool printDebugLogs)
		{
		}

		public static void login()
		{
		}

		public static void logout()
		{
		}

		public static string getAccessToken()
		{
			return string.Empty;
		}

		public static bool isSessionValid()
		{
			return false;
		}

		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
		}
	}

	/// <summary>Never signed in, so no session ever opens.</summary>
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
	}
}
