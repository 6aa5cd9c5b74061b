/*
 * Processes a static queue of HttpConnection objects one at a time from Update. The head is
 * started as a coroutine on this layer and removed after its callback runs on SUCCESS. Any other
 * result drives an error path. ConnectionStart makes sure the scene manager has a connection layer
 * before enqueuing, and Update ends the layer once the queue is empty. Error results set
 * _updateStop and open a dialog that leads to a callBackFunc method, which either resends the head
 * or clears the queue and changes scene. A session error places a hash-key request and then an
 * auth request ahead of the failed connection.
 */
using UnityEngine;
using System.Collections;

//通信制御用レイヤー
public class LayerConnection : LayerBase {
	//コネクションの管理リスト
	static ArrayList _connectionArray = new ArrayList();

	//通信終了時に呼び出すコールバックメソッドの保持
	static HttpConnection.CallBack _sessionConnectionCallback = null;

	//コネクション制御が一時的に止まっているか
	bool _updateStop	= false;

	//リストに追加
	static void connectionAddBack( object obj ){
		// The list is static, so queued connections outlive any single layer instance until
		// connectionAllRemove clears them.
		_connectionArray.Add( obj );
	}
	//リストに追加（トップ）
	static void connectionAddTop( object obj ){
		// Used only for the session hash-key request, so it runs before the connection that hit
		// the session error.
		connectionAdd( obj, 0 );
	}
	//リストに追加
	static void connectionAdd( object obj, int index ){
		// ArrayList.Insert throws if the index is greater than the current count.
		// CreateHashKeyCallBack's index 1 is valid because its own connection still sits at index
		// 0 when it runs.
		_connectionArray.Insert( index, obj );
	}

	//リストの一番最初のデータを取得
	static HttpConnection connectionGetTop(){
		// An empty queue yields null instead of throwing.
		if( _connectionArray.Count <= 0 ){
			return null;
		}
		// Items are added as object, so this cast throws InvalidCastException if anything other
		// than an HttpConnection was queued.
		HttpConnection connectionData = (HttpConnection)_connectionArray[0];
		return connectionData;
	}

	//リストの一番最初のデータを削除
	static void connectionTopRemove(){
		// Called only after the head's callback has run. RemoveAt throws if the queue is empty.
		_connectionArray.RemoveAt(0);
	}

	//入っているコネクションの総数を取得
	static int connectionGetCount(){
		return _connectionArray.Count;
	}

	//リストの中身全てを削除
	public static void connectionAllRemove(){
		// Drops every pending connection without running its callback. Used by the retry-limit,
		// web view, title and maintenance paths.
		_connectionArray.Clear();
	}

	//通信開始（スクリプトを渡すタイプ）
	public static void ConnectionStart( HttpConnectionScriptBase script, HttpConnection.CallBack callBack = null ){

		//通信レイヤーが無ければ作成
		if( !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerConnection() ){
			SingletonMonoBehaviour<SceneManager>.Instance.connectionStart();
		}

		HttpConnection connection = new HttpConnection();
		connection.setScript( script );
		connection.setCallBack( callBack );
		// This only queues the connection. Sending begins on a later Update of the layer, after
		// the connections ahead of it finish.
		connectionAddBack( connection );
	}

	//通信開始（コネクションを渡すタイプ）
	public static void ConnectionStart( HttpConnection connection ){

		//通信レイヤーが無ければ作成
		if( !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerConnection() ){
			SingletonMonoBehaviour<SceneManager>.Instance.connectionStart();
		}

		// A caller-built connection keeps whatever script and callback it already has.
		connectionAddBack( connection );
	}

	//コネクション中かチェック
	public static bool isConnecting(){
		// Reports whether the layer exists, not whether the queue holds anything.
		if( SingletonMonoBehaviour<SceneManager>.Instance.hasLayerConnection() ){
			return true;
		}
		return false;
	}

	//初期化処理
	void Start () {
	
	}

