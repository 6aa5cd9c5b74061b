using UnityEngine;

/// <summary>
/// A button action that asks first: a click opens an OK / NG dialog with the settings' text, and
/// OK runs OnActionOK. Without settings the click runs OnActionOK at once.
/// </summary>
public class UIButtonActionComfirmDialog : UIButtonAction
{
	/// <summary>
	/// 確認ダイアログの設定
	/// </summary>
	public class ComfirmDialogSettings
	{
		public ComfirmDialogSettings(GameObject i_parent, float i_depth, string i_text)
		{
			this.Parent = i_parent;
			this.Depth = i_depth;
			this.Text = i_text;
		}

		/// <summary>ダイアログを出す親</summary>
		public GameObject Parent { get; private set; }
		/// <summary>ダイアログのZ位置</summary>
		public float Depth { get; private set; }
		/// <summary>確認文言</summary>
		public string Text { get; set; }
	}

	/// <summary>確認ダイアログの設定(null なら確認しない)</summary>
	public ComfirmDialogSettings ComfirmDialogSetting { get; set; }

	protected override void OnInteractionButton(GameObject i_target)
	{
		base.OnInteractionButton(i_target);

		if (this.ComfirmDialogSetting == null)
		{
			this.OnActionOK();
			return;
		}

		Dialog.start(this.ComfirmDialogSetting.Parent, this.ComfirmDialogSetting.Depth, Dialog.STYLE.OK_NG,
			this.ComfirmDialogSetting.Text, "OnCloseComfirmDialog", this.gameObject);
	}

	/// <summary>
	/// 確認ダイアログでOKが押された時(確認なしなら押された時)
	/// </summary>
	protected virtual void OnActionOK()
	{
	}

	private void OnCloseComfirmDialog(Dialog.BUTTON i_button)
	{
		if (i_button == Dialog.BUTTON.OK)
		{
			this.OnActionOK();
		}
	}
}
