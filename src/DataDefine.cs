/// <summary>
/// データの定義
/// </summary>
public static class DataDefine
{
	/// <summary>
	/// 性別 (ステータスの sex の値)
	/// </summary>
	public enum Sex
	{
		female = UtilityProject.SEX_MARE,	// 牝
	}
}
