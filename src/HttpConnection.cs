/*
 * Sends one form-encoded POST for a script object (a HttpConnectionScriptBase subclass that
 * supplies the URL, headers and form data) and turns the JSON reply into a result code. SendStart
 * is a Unity coroutine. It builds the request with CreateWebRequest and starts an asynchronous
 * request-stream fetch. It then checks, once per frame, the flags that CallbackGetRequestStream
 * and CallbackGetResponse set from their callbacks, adding Time.deltaTime toward the request
 * timeout. After a reply is parsed, the server's connection_result code is mapped to
 * E_CONNECTION_RESULT, and on success the whole key table goes back to the script's
 * reciveResultData. setScript must come before SendStart, because every step reads _script.
 */
using System;
using System.Collections;
using System.Net;
using UnityEngine;

//http通信のベースクラス
public class HttpConnection
{
    /// <summary>
    /// Signature of the completion hook that callBackExec runs; it receives the current script
    /// object so the handler can read the fields the script parsed.
    /// </summary>
    public delegate void CallBack(HttpConnectionScriptBase script);

    /// <summary>
    /// Client-side outcome of a send. NO means no outcome has been recorded, and SendStart resets
    /// the result to NO at the start of each send.
    /// </summary>
    public enum E_CONNECTION_RESULT
    {
        NO,			//未情報
        SUCCESS,	//成功
        ERROR_SESSION,	//セッション切れ
        ERROR_MAINTENANCE,	//メンテナンス時間
        ERROR_TIMEOUT,	//タイムアウト
        ERROR_NORMAL,	//通常エラー
        ERROR_GOTO_TITLE,   // タイトル押下
        ERROR_ANOTHER_USER, //アカウント連携などで、別のユーザー
    };

    /// <summary>
    /// Numeric codes the server puts in connection_result, numbered from 1. SendStart casts the
    /// parsed integer to this type, and any value outside 1–6 falls to the default branch as
    /// ERROR_NORMAL.
    /// </summary>
    private enum E_CONNECTION_SERVER_RESULT
    {
        CONNECTION_SERVER_RESULT_SUCCESS = 1,		//成功
        CONNECTION_SERVER_RESULT_ERROR_SESSION,	    //セッション切れ
        CONNECTION_SERVER_RESULT_ERROR_MAINTENANCE,	//メンテナンス時間
        CONNECTION_SERVER_RESULT_ERROR_OTHER,	    //原因不明の別エラー
        CONNECTION_SERVER_RESULT_ERROR_CRITICAL,	//只事ではないエラー
        CONNECTION_SERVER_RESULT_ERROR_ANOTHER_USER,//アカウント連携などで、別のユーザー
    };

    /// <summary>
    /// Changed only through addErrorCount and setErrorCount; SendStart never reads or changes it,
    /// so any counting policy is left to callers.
    /// </summary>
    private int _errorCount;
    protected HttpConnection.E_CONNECTION_RESULT _connectionResult;
    protected HttpConnectionScriptBase _script;		//サーバーの処理クラス
    private CallBack _callBack;						//コールバック
    /// <summary>
    /// The one-argument setConnectionResult overwrites this with a fixed failure text for every
    /// result, SUCCESS included, so only the two-argument overload stores a message the server
    /// supplied.
    /// </summary>
    protected string _connectionMessage = string.Empty;
    /// <summary>
    /// Set true when SendStart begins and cleared by resetConnection; finishing the send does not
    /// clear it.
    /// </summary>
    private bool _startFlg;

    /// <summary>
    /// State shared between the coroutine and the async callbacks: the callbacks write
    /// receiveString and the flags, and SendStart polls them each frame. A retry passes this same
    /// object back into CreateWebRequest, which replaces webRequest and postDataBytes but keeps
    /// stateGetRequestStream, so the retry count survives.
    /// </summary>
    private class HttpWebRequestData
    {
        public HttpWebRequest webRequest;
        public byte[] postDataBytes;
        public string receiveString;
        public bool isFinishedWebRequest;
        public StateGetRequestStream stateGetRequestStream = new StateGetRequestStream();
    }

