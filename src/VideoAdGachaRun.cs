/*
 * Base button action for a video-ad gacha, configured by the layout's Apply with a key, a cast
 * flag and two callbacks. When the confirm dialog's OK runs, it either sends a cast request
 * carrying the device ad identifier and gacha key, or calls the scene-branch callback. Subclasses
 * pick the connection type and handle the response.
 */
using System;
using UnityEngine;

/// <summary>
/// VideoAdGachaで実行するガシャ実行基本クラス.
/// </summary>
public class VideoAdGachaRun : UIButtonActionComfirmDialog
{
	protected Action onRequestRefresh;

	protected Action onRebranchScene;

	// ガシャキー.
	public string GachaKey
	{
		get;
		set;
	}

	// ガチャやアイテムの抽選を行うかどうか.
	// RewardedVideoAdsが出来る時、trueで移行.
	public bool CanCast
	{
		get;
		set;
	}

	/// <summary>
	/// ガシャ実行部分(抽選など)を終えて
	/// ガシャページを更新しなおす時呼ばれる
	/// </summary>
	public Action OnRequestRefresh
	{
		set
		{
			onRequestRefresh = value;
		}
	}

	/// <summary>
	/// RewardedVideoAdsへ移行する時に呼ばれる
	/// </summary>
	public Action OnRebranchScene
	{
		set
		{
			onRebranchScene = value;
		}
	}

	protected override void OnActionOK()
	{
		base.OnActionOK();
		// With CanCast the response goes to the virtual OnReceiveVideoAdGachCast. Without it and
		// with no branch callback set, OK does nothing further.
		if(CanCast)
		{
			// ガシャか抽選の実行へ
			HttpConnectionVideoAdGachaCast connection = CreateUseCastConnection();
			HttpConnectionVideoAdGachaCast.SendOptionalParameter optionalParameter = new HttpConnectionVideoAdGachaCast.SendOptionalParameter();
			optionalParameter.GachaKey = GachaKey;
			connection.initSendData(NeighUtilityPlugin.getIDFA(), optionalParameter);
			LayerConnection.ConnectionStart(connection, OnReceiveVideoAdGachCast);	
		}
		else if(onRebranchScene != null)
		{
			// 動画広告へ移行
			onRebranchScene();
		}
	}

	/// <summary>
	/// 利用するガシャ処理コネクションを生成する
	/// </summary>
	/// <returns>The use cast connection.</returns>
	protected virtual HttpConnectionVideoAdGachaCast CreateUseCastConnection()
	{
		// Subclasses override this to send a type-specific cast connection.
		return new HttpConnectionVideoAdGachaCast();
	}

	/// <summary>
	/// ガシャ抽選の結果を受け取ったとき
	/// </summary>
	/// <param name="i_connection">I connection.</param>
	protected virtual void OnReceiveVideoAdGachCast(HttpConnectionScriptBase i_connection)
	{
		// ガチャ情報取得応答
	}
}
