/*
 * Turns a video gacha response hashtable into a list of HorseStatusVisualizer.StatusData records.
 * reciveResultData wraps the hashtable in a RecievedParameter, whose constructor lets the base
 * class read its part first. It then converts each element of the gacha_status JSON array into a
 * record holding name, class, hairColor and abilityIconType.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 動画ガチャを通信結果をキャストするクラス(繁殖牝馬版)
/// </summary>
public class HttpConnectionVideoAdGachaCastBroodmare : HttpConnectionVideoAdGachaCast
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
		//通信で戻ってきたHashを繁殖牝馬版として処理する
		this.Recieved = new RecievedParameter(i_reciveData);
		// Returns true no matter what arrives. Missing data shows up as an empty list or empty
		// strings instead of a false result.
		return true;
	}

	//------------------------------------------------------------------
	// public class
	//------------------------------------------------------------------

	/// <summary>
	/// 通信結果情報のクラス(繁殖牝馬)
	/// </summary>
	public class RecievedParameter : HttpConnectionVideoAdGachaCast.RecievedParameterBase
	{
		/// <summary>
		/// 通信結果の中の、馬のステータス情報のアクセサ
		/// </summary>
		public List<HorseStatusVisualizer.StatusData> StatusDataList { get; private set; }

		/// <summary>
		/// 受け取った通信結果によってプロパティに値をセットしていく
		/// </summary>
		/// <param name="i_parameterHash">通信結果が入っているHash</param>
		public RecievedParameter(Hashtable i_parameterHash) : base(i_parameterHash)
		{
			// 馬のステータス情報のjsonを取得し、jsonで作られているListをC#のListに変換する
			JSONObject wHorseStatusJsonList = JsonUtility.getByHashtableToJSONObject(i_parameterHash, "gacha_status");
			// A missing key or a value with no list yields an empty list, never null, so callers
			// can iterate without a null check.
			if (wHorseStatusJsonList == null || wHorseStatusJsonList.list == null)
			{
				this.StatusDataList = new List<HorseStatusVisualizer.StatusData>();
				return;
			}
			// Cast throws InvalidCastException when ToList reaches any element that is not a
			// JSONObject.
			var wHorseStatusList = wHorseStatusJsonList.list.Cast<JSONObject>().ToList();

			// 馬のステータスのListを、馬の数×ステータスを保持するクラスが作れるだけ容量を確保しておく
			this.StatusDataList = new List<HorseStatusVisualizer.StatusData>(wHorseStatusList.Count);
			foreach (var wHorseStatus in wHorseStatusList)
			{
				// SatusVisualizerが扱っているデータ型に変換する
				HorseStatusVisualizer.StatusData wStatusData = new HorseStatusVisualizer.StatusData();
				// string.Empty is passed as the fallback for each field, so an entry missing some
				// keys still produces a record.
				wStatusData.name = JsonUtility.getByJsonToString(wHorseStatus, "name", string.Empty);
				// The JSON key class fills the rarity field.
				wStatusData.rarity = JsonUtility.getByJsonToString(wHorseStatus, "class", string.Empty);
				wStatusData.hairColor = JsonUtility.getByJsonToString(wHorseStatus, "hairColor", string.Empty);
				wStatusData.abilityIconType = JsonUtility.getByJsonToString(wHorseStatus, "abilityIconType", string.Empty);

				// 変換したデータをListに追加していく
				StatusDataList.Add(wStatusData);
			}
		}
	}
}