    /// <summary>
    /// isIOException asks the coroutine to resend, isFinished ends the first wait loop, and a retry
    /// count above zero makes the next stream callback pause 5 seconds before writing.
    /// </summary>
    private class StateGetRequestStream
    {
        public bool isIOException;
        public bool isFinished;
        public int retry;
    }

    public HttpConnection()
    {
    }

    public bool getStartFlg()
    {
        return _startFlg;
    }

    //初期時。
    private void Awake()
    {
        _connectionResult = E_CONNECTION_RESULT.NO;
        _startFlg = false;
        _script = null;
        _callBack = null; //設定がなくてもコールバックはあり得る
        _errorCount = 0;
    }


    public E_CONNECTION_RESULT getConnectionResult()
    {
        return _connectionResult;
    }

	// 結果を設定。
	public void setConnectionResult( E_CONNECTION_RESULT result )
	{
		_connectionResult = result;
        // Fixed Japanese text asking the user to move to better signal or check their settings;
        // every one-argument call stores it, including the SUCCESS mapping in SendStart.
        _connectionMessage = "通信に失敗しました。\n電波の良いところに移動するか\n通信設定を見直してください。";
    }

	// 結果とメッセージを設定。
	public void setConnectionResult( E_CONNECTION_RESULT result, string message )
	{
		_connectionResult = result;
        _connectionMessage = message;

    }

	// エラーカウントを加算。
	public void addErrorCount()
	{
		_errorCount++;
	}

    /**
    	 * エラーカウントを、設定値で上書き.
    	 * @param	int 上書き結果.
    	 */
    public void setErrorCount(int errorCount)
    {
        _errorCount = errorCount;
    }

    public int getErrorCount()
	{
		return _errorCount;
	}

    public string getConnectionMessage()
    {
        return _connectionMessage;
    }

	// 接続前をリセットします。
	public void resetConnection()
	{
		// Clears only the start flag and the result. The message, error count, script and callback
		// keep their values.
		_startFlg = false;
		_connectionResult = HttpConnection.E_CONNECTION_RESULT.NO;
	}

	// コールバックを取得。
    public CallBack getCallBack()
	{
		return _callBack;
	}

	// コールバックを設定。
    public void setCallBack(CallBack callBack)
	{
		_callBack = callBack;
	}

	// コールバック実行。
	public void callBackExec()
	{
		if( _callBack == null )
		{
			return;
		}
		_callBack( getScript() );
	}

	// スクリプトを取得。
    public HttpConnectionScriptBase getScript()
	{
		return _script;
	}

	// スクリプトを設定。
    public void setScript(HttpConnectionScriptBase script)
	{
		_script = script;
	}

	// URLを取得。
	public string getURL()
	{
		// Reads straight from the script, so setScript must have been called.
		return _script.getUrl();
	}