	//更新処理は毎フレーム呼ばれている
	void Update () {

		// While an error dialog is pending, the head connection is neither sent nor checked. Only
		// callBackFuncRetry and a successful AuthCallBack set this back to false.
		if( _updateStop ){
			return;
		}

		//コネクションが無ければ終了
		if( connectionGetCount() <= 0 ){
			// An empty queue asks the scene manager to end the connection layer. This happens on
			// every frame the layer still updates with nothing queued.
			SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();
			return;
		}

		//最初のデータを取得
		HttpConnection connection = connectionGetTop();

		//コネクションが取得できなかったら次に飛ばす
		if( connection == null ){
			return;
		}

		//リトライ回数を超えていたらコネクション無効化
		if( 2 < connection.getErrorCount() ){
			_updateStop = true;
			connectionAllRemove();
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
						Dialog.STYLE.OK,
						"タイトルへ戻ります", "callBackFuncTitle" );
					
			//シリアルチェック情報を削除する
			clearRsaKey();
			return;
		}

		//通信開始状態でなければ通信スタート
		if( !connection.getStartFlg() ){
			// The coroutine is hosted by this layer, and the switch below polls the result on this
			// frame and on later ones.
			StartCoroutine( connection.SendStart(this) );

		}

		//通信終了検知判定
		switch( connection.getConnectionResult() ){
		case HttpConnection.E_CONNECTION_RESULT.NO:			//何もしない

			break;
		case HttpConnection.E_CONNECTION_RESULT.SUCCESS:	//成功

			// The callback runs before removal, so the connection is still at the head during the
			// callback. CreateHashKeyCallBack depends on that when it inserts the auth request at
			// index 1.
			connection.callBackExec();					//コールバック実行
			connectionTopRemove();						//コネクション情報の削除
			break;
		// The hash-key connection is pushed to the front and the failed one is reset in place,
		// giving the order hash-key, failed. The hash-key callback then inserts the auth request
		// at index 1. Once the hash-key connection is removed, the queue runs auth and then the
		// failed connection again. _updateStop stays false, so no dialog is shown.
		case HttpConnection.E_CONNECTION_RESULT.ERROR_SESSION:	//失敗（セッションエラー）

			//コネクションに認証用のクッキー取得を追加
			connectionAddTop( CreateSessionConnection( AuthCallBack ) );

			//現在のコネクションをリセットして再接続
			connection.resetConnection();
			break;
		// If a web view is open, this case and every error case below take the title-return path
		// instead. deleteWebView shows its own dialog, so the case skips its own.
		case HttpConnection.E_CONNECTION_RESULT.ERROR_MAINTENANCE:	//メンテナンス中

			// WebViewが出ていれば削除
			if (this.deleteWebView())
				break;

			//ダイアログ表示
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
						Dialog.STYLE.OK,
						"メンテナンス中です！", "callBackFuncMaintenance" );
			_updateStop = true;
			break;
		case HttpConnection.E_CONNECTION_RESULT.ERROR_TIMEOUT:		//タイムアウト
			if (this.deleteWebView())
				break;

