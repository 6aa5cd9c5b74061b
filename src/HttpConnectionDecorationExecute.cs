/*
 * Sends the decoration execute request with the decoration tailor installed. The reply is not
 * read, and success is always reported.
 */
using System.Collections;
using UnityEngine;

public class HttpConnectionDecorationExecute : HttpConnectionEnhanceExecute
{
	public HttpConnectionDecorationExecute()
	{
	}
	
	#region オーバライド
	
	protected override void Initialize()
	{	
		// 強化・装飾で素材やコストの見た目を変えるためのデータ加工クラス
		this.dataTailor = new EnhanceConnection.DataTailorDecoration();
	}
	
	protected override string getModuleUrl()
	{
		return "decoration/decorationExec";
	}
	
	//受信データ処理.
	public override bool reciveResultData(Hashtable reciveData)
	{
		return true;
	}
	
	#endregion オーバライド
}