    /**
     * @desc 通信開始
     */
    public IEnumerator SendStart(LayerBase layer)
    {
        UtilityFunction.systemLog("cHttpConnectionBasic Send start =======================================>" + _script.getUrl());
        if (_script != null)
        {
            _startFlg = true;
            float timeOutCounter = 0;
            bool isTimeOut = false;
            _connectionResult = E_CONNECTION_RESULT.NO;

            // This is a static, process-wide setting: every later request sends its POST body
            // without waiting for a 100-continue reply.
            System.Net.ServicePointManager.Expect100Continue = false;

            // Send
            string postData = _script.getFormDataToString();
            var request = new HttpWebRequestData();
            CreateWebRequest(ref request, postData);
            // The shared data object is passed as the async state so the callback can reach it.
            // The callback later sets isFinished, sets isIOException, or hands the failure to
            // CleanUpExeptionError.
            request.webRequest.BeginGetRequestStream(new AsyncCallback(CallbackGetRequestStream), request);

            // Wait GetRequestStream Finish
            while (!request.stateGetRequestStream.isFinished && !isTimeOut) {
                // An IOException in the stream callback: clear the signal, build a fresh request
                // and begin again. The timeout counter is not reset here and does not grow on this
                // frame.
                if (request.stateGetRequestStream.isIOException) {
                    request.stateGetRequestStream.isIOException = false;
                    // 通信をやり直す前の初期化
                    CreateWebRequest(ref request, postData);
                    // 通信をやり直す
                    request.webRequest.BeginGetRequestStream(new AsyncCallback(CallbackGetRequestStream), request);
                }
                else
                {
                    timeOutCounter += Time.deltaTime;
                    // Timeout is in milliseconds, so 30000 / 1000f gives 30 seconds of summed
                    // frame time, which is about 1800 frames at 60 fps.
                    if (timeOutCounter > request.webRequest.Timeout / 1000f)
                    {
                        request.webRequest.Abort();
                        isTimeOut = true;
                        setConnectionResult(E_CONNECTION_RESULT.ERROR_TIMEOUT);
                    }
                }
                // Yields one frame so that the wait never blocks the main thread.
                yield return null;
            }

            // Wait Recieve
            timeOutCounter = 0;
            // Second wait with a fresh 30-second budget. CallbackGetResponse sets
            // isFinishedWebRequest on success, and CleanUpExeptionError sets it on failure.
            while (!request.isFinishedWebRequest && !isTimeOut)
            {
                timeOutCounter += Time.deltaTime;
                if (timeOutCounter > request.webRequest.Timeout / 1000f)
                {
                    request.webRequest.Abort();
                    isTimeOut = true;
                    setConnectionResult(E_CONNECTION_RESULT.ERROR_TIMEOUT);
                }
                yield return null;
            }

            // When no reply text was stored, the result recorded earlier by the timeout or by
            // CleanUpExeptionError stands.
            if (request.receiveString != null)
            {
				Debug.Log(request.receiveString);
				JSONObject json = new JSONObject( request.receiveString );
				Hashtable reciveData = new Hashtable();
				// Copies each top-level key and value into a Hashtable so that scripts can look
				// fields up by name; a duplicate key would make Hashtable.Add throw.
				for(int i=0; i<json.Count; i++){
					reciveData.Add(json.keys[i], json.list[i]);	
				}

				// An object with no keys counts as a normal error. If the object has keys but no
				// connection_result, the result stays NO, as set at the start.
				if (reciveData.Count <= 0)
				{
					UtilityFunction.errorLog(" CONNECTION_ERROR_OTHER3");
					setConnectionResult(E_CONNECTION_RESULT.ERROR_NORMAL);
				}
				else if (reciveData["connection_result"] != null)
				{
					JSONObject connectionResultJsonObj = (JSONObject)reciveData["connection_result"];
					string connectionResult = connectionResultJsonObj.str;

					// The code is read from the value's str field and parsed with int.Parse: "2"
					// maps to ERROR_SESSION, and "9" reaches the default branch.
					switch ((E_CONNECTION_SERVER_RESULT)int.Parse(connectionResult))
					{
						case E_CONNECTION_SERVER_RESULT.CONNECTION_SERVER_RESULT_SUCCESS:
							// The result is recorded as SUCCESS before the script parses the
							// table.
							setConnectionResult(E_CONNECTION_RESULT.SUCCESS);
							//スクリプトに任せる
							this._script.reciveResultData(reciveData);
							break;

						case E_CONNECTION_SERVER_RESULT.CONNECTION_SERVER_RESULT_ERROR_SESSION:
							setConnectionResult(E_CONNECTION_RESULT.ERROR_SESSION);
							break;

						case E_CONNECTION_SERVER_RESULT.CONNECTION_SERVER_RESULT_ERROR_MAINTENANCE:
							setConnectionResult(E_CONNECTION_RESULT.ERROR_MAINTENANCE);
							break;

						case E_CONNECTION_SERVER_RESULT.CONNECTION_SERVER_RESULT_ERROR_OTHER:
						{
							// This is the only branch that stores a message sent by the server,
							// read from connection_message, in place of the fixed failure text.
							JSONObject connectionMessageJsonObj = (JSONObject)reciveData["connection_message"];
							string connectionMessage = connectionMessageJsonObj.str;
							setConnectionResult(E_CONNECTION_RESULT.ERROR_NORMAL, connectionMessage);
							break;
						}

						case E_CONNECTION_SERVER_RESULT.CONNECTION_SERVER_RESULT_ERROR_CRITICAL:
							// A critical server error maps to ERROR_GOTO_TITLE.
							setConnectionResult(E_CONNECTION_RESULT.ERROR_GOTO_TITLE);
							break;

						case E_CONNECTION_SERVER_RESULT.CONNECTION_SERVER_RESULT_ERROR_ANOTHER_USER:
							setConnectionResult(E_CONNECTION_RESULT.ERROR_ANOTHER_USER);
							break;

						default:
							setConnectionResult(E_CONNECTION_RESULT.ERROR_NORMAL);
							break;

					}
				}
            }
        }
        UtilityFunction.systemLog("cHttpConnectionBasic Send end <=======================================");
        yield break;

    }

