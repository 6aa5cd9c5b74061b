/*
 * Sends the awakening execute request. Initialize installs the awakening tailor, and the reply's
 * horse and item JSON are stored as-is, with success always reported.
 */
using System.Collections;
using UnityEngine;

/// ベース強化フレーム用サーバ通信クラス
public class HttpConnectionAwakeningExecute : HttpConnectionEnhanceExecute
{
	// コンストラクタ
	public HttpConnectionAwakeningExecute()
	{
	}

	protected override void Initialize()
	{	
		// 強化・装飾で素材やコストの見た目を変えるためのデータ加工クラス
		this.dataTailor = new EnhanceConnection.DataTailorAwakening();
	}

	protected override string getModuleUrl()
	{
		return "awakening/awakeningExec";
	}
	
	//受信データ処理.
	public override bool reciveResultData(Hashtable reciveData)
	{
		//強化で使う競走馬のデータを受け取る.
		this.horsesJson = (JSONObject)reciveData["horse_data"];

		//強化で使うアイテムのデータを受け取る.
		this.itemDataJson = (JSONObject)reciveData["item_data"];

		// Missing keys leave the fields null, because the Hashtable indexer gives null and the
		// cast keeps it.
		return true;
	}
}
