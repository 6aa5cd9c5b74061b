/*
 * Builds and manages a list of prefab items inside an NGUI draggable panel. initScrollView records
 * the target layer, callback name and scene objects, then createScrollViewItem instantiates hidden
 * items and writes each one's index into its index label, and bindScrollViewItem parents them
 * under the grid and lays them out. Items report presses back through ScrollViewItem, which stores
 * the index in nPushIndex_ and calls the push methods here to forward a message to the target
 * layer. releaseScrollViewItem undoes the binding without destroying anything,
 * destroyScrollViewItem destroys the items, and enable/disable toggle panel, grid and items. Every
 * method except initScrollView relies on listItems being filled, so initScrollView must run first.
 */
using UnityEngine;

public class ScrollView : MonoBehaviour {
	/// <summary>
	/// Name of the child inside each item prefab whose UILabel holds the item's index as text;
	/// createScrollViewItem writes it and ScrollViewItem reads it back with int.Parse, so the
	/// prefab needs a child with exactly this name.
	/// </summary>
	public const string OBJECT_NAME_INDEX = "Label(ScrollViewItemIndex)";

	/// <summary>
	/// Values accepted for the direction argument of initScrollView; with any other value
	/// bindScrollViewItem sets no position, so items keep the (0,0,0) they were created with.
	/// </summary>
	public const int SCROLLVIEW_DIRECTION_VERTICAL		= 0;
	public const int SCROLLVIEW_DIRECTION_HORIZONTAL	= 1;

	protected	GameObject	tagetLayer;
	protected	GameObject	panelObject;
	protected	GameObject	gridObject;
	protected	GameObject[]	listItems;
	protected	int			scrollViewDirection;
	protected	int			scrollViewItemNum;
	protected	bool		createdScrollViewItem;
	protected	string		callbackMessage = string.Empty;
	protected	string		scrollViewPanelName = string.Empty;
	protected	string		scrollViewGridName = string.Empty;
	protected	string		scrollViewItemName = string.Empty;
	public		int			nId = -1;
	/// <summary>
	/// Index of the most recently pressed item, written by ScrollViewItem just before it calls a
	/// push method; -1 until the first press.
	/// </summary>
	public		int			nPushIndex_ = -1;
	
	public virtual void initScrollView(GameObject goTargetLayer, string strCallbackMessage, int nScrollViewDirection, int nScrollViewItemNum, string strScrollViewItemPath, string strScrollViewItemName, string strScrollViewPanelName, string strScrollViewGridName) {
		// Makes initialization one-shot: once items exist, later calls return without changing
		// anything, even if they pass different arguments.
		if(createdScrollViewItem){
			return;
		}
		
		tagetLayer				= goTargetLayer;																			// アイテムを押下したイベントの送信先
		callbackMessage			= strCallbackMessage;																		// アイテム押下時に呼ばれるメッセージ
		scrollViewDirection		= nScrollViewDirection;																		// スクロールの方向
		scrollViewItemNum		= nScrollViewItemNum;																		// アイテムの数
		listItems				= new GameObject[scrollViewItemNum];														// NGUIのDragPanel用Grid配下に生成アイテムたち
		scrollViewPanelName		= strScrollViewPanelName;																	// NGUIのDragPanelを持つオブジェクトのパス
		scrollViewGridName		= strScrollViewGridName;																	// NGUIのGridを所持しているオブジェクトのパス
		// Resources.Load path of the prefab, e.g. path "ui/items" and name "Row" give
		// "ui/items/Row".
		scrollViewItemName		=strScrollViewItemPath + "/" + strScrollViewItemName;										// 読み込むアイテム
		// If either object is not found, Find returns null and bindScrollViewItem skips all
		// binding, leaving the items created but at zero scale.
		panelObject				= GameObject.Find(scrollViewPanelName);														// スクロールビューを操作するDragPanelオブジェクト
		gridObject				= GameObject.Find(scrollViewGridName);														// DragPanelオブジェクトの中にアイテムを整列させるGridオブジェクト

		// Creation must come first because binding walks the listItems array filled here.
		createScrollViewItem();																								// アイテムの生成
		bindScrollViewItem();																								// 紐づけ

		createdScrollViewItem	= true;																						// 生成済みフラグ
	}