    // HttpWebRequestインスタンスを作成
    private void CreateWebRequest(ref HttpWebRequestData io_requestData, string i_postData)
    {
        io_requestData.isFinishedWebRequest = false;
        // Each call builds a new request for the script's URL: a form-encoded POST with a
        // 30-second timeout, the stored cookie and the script's headers.
        io_requestData.webRequest = (HttpWebRequest)WebRequest.Create(_script.getUrl());
        io_requestData.webRequest.Timeout = 30000; //30秒
        io_requestData.webRequest.Method = "POST";
        io_requestData.webRequest.ContentType = "application/x-www-form-urlencoded";

        // Cookie登録
        io_requestData.webRequest.CookieContainer = new CookieContainer();
        // The cookie comes from the ConnectionData singleton, where CallbackGetResponse stores the
        // one the server returns, so it carries over from one request to the next.
        Cookie cookie = ConnectionData.getInstance().getCookie();
        if (cookie != null)
        {
            io_requestData.webRequest.CookieContainer.Add(cookie);
        }

        // ヘッダ登録
        Hashtable headerData = _script.getHeaderData();
        // Header keys and values are cast to string, so the script's header table may hold only
        // strings.
        if (headerData != null)
            foreach (DictionaryEntry headValue in headerData)
                io_requestData.webRequest.Headers.Add((string)headValue.Key, (string)headValue.Value);

        // ポストデータ作成
        io_requestData.postDataBytes = System.Text.Encoding.UTF8.GetBytes (i_postData);
        // ContentLength is the UTF-8 byte count, not the character count: a 3-character Japanese
        // value counts as 9 bytes.
        io_requestData.webRequest.ContentLength = io_requestData.postDataBytes.Length;

    }


