/*
 * Base for layers that show a scrolling list. Awake finds or creates the upper and lower anchor
 * children and registers them with ResolutionSupport. Start builds the UIScrollView under the
 * upper anchor at the offset from CalculateScrollViewTop, and AddPrefabItems fills it with prefab
 * instances. OnDestroy unregisters the anchors. AddPrefabItems needs Start to have run, since
 * uiScrollView is null before that.
 */
using UnityEngine;

public abstract class ScrollViewLayer : LayerBase
{
	public const float VIEW_TOP_DEFAULT = 400.0f;

	// アンカーオブジェクト
	protected GameObject anchorUpObject;
	protected GameObject anchorBottomObject;

	// スクロールビュー
	protected UIScrollView uiScrollView;


	//--------------------------------------------------------------------------


	// アクティブになった時に呼ばれる
	protected virtual void Awake()
	{
		// アンカーを入れる
		EntryAnchor();
	}
	protected virtual void Start()
	{
		// Subclasses override CalculateScrollViewTop to move the top of the list; the default is
		// 400.
		float topGapPix = CalculateScrollViewTop();

		// スクロールビューUIを作る
		GameObject pulledParent = (anchorUpObject != null)? anchorUpObject : gameObject;
		GameObject go = UtilityUIFunction.CreateUIScrollView( pulledParent, topGapPix, UIDraggablePanel.DragEffect.Momentum );
		uiScrollView = go.GetComponent<UIScrollView>();
	}

	// GO破棄時　※おまじない
	protected virtual void OnDestroy()
	{
		base.OnDestroy();
		if( !ApplicationDetector.IsApplicationQuitting ){
			// アンカー解除
			ResolutionSupport.clearAnchorUp( anchorUpObject );
			ResolutionSupport.clearAnchorBottom( anchorBottomObject );
		}
	}

	// アンカーを入れる
	protected virtual void EntryAnchor()
	{
		// アップ
		anchorUpObject = UtilityFunction.findChildGameObject(transform, "Anchor(Up)");
		// A missing anchor child is created, so both anchors exist after this base method.
		if(anchorUpObject == null){
			anchorUpObject = new GameObject();
			anchorUpObject.transform.SetParent(transform);
			// This resets the new anchor's own scale, not the layer's.
			anchorUpObject.transform.localScale = Vector3.one;
			anchorUpObject.name = "Anchor(Up)";
		}
		// 下
		anchorBottomObject = UtilityFunction.findChildGameObject(transform, "Anchor(Bottom)");
		if (anchorBottomObject == null) {
			anchorBottomObject = new GameObject();
			anchorBottomObject.transform.SetParent(transform);
			anchorBottomObject.transform.localScale = Vector3.one;
			anchorBottomObject.name = "Anchor(Bottom)";
		}

		// 適応
		ResolutionSupport.entryAnchorUp( anchorUpObject );
		ResolutionSupport.entryAnchorBottom( anchorBottomObject );
	}

	protected virtual float CalculateScrollViewTop()
	{
		return VIEW_TOP_DEFAULT;
	}

	// 閉じる
	protected virtual void OnPushButtonClose()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE);

		// 多重処理対策
		SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true);
	}

	// アイテム追加
	public void AddPrefabItems( string i_prefabPath, int i_count, System.Action<GameObject> i_addedCallback = null )
	{
		// Convenience overload that always resizes the clip area.
		AddPrefabItems( i_prefabPath, true, i_count, i_addedCallback );
	}
	public void AddPrefabItems( string i_prefabPath, bool i_clipResize, int i_count, System.Action<GameObject> i_addedCallback = null )
	{
		// プレハブを読み込む
		var prefab = Resources.Load( i_prefabPath );
		// A missing prefab logs a warning and adds nothing.
		if( prefab == null ){
			Debug.LogWarning("ScrollViewLayer AddPrefabItems : not found prefab.");
			return;	// エラー
		}

		// アイテムをつくる
		for( int i=0; i<i_count; ++i ){
			// Each instance is parented to the layer and reset to unit scale before the scroll
			// view takes it. When a callback is given it runs once per item after adding, so a
			// count of 3 gives three calls, and 0 or less adds nothing.
			var childGO = GameObject.Instantiate( prefab ) as GameObject;		// プレハブからインスタンスを生成
			childGO.transform.SetParent( transform );
			childGO.transform.localScale = Vector3.one;
			uiScrollView.AddItem( childGO, i_clipResize );	// アイテム追加
			if( i_addedCallback != null ){
				i_addedCallback( childGO );
			}
		}
	}
}
