using UnityEngine;

/// <summary>
/// レース情報ヘッダー部分の制御
/// </summary>
public class OnlineRaceInformationHeader : RaceInformationHeader
{
	/// <summary>
	/// もどるボタン
	/// </summary>
	[SerializeField]
	private Button returnButton = new Button();

	/// <summary>
	/// もどるボタン
	/// </summary>
	public Button Return
	{
		// The back button is found in the inspector; the field starts with a default instance so
		// it is never null.
		get
		{
			return this.returnButton;
		}
	}
}
