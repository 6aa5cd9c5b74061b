using UnityEngine;
using System;

public class UserInformations
{
	[Serializable]
	public class Labels
	{
		public UILabel medalLabel;
		public UILabel fpLabel;
		public UILabel moneyLabel;
		public UILabel cardStorageLabel;
		public UILabel cardStorageMaxLabel;
	}
	
	// カードストレージのプレミアム効果時 増加数.
	private const int addCardStorageValue = 10;

	private int medal;
	private int inGameMoney;
	private int friendPoint;
	private int cardStorage;
	private int cardStorageMax;
	
	public int Medal
	{
		get{ return this.medal; }
		set{ this.medal = value; }
	}
	public int Money
	{
		get{ return this.inGameMoney; }
		set{ this.inGameMoney = value; }
	}
	public int FP
	{
		get{ return this.friendPoint; }
		set{ this.friendPoint = value; }
	}
	public int CardStorage
	{
		get{ return this.cardStorage; }
		set{ this.cardStorage = value; }
	}
	public int CardStorageMax
	{
		get{ return this.cardStorageMax; }
		set{ this.cardStorageMax = value; }
	}
	
	public void SetToLabels(Labels i_labels)
	{
		SetToMedalLabel(i_labels.medalLabel);
		SetToFPLabel(i_labels.fpLabel);
		SetToMoneyLabel(i_labels.moneyLabel);
		SetToCardStrageLabel(i_labels.cardStorageLabel);
		SetToCardStorageMaxLabel(i_labels.cardStorageMaxLabel);
	}
	
	private void SetToMedalLabel(UILabel i_label)
	{
		if(i_label != null)
		{
			i_label.text = ConvertMedalFormat(this.medal);
		}
	}
	private void SetToFPLabel(UILabel i_label)
	{
		if(i_label != null)
		{
			i_label.text = this.friendPoint.ToString() + "FP";
		}
	}
	private void SetToMoneyLabel(UILabel i_label)
	{
		if(i_label != null)
		{
			i_label.text = ConvertMoneyFormat(this.inGameMoney);
		}
	}
	private void SetToCardStrageLabel(UILabel i_label)
	{
		if(i_label != null)
		{
			// Below max, the label shows the current count and the count after the bonus. At or
			// above max, it shows only the max.
			if(this.cardStorage < this.cardStorageMax){
				i_label.text = ConvertCardStrageFluctuationFormat(this.cardStorage);
			}
			else{
				i_label.text = ConvertCardStrageFormat(this.cardStorageMax);
			}
		}
	}
	/// <summary>
	/// Sets to card storage max label.
	/// </summary>
	/// <param name="i_label">I label.</param>
	private void SetToCardStorageMaxLabel (UILabel i_label)
	{
		if(i_label != null)
		{
			i_label.text = "(最大" + this.CardStorageMax + "枠まで)";
		}
	}

	/// <summary>
	/// Converts the medal format.
	/// </summary>
	/// <returns>The medal format.</returns>
	/// <param name="i_value">I value.</param>
	public static string ConvertMedalFormat (int i_value)
	{
		return i_value.ToString() + "枚";
	}
	/// <summary>
	/// Converts the FPFormat.
	/// </summary>
	/// <returns>The FPFormat.</returns>
	/// <param name="i_value">I value.</param>
	public static string ConvertFPFormat(int i_value)
	{
		return i_value.ToString() + "FP";
	}
	/// <summary>
	/// Converts the cardstrage fluctuationformat.
	/// </summary>
	/// <returns>The cardstrage fluctuationformat.</returns>
	/// <param name="i_value">I value.</param>
	public static string ConvertCardStrageFluctuationFormat(int i_value)
	{	
		// Example: 50 gives "50枠 ⇒ [ff0000]60枠[000000]". The brackets are NGUI color tags that
		// turn the preview red and then switch back to black.
		return ConvertCardStrageFormat(i_value) + " ⇒ [ff0000]" + ConvertCardStrageFormat(i_value + addCardStorageValue) + "[000000]";
	}
	/// <summary>
	/// Converts the cardstrage format.
	/// </summary>
	/// <returns>The cardstrage format.</returns>
	/// <param name="i_value">I value.</param>
	public static string ConvertCardStrageFormat(int i_value)
	{
		return i_value.ToString() + "枠";
	}
	/// <summary>
	/// Converts the money format.
	/// </summary>
	/// <returns>The money format.</returns>
	/// <param name="i_value">I value.</param>
	public static string ConvertMoneyFormat(int i_value)
	{
		string unitBefore = string.Empty;
		string unitAfter = string.Empty;
				
		// The value is in units of 10,000 (万), so 10,000 of them make one 億.
		int milliards = i_value / 10000;
		
		if(milliards > 0)
		{
			unitBefore = milliards.ToString() + "億";
			unitAfter = (i_value % 10000).ToString();
		}
		else
		{
			unitAfter = i_value.ToString();
		}
						
		// Example: 25000 gives "2億5000万G", 20000 gives "2億G", and 300 gives "300万G".
		if(milliards > 0 && unitAfter == "0")
		{
			return unitBefore + "G";
		}
		return unitBefore + unitAfter + "万G";
	}
}
