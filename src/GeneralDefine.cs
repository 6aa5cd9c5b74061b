/// <summary>
/// ゲーム全体で使う定義
/// </summary>
public static class GeneralDefine
{
	/// <summary>
	/// アプリの情報
	/// </summary>
	public static class AppInfo
	{
		/// <summary>クライアント(アプリ)のバージョン</summary>
		public const string VERSION_CLIENT = Define.APP_VERSION;
	}
}
