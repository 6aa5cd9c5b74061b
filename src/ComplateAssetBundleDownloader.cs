/*
 * Drives the asset bundle download flow for a caller's screen. launchDownloader asks
 * AssetBundleManager for the bundle list. The callback then chooses between clearing the cache,
 * showing a size dialog, or starting the download at once. Waiting and progress run through a
 * state delegate that Update invokes each frame, moving between idle, the cache-clear wait, cache
 * polling and loading. StartLoading builds a progress window under the parent and starts a pre or
 * full download. OnDownloadFinished removes the window and shows whichever finish dialog was
 * chosen along the way.
 */
using UnityEngine;
using System.Collections;


public class ComplateAssetBundleDownloader : MonoBehaviour
{
	public enum E_DOWNLOAD_MODE
	{
		PRE,
		FULL,
	};

	public enum E_DOWNLOAD_PAGE
	{
		TITLE,
		OPTION,
	};

	private GameObject parentObject = null;
	private Transform preLoadWindow = null;
	private UISlider preLoadSlider = null;
	private UILabel preLoadLabelPercentage = null;
	private UILabel preLoadLabel = null;
	private ArrayList preLoadList = new ArrayList();
	/// <summary>
	/// True from launchDownloader until OnDownloadFinished runs or the caution dialog is declined;
	/// IsDownloadProcess reports it to callers.
	/// </summary>
	private bool isDownloadingProcess = false;

	/// <summary>
	/// Setting either message to an empty string suppresses its dialog, with the same effect as
	/// DisableMessageCompleted or DisableMessageCanceled.
	/// </summary>
	private string messageCompleted = "キャッシュの読み込みが完了しました";
	private string messageCanceled = "キャッシュの読み込みをキャンセルしました。";
	
	E_DOWNLOAD_MODE downloadMode = E_DOWNLOAD_MODE.FULL;

	/// <summary>
	/// Invoked once per frame by Update; it is null until Start sets StateIdle, and Update skips it
	/// while null.
	/// </summary>
	private StateFunction stateFunction;
	/// <summary>
	/// StartLoading sets the completed dialog. OnPushButtonCancel swaps in the canceled one. An
	/// error seen in StateLoading sets it to null, so OnDownloadFinished then shows nothing.
	/// </summary>
	private ShowDialogFunction downloadProcessFinishDialogFunction;

	private bool disableMessageCompleted = false;
	private bool disableMessageCanceled = false;

	/// <summary>
	/// One-shot flag set by launchDownloaderWithCacheClear. OnReceiveAssetBundleList resets it, so
	/// a later plain launch does not clear the cache again.
	/// </summary>
	private bool		forceCacheClear = false;

	private E_DOWNLOAD_PAGE downloadPage;

	//ポップアップ順番
	private enum WAIT_STEP{
		START = 0,
		WAITING,
		END,
	}

	/// <summary>
	/// Tracks StateShowDialogCacheClearing; END resets it to START and the counter to zero, so a
	/// later clear starts over.
	/// </summary>
	private WAIT_STEP showDialogWaitStep = WAIT_STEP.START;
	private int showDialogWaitCounter = 0;

	/// <summary>
	/// A null i_parent returns before any field changes. Otherwise the next step runs only when the
	/// manager sends OnReceiveAssetBundleList to this component's game object.
	/// </summary>
	public void launchDownloader( GameObject i_parent, E_DOWNLOAD_MODE i_mode = E_DOWNLOAD_MODE.FULL, E_DOWNLOAD_PAGE i_page = E_DOWNLOAD_PAGE.TITLE )
	{
		if ( i_parent == null ) {
			return;
		}
		downloadMode = i_mode;
		downloadPage = i_page;

		parentObject = i_parent;
		isDownloadingProcess = true;

		//アセットリストを事前DLしてから先に進む
		AssetBundleManager.Callback callback = new AssetBundleManager.Callback(gameObject, "OnReceiveAssetBundleList");
		SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadAssetBundleList(callback);
	}

	/// <summary>
	/// キャッシュクリアしてダウンロード起動
	/// </summary>
	public void launchDownloaderWithCacheClear( GameObject i_parent )
	{
		forceCacheClear = true;
		this.launchDownloader( i_parent );
	}

