/*
 * Singleton that starts Firebase: Initialize creates RemoteConfig and starts the asynchronous
 * dependency check. On success it keeps the default app, initializes RemoteConfig (which installs
 * defaults and fetches), and sets IsFirebaseInitialized. On failure it logs an error and leaves
 * the flag false.
 */
using UnityEngine;

namespace NeighFirebase
{
	public class FirebaseManager : SingletonMonoBehaviour<FirebaseManager>
	{
		private Firebase.FirebaseApp firebaseApp = null;
		private object checkAndFixDependenciesAsyncLock = new object();

		//---------------------------------------------------------
		// Public Methods
		//---------------------------------------------------------
		public bool IsFirebaseInitialized { get; private set; }
		public RemoteConfig RemoteConfig { get; private set; }


		public void Initialize()
		{
			// Created before the availability check, so RemoteConfig is non-null once Initialize
			// has run, even if Firebase never initializes.
			this.RemoteConfig = new RemoteConfig();
			if (IsAvailable() == false)
			{
				return;
			}

			CheckFirebaseDependencies();
		}


		private void CheckFirebaseDependencies()
		{
			// The continuation runs when the check finishes, which may be on a task thread. The
			// lock serializes it if Initialize is called more than once.
			Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
				{
				lock (checkAndFixDependenciesAsyncLock)
				{
					Firebase.DependencyStatus status = task.Result;
					if (status == Firebase.DependencyStatus.Available)
					{
						Debug.Log("FirebaseLog Get Firebase Instance");
						this.firebaseApp = Firebase.FirebaseApp.DefaultInstance;

						// Remote Config の初期化
						{
							this.RemoteConfig.Initialize(this);
						}

						this.IsFirebaseInitialized = true;
						Debug.Log("FirebaseLog Success Firebase Initialize");

					}
					else
					{
						Debug.LogError(System.String.Format(
							"Could not resolve all Firebase dependencies: {0}", status));
						this.IsFirebaseInitialized = false;
						Debug.Log("FirebaseLog Failed Firebase Initialize");
					}
				}
				});
		}


		/// <summary>
		/// Returning false makes RemoteConfig use FetchAsync with its default cache expiration.
		/// </summary>
		public bool IsDevelopmentTest()
		{
			return false;
		}


		public bool IsAvailable()
		{
			
			return true;
		}
	}
}
