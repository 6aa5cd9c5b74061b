// ビルドセーフティー
#if !UNITY_EDITOR && UNITY_IPHONE
#define USE_WEBVIEW
#elif !UNITY_EDITOR && UNITY_ANDROID
#define USE_WEBVIEW
#endif

using System;

using UnityEngine;

#if USE_WEBVIEW
using Stage;
#endif

/// <summary>
/// Web view. (実際の外部Web表示用)
/// @note プラットフォームOS以外は非対応
/// </summary>
[RequireComponent( typeof( UIDockWidget ) )]
public class MiniWebView : webView
{
	/** ウェブビュー上端座標 */
	private readonly float webViewTop = 122f;
	/** ウェブビュー横幅 */
	private readonly float webViewWidth = 550f;
	/** ウェブビュー縦幅 */
	private readonly float webViewHeight = 768f;



	/// <summary>
	/// 破棄時処理
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		UIDockWidget dockWidget = gameObject.GetComponent<UIDockWidget>();
		dockWidget.OnFinishedShowTransformEvent -= OnFinishedShowTransform;
		dockWidget.OnFinishedHideTransformEvent -= OnFinishedHideTransform;
	}

	// override methods
	// ===========================================================

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Initialize()
	{
		// ドックウィジットの演出開始・終了時にコールバックを登録
		UIDockWidget dockWidget = gameObject.GetComponent<UIDockWidget>();
		dockWidget.OnFinishedShowTransformEvent += OnFinishedShowTransform;
		dockWidget.OnFinishedHideTransformEvent += OnFinishedHideTransform;

		// 閉じるボタンは自前で処理させる (このボタンはMainSceneがタイトルに戻る処理が入っているため)
		webViewButtonClose.Enable( false, false );
		webViewButtonReload.Enable( false, false );

		useNowLoadingLayer = false;
		LayerNowloadingActivate( false );

		forceChangeNextSceneExecuteMethod = changeNextScenePop;
	}

	/// <summary>
	/// URLを読み込む準備が出来たタイミングのコールバック
	/// </summary>
	override protected void callbackLoadURLPrepareFinished()
	{
	}

	/// <summary>
	/// 演出開始時
	/// </summary>
	private void OnFinishedShowTransform()
	{
		// Webviewオブジェクトが存在しない場合は無視
		if ( myWebview == null )
		{
			return;
		}

		// 上下左右何もないビューポートサイズを取得
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;

		// 上下左右のレイアウトマージンを計算
		float calculatedTopMargine = webViewTop + ResolutionSupport.Instance().AnchorUpSlideValue;
		topMargin = Math.Floor( ( calculatedTopMargine + ResolutionSupport.getStatusBarHeight() ) / ResolutionSupport.Instance().CameraScale );
		bottomMargin = screenHeight - ( topMargin + webViewHeight / ResolutionSupport.Instance().CameraScale );
		float horizontalMargin = ( screenWidth - webViewWidth / ResolutionSupport.Instance().CameraScale ) / 2;
		float leftMargin = horizontalMargin;
		float rightMargin = horizontalMargin;

		// レイアウトマージンを設定
		myWebview.SetMargins( (int)leftMargin, (int)topMargin, (int)rightMargin, (int)bottomMargin );

		// 表示可能にする
		myWebview.SetVisibility( true );

		// idを引数で渡しているURLを開くようにする
		LoadURL( string.Empty );
	}

	/// <summary>
	/// 演出終了時
	/// </summary>
	private void OnFinishedHideTransform()
	{
		// シーンの終わって欲しい処理を実行
		webViewSceneFinish();
	}

	/// <summary>
	/// 「閉じる」ボタン押下
	/// </summary>
	override protected void pushButtonClose()
	{
		// 効果音を鳴らす
		SoundManager.playSe( SoundManager.SE.CLOSE );

		// 表示不能にする
		myWebview.SetVisibility( false );

		UIDockWidget dockWidget = gameObject.GetComponent<UIDockWidget>();
		dockWidget.Hide( 0.2f );
	}

	/// <summary>
	/// Web閉じるボタン配置処理
	/// </summary>
	protected override void addButtonClose()
	{
		// "閉じる"ボタンはシーン上に"閉じる"ボタンが見えるため生成不要
	}

	/// <summary>
	/// Web戻るボタン配置処理
	/// </summary>
	protected override void addButtonBack()
	{
		// WebViewのインスタンスと親子になるオブジェクトのローカルポジションを設定します。
		createButtonBack( new Vector3( -240.0f, 396.0f, -60f ) );
	}

	/// <summary>
	/// リロードボタン配置処理
	/// </summary>
	protected override void addButtonReload()
	{
		// 表示しないので生成不要
	}


	/// <summary>
	/// 表示モード
	/// </summary>
	/// <param name="i_mode">モード</param>
	protected override void setDisplayMode( webView.E_DISPLAY_MODE i_mode )
	{
		// Slide用のレイアウト変更が必要になったら、この内部に処理を記入
		// 基本的にビューのレイアウトはモードチェンジ時には変化しないように、静的に作る
	}
}