	/// <summary>
	/// Items start at zero scale and at the origin so they stay invisible until bindScrollViewItem
	/// places them.
	/// </summary>
	public virtual void createScrollViewItem() {
		for(int i=0; i<scrollViewItemNum; ++i) {
			GameObject obj = Instantiate(Resources.Load(scrollViewItemName)) as GameObject;									// アイテム生成
			obj.transform.localScale	= new Vector3(0, 0, 0);																// スケールを最小で設定
			obj.transform.localPosition	= new Vector3(0, 0, 0);																// ポジションを最小で設置
			listItems[i] = obj;																								// 生成したアイテムのオブジェクト情報を控え
			ScrollViewItem scrollViewItem = obj.GetComponent<ScrollViewItem>();												// スクロールビューアイテムに含まれているコンポーネント
			// Without this link an item's ScrollViewItem cannot report presses back to this view.
			if(scrollViewItem){
				scrollViewItem.parent = this;
			}
			// This must follow the listItems[i] assignment, because setTextOnScrollViewItem finds
			// the item through that slot.
			setTextOnScrollViewItem(i, OBJECT_NAME_INDEX, i.ToString());													// 生成したオブジェクトに識別番号を埋め込む
		}
	}

	/// <summary>
	/// Lays out only when both objects exist and carry UIDraggablePanel and UIGrid; item i goes to
	/// (0, -cellHeight*i, -1) vertically or (cellWidth*i, 0, -1) horizontally, e.g. with cellHeight
	/// 80 the third item (i=2) lands at y = -160.
	/// </summary>
	public virtual void bindScrollViewItem() {
		if(panelObject && gridObject) {
			UIDraggablePanel		dragPanel	= panelObject.GetComponent<UIDraggablePanel>();										// DragPanelコントロール
			UIGrid					grid		= gridObject.GetComponent<UIGrid>();												// Gridコントロール
			if(dragPanel && grid) {
				for(int i=0; i<scrollViewItemNum; ++i) {
					listItems[i].transform.parent			= gridObject.transform;													// 先ほど生成したアイテムをGridオブジェクトの子階層に位置づける
					listItems[i].transform.localScale		= new Vector3(1, 1, 1);													// スケールを通常に戻す
					if(scrollViewDirection == SCROLLVIEW_DIRECTION_VERTICAL) {														// 縦方向スクロール
						listItems[i].transform.localPosition	= new Vector3(0, -grid.cellHeight * i, -1);					// ポジションを設定
					}else if(scrollViewDirection == SCROLLVIEW_DIRECTION_HORIZONTAL) {												// 横方向スクロール
						listItems[i].transform.localPosition	= new Vector3(grid.cellWidth * i, 0, -1);					// ポジションを設定
					}
					// Each item prefab must carry a UIDragPanelContents, as its result is used
					// without a check.
					UIDragPanelContents dragPanelContents		= listItems[i].GetComponent<UIDragPanelContents>();					// コントロールをバインド
					dragPanelContents.draggablePanel			= panelObject.GetComponent<UIDraggablePanel>();
				}
				dragPanel.ResetPosition();																						// 見た目のバグを修正
			}
		}
	}

	/// <summary>
	/// Reverses bindScrollViewItem: items are detached, shrunk to zero and unlinked from the panel,
	/// but stay in listItems; createdScrollViewItem stays true, so initScrollView will not build
	/// them again.
	/// </summary>
	public virtual void releaseScrollViewItem() {
		if(panelObject && gridObject) {
			UIDraggablePanel		dragPanel	= panelObject.GetComponent<UIDraggablePanel>();										// DragPanelコントロール
			UIGrid					grid		= gridObject.GetComponent<UIGrid>();												// Gridコントロール
			if(dragPanel && grid) {
				for(int i=0; i<scrollViewItemNum; ++i) {
					listItems[i].transform.parent			= null;																	// リリース対象のアイテムをGridオブジェクトの子階層から省く
					listItems[i].transform.localScale		= new Vector3(0, 0, 0);													// スケールを最小で設定
					listItems[i].transform.localPosition	= new Vector3(0, 0, 0);													// 座標を最小で設定
					UIDragPanelContents dragPanelContents	= listItems[i].GetComponent<UIDragPanelContents>();						// コントロールをリリース
					dragPanelContents.draggablePanel		= null;
				}
				dragPanel.ResetPosition();																						// 見た目のバグを修正
			}
		}
	}