	/// <summary>
	/// Chooses one of three routes. A forced clear goes straight to the cache-clearing state. An
	/// incompatible old cache first shows an OK dialog whose handler starts the same state.
	/// Otherwise the size caution follows. Both clearing routes end in CacheDownLoadCaution once
	/// StateCacheClear finds the cache empty.
	/// </summary>
	private void OnReceiveAssetBundleList()
	{
		//! キャッシャクリア
		if ( forceCacheClear ) {
			forceCacheClear = false;
			SetStateFunction( StateShowDialogCacheClearing );

			return;
		}
		
		//日付情報は保持してるAssetBundleのバージョンと最新のバージョンが異なていたら古いキャッシュを消して再度DLする
		if(SingletonMonoBehaviour<AssetBundleManager>.Instance.CheckExistOldCache() == true)
		{
			string message = "互換性の無い古い3Dデータのキャッシュが\n存在しています。\nキャッシュの削除後、\n新しい3Dデータの再ダウンロードを行います。";
			Dialog.start(gameObject, -120f, Dialog.STYLE.OK, message, "OnDialogButtonPushOldCacheClearAndNewDownloadOK");
		}
		else
		{
			CacheDownLoadCaution();
		}
	}

	void CacheDownLoadCaution()
	{
		// キャッシュサイズ取得
		int a_iCache = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetCacheSize(downloadMode == E_DOWNLOAD_MODE.PRE);

		// A size of zero or less skips the dialog and starts loading directly.
		if( 0 < a_iCache ){
			// サイズ文字列
			string a_strSize;

			// Example: 1536 gives 1.5 and shows 1.5MB. 50 gives 0.0488, which formats as 0.0 and
			// is raised to 0.1, so a nonzero size never reads as zero.
			float a_f = (float)a_iCache / 1024.0f;
			a_strSize = a_f.ToString("F1");
			a_strSize = ((a_strSize != "0.0") ? a_strSize : "0.1");

			string a_strMessage = "";
			Dialog.STYLE a_eStyle = Dialog.STYLE.OK;
			// ページによってメッセージ変更
			switch( downloadPage ){
			case E_DOWNLOAD_PAGE.TITLE:
				a_strMessage = "新しいデータをダウンロードします。\n\n"+"キャッシュサイズ："+a_strSize+"MB";
				a_eStyle = Dialog.STYLE.OK;
				break;

			default:
				a_strMessage = "競馬場データをまとめてダウンロードします\nキャッシュの状態によっては\n数分から数十分ほどかかります\n\n"+"キャッシュサイズ："+a_strSize+"MB";
				a_eStyle = Dialog.STYLE.OK_NG;

				break;
			}

			Dialog.start(gameObject, -120f, a_eStyle, a_strMessage, "OnPushButtonCacheDownLoadCaution");
		} else {
			StartLoading( downloadMode );
		}
	}

	/// <summary>
	/// ダウンロード手前の確認遷移
	/// </summary>
	/// <param name="i_type">点移動</param>
	public void OnPushButtonCacheDownLoadCaution( Dialog.BUTTON i_type )
	{
		// NG builds no progress window and ends the run, so isDownloadingProcess returns to
		// false.
		if ( i_type == Dialog.BUTTON.OK ) {
			StartLoading( downloadMode );
		} else {
			isDownloadingProcess = false;
		}
	}

	/// <summary>
	/// SendMessage passes Dialog.BUTTON.OK here, and this parameterless handler ignores it; the
	/// OK-style dialog always leads on to cache clearing.
	/// </summary>
	private void OnDialogButtonPushOldCacheClearAndNewDownloadOK()
	{
		SetStateFunction(StateShowDialogCacheClearing);
	}

