using UnityEngine;

/// <summary>
/// 名誉レースを達成した時の受賞ダイアログ. 賞の画像に受賞回数を添えて出す.
/// </summary>
public class HonorDialogWindow : NoticeDialogBox
{
	// 受賞回数のラベル
	[SerializeField]
	private UILabel otherLabel;

	/// <summary>
	/// 受賞回数を表示する
	/// </summary>
	public void SetOtherLabel(int i_count)
	{
		UtilityNGUI.SetTextToUILabel(this.otherLabel, string.Empty + i_count);
	}
}
