/*
 * Wraps Firebase Remote Config. Initialize installs local defaults and then starts a fetch. Every
 * fetch activates fetched values in its continuation, and IsCompletedFetch is set only when the
 * task succeeded, so later Fetch calls do nothing after one success. FetchWithFinishedEvent does
 * the same but calls its callback whenever the fetch ends, succeeded or not.
 */
using UnityEngine;
using Firebase;
using Firebase.RemoteConfig;

namespace NeighFirebase
{
	public class RemoteConfig
	{
		private object fetchFinishedEventLock = new object();

		public bool IsCompletedFetch { get; private set; }

		//---------------------------------------------------------
		// Public Methods
		//---------------------------------------------------------
		public void Initialize(MonoBehaviour i_ownerBehaviour)
		{
			// Defaults go in first, so GetRemoteConfigParam returns the local default until a
			// fetch has been activated.
			SetDefaultParameters();
			Fetch();
		}


		public void FetchWithFinishedEvent(System.Action i_onFinishedCallback)
		{
			// Once a fetch has completed, later calls invoke the callback at once and return.
			if (IsCompletedFetch)
			{
				if (i_onFinishedCallback != null)
				{
					i_onFinishedCallback();
				}
				return;
			}

			lock (fetchFinishedEventLock)
			{
				if (FirebaseManager.Instance.IsDevelopmentTest())
				{
					// A zero cache expiration asks for fresh values rather than cached ones. This
					// path is used only when IsDevelopmentTest is true.
					Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero).ContinueWith(task =>
						{
							// Activation runs whatever the task outcome, before the success check.
							FirebaseRemoteConfig.ActivateFetched();

							// IsCompleted is also true for faulted or cancelled tasks, so only a
							// fetch that succeeded is marked; a failed one is tried again later.
							if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
							{
								IsCompletedFetch = true;
							}

							if (i_onFinishedCallback != null)
							{
								i_onFinishedCallback();
							}
						});
				}
				else
				{
					Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync().ContinueWith(task =>
						{
							FirebaseRemoteConfig.ActivateFetched();

							if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
							{
								IsCompletedFetch = true;
							}

							if (i_onFinishedCallback != null)
							{
								i_onFinishedCallback.Invoke();
							}
						});
				}
			}
		}

		public void Fetch()
		{
			// After one successful fetch, no further request is made.
			if (IsCompletedFetch)
			{
				return;
			}

			lock (fetchFinishedEventLock)
			{
				// Same choice of cache expiration as in FetchWithFinishedEvent. This method
				// differs only in logging the result and having no callback.
				if (FirebaseManager.Instance.IsDevelopmentTest())
				{
					Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero).ContinueWith(task =>
						{
							FirebaseRemoteConfig.ActivateFetched();

							if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
							{
								IsCompletedFetch = true;
							}
						});
				}
				else
				{
					Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync().ContinueWith(task =>
						{
							FirebaseRemoteConfig.ActivateFetched();

							if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
							{
								IsCompletedFetch = true;
								Debug.Log("AdLog Fetch Complete");
							}
							else
							{
								Debug.Log("AdLog Fetch Failed");
							}
						});
				}
			}
		}

		/// <summary>
		/// Reads the active value as a string. Before activation this is the default installed by
		/// SetDefaultParameters.
		/// </summary>
		public string GetRemoteConfigParam(string i_key)
		{
			string ret = FirebaseRemoteConfig.GetValue(i_key).StringValue;
			return ret;
		}


		//---------------------------------------------------------
		// Private Methods
		//---------------------------------------------------------
		private void SetDefaultParameters()
		{
			// The defaults come from RemoteConfigParams.localDefaultParamsDictionary.
			FirebaseRemoteConfig.SetDefaults(RemoteConfigParams.localDefaultParamsDictionary);
		}
	}
}
