using System;

/// <summary>
/// お知らせダイアログ. お知らせの画像を落として出し、閉じると渡したコールバックを呼ぶ.
/// </summary>
public class NoticeDialogBox : TextureDialogBox
{
	/// <summary>
	/// 画像一枚のお知らせを出す
	/// </summary>
	/// <param name="i_imageUrl">画像のURL (リソースサーバーのパスでもよい)</param>
	/// <param name="i_onClose">閉じ終わった時のコールバック</param>
	public void ShowsWithDownload(string i_imageUrl, Action i_onClose)
	{
		this.ShowsWithDownload(new string[] { i_imageUrl }, i_onClose);
	}
}
