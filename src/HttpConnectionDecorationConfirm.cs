/*
 * Requests confirmation before decoration using the decoration tailor. The reply sets the horse
 * JSON and the caution message shown to the user before execution.
 */
using System.Collections;
using UnityEngine;

// 装飾で使うConnectionScriptクラス
public class HttpConnectionDecorationConfirm : HttpConnectionEnhanceConfirm
{
	// -------------------------------------------------- //
	// 装飾で使う独自情報
	// -------------------------------------------------- //

	// 装飾を実行する前にユーザーに見せるメッセージ
	private string decideCautionStr = string.Empty;
	
	// -------------------------------------------------- //
	
	public HttpConnectionDecorationConfirm()
	{
	}
	
	#region プロパティ
	
	// デコレーション実行前に表示するメッセージプロパティ
	public string DecideCautionStr{
		get{ return this.decideCautionStr; }
	}
	
	#endregion プロパティ

	#region オーバライド
	
	protected override void Initialize()
	{
		// 強化・装飾で素材やコストの見た目を変えるためのデータ加工クラスを生成
		this.dataTailor = new EnhanceConnection.DataTailorDecoration();
	}
	
	// Protected: サーバへの問合先を取得
	protected override string getModuleUrl()
	{
		return "decoration/decorationConfirm";
	}
	
	public override bool reciveResultData(Hashtable reciveData)
	{
		// A missing key gives null, because the Hashtable indexer returns null and the cast keeps
		// it.
		this.horsesJson = (JSONObject)reciveData["horse_data"];

		// Falls back to an empty string when the reply has no caution message.
		this.decideCautionStr = JsonUtility.getByHashtableToString(reciveData,"decide_caution_str",string.Empty);
		
		return true;
	}
	
	#endregion オーバライド

}
