/*
 * Holds the horse and item JSON received by a base-enhance or decoration request and turns it into
 * lookups and material lists through a DataTailor. The constructor calls the abstract Initialize,
 * where each subclass creates dataTailor. Every query method returns null while horsesJson is null
 * and otherwise passes the stored JSON to dataTailor.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * HttpConnectionEnhanceBase
 * ベース強化・装飾ロジックの通信基底クラス
 * 受信した競走馬情報とアイテム情報を持ち、DataTailorで素材リストに加工する
 */
public abstract class HttpConnectionEnhanceBase : HttpConnectionScriptBase
{
	// 強化・装飾で素材やコストの見た目を変えるためのデータ加工クラス
	// サブクラスのInitializeで生成する
	protected EnhanceConnection.DataTailor dataTailor;

	// 競走馬情報(配列)
	protected JSONObject horsesJson;
	// アイテム情報(アイテムIDと所持数)
	protected JSONObject itemDataJson;
	// サーバから受け取ったエラーメッセージ. 空なら成功
	protected string errorMessage = string.Empty;

	// -------------------------------------------------- //

	public HttpConnectionEnhanceBase()
	{
		// This runs before any subclass constructor body, so Initialize must not rely on values
		// that a subclass constructor sets.
		this.Initialize();
	}

	// サブクラスごとの初期化 (データ加工クラスの生成)
	protected abstract void Initialize();

	#region プロパティ

	// 競走馬情報プロパティ
	public JSONObject HorsesJson{
		get{ return this.horsesJson; }
	}

	// エラーメッセージプロパティ
	public string ErrorMessage{
		get{ return this.errorMessage; }
	}

	#endregion プロパティ

	// -------------------------------------------------- //

	/**
	 * 競走馬情報から馬IDの一致するものを探す. 無ければnull
	 */
	public JSONObject FindHorseJsonData(int i_horseId)
	{
		if(this.horsesJson == null)
			return null;

		// dataTailor must already exist, created in Initialize, for any of these lookups to work.
		return this.dataTailor.FindHorseJsonData(this.horsesJson, i_horseId);
	}

	/**
	 * 馬IDの競走馬が使う素材リストを作る. 競走馬が無ければnull
	 */
	public List<FrameEnhanceMaterial.MaterialInformation> CreateMaterialInformationListByHorseId(int i_horseId)
	{
		if(this.horsesJson == null)
			return null;

		// itemDataJson is passed as stored, so it may still be null here while horsesJson is set.
		return this.dataTailor.CreateMaterialInformationListByHorseId(this.horsesJson, this.itemDataJson, i_horseId);
	}

	/**
	 * 受信した並びでi_index番目の競走馬が使う素材リストを作る. 範囲外ならnull
	 */
	public List<FrameEnhanceMaterial.MaterialInformation> CreateMaterialInformationListByIndex(int i_index)
	{
		if(this.horsesJson == null)
			return null;

		// Index order follows the order of the received horse array.
		return this.dataTailor.CreateMaterialInformationListByIndex(this.horsesJson, this.itemDataJson, i_index);
	}
}
