using System;
using System.Collections;
using UnityEngine;
using DialogRecoverItemKinds;

/// <summary>
/// 回復ダイアログに並ぶアイテム一つ. アイコン、名前、効果、使うのに要るもの(所持数か値段)を出し、
/// 押されると自分のオブジェクトを OnPushItemSelectButtonEvent で知らせる.
/// </summary>
public class DialogRecoverItem : MonoBehaviour
{
	/// <summary>
	/// 効果の表示 (例: 馬体重 +2 kg)
	/// </summary>
	[Serializable]
	private class EffectiveKind : IEffectiveKind
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UILabel valueLabel;
		[SerializeField] private UILabel unitLabel;

		public string Title { get { return this.titleLabel.text; } set { UtilityNGUI.SetTextToUILabel(this.titleLabel, value); } }
		public string Value { get { return this.valueLabel.text; } set { UtilityNGUI.SetTextToUILabel(this.valueLabel, value); } }
		public string Unit { get { return this.unitLabel.text; } set { UtilityNGUI.SetTextToUILabel(this.unitLabel, value); } }
	}

	/// <summary>
	/// 使うのに要るものの表示 (例: 所持数 3個, メダルのアイコン 5 枚)
	/// </summary>
	[Serializable]
	private class ConsumeKind : IConsumeKind
	{
		[SerializeField] private UISprite iconSprite;
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UILabel unitLabel;

		// An empty name hides the icon.
		public string IconName
		{
			get { return this.iconSprite.spriteName; }
			set
			{
				this.iconSprite.gameObject.SetActivateSafety(!string.IsNullOrEmpty(value));
				UtilityNGUI.ApplySprite(this.iconSprite, value, false, null);
			}
		}
		public string Title { get { return this.titleLabel.text; } set { UtilityNGUI.SetTextToUILabel(this.titleLabel, value); } }
		public string Unit { get { return this.unitLabel.text; } set { UtilityNGUI.SetTextToUILabel(this.unitLabel, value); } }
	}

	[SerializeField] private UISprite itemSprite;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private EffectiveKind effective = new EffectiveKind();
	[SerializeField] private ConsumeKind consume = new ConsumeKind();
	[SerializeField] private GameObject selectButtonObject;

	// アイテムが押された時のイベント
	private event Action<GameObject> onPushItemSelectButtonEvent = null;
	// アイテムが押された時のイベント (押されたアイテムのオブジェクトを渡す)
	public event Action<GameObject> OnPushItemSelectButtonEvent { add{ this.onPushItemSelectButtonEvent += value; } remove{ this.onPushItemSelectButtonEvent -= value; } }

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="i_itemInfo">アイテム情報 (name, icon, type, value, quantity, money, medal の文字列)</param>
	/// <param name="i_itemAtlas">アイテムアイコンのアトラス</param>
	public void Initialize(Hashtable i_itemInfo, UIAtlas i_itemAtlas)
	{
		// The icon name is characters 5 to 20 of "icon", as in DialogItemUse.
		string icon = ((string)i_itemInfo["icon"]).Substring(5, 16);
		UtilityNGUI.ApplySprite(this.itemSprite, icon, false, i_itemAtlas);
		UtilityNGUI.SetTextToUILabel(this.nameLabel, (string)i_itemInfo["name"]);

		// 効果
		string value = (string)i_itemInfo["value"];
		switch (int.Parse((string)i_itemInfo["type"]))
		{
		case (int)Def.ITEM_TYPE.WEIGHT:
			this.effective.Title = "馬体重";
			this.effective.Value = "+" + value;
			this.effective.Unit = "kg";
			break;
		case (int)Def.ITEM_TYPE.TIRE:
			this.effective.Title = "疲労";
			this.effective.Value = "-" + value;
			this.effective.Unit = "%";
			break;
		default:
			this.effective.Title = string.Empty;
			this.effective.Value = value;
			this.effective.Unit = string.Empty;
			break;
		}

		// 持っていれば所持数、無ければ値段 (メダルがあればメダル優先、両方 0 なら無料)
		string quantity = (string)i_itemInfo["quantity"];
		string money = (string)i_itemInfo["money"];
		string medal = (string)i_itemInfo["medal"];
		if (quantity != "0")
		{
			this.consume.IconName = string.Empty;
			this.consume.Title = "所持数" + quantity;
			this.consume.Unit = "個";
		}
		else if (medal != "0")
		{
			this.consume.IconName = "CommonIconMedal";
			this.consume.Title = medal;
			this.consume.Unit = "枚";
		}
		else if (money != "0")
		{
			// The prefab's own icon (G) stays.
			this.consume.Title = UtilityProject.getShellString(int.Parse(money), false);
			this.consume.Unit = "G";
		}
		else
		{
			this.consume.IconName = string.Empty;
			this.consume.Title = "無料";
			this.consume.Unit = string.Empty;
		}

		UtilityNGUI.SetButtonMessageEvent(this.selectButtonObject, this.gameObject, this.OnPushItemSelectButton, UIButtonMessage.Trigger.OnClick);
	}

	/// <summary>
	/// 押せるかどうか
	/// </summary>
	public void Enable(bool i_enable)
	{
		UtilityNGUI.EnableUIButton(this.selectButtonObject, i_enable, false);
	}

	// DialogRecover から SendMessage で呼ばれる
	private void enableButton(bool i_enable)
	{
		this.Enable(i_enable);
	}

	private void OnPushItemSelectButton()
	{
		if (this.onPushItemSelectButtonEvent != null)
		{
			this.onPushItemSelectButtonEvent(this.gameObject);
		}
	}
}
