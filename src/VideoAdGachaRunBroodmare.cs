/*
 * Broodmare variant: it plays the OK sound on press and sends the broodmare cast connection. On
 * response it shows an error dialog, or builds a result list dock with one prefab instance per
 * returned horse status. Closing the dock calls the refresh callback.
 */
using System;
using UnityEngine;

/// <summary>
/// VideoAdGachaのボタン実行ビヘイビアの繁殖牝馬クラス.
/// </summary>
public class VideoAdGachaRunBroodmare : VideoAdGachaRun
{
	#region VideoAdGachaRunMethod

	/// <summary>
	/// ボタンのインタラクトエベントで呼ばれる
	/// </summary>
	/// <param name="i_target">I target.</param>
	protected override void OnInteractionButton(GameObject i_target)
	{
		base.OnInteractionButton(i_target);
		// ボタン音
		SoundManager.playSe(SoundManager.SE.OK);
	}

	/// <summary>
	/// 利用する繁殖牝馬ガシャ処理コネクションを生成する
	/// </summary>
	/// <returns>The use cast connection.</returns>
	protected override HttpConnectionVideoAdGachaCast CreateUseCastConnection()
	{
		return new HttpConnectionVideoAdGachaCastBroodmare();
	}

	/// <summary>
	/// ガシャ抽選の結果を受け取ったとき
	/// </summary>
	/// <param name="i_connection">I connection.</param>
	protected override void OnReceiveVideoAdGachCast(HttpConnectionScriptBase i_connection)
	{
		// コネクション取得
		HttpConnectionVideoAdGachaCastBroodmare connection = i_connection as HttpConnectionVideoAdGachaCastBroodmare;
		HttpConnectionVideoAdGachaCastBroodmare.RecievedParameter recievedParameter = connection.Recieved;

		// エラーとステータス
		string errorMessage = string.Empty;
		// The error path returns before the dock exists, so the refresh callback is not hooked and
		// the page is not refreshed.
		if(connection.Recieved.IsError(out errorMessage))
		{
			// エラー
			Dialog.start(gameObject, -100f, Dialog.STYLE.OK, errorMessage, string.Empty);
			return;
		}

		// ガシャ実行音
		SoundManager.playSe(SoundManager.SE.PRESENT_OPEN);

		// リストビジュアライザー
		ItemListDock item_list_dock = UtilityUIFunction.CreateItemListDock(ComfirmDialogSetting.Parent, -200f);
		// The dock sits under the confirm dialog's parent. Because refresh runs on the dock's
		// close event, the page updates only after the results are dismissed.
		item_list_dock.Title = "抽選結果";

		// リスト更新コールバックを取得
		item_list_dock.OnCloseEvent += onRequestRefresh;

		// ビジュアライザープレハブ
		UnityEngine.Object prefab = Resources.Load("prefabs/Layout/VideoAdGacha/FrameVideoAdGachaBroodmare");

		// 抽選結果を一つづつプレハブインスタンスして追加する.
		foreach(HorseStatusVisualizer.StatusData data in recievedParameter.StatusDataList)
		{
			// One instance per status, added in list order; an empty list leaves an empty dock.
			var newObj = GameObject.Instantiate(prefab) as GameObject;
			var visualizer = newObj.GetComponent<HorseStatusVisualizer>();
			visualizer.Apply(data);
			item_list_dock.AddItem(newObj);
		}
	}

	#endregion
}
