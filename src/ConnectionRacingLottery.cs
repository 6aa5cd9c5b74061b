using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// レーシング抽選会通信クラス
/// </summary>
public class ConnectionRacingLottery : ConnectionBase
{
	/// <summary>
	/// Jsonの受信データ
	/// </summary>
	/// <value>The racing horse json.</value>
	public JSONObject racingHorseJson
	{
		get;
		private set;
	}

	/// <summary>
	/// 生産履歴タイプ
	/// </summary>
	/// <value>The type of the production.</value>
	public LayerRacingLottery.PRODUCTION_TYPE productionType
	{
		get;
		private set;
	}

	/// <summary>
	/// レインボー馬生産数
	/// </summary>
	/// <value>The rainbow horse number.</value>
	public int rainbowHorseNum
	{
		get;
		private set;
	}

	/// <summary>
	/// モジュールURLの取得
	/// </summary>
	/// <returns>The url.</returns>
	public override String getModuleUrl()
	{
		return "racing_lottery/lottery";
	}
	
	/// <summary>
	/// フォームに送信内容の追加
	/// </summary>
	/// <param name="i_form">Form.</param>
	protected override void addForm(Hashtable i_form, SendParameterBase i_parameter)
	{
		base.addForm(i_form, i_parameter);

		// 追加パラメータ
		SendParameter addParameter = (ConnectionRacingLottery.SendParameter)i_parameter;

		// 抽選種別
		i_form.Add("lottery_type", (int)addParameter.lotteryType);
	}

	/// <summary>
	/// 受信データ
	/// </summary>
	/// <returns><c>true</c>, if data was reciveed, <c>false</c> otherwise.</returns>
	/// <param name="i_reciveData">Reciveデータ</param>
	public override bool reciveResultData(Hashtable i_reciveData)
	{
		this.racingHorseJson = JsonUtility.getByHashtableToJSONObject(i_reciveData, "racing_horse_array");
		// A missing production_type becomes 0 cast to the enum, whether or not 0 is a defined
		// member.
		this.productionType = (LayerRacingLottery.PRODUCTION_TYPE)JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "production_type", 0);
		this.rainbowHorseNum = JsonUtility.getByHashtableToStringWithParseInteger(i_reciveData, "rainbow_horse_num", 0);

		return true;
	}

	#region クラス

	/// <summary>
	/// 送信パラメータ
	/// </summary>
	public class SendParameter : SendParameterBase
	{
		public LayerRacingLottery.LOTTERY_TYPE lotteryType;
	}

	#endregion
}