	/// <summary>
	/// Needs parentObject from launchDownloader, because the progress window is parented under it
	/// and the cancel button targets it.
	/// </summary>
	private void StartLoading(  E_DOWNLOAD_MODE i_downloadMode )
	{
		//状態の保持
		downloadMode = i_downloadMode;

		//ダウンロード用のウィンドウ生成
		GameObject pl = (GameObject)Instantiate(Resources.Load("prefabs/layers/layerTitle/parts/layerTitlePreLoadWindow"));
		preLoadWindow = pl.transform;
		preLoadWindow.parent = parentObject.transform;
		preLoadWindow.localScale = new Vector3(1f, 1f, 1f);
		preLoadWindow.localPosition = new Vector3(0.0f, 0.0f, -900.0f);
		preLoadSlider = preLoadWindow.Find("Progress Bar").gameObject.GetComponent<UISlider>();
		preLoadSlider.sliderValue = 0f;
		preLoadLabelPercentage = preLoadWindow.Find("Label(CountPer)").gameObject.GetComponent<UILabel>();
		preLoadLabelPercentage.text = string.Format("0%");
		preLoadLabel = preLoadWindow.Find("Label(Count)").gameObject.GetComponent<UILabel>();
		preLoadLabel.text = string.Format("");

		UILabel label;
		switch ( downloadMode ) {
			case E_DOWNLOAD_MODE.PRE:
				label = preLoadWindow.Find("Label(Main)").gameObject.GetComponent<UILabel>();
				label.text = string.Format("ゲームに必要なデータをダウンロードしています。\nダウンロードを中断することができますが、\nレース前のロード時間が長くなります。");

				label = preLoadWindow.Find("Label(Sub)").gameObject.GetComponent<UILabel>();
				label.text = string.Format("※通信環境によってダウンロード終了まで長時間かかる場合があります。\n目安：WiFi環境下で約1分");
				break;
			case E_DOWNLOAD_MODE.FULL:
				label = preLoadWindow.Find("Label(Main)").gameObject.GetComponent<UILabel>();
				label.text = string.Format("全てのゲームデータをダウンロードしています。\n一度ダウンロードするとゲーム中のロード時間が\n短くなります。");

				label = preLoadWindow.Find("Label(Sub)").gameObject.GetComponent<UILabel>();
				label.text = string.Format("※通信環境によってダウンロード終了まで長時間かかる場合があります。\n目安：WiFi環境下で約10分\n※キャンセルボタンを押すとまとめてダウンロードを中断します。");
				break;
		}
		preLoadWindow.Find("Label(Sub)").localPosition = new Vector3(0, 52, 0);

		//キャンセルボタンのコールバックと文言
		UIButtonMessage bm = preLoadWindow.Find("Button").GetComponent<UIButtonMessage>();
		bm.target = parentObject;
		bm.functionName = "OnPushButtonCancel";
		label = preLoadWindow.Find("Button/Label").gameObject.GetComponent<UILabel>();
		label.text = "キャンセル";

		//時間がたつとスリープ状態になり、ブランクスクリーン状態になる。
		//画面を常時オンにする。終了時には戻す
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//PreLoader開始
		downloadProcessFinishDialogFunction = ShowDialosComplete;
		SetStateFunction(StateLoading);

		//イベント呼び出し
		AssetBundleManager.Callback callback = new AssetBundleManager.Callback(gameObject, "OnDownloadFinished");
		switch ( downloadMode ) {
			case E_DOWNLOAD_MODE.PRE:
				SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetPreLownload( callback );
				break;
			case E_DOWNLOAD_MODE.FULL:
				SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetDownloadAll( callback );
				break;
		}
		
		//Now Loading
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
	}


	void Start()
	{
		SetStateFunction(StateIdle);
	}

	void Update()
	{
		if (stateFunction != null) {
			stateFunction.Invoke();
		}
	}

	/// <summary>
	/// Only requests cancellation. Teardown still waits for OnDownloadFinished, which then shows
	/// the canceled message instead of the completed one.
	/// </summary>
	void OnPushButtonCancel()
	{
		//プリロード中断
		SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadCancel();
		downloadProcessFinishDialogFunction = ShowDialogCancel;
	}

	//ダイアログ出現
	void ShowDialosComplete()
	{
		if (disableMessageCompleted || messageCompleted == string.Empty) {
			return;
		}
		Dialog.start(gameObject, -120f, Dialog.STYLE.OK, messageCompleted);
	}
	
	//ダイアログ出現
	void ShowDialogCancel()
	{
		if (disableMessageCanceled || messageCanceled == string.Empty) {
			return;
		}
		Dialog.start(gameObject, -120f, Dialog.STYLE.OK, messageCanceled);
	}

	void SetStateFunction(StateFunction i_function)
	{
		stateFunction = i_function;
	}

	public bool IsDownloadProcess()
	{
		return this.isDownloadingProcess;
	}

	public void SetCompletedMessage( string i_string )
	{
		this.messageCompleted = i_string;
	}

	public void SetCanceledMessage( string i_string )
	{
		this.messageCanceled = i_string;
	}
	