    // GetRequestStream完了後のコールバック（同期処理）
    private void CallbackGetRequestStream(IAsyncResult i_result)
    {
        // Gets back the shared data object that BeginGetRequestStream passed as the async state.
        var request = (HttpWebRequestData)i_result.AsyncState;

        System.IO.Stream stream = null;

        try
        {
            stream = request.webRequest.EndGetRequestStream(i_result);
            // .NET's request stream has no write timeout and refuses one.
            if (stream.CanTimeout) stream.WriteTimeout = 5000; // Write Time Out 5 second
            // On a retry, the thread running this callback is blocked for 5 seconds before the
            // body is written.
            if (request.stateGetRequestStream.retry > 0)
            {
                Debug.Log("CallbackGetRequestStream Retry : " + request.stateGetRequestStream.retry);
                System.Threading.Thread.Sleep(5000);
            }

            // POSTデータを送る
            stream.Write(request.postDataBytes, 0, request.postDataBytes.Length);

            // Set only after the whole body has been written, which ends the coroutine's first
            // wait loop.
            request.stateGetRequestStream.isFinished = true;

            // レスポンスの受信開始
            request.webRequest.BeginGetResponse(new AsyncCallback(CallbackGetResponse), request);

        }
        catch (System.Exception e)
        {
            // Only an IOException leads to a resend through the coroutine, and the incremented
            // count is what makes the next attempt pause.
            if (e is System.IO.IOException)
            {
                request.stateGetRequestStream.isIOException = true;
                request.stateGetRequestStream.retry++;
            }
            else
            {
                // Any other exception ends the send: the request is aborted and marked finished
                // with ERROR_NORMAL.
                CleanUpExeptionError(ref request, ref e);
            }

        }
        finally
        {
            // Runs on both the success and the failure path, so the request stream is closed
            // either way.
            ReleaseStream(ref stream);
        }

    }

    // GetResponse完了後のコールバック（同期処理）
    private void CallbackGetResponse(IAsyncResult i_result)
    {

        var request = (HttpWebRequestData)i_result.AsyncState;
        HttpWebResponse response = null;
        System.IO.Stream stream = null;

        try
        {
            // EndGetResponse throws a WebException for HTTP error statuses, and that exception
            // goes to CleanUpExeptionError.
            response = (HttpWebResponse)request.webRequest.EndGetResponse (i_result);
            stream = response.GetResponseStream();

            // 受信完了したらReadStreamに読み込んで処理
            var reader = new System.IO.StreamReader (stream, System.Text.Encoding.UTF8);
            request.receiveString = reader.ReadToEnd ();
            // The body is URL-unescaped after it is read, so %22 in the reply becomes a double
            // quote before JSON parsing.
            request.receiveString = WWW.UnEscapeURL(request.receiveString);
            reader.Close ();

            // Cookieに保存する
            CookieCollection resCookies = response.Cookies;
            // Only the cookie with this fixed name is saved; if the response lacks it, the cookie
            // already stored is kept.
            Cookie resCookie = resCookies ["neigh_ja"];
            if (resCookie != null)
            {
                ConnectionData.getInstance().setCookie(resCookie);
            }

            UtilityFunction.systemLog ("data = " + request.receiveString);

            // Set after receiveString and the cookie are stored, and this releases the coroutine's
            // second wait loop.
            request.isFinishedWebRequest = true;

        }
        catch (System.Exception e)
        {
            CleanUpExeptionError(ref request, ref e);
        }
        finally
        {
            ReleaseStream(ref stream);
        }
    }

    // Streamの解放
    private void ReleaseStream(ref System.IO.Stream i_stream)
    {
        // Flushes, then closes; because the ref variable is set to null, a second call on the same
        // variable does nothing.
        if (i_stream != null)
        {
            i_stream.Flush ();
            i_stream.Close ();
            i_stream = null;
        }
    }

    // 例外処理エラー時
    private void CleanUpExeptionError(ref HttpWebRequestData i_request, ref System.Exception i_exception)
    {
        // Logs the URL, any reply text already read and the exception message. It then aborts the
        // request, marks it finished so SendStart's receive loop exits, and records ERROR_NORMAL
        // with the fixed failure text.
        UtilityFunction.errorLog("Connection Error Url: " + _script.getUrl());
        UtilityFunction.errorLog("WebException error = " + i_request.receiveString);

        UtilityFunction.errorLog(i_exception.Message);

        i_request.webRequest.Abort();
        i_request.isFinishedWebRequest = true;
        setConnectionResult(E_CONNECTION_RESULT.ERROR_NORMAL);
    }
}
