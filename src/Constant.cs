/// <summary>
/// 定数
/// </summary>
public static class Constant
{
	/// <summary>サーバーの処理結果：ロックされている</summary>
	public const string LOCKED = "locked";
}