			_updateStop = true;
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
						Dialog.STYLE.OK,
						"通信がタイムアウトしました。\n通信状態をご確認の上、再度お試しください。", "callBackFuncRetry" );
			break;
		// Like the timeout case, this uses callBackFuncRetry, which resends the head. Here the
		// dialog text is the message carried by the connection.
		case HttpConnection.E_CONNECTION_RESULT.ERROR_NORMAL:		//通常エラー
			if (this.deleteWebView())
				break;

			_updateStop = true;
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
						Dialog.STYLE.OK,
						connection.getConnectionMessage(), "callBackFuncRetry" );
			break;
		// Both title-return errors blank the stored connection data through clearRsaKey before the
		// dialog is answered.
		case HttpConnection.E_CONNECTION_RESULT.ERROR_GOTO_TITLE:	//タイトルへ戻るエラー
			if (this.deleteWebView())
				break;

			_updateStop = true;
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
						Dialog.STYLE.OK,
						"通信に失敗しました\n一度タイトルへ戻ります", "callBackFuncTitle" );
					
			//シリアルチェック情報を削除する
			clearRsaKey();
			break;
		case HttpConnection.E_CONNECTION_RESULT.ERROR_ANOTHER_USER: //別端末からのアクセスでタイトルへ
			if (this.deleteWebView())
				break;

			_updateStop = true;
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
						Dialog.STYLE.OK,
						"認証処理に失敗しました。\n一度タイトルへ戻ります", "callBackFuncTitle" );

			//シリアルチェック情報を削除する
			clearRsaKey();
			break;
		}
	}

	// ダイアログを表示中にWebViewが開かれていたら削除する。
	private bool deleteWebView() {
		// Only an active object with exactly this name is found.
		GameObject g = GameObject.Find("sceneWebView(Clone)");
		if (g != null) {
			_updateStop = true;
			connectionAllRemove();
			Dialog.start( SingletonMonoBehaviour<SceneManager>.Instance.getLayerConnection(), -910f,
				Dialog.STYLE.OK,
				"通信に失敗しました\nタイトルへ戻ります", "callBackFuncTitle" );

			//シリアルチェック情報を削除する
			clearRsaKey();
			// Returning true tells Update's error cases to skip their own dialog, because this one
			// replaces it.
			Object.DestroyObject(g);
			return true;
		}
		return false;
	}


	//シリアルチェック用の暗号鍵を削除する
	void clearRsaKey(){
		
		//シリアルチェック情報を削除する
		Debug.Log( "******** clear RSA key ********" );
		// Both stored values are blanked, and Flush writes them out at once instead of waiting for
		// a later save.
		PreviewLabs.PlayerPrefs.SetString( "CNCT_DATA0", string.Empty );
		PreviewLabs.PlayerPrefs.SetString( "CNCT_DATA1", string.Empty );
		PreviewLabs.PlayerPrefs.Flush();
	}

	//ダイアログの戻りによってメソッドが呼ばれる
	void callBackFuncRetry( Dialog.BUTTON type ){
		// Re-enabled before the null check, so even the title fallback leaves Update running.
		// Update then ends the layer on the emptied queue.
		_updateStop = false;
		//コネクション情報の送信をもう一度行う
		HttpConnection connection = connectionGetTop();
		if( connection == null ){
			// An empty queue leaves nothing to resend, so the title path is taken instead.
			callBackFuncTitle( Dialog.BUTTON.OK );
			return;
		}
		// Counting happens here, when the player chooses to retry, so the limit in Update counts
		// answered retry dialogs.
		connection.addErrorCount();
		connection.resetConnection();
	}

	//ダイアログの戻りによって呼ばれる
	void callBackFuncTitle( Dialog.BUTTON type ){
		//コネクション管理を初期化する
		connectionAllRemove();

		//タイトル画面へ
		SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();
		SingletonMonoBehaviour<SceneManager>.Instance.popAll();
		SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneTitle", false );
	}

	//メンテナンス画面へ遷移
	void callBackFuncMaintenance( Dialog.BUTTON type ){
		//コネクション管理を初期化する
		connectionAllRemove();
		
		//コネクション終了
		SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();

		//メンテナンス画面へ
		SingletonMonoBehaviour<SceneManager>.Instance.pop( false );
		// Only one scene is popped here, unlike the popAll on the title path.
		SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneMaintenance", false );
	}

	//セッション認証用のコネクションを作る
	public static HttpConnection CreateSessionConnection( HttpConnection.CallBack callBack ){

		// This static slot holds the caller's callback until the static CreateHashKeyCallBack
		// moves it onto the auth connection. A second session error before that replaces it.
		_sessionConnectionCallback = callBack;

		ConnectionData connectionData = ConnectionData.getInstance();
		HttpConnectionScriptCreateHashKey nodeScript = new HttpConnectionScriptCreateHashKey();

		// The public key is Base64-encoded, then URL-escaped on the next line, before being given
		// to the script as its send data.
		string convPublicKey = UtilityFunction.StringConvertBase64Encode( connectionData.getPublicKey() );
		convPublicKey = WWW.EscapeURL( convPublicKey );

		//送信情報注入
		nodeScript.initSendData( convPublicKey );

		//コネクションに挿入
		HttpConnection connection = new HttpConnection();
		connection.setScript( nodeScript );
		// The caller's callback is not attached to this connection. It always reports to
		// CreateHashKeyCallBack, which chains the auth request.
		connection.setCallBack( CreateHashKeyCallBack );

		return connection;
	}

	//ハッシュキー取得のコールバック
	static void CreateHashKeyCallBack( HttpConnectionScriptBase script ){

		ConnectionData connectionData = ConnectionData.getInstance();
		HttpConnectionScriptCreateHashKey resultScript = (HttpConnectionScriptCreateHashKey)script;
		// The server's reply is decrypted below with the client's private key, and the result is
		// saved as the hash key.
		string serverPublicKey = resultScript._resultString;
		bool enableCustomerReferralsSystem = resultScript._isUseCustomerReferralsSystem;

		string debug = "0";
		// Application.genuine is false when Unity detects that the build was altered, and then the
		// genuine field carries "1" instead of "0".
		if( !Application.genuine )
		{
			debug = "1";
		}
		

		//通信結果を復号
		string hashkey = RSA.Decoding( serverPublicKey, connectionData.getPrivateKey() );
		connectionData.setHashKey( hashkey );

		//送信データ作成
		JSONObject json = new JSONObject( JSONObject.Type.OBJECT );
		json.AddField( "platform_id", connectionData.getPlatformId() );
		json.AddField( "device_id", connectionData.getDeviceId() );
		json.AddField( "app_version", connectionData.getAppVersion() );
		json.AddField( "os_version", connectionData.getOsVersion() );
		json.AddField( "device_token", connectionData.getDeviceToken() );
		json.AddField( "genuine", debug );
		json.AddField( "race_version", connectionData.getRaceVersion() );

		// Plugin fields are added only when the hash-key reply enables them. An exception from any
		// plugin call is swallowed, and the fields added before it are kept.
		if (enableCustomerReferralsSystem)
		{
			try
			{
				json.AddField( "zaltevik_IDFA", NeighUtilityPlugin.getIDFA() );
				json.AddField( "zaltevik_LimitTrackingStatus", NeighUtilityPlugin.getLimitTrackingStatus() );
				json.AddField( "zaltevik_DeviceName", NeighUtilityPlugin.getDeviceName() );
				json.AddField( "zaltevik_OSVersion", NeighUtilityPlugin.getOSVersion() );
				json.AddField( "zaltevik_AppVersion", NeighUtilityPlugin.getAppVersion() );
				json.AddField( "zaltevik_Language", NeighUtilityPlugin.getLanguage() );
				json.AddField( "zaltevik_Country", NeighUtilityPlugin.getCountry() );
				json.AddField( "zaltevik_Carrier", NeighUtilityPlugin.getCarrier() );
				json.AddField( "zaltevik_OSName", NeighUtilityPlugin.getOSName() );
			}
			catch (System.Exception)
			{
				// 何もしない
			}
		}


		// Compact JSON text is encrypted through tdesEncrypt and then URL-escaped to become the
		// auth request's send data.
		string sendData = json.Print( false );
		string encodeData = UtilityFunction.tdesEncrypt( sendData );

		// コネクション組み立て
		encodeData = UnityEngine.WWW.EscapeURL( encodeData );
		HttpConnectionScriptSessionAuth nodeScript = new HttpConnectionScriptSessionAuth();
		nodeScript.initSendData( encodeData );

		// 保持しておいたコールバックを取り出して
		HttpConnection.CallBack callback = _sessionConnectionCallback;

		// 認証用のコネクションをコネクションリストに挿入
		HttpConnection connection = new HttpConnection();
		connection.setScript( nodeScript );
		connection.setCallBack( callback );

		// Index 1 places the auth request just behind this hash-key connection, which Update
		// removes after this callback returns. The connection that failed with the session error
		// then follows the auth request.
		connectionAdd( connection, 1 );
	}

	//認証用通信のコールバック
	void AuthCallBack( HttpConnectionScriptBase script ){

		// The cast assumes this callback is only attached to an auth connection.
		HttpConnectionScriptSessionAuth resultScript = (HttpConnectionScriptSessionAuth)script;
		string result = resultScript._resultString;

		//認証成功
		if( 0 == result.CompareTo("success") ){
			// Success only clears _updateStop and leaves the queue alone, so the reset connection
			// behind this auth request is sent next.
			_updateStop = false;
		}

		//データなし
		if( 0 == result.CompareTo("no_data") ){
			//タイトル画面へ
			SingletonMonoBehaviour<SceneManager>.Instance.popAll();
			// A no_data result leaves the queue as it is and pushes the title scene after popAll.
			SingletonMonoBehaviour<SceneManager>.Instance.push( "sceneTitle", false );
		}

		//セッションに成功したらコールバックをゼロにして、再度セッション処理が始まったらコールバックは呼ばれないようにする
		_sessionConnectionCallback = null;
	}
	
	/// <summary>
	/// 収集情報のために作成
	/// 接続に失敗して、まだリトライ回数に余裕がある場合もtrueを返す
	/// (HttpConnection.getConnectionResultでは返されるデーターが変更されてしまうので)
	/// </summary>
	public bool GetUpdateStop()
	{
		// Stays true from any error dialog or the retry limit until a retry or a successful auth
		// clears it. It does not show whether a connection is still sending.
		return _updateStop;
	}
}
