/*
 * Sends the device's startup details to init/initsenddata: a flag to skip the maintenance screen,
 * the platform id, the iOS advertising identifier and the limit-tracking status. Each value is
 * converted to a string before it goes into the form, and the reply is accepted without being
 * read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 初期配信情報Confチェック
/// </summary>
public class HttpConnectionInitSendData : HttpConnectionScriptBase
{
	public HttpConnectionInitSendData()
	{
	}

	public bool initSendData()
	{
		// The ConnectionData singleton supplies the platform id that is added to the form below.
		ConnectionData instance =  ConnectionData.getInstance();

		// アクセスURLをセットする
		setUrl( UtilityFunction.makeURL("game", "init/initsenddata") );

		// 送信データを確保
		Hashtable dataHashtable = new Hashtable();
		
		dataHashtable.Add( "ignore_maintenance", string.Empty + 1 );		// メンテナンス表示をスルー

		dataHashtable.Add( "platform_id", ""+instance.getPlatformId() );	
		
		//-------------------------------------------------------------------
		// iOS広告識別子(IDFA)
		//-------------------------------------------------------------------
		dataHashtable.Add("idfa", "" + NeighUtilityPlugin.getIDFA());

		//-------------------------------------------------------------------
		// iOSトラッキングOFF状態
		//-------------------------------------------------------------------
		dataHashtable.Add("is_limit_tracking", "" + NeighUtilityPlugin.getLimitTrackingStatus());

		// 送信データをセット
		setFormData( dataHashtable );

		return true;

	}

	/// <summary>
	/// recive データを取得する。
	/// </summary>
	public override bool reciveResultData( Hashtable reciveData )
	{
		return true;	
	}
}