	/// <summary>
	/// Only destroys the objects; listItems and createdScrollViewItem are left as they are.
	/// </summary>
	public virtual void destroyScrollViewItem() {
		foreach(GameObject item in listItems) {
			Object.DestroyObject(item);													// 生成したオブジェクトを破棄
		}
	}

	/// <summary>
	/// Searches the item and its active descendants (the item's own transform included) for the
	/// first object named strObjectName; the search stops at that first match even if it has no
	/// UILabel, so later objects with the same name are never tried.
	/// </summary>
	public virtual void setTextOnScrollViewItem(int nIndex, string strObjectName, string strText) {
		Transform[] transforms = listItems[nIndex].transform.GetComponentsInChildren<Transform>();							// アイテムに含まれているコントロールを全件取得
		foreach(Transform transform in transforms) {
			if(transform.gameObject.name.Equals(strObjectName)) {															// 指定したオブジェクト名と一致したとき
				UILabel label = transform.gameObject.GetComponent<UILabel>();												// ラベルを所持していれば
				if(label){
					label.text = strText;																					// テキストを更新
				}
				break;
			}
		}
	}

	/// <summary>
	/// Same lookup as setTextOnScrollViewItem, but sets a UISprite's sprite name.
	/// </summary>
	public virtual void setSpriteOnScrollViewItem(int nIndex, string strObjectName, string strSpriteName) {
		Transform[] transforms = listItems[nIndex].transform.GetComponentsInChildren<Transform>();							// アイテムに含まれているコントロールを全件取得
		foreach(Transform transform in transforms) {
			if(transform.gameObject.name.Equals(strObjectName)) {															// 指定したオブジェクト名と一致したとき
				UISprite sprite = transform.gameObject.GetComponent<UISprite>();											// スプライトを所持していれば
				if(sprite){
					sprite.spriteName = strSpriteName;																		// スプライトを更新
				}
				break;
			}
		}
	}

	/// <summary>
	/// Forwards the pressed item's root object to the target layer via SendMessage using
	/// callbackMessage; with no target layer the press is dropped.
	/// </summary>
	public virtual void pushButtonOnScrollViewItem(GameObject goItemParent) {
        if (tagetLayer)
        {
            tagetLayer.SendMessage(callbackMessage, goItemParent);
        }
	}

	/// <summary>
	/// Sends the same message as pushButtonOnScrollViewItem, so the receiver gets identical calls
	/// for both kinds of press.
	/// </summary>
	public virtual void pushItemOnScrollViewItem(GameObject goItemParent) {
        if (tagetLayer)
        {
            tagetLayer.SendMessage(callbackMessage, goItemParent);
        }
	}

	/// <summary>
	/// Turns on the UIPanel and UIGrid components as well as activating their objects, then
	/// activates every item in listItems.
	/// </summary>
	public virtual void enable() {
		if(panelObject) {
			UIPanel uiPanel = panelObject.GetComponent<UIPanel>();
			if(uiPanel) {
				uiPanel.enabled = true;
			}

			panelObject.SetActive(true);
		}

		if(gridObject) {
			UIGrid uiGrid = gridObject.GetComponent<UIGrid>();
			if(uiGrid) {
				uiGrid.enabled = true;
			}

			gridObject.SetActive(true);
		}

		foreach(GameObject item in listItems) {
			item.SetActive(true);
		}
	}

	/// <summary>
	/// Mirror of enable: disables the components, deactivates panel and grid, then every item.
	/// </summary>
	public virtual void disable() {
		if(panelObject) {
			UIPanel uiPanel = panelObject.GetComponent<UIPanel>();
			if(uiPanel) {
				uiPanel.enabled = false;
			}

			panelObject.SetActive(false);
		}

		if(gridObject) {
			UIGrid uiGrid = gridObject.GetComponent<UIGrid>();
			if(uiGrid) {
				uiGrid.enabled = false;
			}

			gridObject.SetActive(false);
		}

		foreach(GameObject item in listItems) {
			item.SetActive(false);
		}
	}

}
