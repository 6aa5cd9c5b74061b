namespace NCMB {
	/// <summary>
	/// 保存、削除処理の通常のコールバック
	/// </summary>
	/// <param name="error">エラー情報</param>
	public delegate void NCMBCallback(NCMBException error);

	/// <summary>
	/// 件数取得処理の通常のコールバック
	/// </summary>
	/// <param name="count">取得した件数</param>
	/// <param name="error">エラー情報</param>
	public delegate void NCMBCountCallback(int count, NCMBException error);

	/// <summary>
	/// 取得処理の通常のコールバック
	/// </summary>
	/// <param name="data">取得したバイナリデータ</param>
	/// <param name="error">エラー情報</param>
	public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);

	/// <summary>
	/// インスタンス取得処理の通常のコールバック
	/// </summary>
	/// <param name="obj">取得したインスタンス</param>
	/// <param name="error">エラー情報</param>
	public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

	/// <summary>
	/// スクリプトの通常のコールバック
	/// </summary>
	/// <param name="data">取得データ</param>
	/// <param name="error">エラー情報</param>
	public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);

	/// <summary>
	/// 検索処理の通常のコールバック
	/// </summary>
	/// <param name="objects">検索結果</param>
	/// <param name="error">エラー情報</param>
	public delegate void NCMBQueryCallback<T>(System.Collections.Generic.List<T> objects, NCMBException error);

  /// <summary>
  /// トークン取得処理のコールバック
  /// </summary>
  /// <param name="token">取得したトークン</param>
  /// <param name="error">エラー情報</param>
  public delegate void NCMBGetTokenCallback(string token, NCMBException error);

}
