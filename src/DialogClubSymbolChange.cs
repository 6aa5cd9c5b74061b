/*
 * A symbol picker dialog that allows only one instance at a time. The static start method
 * instantiates the prefab, passes the current and maximum symbol numbers through ApplySymbolNum,
 * and parents it to the caller. Unity's Start then builds rows of slots in the scroll view, and
 * each slot asynchronously loads one symbol bundle, whose texture OnCallbackLoadSymbol sets.
 * OnPushSymbol moves the single shared selection marker and recomputes the 1-based symbol number.
 * The OK and cancel handlers call Close, which unloads the bundles, shrinks and then destroys the
 * dialog, and afterwards they invoke the subscribed handlers with the button and the number.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// シンボル選択ダイアログ
/// </summary>
public class DialogClubSymbolChange : MonoBehaviour
{
	/// <summary>
	/// Passed to OnPushButtonEvent subscribers: OK comes with the selected symbol number, and CLOSE
	/// always comes with 0.
	/// </summary>
	public enum BUTTON
	{
		//终了
		OK,
		//中止
		CLOSE
	}

	/// <summary>
	/// START is the field's default value, because it is the first member. TweenScaleFinish reads
	/// START as an opening tween finishing and CLOSE as the closing tween finishing.
	/// </summary>
	private enum DIALOG_PROGRESS
	{
		START,
		VIEW,
		CLOSE
	}

	//固有ダイアログオブジェクトの参照
	private static GameObject dialogObject;

	//パネル
	[SerializeField]
	private GameObject panelObj;

	//スクロールビュー
	[SerializeField]
	private UIScrollView uiScrollView;

	//アイテム選択リストを構成する行オブジェクト
	[SerializeField]
	private GameObject baseSymbolRowUnitObject;

	//閉じるボタンオブジェクト
	[SerializeField]
	private GameObject cancelButtonObject;
	//決定ボタンオブジェクト
	[SerializeField]
	private GameObject okButtonObject;


	//選択アイテムに選択中であることを表します
	[SerializeField]
	private GameObject selectedMarker;
	/// <summary>
	/// シンボル最大数
	/// </summary>
	private int maxSymbolNumber = 1;
	/// <summary>
	/// 選択されているシンボル番号
	/// </summary>
	private int selectedSymbolNumber;
	/// <summary>
	/// シンボルリスト
	/// </summary>
	private List<SymbolScrollUnitList> symbolUnitList = new List<SymbolScrollUnitList>();

	/// <summary>
	/// ダイアログ進行管理用
	/// </summary>
	private DIALOG_PROGRESS dialogProgress;
	/// <summary>
	/// ボタン押下直後に実行するメソッドハンドラ
	/// ダイアログを閉じた後にハンドラが実行される。
	/// </summary>
	private Action<BUTTON, int> onPushButtonEventHandler;
	/// <summary>
	/// ボタン押下直後に実行するメソッドハンドラを手動で設定
	/// </summary>
	public event Action<BUTTON, int> OnPushButtonEvent
	{
		add { onPushButtonEventHandler += value; }
		remove { onPushButtonEventHandler -= value; }
	}

	/// <summary>
	/// Holds the symbol bundles requested in ApplySymbol until Close calls UnloadAssets.
	/// </summary>
	private AssetBundleTemporaryContainer assetBundleTemporaryContainer = new AssetBundleTemporaryContainer(256);

	/// <summary>
	/// ダイアログを表示する
	/// </summary>
	/// <param name="i_obj">生成元オブジェクト</param>
	/// <param name="i_z">Ｚ座標</param>
	/// <param name="i_symbolNum">選択中のシンボル番号</param>
	/// <param name="i_symbolMaxNum">シンボル最大数</param>
	/// <returns></returns>
	public static GameObject start(GameObject i_obj, float i_z, int i_symbolNum, int i_symbolMaxNum)
	{
		// Under Unity's equality a destroyed dialog compares equal to null, so a new one can open
		// once the previous one is gone. While one is alive, it is returned as is: the new symbol
		// numbers are not applied and it is not re-parented.
		if (dialogObject != null)
		{
			return dialogObject;
		}


		dialogObject = (GameObject)Instantiate(Resources.Load("prefabs/Layout/Club/DialogClubSymbolChange"));

		DialogClubSymbolChange changer = dialogObject.GetComponent<DialogClubSymbolChange> ();
		// This runs synchronously right after Instantiate, so the numbers are set before Unity
		// calls Start, which reads maxSymbolNumber to build the grid.
		changer.ApplySymbolNum(i_symbolNum, i_symbolMaxNum);

		dialogObject.transform.parent = i_obj.transform;
		dialogObject.transform.SetParentNormalize (i_obj.transform);
		// Of the position, only the local Z is overridden with the caller's value.
		dialogObject.transform.SetLocalPositionZ (i_z);

		return dialogObject;
	}

	/// <summary>
	/// 呼び出し元から代入
	/// </summary>
	/// <param name="i_symbolNum">選択中選択中のシンボル番号</param>
	/// <param name="i_symbolMaxNum">シンボル最大数</param>
	public void ApplySymbolNum(int i_symbolNum, int i_symbolMaxNum) {
		// Neither value is range-checked. A selected number of 0 or above the maximum matches no
		// slot in ApplySymbol, so the marker is left where it was.
		this.selectedSymbolNumber = i_symbolNum;
		this.maxSymbolNumber = i_symbolMaxNum;
	}


	void Start()
	{
		ApplySymbol (DIALOG_PROGRESS.VIEW);
	}

	/// <summary>
	/// シンボル一覧を構築する
	/// </summary>
	private void ApplySymbol(DIALOG_PROGRESS progress) {
		// Clears any rows from an earlier build so the grid and symbolUnitList start out in step.
		uiScrollView.RemoveAllItems (true, false);
		symbolUnitList = new List<SymbolScrollUnitList>();

		// The number of slots per row comes from the row template, so every row has the same slot
		// count.
		int unitItemCount = baseSymbolRowUnitObject.GetComponent<SymbolScrollUnitList>().objectList.Count;
		// The row count is the maximum divided by the slots per row, rounded up. For example, a
		// maximum of 10 with 4 slots per row gives CeilToInt(2.5) = 3 rows. A template with no
		// slots gives 0 rows and avoids dividing by zero.
		int columnMax = (unitItemCount == 0) ? 0 : Mathf.CeilToInt((float)maxSymbolNumber / unitItemCount);

		// A 1-based running symbol number that keeps counting across rows. It is the same
		// numbering that OnPushSymbol recomputes.
		int loadedSymbolNumber = 0;

		for (int column=0; column<columnMax; column++) {
			GameObject createdUnit = (GameObject)Instantiate(baseSymbolRowUnitObject);
			createdUnit.SetActivateSafety(true);
			uiScrollView.AddItem(createdUnit, false);

			//UIScrollViewに格納されたオブジェクトが管理下から離れるとパネルが効かなくなるので削除する
			Destroy(createdUnit.GetComponent<UIPanel>());

			SymbolScrollUnitList item = createdUnit.GetComponent<SymbolScrollUnitList>();
			// The stored index lets OnCallbackLoadSymbol and OnPushSymbol map a row back to its
			// position in the grid.
			item.column = column;

			symbolUnitList.Add(item);

			for (int row=0; row<item.objectList.Count; row++) {
				loadedSymbolNumber++;

				// Hides the trailing slots in the last row. With a maximum of 10 and 4 slots per
				// row, slots 11 and 12 in row 2 are deactivated and load nothing.
				if (maxSymbolNumber < loadedSymbolNumber) {
					item.objectList[row].SetActivateSafety(false);
					continue;
				}
				// The marker is re-parented onto the slot whose number equals the incoming
				// selection.
				if (loadedSymbolNumber == this.selectedSymbolNumber) {
					selectedMarker.transform.SetParentNormalize(item.objectList[row].transform);
				}
				// The key names both the bundle to load and the asset that OnCallbackLoadSymbol
				// pulls out of it.
				string clubSymbolKey = "club_symbol_" + loadedSymbolNumber.ToString();
				// The callback is reached by method name on this GameObject. The key, column and
				// row added below come back in its dictionary together with the "Asset" entry.
				AssetBundleManager.LoadedCallback loadedCallback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnCallbackLoadSymbol");
				loadedCallback.Parameter.Add("key", clubSymbolKey);
				loadedCallback.Parameter.Add("column", column);
				loadedCallback.Parameter.Add("row", row);
				this.assetBundleTemporaryContainer.Load(clubSymbolKey, loadedCallback);
			}
		}
	}

	private void OnCallbackLoadSymbol(Dictionary<string, object> i_object)
	{
		// If the loaded asset is not an AssetBundle, the slot is left without a texture.
		AssetBundle symbolAssetBundle = i_object["Asset"] as AssetBundle;
		if (symbolAssetBundle == null) {
			return;
		}
		int column = (int)i_object["column"];
		int row = (int)i_object["row"];
		// Finds the row by its stored column, so the result depends on the list that ApplySymbol
		// rebuilt.
		GameObject item = this.symbolUnitList.Find(x => x.column == column).objectList[row];
		// Each slot must have a child named "Texture" for its symbol image to be set.
		UITexture itemTexture = item.transform.Find("Texture").GetComponent<UITexture>();
		if (itemTexture != null) {
			itemTexture.mainTexture = symbolAssetBundle.LoadAsset (i_object["key"] as string) as Texture;
		}
	}

	/// <summary>
	/// アイテム押下時
	/// </summary>
	/// <param name="i_object"></param>
	public void OnPushSymbol(GameObject i_object)
	{
		// Slots are direct children of a row. A pushed object whose parent has no
		// SymbolScrollUnitList is ignored.
		SymbolScrollUnitList selectedColumn = i_object.transform.parent.GetComponent<SymbolScrollUnitList>();
		if (selectedColumn == null) {
			return;
		}
		selectedMarker.SetActivateSafety(false);
		// selectRow is 1-based, and it stays 0 if the object is not found in its row's list.
		int selectRow = 0;
		for (int i=0; i<selectedColumn.objectList.Count; i++) {
			if (selectedColumn.objectList[i] == i_object) {
				selectRow = i + 1;
				break;
			}
		}

		// For example, the third slot (selectRow 3) in column 2 with 4 slots per row gives 2*4+3 =
		// 11, which matches the number ApplySymbol gave that slot.
		this.selectedSymbolNumber = selectedColumn.column * selectedColumn.objectList.Count + selectRow;
		selectedMarker.transform.SetParentNormalize (i_object.transform);
		// The marker is hidden before it is re-parented and shown again afterwards.
		selectedMarker.SetActivateSafety(true);
	}

	/// <summary>
	/// OKボタン押下
	/// </summary>
	public void OnPushButtonOK()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1);
		// Close only starts the shrink tween or schedules Destroy, so this component is still
		// usable while the handlers run below.
		Close();
		if (this.onPushButtonEventHandler == null) {
			return;
		}
		this.onPushButtonEventHandler.Invoke(BUTTON.OK, this.selectedSymbolNumber);
	}
	/// <summary>
	/// NGボタン押下
	/// </summary>
	public void OnPushButtonCancel()
	{
		SoundManager.playSe(SoundManager.SE.NG, 1);
		Close();
		if (this.onPushButtonEventHandler == null) {
			return;
		}
		// A cancel always reports 0, whatever symbol was selected.
		this.onPushButtonEventHandler.Invoke(BUTTON.CLOSE, 0);
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	private void Close()
	{
		// This is set before the tween starts so that TweenScaleFinish destroys the dialog instead
		// of treating the tween as the opening one.
		this.dialogProgress = DIALOG_PROGRESS.CLOSE;
		this.assetBundleTemporaryContainer.UnloadAssets();
		if(panelObj)
		{
			// Shrinks the panel to zero scale over 0.25 seconds. When the tween finishes, it calls
			// TweenScaleFinish by name on this GameObject.
			TweenScale tweenScale = TweenScale.Begin( panelObj, 0.25f, new Vector3( 0, 0, 0 ) );
			tweenScale.eventReceiver = base.gameObject;
			tweenScale.callWhenFinished = "TweenScaleFinish";
		}
		else
		{
			// Without a panel there is nothing to animate, so the dialog is destroyed at once.
			Destroy(base.gameObject);
		}
	}
	
	/// <summary>
	/// ダイアログを閉じる際の更新処理
	/// </summary>
	/// <param name="scale"></param>
	void TweenScaleFinish(TweenScale scale)
	{
		// When a tween reporting to this object finishes while the state is still START, the panel
		// is scaled back to 1 over 0.1 seconds and the state becomes VIEW.
		if(this.dialogProgress == DIALOG_PROGRESS.START)
		{
			TweenScale.Begin( scale.gameObject, 0.1f, new Vector3( 1, 1, 1 ) );
			this.dialogProgress = DIALOG_PROGRESS.VIEW;
		}
		if(this.dialogProgress == DIALOG_PROGRESS.CLOSE)
		{
			// Reached after the 0.25-second closing shrink, so the dialog is removed only once the
			// animation has ended.
			Destroy(base.gameObject);
		}
	}
}
