/*
 * Forwards Prime31 TwitterManager events to the scene's SNTwitterAccesser buttons. Awake
 * initialises the plugin and subscribes to its events; OnDestroy clears all request callbacks and
 * unsubscribes. Buttons register their GameObjects, and login success, request failure and a
 * successful tweet sheet are passed to each registered object that is still alive and active. A
 * separate callback list without duplicates is invoked on each non-null request result.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class SNTwitterEventListener : MonoBehaviour {
	public delegate void RequestDidFinishEvent();
	
	private event RequestDidFinishEvent requestDidFinishEventCallback;

	private List<GameObject> listenerCatchGameObjects = new List<GameObject>();

	void Awake() {
		TwitterAndroid.init( "YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET", "twitterplugin" );
		TwitterManager.loginSucceededEvent += loginSucceeded;
		TwitterManager.loginFailedEvent += loginFailed;
		TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
		TwitterManager.requestDidFailEvent += requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;
	}
	void OnDestroy() {
		clearRequestDidFinishEvents ();

		TwitterManager.loginSucceededEvent -= loginSucceeded;
		TwitterManager.loginFailedEvent -= loginFailed;
		TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent -= tweetSheetCompletedEvent;
	}

	public void addListenerCatchGameObject(GameObject i_listenerCatchGameObject) {
		// Duplicates are ignored, so a button registered twice still receives each event once.
		if (listenerCatchGameObjects.Contains (i_listenerCatchGameObject)) {
			return;
		}

		listenerCatchGameObjects.Add (i_listenerCatchGameObject);
	}

	public void addRequestDidFinishEventCallback( RequestDidFinishEvent i_callback ) {
		// Refusing duplicates keeps one callback from firing twice per request; removal likewise
		// only acts on an entry that is present.
		if( isEntryToRequestDidFinishEvent(i_callback) ) {
			return;
		}
		requestDidFinishEventCallback += i_callback;
	}
	public void removeRequestDidFinishEventCallback( RequestDidFinishEvent i_callback ) {
		if( !isEntryToRequestDidFinishEvent(i_callback) ) {
			return;
		}
		requestDidFinishEventCallback -= i_callback;
	}
	private void clearRequestDidFinishEvents() {
		requestDidFinishEventCallback = null; // 呼出先の全ての呼名をクリアにする
	}
	private bool isEntryToRequestDidFinishEvent( RequestDidFinishEvent i_callback ) {
		if( requestDidFinishEventCallback == null ) {
			return false;
		}
		// Delegate equality compares target and method, so the same instance method on the same
		// object matches.
		foreach( System.Delegate entryCallback in requestDidFinishEventCallback.GetInvocationList() ) {
			if( entryCallback == i_callback ) {
				return true;
			}
		}
		return false;
	}

	private void loginSucceeded( string username ) {
		Debug.Log( "Successfully logged in to Twitter: " + username );

		ForeachLoopActionToSNTwitterAccesser( i_accesser =>{
			i_accesser.postPreTest();
		} );
	}

	private void loginFailed( string error ) {
		Debug.Log( "Twitter login failed: " + error );
	}

	private void requestDidFailEvent( string error ) {
		Debug.Log( "requestDidFailEvent: " + error );

		ForeachLoopActionToSNTwitterAccesser( i_accesser => {
			i_accesser.logout();

			// If the error text contains 401 or -1012, a new login follows the logout.
			if( error.IndexOf( "401" ) >= 0 || error.IndexOf( "-1012" ) >= 0 ) {
				i_accesser.reauthorize();
			}
		});
	}
	private void requestDidFinishEvent(object result) {
		// Null results are ignored, so callbacks run only on a non-null result.
		if( result != null ) {
			Debug.Log("requestDidFinishEvent");
			Prime31.Utils.logObject(result);

			if( requestDidFinishEventCallback != null ) {
				// Callbacks may remove themselves while running; the delegate being invoked is not
				// changed by that removal.
				requestDidFinishEventCallback();
			}
		}
	}
	private void tweetSheetCompletedEvent( bool didSucceed ) {
		Debug.Log( "tweetSheetCompletedEvent didSucceed: " + didSucceed );

		if( ! didSucceed ) {
			return;
		}

		ForeachLoopActionToSNTwitterAccesser (i_accesser => {
			i_accesser.rewardUser(HttpConnectionScriptSNS.E_REWARD_TYPE.POST_SNS);
		});
	}

	private void ForeachLoopActionToSNTwitterAccesser(System.Action<SNTwitterAccesser> i_action) {
		foreach (GameObject obj in listenerCatchGameObjects) {
			// Registered objects are never removed, so destroyed ones stay in the list and are
			// skipped here, as are inactive ones.
			if(obj == null) {
				continue;
			}

			if (obj.activeInHierarchy) {
				SNTwitterAccesser lSNTwitterAccesser = obj.GetComponent<SNTwitterAccesser>();
				if( lSNTwitterAccesser != null ) {
					i_action( lSNTwitterAccesser );
				}
			}
		}
	}
}
