/*
 * Prepares the execute request for base enhancement or decoration. initSendData builds the URL
 * under game from the subclass's getModuleUrl and posts horse_id. Unlike the confirm request, it
 * does not keep the id on the object.
 */
using System.Collections;
using UnityEngine;

/**
 * HttpConnectionEnhanceExecute
 * ベース強化・装飾の実行基底クラス
 * 対象の競走馬IDを送る
 */
public abstract class HttpConnectionEnhanceExecute : HttpConnectionEnhanceBase
{
	// モジュールURLを取得
	// ベース強化・装飾でサブクラスごとの違いを吸収する
	protected abstract string getModuleUrl();

	// -------------------------------------------------- //

	/**
	 * サーバに送る前の初期化処理
	 * 
	 * i_horseId : 対象の競走馬ID
	 */
	public bool initSendData(int i_horseId)
	{
		// ServerProtocol.urlを設定
		this.setUrl(UtilityFunction.makeURL("game", this.getModuleUrl()));

		// POST送信するパラメータを設定
		Hashtable form = new Hashtable();
		form.Add("horse_id", i_horseId);
		this.setFormData( form );
		return true;
	}
}
