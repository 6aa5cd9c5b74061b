/*
 * Abstract base for fetching the selectable horse list used by awakening and decoration. A
 * subclass supplies the module path and fills firstFlag and totalHorseCount from the reply. The
 * caller sets PageIndex and a SendOptionParameter. initSendData then builds the POST form from the
 * sort box settings, and its order of fields does not matter because it is a Hashtable.
 */
using System.Collections;
using UnityEngine;

/**
 * HttpConnectionEnhanceSelect
 * ベース強化・装飾ロジックの選択(実行競走馬一覧)情報取得基底クラスクラス
 */
public abstract class HttpConnectionEnhanceSelect : HttpConnectionEnhanceBase
{	// -------------------------------------------------- //
	// ベース強化･装飾用データ取得に使用する情報
	// ベース強化･装飾用の競走馬選択で
	// ページング等で取得する際に使用する情報
	// -------------------------------------------------- //

	// モジュールURLを取得
	// ベース強化・装飾でサブクラスごとの違いを吸収する
	protected abstract string getModuleUrl();

	// -------------------------------------------------- //
	
	protected int pageIndex;	// サーバへ送信するpage index
	/// <summary>
	/// Set only by subclasses from the reply, and false until then.
	/// </summary>
	protected bool firstFlag;	// 初回送信判別フラグ
	/// <summary>
	/// The count across all pages, not just the current one.
	/// </summary>
	protected int totalHorseCount;	// 持っている競走馬の総数
	
	// -------------------------------------------------- //
	
	#region プロパティ
	
	// pageプロパティ
	public int PageIndex{
		get{ return pageIndex; }
		// Values below 1 are stored as 1, so setting 0 or -3 gives page 1. The field itself starts
		// at 0 until this setter runs.
		set{ this.pageIndex = Mathf.Max(value, 1); }
	}
	
	// 初回送信判別フラグプロパティ
	public bool IsFirst{
		get{ return firstFlag; }
	}
	
	/**
	 * 持っている競走馬の総数プロパティ
	 */
	public int TotalHorseCount{
		get{ return totalHorseCount; }
	}
	#endregion プロパティ
	
	// -------------------------------------------------- //
	
	/**
	 * パラメータを設定したオブジェクトを渡してサーバに送る前の初期化処理
	 * ServerConnectorクラスに呼ばれる
	 * 
	 * i_sendParameter : 強化機能個別で異なるパラメータを
	 *                   格納したオブジェクト	
	 */
	public bool initSendData(SendOptionParameter i_sendParameter)
	{
		// ServerProtocol.urlを設定
		this.setUrl(UtilityFunction.makeURL("game", this.getModuleUrl()));
		
		// POST送信するパラメータを設定
		Hashtable form = new Hashtable();

		// ページ番号
		form.Add("page", this.PageIndex);

		// レアリティ
		form.Add("rarity", i_sendParameter.sortParams.RarityStr);
		// "絞り込み".適正
		form.Add("aptitude", i_sendParameter.sortParams.AptitudeStr);

		// "並び替え".ソート情報
		form.Add("sort", i_sendParameter.sortParams.SortType.ToString());
		// "並び替え".並び順
		form.Add("order", i_sendParameter.sortParams.OrderType.ToString());
		
		// チェックboxは"true"または"false"になるので、P31.RestKit側でParseできないため、
		// 文字列で送る
		form.Add("exclude_lv_max", i_sendParameter.sortParams.IsCheckBoxChecked(HorseSortBox.CHECK_BOX_KIND.REFILE_AWAKENING_MAXLV_EXCLUDE)? "1" : "0");

		// "絞り込み".名前
		// 最後に絞り込み用のキーワード渡して終了
		form.Add("search_name", i_sendParameter.sortParams.SearchName);
		
		
		// 作ったパラメータをサーバ送信用データへ渡す
		this.setFormData( form );
		// Always returns true. A null sortParams throws before this point.
		return true;
	}

	/// サーバ送信パラメータクラス
	/// initSendData内で、作ったパラメータを送信用データへ引き渡すとき
	/// 引渡しやすいように要素を1セットにまとめたクラス
	public class SendOptionParameter
	{
		// HorseListで利用する並び順情報
		public HorseSortBox.HorseSortBoxPrefsParams sortParams;

		/// <summary>
		/// sortParams stays null until the caller assigns it, and initSendData needs it.
		/// </summary>
		public SendOptionParameter()
		{
		}
	}
}