	void StateIdle()
	{
	}

	/**
	 * Assetbundleの一括Downloadで発生したeventを受けて、
	 * Progress Barを更新
	 */
	void StateLoading()
	{
		int downloadedCount = SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadedAssetCount;
		int allCount = 0;

		// On error, OnDownloadFinished is called directly and sets StateIdle, so this branch runs
		// once per failed run.
		if (SingletonMonoBehaviour<AssetBundleManager>.Instance.IsError == true) {
			downloadProcessFinishDialogFunction = null;
			OnDownloadFinished();
		} else {
			switch ( downloadMode ) {
				case E_DOWNLOAD_MODE.PRE:
					allCount = SingletonMonoBehaviour<AssetBundleManager>.Instance.PreDownloadAssetListCount;
					break;
				case E_DOWNLOAD_MODE.FULL:
					allCount = SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadAssetListCount;
					break;
			}
			// Integer math: with 37 of 120 done, 100*37/120 gives 30%, the label reads 37/120 and
			// the slider is about 0.308.
			preLoadLabelPercentage.text = string.Format("" + 100*downloadedCount/allCount +"%");
			preLoadLabel.text = string.Format("" + downloadedCount + "/" + allCount);
			preLoadSlider.sliderValue = (float)((float)downloadedCount / (float)allCount);
		}
	}

	//ロードフェーズが終わると実行される
	private void OnDownloadFinished()
	{
		if (preLoadWindow != null) {
			Destroy(preLoadWindow.gameObject);
			preLoadWindow = null;
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		isDownloadingProcess = false;

		// Returning to StateIdle stops StateLoading from polling the manager after the run ends.
		SetStateFunction(StateIdle);

		if (downloadProcessFinishDialogFunction != null) {
			downloadProcessFinishDialogFunction.Invoke();
		}

		//Now Loading Off
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// キャッシュ削除待ち
	/// </summary>
	void StateShowDialogCacheClearing()
	{
		switch ( showDialogWaitStep ) {
			case WAIT_STEP.START:
				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
				Dialog.start(gameObject, -900f, Dialog.STYLE.NONE, "ダウンロードデータをクリアしています...\n画面が止まることがありますが、\nそのまましばらくお待ちください。");
				showDialogWaitStep = WAIT_STEP.WAITING;
				break;

			case WAIT_STEP.WAITING:
				if ( showDialogWaitCounter < 60 ){
					showDialogWaitCounter++;
				} else {
					showDialogWaitStep = WAIT_STEP.END;
				}
				break;

			case WAIT_STEP.END:
				showDialogWaitCounter = 0;
				showDialogWaitStep = WAIT_STEP.START;

				SingletonMonoBehaviour<AssetBundleManager>.Instance.ClearCache();
				SetStateFunction(StateCacheClear);
				break;
		}
	}
	
	void StateCacheClear()
	{
		// Polled each frame until free cache space equals the maximum available. Only then is the
		// dialog closed, the current bundle version stored under CACHE_VERSION, the overlay ended,
		// and the size caution run.
		if (Caching.spaceFree == Caching.maximumAvailableDiskSpace) {
			Dialog.end (gameObject);
			
			//前回保存したキャッシュバージョンと最新が異なっている場合
			int oldCacheVersion = PreviewLabs.PlayerPrefs.GetInt("CACHE_VERSION", 0);
			if(oldCacheVersion != AssetBundleManager.GetCurrentResourceAssetBundleVersion())
			{
				PreviewLabs.PlayerPrefs.SetInt ("CACHE_VERSION", AssetBundleManager.GetCurrentResourceAssetBundleVersion());
			}
			
			//Now Loading Off
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
			
			SetStateFunction(StateIdle);
			
			CacheDownLoadCaution();
		}
	}

	public void DisableMessageCompleted()
	{
		this.disableMessageCompleted = true;
	}
	
	public void DisableMessageCanceled()
	{
		this.disableMessageCanceled = true;
	}
	
	/// <summary>
	/// Shared by ShowDialosComplete and ShowDialogCancel, so either can be stored as the finish
	/// dialog.
	/// </summary>
	private delegate void ShowDialogFunction();
	/// <summary>
	/// Each state method takes no arguments; Update invokes whichever one SetStateFunction last
	/// stored.
	/// </summary>
	private delegate void StateFunction();
}
