/// <summary>
/// 視界（天候演出）の定義
/// </summary>
public class VisibilityDefineBO
{
	/// <summary>雨の風向き</summary>
	public enum WIND_DIRECTION
	{
		NORTH,
		EAST_AND_WEST,
		SOUTH,
	}
}
