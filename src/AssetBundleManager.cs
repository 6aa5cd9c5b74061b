/*
 * Downloads a comma-separated asset bundle list from the server and keeps its entries in a table
 * indexed by key, plus a subset marked for pre-loading. It then loads bundles by key through
 * Unity's cache-or-download request, with a timeout for each key. DownloadAssetBundleList must
 * complete first, because Load, IsCached, GetCacheSize and both bulk downloads look keys up in
 * that table and build URLs from the list version it stores. Each Load coroutine registers its key
 * in loadingAssetBundleInformations, so only one load per key runs at a time. It hands the bundle
 * to a LoadedCallback, then unloads the bundle and deregisters the key. Failures set isError and
 * show a dialog; dismissing it resets the scene stack to the title.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
	/// <summary>
	/// アセットバンドルバージョン
	/// </summary>
	private const string RESOURCE_ASSETBUNDLE_VER_3_5 = "";
	/// <summary>
	/// Each non-empty version is a digit string that is parsed with int.Parse for numeric
	/// comparison. Versions below VER_5_4 use CRC-based cache matching, and versions from VER_5_4
	/// on use Hash128.
	/// </summary>
	private const string RESOURCE_ASSETBUNDLE_VER_4_2 = "2";
	private const string RESOURCE_ASSETBUNDLE_VER_4_6 = "3";
	private const string RESOURCE_ASSETBUNDLE_VER_4_6_CRC = "4";	// マルチプラットフォーム対応
	private const string RESOURCE_ASSETBUNDLE_VER_5_4 = "5";
	private const string RESOURCE_ASSETBUNDLE_VER_5_6 = "6";
	/// <summary>
	/// Selects the scheme used by every parse, URL and cache check. With VER_5_6 here,
	/// GetCurrentResourceAssetBundleVersion returns 6, which is at least 5, so the Hash128 and
	/// file-size branches are taken.
	/// </summary>
	private const string RESOURCE_ASSETBUNDLE_VER_NOW = RESOURCE_ASSETBUNDLE_VER_5_6;
	
	/// <summary>
	/// Appended to each bundle URL as ver=&lt;list version&gt;, for example ver=12 for list version
	/// 12, so a new list version yields new URLs.
	/// </summary>
	private const string assetBundleListVersionQueryParameter = "ver=";
	/// <summary>
	/// Per-load limit in seconds. It is counted in frame time only while the request is not yet
	/// done.
	/// </summary>
	private const float assetDownloadTimeOutSeconds = 60f;
	
	/// <summary>
	/// Android and Amazon share one tag. A platform missing from this table makes
	/// CreateAssetBundleFileName throw KeyNotFoundException.
	/// </summary>
	private Dictionary<Define.PLATFORM_IDENTIFIER, string> platformTagTable;

	/// <summary>
	/// Keyed by the list's KEY column. The pre-load table holds the same entries whose flag is 1,
	/// and both tables are rebuilt together by ParseAssetBundleListTextToData.
	/// </summary>
	private Dictionary<string, AssetBundleFileInformation> assetBundleListData;
	private Dictionary<string, AssetBundleFileInformation> assetBundlePreLoadListData;

	// 事前ロードと、取得のロックを別々にしています。
	// 目的は、ウィンドウを開いてロードアニメーションの再生中なのに、
	// 突然ロックされて、ロックが外れるまで、リロードが始まらない現象
	// を防ぐためです。
	private object sameFileLoadingLock;
	/// <summary>
	/// Set from the server response on each list download and written into every URL query string.
	/// </summary>
	private int assetBundleListVersion;
	/// <summary>
	/// Raised by AftercareFailedAssetLoad and cleared only when the failure dialog is dismissed.
	/// DownloadAll and PreDownload stop after the current bundle while it is set.
	/// </summary>
	private bool isError;

	// ロードした情報を静的に格納して参照するもの
	private Dictionary<string, LoadingAssetBundleInformation> loadingAssetBundleInformations;

	// event
	private Callback downloadAssetBundleListCallback;

	/// <summary>
	/// Counts bundles that finished or were skipped as cached during DownloadAll or PreDownload. It
	/// is reset to zero at the start of each.
	/// </summary>
	private int downloadedAssetCount;

	public AssetBundleManager()
	{
		platformTagTable = new Dictionary<Define.PLATFORM_IDENTIFIER, string>()
		{
			{ Define.PLATFORM_IDENTIFIER.IOS, "ios" },
			{ Define.PLATFORM_IDENTIFIER.ANDROID, "and" },
			{ Define.PLATFORM_IDENTIFIER.AMAZON, "and" },
		};

		assetBundleListData = new Dictionary<string, AssetBundleFileInformation>();
		assetBundlePreLoadListData = new Dictionary<string, AssetBundleFileInformation>();
		sameFileLoadingLock = new object();
		loadingAssetBundleInformations = new Dictionary<string, LoadingAssetBundleInformation>();
	}

	public int AssetBundleListVersion { get { return assetBundleListVersion; } }

	public bool IsError { get { return isError; } }

	public int DownloadedAssetCount { get {return downloadedAssetCount; } }

	/// <summary>
	/// Both counts come from the last parsed list, so they are zero until DownloadAssetBundleList
	/// has completed.
	/// </summary>
	public int DownloadAssetListCount { get { return assetBundleListData.Count; } }

	public int PreDownloadAssetListCount { get { return assetBundlePreLoadListData.Count; } }

	#region AssetBundleList

	/// <summary>
	/// The callback is kept in a single field, so a second call before the response arrives
	/// replaces the first caller's callback. The reply is handled in OnReceiveAssetBundleList.
	/// </summary>
	public void DownloadAssetBundleList(Callback i_callback)
	{
		downloadAssetBundleListCallback = i_callback;
		HttpConnectAssetBundleList client = new HttpConnectAssetBundleList();
		client.initSendData("0");
		HttpConnection.CallBack callback = new HttpConnection.CallBack(OnReceiveAssetBundleList);
		LayerConnection.ConnectionStart(client, callback);
	}

	/// <summary>
	/// Rebuilds both tables and stores the list version before notifying, so a callback target that
	/// builds URLs already sees the new version.
	/// </summary>
	private void OnReceiveAssetBundleList(HttpConnectionScriptBase script)
	{
		HttpConnectAssetBundleList ascript = (HttpConnectAssetBundleList)script;

		SingletonMonoBehaviour<DataManager>.Instance.appInfo.appleCheckFlag = ascript.appleCheckFlag;

		ParseAssetBundleListTextToData(ascript.listString);

		assetBundleListVersion = ascript.assetBundleListVersion;
		
		// 成功したら、
		if (downloadAssetBundleListCallback != null)
		{
			// If the object is gone or inactive, no message is sent. The field is cleared on both
			// paths, so the callback fires at most once.
			GameObject go = downloadAssetBundleListCallback.gameObject;
			if (go == null ||
			    go.activeSelf == false ||
			    go.activeInHierarchy == false)
			{
				// GameObjectが消えていたら、呼び出さない
				downloadAssetBundleListCallback = null;
				return;
			}
			
			downloadAssetBundleListCallback.gameObject.SendMessage(downloadAssetBundleListCallback.function);
			downloadAssetBundleListCallback = null;
		}
	}

	private void ParseAssetBundleListTextToData(string i_listTextString)
	{
		assetBundleListData.Clear();
		assetBundlePreLoadListData.Clear();

		// Turns literal backslash-n pairs into real newlines, so a list sent with escaped line
		// breaks still splits into lines.
		string str = Regex.Replace(i_listTextString, "\\\\n", "\n");

		string[] lines = str.Split(new char[] { '\n' });

		foreach (string line in lines)
		{
			if (line == null || line.Length == 0)
				continue;

			string[] factors = line.Split(new char[] { ',' });

			// Lines with fewer than MAX (5) fields are logged and skipped; any extra fields are
			// ignored.
			if (factors.Length >= (int)E_ASSETBUNDLE_LIST_FACTOR.MAX)
			{
				AssetBundleFileInformation information = new AssetBundleFileInformation();
				information.preLoad = factors[(int)E_ASSETBUNDLE_LIST_FACTOR.FLAG].Equals("1");

				// CRC and HASH share column 3, so the version decides how that column is read.
				// UInt32.Parse and int.Parse throw on malformed numbers, which ends the parse with
				// the tables only partly filled.
				if (GetCurrentResourceAssetBundleVersion() < int.Parse(RESOURCE_ASSETBUNDLE_VER_5_4))
				{
					information.name = factors[(int)E_ASSETBUNDLE_LIST_FACTOR.FILE_NAME].Replace(@"\", "/");
					information.crc = UInt32.Parse(factors[(int)E_ASSETBUNDLE_LIST_FACTOR.CRC]);
					information.fileSize = 0;
				}
				else
				{
					information.name = factors[(int)E_ASSETBUNDLE_LIST_FACTOR.FILE_NAME].Replace(@"\", "/");
					information.hash = Hash128.Parse(factors[(int)E_ASSETBUNDLE_LIST_FACTOR.HASH]);
					information.fileSize = int.Parse(factors[(int)E_ASSETBUNDLE_LIST_FACTOR.FILE_SIZE]);
				}

				// The key is checked only after the other fields are parsed, so a blank key skips
				// the line even when the rest is valid.
				string key = factors[(int)E_ASSETBUNDLE_LIST_FACTOR.KEY];

				if (0 == key.Length)
				{
					continue;
				}

				// The first occurrence of a key wins. Later duplicates are logged and kept out of
				// both tables.
				if (assetBundleListData.ContainsKey(key))
				{
					Debug.Log("AssetBundleManager : SetAssetBundleListData() It already have this data.");
				}
				else
				{
					assetBundleListData.Add(key, information);

					if (information.preLoad)
					{
						assetBundlePreLoadListData.Add(key, information);
					}
				}
			}
			else
			{
				Debug.Log("AssetBundleManager : OnReceiveAssetBundleList() Data are insufficient");
			}
		}
	}

	#endregion

	#region AssetLoad

	/// <summary>
	/// Set by DownloadCancel and checked by the bulk downloads only between bundles, so the bundle
	/// in progress still finishes.
	/// </summary>
	private bool downloadCancel = false;

	public void DownloadCancel()
	{
		downloadCancel = true;
	}

	/// <summary>
	/// サーバにあるアセットをすべてダウンロードします。
	/// </summary>
	/// <param name="i_callback"></param>
	public void AssetDownloadAll(Callback i_callback)
	{
		// Started by method name, so the coroutine must keep the name DownloadAll and take exactly
		// one argument.
		StartCoroutine("DownloadAll", i_callback);
	}

	/// <summary>
	/// 事前ダウンロードが必要なアセットをダウンロードします。
	/// DownloadAssetBundleListが事前にコールされている必要があります。
	/// </summary>
	/// <param name="i_callback"></param>
	public void AssetPreLownload(Callback i_callback)
	{
		StartCoroutine("PreDownload", i_callback);
	}

	/// <summary>
	/// Load unloads this bundle with Unload(false) after the callback has been notified.
	/// </summary>
	public void AssetLoad(string i_key, LoadedCallback i_callback)
	{
		LoadParameter parameter = new LoadParameter ();
		parameter.key = i_key;
		parameter.progressBarAutoHide = true;
		parameter.callback = i_callback;
		downloadCancel = false;
		StartCoroutine("Load", parameter);
	}

	/// <summary>
	/// selfAssetUnload makes Load skip its own unload, so the receiver owns the bundle and must
	/// unload it.
	/// </summary>
	public void AssetLoadWithoutUnload(string i_key, LoadedCallback i_callback)
	{
		LoadParameter parameter = new LoadParameter ();
		parameter.key = i_key;
		parameter.progressBarAutoHide = true;
		parameter.callback = i_callback;
		parameter.selfAssetUnload = true;
		downloadCancel = false;
		StartCoroutine("Load", parameter);
	}

	/// <summary>
	/// True while a Load for this key holds its busy entry, including while it waits for the cache
	/// or the download.
	/// </summary>
	public bool IsLoading(string i_key)
	{
		lock(sameFileLoadingLock)
		{
			return loadingAssetBundleInformations.ContainsKey(i_key);
		}
	}

	/// <summary>
	/// Walks the whole list one bundle at a time and waits for each Load to finish. Each completed
	/// Load reaches DownloadedAssetCallback through SendMessage.
	/// </summary>
	private IEnumerator DownloadAll(Callback i_callback)
	{
		downloadCancel = false;
		downloadedAssetCount = 0;

		foreach (KeyValuePair<string, AssetBundleFileInformation> data in assetBundleListData)
		{
			// Cached bundles still call DownloadedAssetCallback directly, so the count can reach
			// the list size.
			if (IsCached(data.Key) == true)
			{
				// キャッシュに存在すればスキップ
				Dictionary<string, object> parameter = new Dictionary<string, object>();
				DownloadedAssetCallback(parameter);
				continue;
			}

			AssetBundleManager.LoadParameter assetParameter = new AssetBundleManager.LoadParameter ();
			assetParameter.progressBarAutoHide = false;
			assetParameter.key = data.Key;
			assetParameter.callback = new LoadedCallback(this.gameObject, "DownloadedAssetCallback");
			yield return StartCoroutine("Load", assetParameter);

			// The cancel flag is reset here so the next bulk run starts clean, while isError stays
			// set until the dialog closes.
			if (downloadCancel == true || isError == true)
			{
				downloadCancel = false;
				break;
			}
		}

		// The completion message is sent whether the loop finished, was cancelled or hit an error.
		if (i_callback.gameObject != null && i_callback.function != string.Empty)
		{
			i_callback.gameObject.SendMessage(i_callback.function);
		}
	}

	/// <summary>
	/// Same flow as DownloadAll but only over the pre-load subset. With no parsed list it loads
	/// nothing and sends the completion message at once.
	/// </summary>
	private IEnumerator PreDownload(Callback i_callback)
	{
		downloadCancel = false;
		downloadedAssetCount = 0;

		foreach (KeyValuePair<string, AssetBundleFileInformation> data in assetBundlePreLoadListData)
		{
			if (IsCached(data.Key) == true)
			{
				// キャッシュに存在すればスキップ
				Dictionary<string, object> parameter = new Dictionary<string, object>();
				DownloadedAssetCallback(parameter);
				continue;
			}

			AssetBundleManager.LoadParameter assetParameter = new AssetBundleManager.LoadParameter ();
			assetParameter.key = data.Key;
			assetParameter.progressBarAutoHide = false;
			assetParameter.callback = new LoadedCallback(this.gameObject, "DownloadedAssetCallback");
			yield return StartCoroutine("Load", assetParameter);

			if (downloadCancel == true || isError == true)
			{
				downloadCancel = false;
				break;
			}
		}

		if (i_callback.gameObject != null && i_callback.function != string.Empty)
		{
			i_callback.gameObject.SendMessage(i_callback.function);
		}
	}

	/// <summary>
	/// Runs in order: check the list, claim the key's busy slot, wait for the cache system,
	/// download or read from cache under a timeout, hand the bundle to the callback, then release
	/// the slot.
	/// </summary>
	private IEnumerator Load(LoadParameter i_parameter)
	{
		// Keys absent from the list never reach the network. errorCallbackOfNotFoundInList handles
		// them if it is set; otherwise the failure dialog is shown.
		if (assetBundleListData.ContainsKey(i_parameter.key) == false)
		{
			// AssetBundleList にデータが記載されていないとロードしない様にする。
			// GPの審査用スタティックのためにデータを無理やり書き込んで

			if (i_parameter.callback.errorCallbackOfNotFoundInList == null)
			{
				string message = string.Format("<color=red>Load Failed! </color> : {0} could not find in AssetBundleList. Please add data to List and AssetBundleFile.", i_parameter.key);
				
				Debug.LogWarning(message);

				AftercareFailedAssetLoad(i_parameter, "新しいデータがあります\n再取得を行います\n");
			}
			else
			{
				i_parameter.callback.errorCallbackOfNotFoundInList(i_parameter.key, i_parameter.callback.Parameter);
			}
			yield break;
		}
		
		// Polls once per frame until no other Load holds this key, then claims it with a fresh
		// timeout, so two loads of one key run one after the other.
		while (true)
		{
			lock (sameFileLoadingLock)
			{
				if (loadingAssetBundleInformations.ContainsKey(i_parameter.key) == false)
				{
					loadingAssetBundleInformations.Add(i_parameter.key, new LoadingAssetBundleInformation(assetDownloadTimeOutSeconds));
					break;
				}
			}
			yield return null;
		}
		
		bool isLostSendTarget = false;

		AssetBundleFileInformation information = assetBundleListData[i_parameter.key];
		string name = information.name;
		uint crc = assetBundleListData[i_parameter.key].crc;
		Hash128 hash = assetBundleListData[i_parameter.key].hash;

		
		// Unity's cache must be ready before LoadFromCacheOrDownload is called.
		while (Caching.ready == false)
		{
			yield return null;
		}

		// The URL is built with VER_5_6, the same way IsCached builds it, so the download and the
		// cache check address one entry.
		string strPath = this.CreateAssetBundleFileName(name, RESOURCE_ASSETBUNDLE_VER_5_6);

		// From VER_5_4 on, the cache entry is matched by the list's Hash128; below it, by version
		// number and CRC. The using block disposes the request on every exit, including the yield
		// breaks.
		using (WWW www = GetCurrentResourceAssetBundleVersion() >= int.Parse(RESOURCE_ASSETBUNDLE_VER_5_4) ? WWW.LoadFromCacheOrDownload(strPath, hash) : WWW.LoadFromCacheOrDownload(strPath, GetCurrentResourceAssetBundleVersion(), crc))
		{
			while (www.isDone == false)
			{
				loadingAssetBundleInformations[i_parameter.key].AdvanceTimeOutCounter();

				// On timeout the failure path already unloads and removes this key's slot, and the
				// yield break skips the release block below.
				if (loadingAssetBundleInformations[i_parameter.key].IsTimeOut())
				{
					AftercareFailedAssetLoad(i_parameter, "ダウンロード通信の接続がタイムアウトしました\n通信速度が低速になっている可能性があります\n通信環境を見直して再度お試しください\n(Wi-Fi推奨)");
					yield break;
				}

				yield return null;
			}
			
			if (www.error != null)
			{
				string message = string.Format("<color=red>Load Failed! </color> : {0} = {1}", strPath, www.error);
				
				Debug.LogWarning(message);

				AftercareFailedAssetLoad(i_parameter, string.Empty);
				yield break;
			}
			
			AssetBundle asset = www.assetBundle;
			// Kept on the slot so the release block, or the failure path, can unload it.
			loadingAssetBundleInformations[i_parameter.key].Asset = asset;

			i_parameter.callback.StoredAssetToParameter(asset);
			
			// There are three outcomes. A live, active target is notified. A target that cannot be
			// notified gets no message and the loading indicator is closed. If there is no target,
			// onLostSendTarget runs after the slot is released.
			if (i_parameter.callback.HasSendTarget())
			{
				if (i_parameter.callback.CanSendNotify())
				{
					i_parameter.callback.Notify();
				}
				else
				{
					Debug.Log("Load Failed! GameObject not active or Asset is null. : key " + i_parameter.key);
					SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
				}
			}
			else
			{
				isLostSendTarget = true;
				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
			}
		}

		// Release runs after Notify, so with AssetLoad the receiver must use the bundle inside its
		// SendMessage handler. Unload(false) keeps objects already loaded from the bundle.
		lock (sameFileLoadingLock)
		{
			if (loadingAssetBundleInformations.ContainsKey(i_parameter.key) == true)
			{
				if (i_parameter.selfAssetUnload == false)
				{
					loadingAssetBundleInformations[i_parameter.key].UnloadAsset();
				}

				loadingAssetBundleInformations.Remove(i_parameter.key);
			}
		}

		// Runs last, after the slot is freed, so the handler can start a new Load for the same key
		// without waiting.
		if (isLostSendTarget == true && i_parameter.callback.onLostSendTarget != null)
		{
			i_parameter.callback.OnLostSendTargetNotify(i_parameter.key);
		}
	}

	/// <summary>
	/// Shared failure path. It flags the error, frees the key's slot so later loads are not
	/// blocked, and opens an OK dialog whose button calls OnCallbackDialogFailedAssetLoad on this
	/// object.
	/// </summary>
	private void AftercareFailedAssetLoad(LoadParameter i_parameter, string i_message)
	{
		isError = true;
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
		
		// 失敗したら
		lock (sameFileLoadingLock)
		{
			if (loadingAssetBundleInformations.ContainsKey(i_parameter.key) == true)
			{
				loadingAssetBundleInformations[i_parameter.key].UnloadAsset();
				loadingAssetBundleInformations.Remove(i_parameter.key);
			}
		}
		
		string message = i_message;
		
		// An empty message selects the generic read-failure text.
		if (message == string.Empty) 
		{
			message = "ファイルの読み込みに失敗しました\n通信環境を見直して再度お試しください\n";
		}

		Dialog.start(SingletonMonoBehaviour<SceneManager>.Instance.getLayerNowLoading(),  -1000f, Dialog.STYLE.OK, "[ff0000]エラー[000000]\n" + message + "\n一度、タイトルへ戻ります", "OnCallbackDialogFailedAssetLoad", this.gameObject);
	}
	#endregion

	/// <summary>
	/// Builds the URL from the environment's static host or the resource domain, then the platform
	/// tag plus version, the name's directory, and the tag-prefixed file name. On iOS with version
	/// "6", name ui/Title.prefab and list version 12, the URL ends
	/// /assetbundle/ios6/ui/iostitle.assetbundle?ver=12.
	/// </summary>
	public string CreateAssetBundleFileName(string i_namePath, string i_verStr = RESOURCE_ASSETBUNDLE_VER_5_6)
	{
		string path = string.Empty;
		string platformTag = platformTagTable[(Define.PLATFORM_IDENTIFIER)Define.PLATFORM_ID];
		string basePath = platformTag + i_verStr + "/";
		string directory = string.Empty;

		// Names without a directory get no extra slash.
		if (Path.GetDirectoryName(i_namePath) != string.Empty)
		{
			directory = Path.GetDirectoryName(i_namePath) + "/";
		}
		
		string fileName = platformTag + Path.GetFileNameWithoutExtension(i_namePath);
		
		if (AppEnvSettings.EnvStaticName != string.Empty)
		{
			path = "http://static-dev.example/" + AppEnvSettings.EnvStaticName + "/assetbundle/";
		}
		else
		{
			path = "http://" + ConnectionData.getInstance().getResourceBaseDomein() + "/assetbundle/";
		}
		
		path = path + basePath + directory;
		
		// The empty check keeps int.Parse from seeing an empty string. Versions below VER_5_4 keep
		// the name's case, later ones lowercase it, and an empty version takes the .unity3d
		// extension.
		if (i_verStr != string.Empty)
		{
			// extentionは内部管理とのため、ダウンロードURLの場合は小文字にする
			if (int.Parse(i_verStr) < int.Parse(RESOURCE_ASSETBUNDLE_VER_5_4))
			{
				path = path + fileName + ".assetbundle";
			}
			else
			{
				path = path + fileName.ToLower() + ".assetbundle";
			}
		}
		else
		{
			path = path + fileName + ".unity3d";
		}

		path = path + "?" + assetBundleListVersionQueryParameter + assetBundleListVersion.ToString();

		return path;
	}

	/// <summary>
	/// Called through SendMessage from LoadedCallback.Notify after each bulk load, and directly for
	/// cached skips. The argument is ignored.
	/// </summary>
	private void DownloadedAssetCallback(Dictionary<string, object> i_object)
	{
		downloadedAssetCount += 1;
	}

	public static int GetCurrentResourceAssetBundleVersion()
	{
		return int.Parse(RESOURCE_ASSETBUNDLE_VER_NOW);
	}

	public void ClearCache()
	{
		Caching.CleanCache();
	}

	/// <summary>
	/// Unlisted keys return false without querying the cache.
	/// </summary>
	public bool IsCached(string key)
	{
		if (assetBundleListData.ContainsKey(key) == false)
		{
			// リストに無ければ問い合わせしない。
			return false;
		}

		AssetBundleFileInformation information = assetBundleListData[key];
		string url = CreateAssetBundleFileName(information.name, RESOURCE_ASSETBUNDLE_VER_5_6);
		return this.IsVersionCachedCompatible(url, GetCurrentResourceAssetBundleVersion(), information.hash);
	}

	/// <summary>
	/// Passes the hash from VER_5_4 on and the numeric version below it, matching the overload Load
	/// chooses.
	/// </summary>
	private bool IsVersionCachedCompatible(string i_path, int i_version, Hash128 i_hash)
	{
		bool isCached = GetCurrentResourceAssetBundleVersion() >= int.Parse(RESOURCE_ASSETBUNDLE_VER_5_4) ? Caching.IsVersionCached(i_path, i_hash) : Caching.IsVersionCached(i_path, i_version);
		return isCached;
	}

	/// <summary>
	/// A stored 0 means no version was recorded. Then a stored invite ID returns true; otherwise
	/// the current version is recorded and false is returned. Any other stored value that differs
	/// from the current version returns true without being updated.
	/// </summary>
	public bool CheckExistOldCache()
	{
		int cacheVersion = PreviewLabs.PlayerPrefs.GetInt("CACHE_VERSION", 0);
		
		if (cacheVersion == 0)
		{
			if (PreviewLabs.PlayerPrefs.GetString("INVITE_ID", string.Empty) != string.Empty)
			{
				return true;
			}
			else
			{
				PreviewLabs.PlayerPrefs.SetInt("CACHE_VERSION", GetCurrentResourceAssetBundleVersion());
				return false;
			}
		}
		else if (cacheVersion != GetCurrentResourceAssetBundleVersion())
		{
			return true;
		}

		return false;
	} 

	/// <summary>
	/// Sums the listed fileSize of bundles not yet cached, optionally only the pre-load ones. Lists
	/// below VER_5_4 store size 0, so for them the total is 0.
	/// </summary>
	public int GetCacheSize(bool i_preLoad)
	{
		int size = 0;

		foreach (KeyValuePair<string, AssetBundleFileInformation> data in assetBundleListData)
		{
			if (i_preLoad == true)
			{
				AssetBundleFileInformation info = data.Value;
				
				if (info.preLoad == false)
				{
					continue;
				}
			}

			if (IsCached(data.Key) == true)
			{
				continue;
			}

			size += data.Value.fileSize;
		}

		return size;
	}

	/// <summary>
	/// Named in the Dialog.start call of AftercareFailedAssetLoad. It ignores the button type,
	/// clears the error, drops all connections and windows, and pushes the title scene.
	/// </summary>
	void OnCallbackDialogFailedAssetLoad(Dialog.BUTTON type)
	{
		isError = false;
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEndForce();
		
		// ウィンドウを閉じて、試行をやめたかも知れないので、
		// すべてのコネクションを切る
		LayerConnection.connectionAllRemove();
		
		// 通信エラーを表示しているローディングウィンドウがあるかもしれないので
		// 白塗りを消す
		GameObject planeWindow = GameObject.Find("CommonFadePlane(Clone)");
		
		if (planeWindow != null)
		{
			Destroy(planeWindow);
		}
		
		// Networkマネージャの、通信中フラグをキャンセルする
		SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();

		// ダイアログを閉じて、試行をやめたかも知れないので、
		// すべてのウィンドウの後始末を行う
		SingletonMonoBehaviour<SceneManager>.Instance.popAll();
		
		// アプリケーションのセットアップが出来なかったので、タイトルから作り直しなのかね？
		SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle", false);
	}

	/// <summary>
	/// key defaults to empty, which never matches a list entry because blank keys are skipped when
	/// the list is parsed.
	/// </summary>
	public class LoadParameter
	{
		public bool selfAssetUnload;
		public bool progressBarAutoHide;
		public LoadedCallback callback;
		public string key = string.Empty;
	}

	/// <summary>
	/// Per-key slot. It accumulates frame time toward its timeout and holds the loaded bundle so
	/// the manager can unload it when the load ends or fails.
	/// </summary>
	private class LoadingAssetBundleInformation
	{
		private float timeOutCounter;
		private float timeOut;
		
		public LoadingAssetBundleInformation(float i_timeOut)
		{
			timeOut = i_timeOut;
			Asset = null;
		}

		public float TimeOut { set { timeOut = value; } }
		
		public AssetBundle Asset { get; set; }

		/// <summary>
		/// Time.deltaTime makes the counter follow scaled game time, one frame per call.
		/// </summary>
		public void AdvanceTimeOutCounter()
		{
			timeOutCounter += Time.deltaTime;
		}

		public void ResetAdvanceTimeOutCounter()
		{
			timeOutCounter = 0;
		}

		public void ResetAdvanceTimeOutCounter(float i_timeOut)
		{
			timeOutCounter = 0;
			timeOut = i_timeOut;
		}

		public bool IsTimeOut()
		{
			return timeOutCounter >= timeOut;
		}

		/// <summary>
		/// Unload(false) frees the bundle but keeps objects already loaded from it.
		/// UnloadAssetAll's Unload(true) also destroys those objects.
		/// </summary>
		public void UnloadAsset()
		{
			if (Asset != null)
			{
				Asset.Unload(false);
				Asset = null;
			}
		}

		public void UnloadAssetAll()
		{
			if (Asset != null)
			{
				Asset.Unload(true);
				Asset = null;
			}
		}
	}

	/// <summary>
	/// An object and a method name for SendMessage. An empty function name counts as no target in
	/// HasSendTarget and the bulk downloads.
	/// </summary>
	public class Callback
	{
		public GameObject gameObject;
		public string function;

		// 対象アセットが見つからなかったときに呼ぶコールバ
		public Action<string, Dictionary<string, object>> errorCallbackOfNotFoundInList;

		public Callback()
		{
		}

		public Callback(GameObject i_gameObject, string i_function)
		{
			gameObject = i_gameObject;
			function = i_function;
		}
	}

	/// <summary>
	/// ロード結果を受け取りたい対象から使用する。
	/// もしGameObjectなども同時に受け取りたい場合は
	/// LoadedCallbackを使用してください。
	/// </summary>
	public class LoadedCallback : Callback
	{
		/// <summary>
		/// When passed to the constructor, this is the caller's own dictionary, so the Asset entry
		/// added during the load is visible to the caller.
		/// </summary>
		private Dictionary<string, object> parameter = new Dictionary<string, object>();
		private Action<Dictionary<string, object>> broadCastCallbacks;

		// 送り先デリゲートがない場合の方法
		// アセット名と、格納されるAssetBundleのバックアップを引数にとる
		public Action<string, AssetBundle> onLostSendTarget;

		public LoadedCallback()
		{
		}

		public LoadedCallback(GameObject i_gameObject, string i_function)
			: base(i_gameObject, i_function)
		{
		}

		public LoadedCallback(GameObject i_gameObject, string i_function, Dictionary<string, object> i_parameter)
			: base(i_gameObject, i_function)
		{
			parameter = i_parameter;
		}

		public Dictionary<string, object> Parameter { get { return parameter; } }

		public void AddToBroadCastCallback(Action<Dictionary<string, object>> i_notify)
		{
			broadCastCallbacks += i_notify;
		}

		public void RemoveFromBroadCastCallback(Action<Dictionary<string, object>> i_notify)
		{
			broadCastCallbacks -= i_notify;
		}

		/// <summary>
		/// Checks run in order, so IsActivateSendTarget is never called on a null object. An Asset
		/// key holding null still passes.
		/// </summary>
		public bool CanSendNotify()
		{
			// GameObjectと、notifyが無ければロードしない
			bool hasSendTarget = this.HasSendTarget();
			if (hasSendTarget == false)
				return false;

			// GameObjectが消えていたら、ロードしない
			bool isActivateSendTarget = this.IsActivateSendTarget();
			if (isActivateSendTarget == false)
				return false;

			// アセットが読み込まれていなければロードしない
			bool isAssetExist = this.Parameter.ContainsKey("Asset");
			if (isAssetExist == false)
				return false;

			return true;
		}

		public bool HasSendTarget()
		{
			return gameObject != null &&
				   function != string.Empty;
		}

		public bool IsActivateSendTarget()
		{
			return gameObject.activeSelf &&
				   gameObject.activeInHierarchy;
		}

		// ConectionArgsのようなもの
		public void StoredAssetToParameter<T>(T i_asset) where T : UnityEngine.Object
		{
			if (this.Parameter.ContainsKey("Asset"))
			{
				return;
			}

			this.Parameter.Add("Asset", i_asset);
		}

		/// <summary>
		/// Each call appends another SendMessage delegate, so a second Notify on one instance sends
		/// the message twice. Earlier broadcast subscribers run before the SendMessage.
		/// </summary>
		public void Notify()
		{
			if (this.CanSendNotify() == false)
				return;

			this.AddToBroadCastCallback(i_parameter =>
            {
                gameObject.SendMessage(function, i_parameter);
            });
			
			this.broadCastCallbacks(this.Parameter);
		}

		/// <summary>
		/// Passes the stored bundle, or null if none was stored. It does nothing without a handler.
		/// </summary>
		public void OnLostSendTargetNotify(string i_assetKey)
		{
			if (onLostSendTarget == null)
				return;

			AssetBundle asset = null;

			if (this.Parameter.ContainsKey("Asset"))
			{
				asset = this.Parameter["Asset"] as AssetBundle;
			}

			onLostSendTarget(i_assetKey, asset);
		}
	}

	/// <summary>
	/// crc is filled only for lists below VER_5_4, and hash and fileSize only for later ones.
	/// </summary>
	private struct AssetBundleFileInformation
	{
		public string name;
		public uint crc;
		public Hash128 hash;
		public bool preLoad;
		public int fileSize;
	}

	/// <summary>
	/// HASH reuses CRC's index because each list version has only one of them. MAX, 5, is the
	/// minimum field count per line.
	/// </summary>
	private enum E_ASSETBUNDLE_LIST_FACTOR
	{
		FLAG,		// 0
		KEY,		// 1
		FILE_NAME,	// 2
		CRC,		// 3
		HASH = CRC,	// 3
		FILE_SIZE,	// 4
		MAX
	}

}
