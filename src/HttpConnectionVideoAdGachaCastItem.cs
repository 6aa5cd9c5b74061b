/*
 * Parses a video gacha response into item records. reciveResultData stores a new
 * RecievedParameter. After the base class reads the hashtable, the constructor turns each
 * gacha_status element into a StatusData holding name, asset_key and content_id. StatusData is
 * defined locally, and its values can only be set through its constructor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 動画ガチャを通信結果をキャストするクラス(アイテム版)
/// </summary>
public class HttpConnectionVideoAdGachaCastItem : HttpConnectionVideoAdGachaCast
{
	/// <summary>
	/// 通信結果情報のクラスのアクセサ
	/// </summary>
	public RecievedParameter Recieved { get; private set; }

	/// <summary>
	/// 動画ガチャの結果を受け取る
	/// </summary>
	/// <param name="i_reciveData">通信結果が入っているHash</param>
	/// <returns>true：正常終了</returns>
	public override bool reciveResultData(System.Collections.Hashtable i_reciveData)
	{
		//通信で戻ってきたHashをアイテム版として処理する
		this.Recieved = new RecievedParameter(i_reciveData);
		// Unconditionally returns true. Problems in the data show up as an empty list or empty
		// strings, not as a false result.
		return true;
	}

	//------------------------------------------------------------------
	// public class
	//------------------------------------------------------------------

	/// <summary>
	/// 通信結果情報のクラス(アイテム版)
	/// </summary>
	public class RecievedParameter : HttpConnectionVideoAdGachaCast.RecievedParameterBase
	{
		/// <summary>
		/// 通信結果の中の、アイテムのステータス情報のアクセサ
		/// </summary>
		public List<StatusData> StatusDataList { get; private set; }

		/// <summary>
		/// 受け取った通信結果によってプロパティに値をセットしていく
		/// </summary>
		/// <param name="i_parameterHash">通信結果が入っているHash</param>
		public RecievedParameter(Hashtable i_parameterHash) : base(i_parameterHash)
		{
			// アイテムのステータス情報のjsonを取得し、jsonで作られているListをC#のListに変換する
			JSONObject wItemsStatusJsonList = JsonUtility.getByHashtableToJSONObject(i_parameterHash, "gacha_status");
			// An absent gacha_status, or one without a list, gives an empty list rather than null.
			if (wItemsStatusJsonList == null || wItemsStatusJsonList.list == null)
			{
				this.StatusDataList = new List<StatusData>();
				return;
			}
			// Every element must be a JSONObject, or Cast throws when ToList enumerates it.
			var wItemsStatusList = wItemsStatusJsonList.list.Cast<JSONObject>().ToList();

			// アイテムのステータスのListを、アイテムの数×ステータスを保持するクラスが作れるだけ容量を確保しておく
			this.StatusDataList = new List<StatusData>(wItemsStatusList.Count);
			// Output follows the response array order, with one record per element and duplicates
			// kept.
			foreach (var wItemStatus in wItemsStatusList)
			{
				// SatusVisualizerが扱っているデータ型に変換する
				string wName = JsonUtility.getByJsonToString(wItemStatus, "name", string.Empty);
				// asset_key fills AssetBundleKey, and content_id stays a string instead of being
				// parsed as a number.
				string wAssetBundleKey = JsonUtility.getByJsonToString(wItemStatus, "asset_key", string.Empty);
				string wContentId = JsonUtility.getByJsonToString(wItemStatus, "content_id", string.Empty);
				// Arguments go in the order name, asset key, content id. All three are strings, so
				// swapping two of them would still compile.
				StatusData wStatusData = new StatusData(wName, wAssetBundleKey, wContentId);

				// 変換したデータをListに追加していく
				StatusDataList.Add(wStatusData);
			}
		}

		/// <summary>
		/// アイテムのステータスを格納するクラス
		/// (StatusVisualizerとの連携のために、StatusVisualizerに作られていたデータ型と似た形で定義しています)
		/// </summary>
		public class StatusData
		{
			/// <summary>
			/// StatusDataのコンストラクタ
			/// </summary>
			/// <param name="i_name">アイテムの名前</param>
			/// <param name="i_assetBundleKey">アイテムのアセットパスから取得できる情報</param>
			/// <param name="i_contentId">アイテムのID</param>
			public StatusData(string i_name, string i_assetBundleKey, string i_contentId)
			{
				// Setters are private, so these three values are fixed once the object is
				// constructed.
				this.Name = i_name;
				this.AssetBundleKey = i_assetBundleKey;
				this.ContentId = i_contentId;
			}

			/// <summary>
			/// アイテムの名前のアクセサ
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// アイテムのアセットを管理するAssetManagerのアセットパスアクセサ
			/// </summary>
			public string AssetBundleKey { get; private set; }

			/// <summary>
			/// アイテムのIDを表すアクセサ
			/// </summary>
			public string ContentId { get; private set; }
		}
	}
}
