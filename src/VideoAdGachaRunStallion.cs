/*
 * Stallion variant: it plays the OK sound on press and sends the stallion cast connection. On
 * success, instead of building a list, it stores the received gacha key and status JSON in
 * DataManager's cutscene info and switches to the gacha cutscene scene. The refresh callback is
 * not used here.
 */
using UnityEngine;

/// <summary>
/// VideoAdGachaのボタン実行ビヘイビアの種馬クラス.
/// </summary>
public class VideoAdGachaRunStallion : VideoAdGachaRun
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
	/// 利用する種牡馬ガシャ処理コネクションを生成する
	/// </summary>
	/// <returns>The use cast connection.</returns>
	protected override HttpConnectionVideoAdGachaCast CreateUseCastConnection()
	{
		return new HttpConnectionVideoAdGachaCastStallion();
	}

	/// <summary>
	/// ガシャ抽選の結果を受け取ったとき
	/// </summary>
	/// <param name="i_connection">I connection.</param>
	protected override void OnReceiveVideoAdGachCast(HttpConnectionScriptBase i_connection)
	{
		HttpConnectionVideoAdGachaCastStallion connection = i_connection as HttpConnectionVideoAdGachaCastStallion;
		HttpConnectionVideoAdGachaCastStallion.RecievedParameter recievedParameter = connection.Recieved;

		// エラーとステータス
		string errorMessage = string.Empty;
		// An error shows a dialog and stops before any data is stored or the scene changes.
		if(connection.Recieved.IsError(out errorMessage))
		{
			// エラー
			Dialog.start(gameObject, -100f, Dialog.STYLE.OK, errorMessage, string.Empty);
			return;
		}

		// The key and raw status are handed over through DataManager before the scene change is
		// requested.
		SingletonMonoBehaviour<DataManager>.Instance.gachaCutSceneInfo.GachaKey = recievedParameter.Gachakey;
		SingletonMonoBehaviour<DataManager>.Instance.gachaCutSceneInfo.ConnectionRecievedJson = recievedParameter.Status;
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneGachaCutscene", true, true, true);
	}

	#endregion
}
