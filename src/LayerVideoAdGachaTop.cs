/*
 * Shows a tabbed scroll view in which each tab's layout is a prefab loaded from an AssetBundle,
 * run by a state machine that Update ticks every frame. Initialize or Refresh stores the
 * connection data, rebuilds the tabs and enters State_PreloadLayoutAssets, which loads every
 * layout bundle, waits until all loads report back, then focuses the starting tab. A tab push
 * stores its index and enters State_LayoutSwitching, which locks the tabs and loads the chosen
 * bundle through the temporary container. OnLoadedLayoutAsset then runs a coroutine that swaps the
 * old layout for the new one and returns to State_Idle, and leaving the switching state unlocks
 * the tabs and raises onFinishedSwitchToNewLayout.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 動画を見てガチャを引けるプラットフォームのトップレイヤー
/// </summary>
public class LayerVideoAdGachaTop : ScrollViewLayer
{
	/* ----- member variables. ----- */

	// AssetBundle一時読み込み機構
	private AssetBundleTemporaryContainer assetbundleTemporaryContainer = new AssetBundleTemporaryContainer( 3 );

	// タブ
	[SerializeField] private UIHorizontalScrollTab tab;

	// ユーザ情報
	[SerializeField] private VideoAdGachaUserInformation userInformation;

	// ステートマシン
	private StateMachine stateMachine = new StateMachine();

	// 接続通信データ
	private HttpConnectionVideoAdGachaGetInfo.ConnectionGetData connectionGetData;

	// 現在のタブインデックス
	private int currentTabIndex;

	// 現在のレイアウトオブジェクト
	private GameObject currentLayoutObject;

	// レイアウト切り替えが完了した時のコールバック
	private event Action onFinishedSwitchToNewLayout;



	/* ----- functions. ----- */

	/// <summary>
	/// 初期化時
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// スクロールビュー設定
		uiScrollView.SetDragEffect( UIDraggablePanel.DragEffect.MomentumAndSpring );
		// Lets items be added and removed without the panel refitting its drag position, since
		// layouts are swapped in and out here.
		uiScrollView.IgnoreDragFitWhenAddRemoveItem( true );
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Releases bundles held by the temporary container so they do not outlive this layer.
		UnloadTemporaryAssets();
	}

	/// <summary>
	/// ゲームメインループ
	/// </summary>
	private void Update()
	{
		// Runs the Begin, Update and End handlers that the current state installed; nothing
		// advances without this per-frame call.
		stateMachine.Execute();
	}

	/// <summary>
	/// スクロールビュー上位置を算出
	/// </summary>
	/// <returns></returns>
	protected override float CalculateScrollViewTop()
	{
		// デフォルトで227px下げる
		return 227f;
	}

	/// <summary>
	/// 初期化時
	/// </summary>
	/// <param name="i_connectionGetData"></param>
	/// <param name="i_dafaultTabIndex"></param>
	public void Initialize( HttpConnectionVideoAdGachaGetInfo.ConnectionGetData i_connectionGetData, int i_dafaultTabIndex )
	{
		// 指定タブから開始
		int layoutNum = i_connectionGetData.LayoutDataList.Count;
		// Keeps the index inside the layout list, for example 3 layouts and a default of 5 gives
		// 2. With no layouts Clamp gets a max of -1, and Max brings the result back to 0.
		currentTabIndex = Mathf.Max( Mathf.Clamp( i_dafaultTabIndex, 0, layoutNum - 1 ), 0 );

		// 更新
		Refresh( i_connectionGetData );
	}

	/// <summary>
	/// 更新時
	/// </summary>
	public void Refresh( HttpConnectionVideoAdGachaGetInfo.ConnectionGetData i_connectionGetData )
	{
		// 接続データを取得
		connectionGetData = i_connectionGetData;

		// アセットを一時破棄
		UnloadTemporaryAssets();

		// タブを生成
		tab.CreateTabButton( connectionGetData.LayoutDataList.Count );

		// タブの名前を設定
		tab.SetTabNames( connectionGetData.LayoutDataList.Select( x => x.TabName ).ToArray() );

		// タブボタンを押した時のイベントを登録
		tab.OnPushTabButtonEvent -= OnPushTabButtonEvent;
		// Removing the handler first stops repeated Refresh calls from subscribing it more than
		// once, which would switch layouts twice per push.
		tab.OnPushTabButtonEvent += OnPushTabButtonEvent;

		// ステートマシン開始
		if ( connectionGetData.LayoutDataList.Count > 0 )
		{
			// アセットを読み込んでからレイアウトを動的生成する
			stateMachine.SetState( State_PreloadLayoutAssets, true );
		}
		else
		{
			// With no layouts there is nothing to preload, so the layer waits idle.
			stateMachine.SetState( State_Idle, true );
		}
	}

	/// <summary>
	/// 一時保持されているアセットを削除
	/// </summary>
	public void UnloadTemporaryAssets()
	{
		assetbundleTemporaryContainer.UnloadAssets();
	}

	/// <summary>
	/// レイアウトアセットを事前読み込み時
	/// </summary>
	/// <param name="i_parameter">各種メンバ変数を渡す</param>
	private void OnPreloadedLayoutAsset( Dictionary<string, object> i_parameter )
	{
		// フラグを解除
		string loadingKey = (string)i_parameter["LoadingKey"];
		// This is the same dictionary that State_PreloadLayoutAssets created and polls, so
		// clearing an entry here is what ends its wait.
		Dictionary<string, bool> loadingFlags = (Dictionary<string, bool>)i_parameter["LoadingFlags"];
		// A key that was never registered is ignored rather than added, so stray callbacks cannot
		// add new pending entries.
		if ( loadingFlags.ContainsKey( loadingKey ) )
		{
			loadingFlags[loadingKey] = false;
		}
	}

	/// <summary>
	/// レイアウトを生成する時
	/// </summary>
	/// <param name="i_parameter"></param>
	private void OnLoadedLayoutAsset( Dictionary<string, object> i_parameter )
	{
		// Parameter values come back untyped, and "LayoutData" was added in State_LayoutSwitching,
		// so the cast relies on that key.
		object asset = i_parameter["Asset"];
		HttpConnectionVideoAdGachaGetInfo.LayoutData layoutData = (HttpConnectionVideoAdGachaGetInfo.LayoutData)i_parameter["LayoutData"];
		// The swap needs several frames, so it runs as a coroutine, which ends by setting
		// State_Idle.
		StartCoroutine( CreateNewLayoutAsyncProcess( asset, layoutData ) );
	}

	/// <summary>
	/// 新しいレイアウトを生成する時
	/// </summary>
	/// <param name="i_index">選択したタブインデックス</param>
	/// <param name="i_buttonObject">ボタンオブジェクト</param>
	private void OnPushTabButtonEvent( int i_index, GameObject i_buttonObject )
	{
		// 現在のタブインデックスを更新
		currentTabIndex = i_index;

		// ステートマシン遷移
		stateMachine.SetState( State_LayoutSwitching, true );
	}

	/// <summary>
	/// 新しいレイアウトを生成する非同期プロセス
	/// </summary>
	/// <param name="i_asset"></param>
	/// <param name="i_layoutData">選択したタブのレイアウト情報</param>
	/// <returns></returns>
	private IEnumerator CreateNewLayoutAsyncProcess( object i_asset, HttpConnectionVideoAdGachaGetInfo.LayoutData i_layoutData )
	{
		// 既存レイアウトを記憶
		GameObject oldLayout = currentLayoutObject;
		// The old layout is kept until the new one is in the scroll view, so the view never goes
		// without an item between frames.
		GameObject newLayout = null;

		// 新しいレイアウトを生成
		AssetBundle asset = (AssetBundle)i_asset;
		// Loads the bundle's prefab asynchronously, found by its ".prefab" extension.
		AssetBundleRequest request = asset.LoadAssetAsync( UtilityFunction.FindAssetName( asset, ".prefab", true ) );
		yield return request;
		newLayout = Instantiate( request.asset ) as GameObject;
		newLayout.transform.SetParentNormalize( transform );
		// The new object sits at Y 1400 until it is configured and added, then it is moved to 0.
		newLayout.transform.SetPositionY( 1400f );
		// Waits one frame before changing the scroll view.
		yield return null;

		// 既存レイアウトをスクロールビューから削除
		if ( oldLayout != null )
		{
			// スクロールビューから即座に削除する
			uiScrollView.RemoveItem( oldLayout, false, true );
		}

		// 新しいレイアウトをスクロールビューに追加
		// ゲッターで取得できるのは派生クラスのみ
		// 基底クラスはインスペクター上からアタッチする必要がある
		UILayoutVideoAdGacha layout = newLayout.GetComponent<UILayoutVideoAdGacha>();
		// The scene supplies RequestRefresh and RebranchScene, which are passed to the layout
		// below.
		SceneVideoAdGachaTop scene = dependentScene as SceneVideoAdGachaTop;

		// ユーザ情報を設定
		VideoAdGachaUserInformation.Setting setting = new VideoAdGachaUserInformation.Setting();
		// The run button action type comes from the instantiated layout component, and the gacha
		// key comes from this tab's data.
		setting.ActionType = layout.RunButtonActionType;
		setting.GachaKey = i_layoutData.GachaKey;
		setting.PickUpListUrl = i_layoutData.FeatureListUrl;
		setting.HasPoint = connectionGetData.UserInformation.Point; // 毎回最新の情報に上書きしてから使いまわすようにする
		setting.MaxPoint = connectionGetData.UserInformation.MaxPoint; // 毎回最新の情報に上書きしてから使いまわすようにする
		userInformation.Apply( setting );

		// スクロールビューに追加
		newLayout.transform.SetPositionY( 0f );
		// After the item is added, the layout receives its data and scene callbacks, becomes the
		// current layout, the old one is destroyed, and State_Idle is set. Leaving the switching
		// state then unlocks the tabs and raises the finished event.
		uiScrollView.AddItem( newLayout, true );
		uiScrollView.DraggablePanel.RestrictWithinBounds( true );

		// コールバックを登録して新しいレイアウトに反映させる
		layout.Apply( i_layoutData, scene.RequestRefresh, scene.RebranchScene );

		// 現在のレイアウトを記憶
		currentLayoutObject = newLayout;

		// 既存レイアウトを解放
		Destroy( oldLayout );

		// ステートマシン遷移
		stateMachine.SetState( State_Idle, true );
	}

	/// <summary>
	/// アイドル状態
	/// </summary>
	private void State_Idle()
	{
		// 何もしない
	}

	/// <summary>
	/// レイアウトアセットを事前に読み込む作業
	/// </summary>
	private void State_PreloadLayoutAssets()
	{
		// 契約しているレイアウト情報を取得
		List<HttpConnectionVideoAdGachaGetInfo.LayoutData> layoutDataList = connectionGetData.LayoutDataList;

		// 読み込みが完了しているかどうかキーで管理
		Dictionary<string, bool> loadingFlags = new Dictionary<string, bool>( layoutDataList.Count );

		// ステート開始
		stateMachine.Begin = () =>
		{
			// ロード開始演出
			fadeStart( Color.black, 0f, LayerBase.E_FADE_TYPE.OUT );
			// The loading display started here is ended in Update once every bundle has reported
			// back.
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

			// 契約レイアウトが存在する場合
			if ( layoutDataList != null && layoutDataList.Count > 0 )
			{
				foreach ( HttpConnectionVideoAdGachaGetInfo.LayoutData layoutData in layoutDataList )
				{
					// AssetBundleを読み込み開始
					string callbackFuncName = nameof( OnPreloadedLayoutAsset );
					AssetBundleManager.LoadedCallback loadCallback = new AssetBundleManager.LoadedCallback( gameObject, callbackFuncName );
					// Each flag is set before its load starts, so a callback that fires at once
					// still finds its key. Layouts that share an AssetKey share one flag.
					loadingFlags[layoutData.AssetKey] = true;
					loadCallback.Parameter.Add( "LoadingKey", layoutData.AssetKey );
					// The dictionary is passed by reference, so OnPreloadedLayoutAsset clears the
					// entry this state polls.
					loadCallback.Parameter.Add( "LoadingFlags", loadingFlags );
					// OnPreloadedLayoutAsset is called by name on this gameObject with the
					// parameter dictionary built above.
					SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad( layoutData.AssetKey, loadCallback );
				}
			}
			// 契約レイアウトが存在しない
			else
			{
				// ロード完了演出
				fadeStart( Color.black, 0.2f, LayerBase.E_FADE_TYPE.IN );

				// アイドル状態に遷移
				stateMachine.SetState( State_Idle, true );
			}
		};

		// ステート更新
		stateMachine.Update = () =>
		{
			// True while any load is still pending, so the handler returns and polls again next
			// frame.
			bool isPreloadingEnd = loadingFlags.Values.ToList().Any( x => x == true );
			if ( isPreloadingEnd )
			{
				return;
			}

			// 最初のタブを開く
			tab.FocusPush( currentTabIndex );
			// Focusing the tab happens on every frame after the loads finish, until the state
			// changes.
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
		};

		// ステート終了
		stateMachine.End = () =>
		{
			// 初回のレイアウトの切り替えが完了した時に発生するイベント
			Action onFinishedSwitchToFirstLayout = null;
			// The handler removes itself, so the fade-in runs only after the first layout switch
			// and not after later tab pushes.
			onFinishedSwitchToFirstLayout = () =>
			{
				// 処理終了
				onFinishedSwitchToNewLayout -= onFinishedSwitchToFirstLayout;

				// ロード完了演出
				fadeStart( Color.black, 0.2f, LayerBase.E_FADE_TYPE.IN );
			};
			// Registered when preloading ends, so it fires when the next switching state ends.
			onFinishedSwitchToNewLayout += onFinishedSwitchToFirstLayout;
		};
	}

	/// <summary>
	/// レイアウトを切り替える作業
	/// </summary>
	private void State_LayoutSwitching()
	{
		// ステート開始
		stateMachine.Begin = () =>
		{
			// ロード中演出
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

			// タブを操作不能にする
			tab.ButtonPushLock = true;

			// タブに対応したレイアウトを読み込む
			HttpConnectionVideoAdGachaGetInfo.LayoutData layoutData = connectionGetData.LayoutDataList[currentTabIndex];
			string callbackFuncName = nameof( OnLoadedLayoutAsset );
			AssetBundleManager.LoadedCallback loadCallback = new AssetBundleManager.LoadedCallback( gameObject, callbackFuncName );
			loadCallback.Parameter.Add( "LayoutData", layoutData );
			// The temporary container keeps the loaded bundle so UnloadTemporaryAssets can release
			// it later. OnLoadedLayoutAsset receives the bundle as "Asset".
			assetbundleTemporaryContainer.Load( layoutData.AssetKey, loadCallback );
		};

		// ステート終了
		stateMachine.End = () =>
		{
			// タブを操作可能にする
			tab.ButtonPushLock = false;

			// 切り替えが完了したらコールバック
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
			// The event has no subscribers except just after preloading, so the null check is
			// needed.
			if ( onFinishedSwitchToNewLayout != null )
			{
				onFinishedSwitchToNewLayout();
			}
		};
	}
}
