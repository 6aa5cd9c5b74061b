/*------------------------------------------------
レース馬のパラメータ表示
----------------------------------------------*/

using UnityEngine;

public class GUIRaceHorseParam : MonoBehaviour
{
	private enum ShowType
	{
		MAXIMUM,
		MINIMUM,
	}
	/// <summary>
	/// A 1x1 texture, stretched by DrawTexture, fills each panel with one colour.
	/// </summary>
	private Texture2D bgTex;	// 背景

	private RaceHorse raceHorse;	// レース馬
	private ShowType showType;	// 表示タイプ

	/// <summary>
	/// 初期化
	/// </summary>
	void Start() {
		this.bgTex = new Texture2D(1, 1);
		// Black at 80% opacity lets the race stay visible behind the panel.
		this.bgTex.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.8f));
		// Apply uploads the pixel change; without it the texture would not show the new colour
		// when drawn.
		this.bgTex.Apply();
	}

	/// <summary>
	/// OnGUI演算によくあるやつ
	/// </summary>
	void OnGUI() {
		// Nothing is drawn until SetRaceHorse supplies a horse.
		if (this.raceHorse == null) {
			return;
		}

		// The layout is written for a 640x960 screen and scaled from the top-left corner; on a
		// 1280x1920 screen every rectangle doubles.
		GUIUtility.ScaleAroundPivot(new Vector2(Screen.width/640f, Screen.height/960f), Vector2.zero);

		float posX = 10f;
		// The panel starts below the device status bar.
		float posY = ResolutionSupport.getStatusBarHeight();
		float width = 150f;
		GUI.DrawTexture(new Rect(posX, posY, width, 25f), this.bgTex);

		if (GUI.Button(new Rect(posX + 10f, posY + 5f, 60f, 15f), "最大化")) {
			this.showType = ShowType.MAXIMUM;
		}

		if (GUI.Button(new Rect(posX + 80f, posY + 5f, 60f, 15f), "最小化")) {
			this.showType = ShowType.MINIMUM;
		}

		// Minimized mode shows only the button bar, and it resets the matrix before returning so
		// other OnGUI code is not drawn scaled.
		if (this.showType == ShowType.MINIMUM) {
			GUI.matrix = Matrix4x4.identity;
			return;
		}

		posY += 25f;
		// The panel is 25 * 4 = 100 units tall and holds five 20-unit label rows.
		GUI.DrawTexture(new Rect(posX, posY, width, 25f * 4f), this.bgTex);

		// スピード
		GUI.Label(new Rect(posX, posY, width, 20f),
			"スピード:" +
			(this.raceHorse.speed * 108f).ToString("f2") +
			"km/h");

		// スタミナ
		GUI.Label(new Rect(posX, posY + 20f, width, 20f),
			"残スタミナ:" + this.raceHorse.nowStamina.ToString("f1") +
			" / " +
			this.raceHorse.calcStamina.ToString("f1"));

		// 競り合いスタミナ
		GUI.Label(new Rect(posX, posY + 40f, width, 20f),
			"競り合いスタミナ:" +
			this.raceHorse.competitionStamina.ToString("f1"));

		// 根性
		GUI.Label(new Rect(posX, posY + 60f, width, 20f),
			"競り合い根性:" +
			this.raceHorse.competitionSpirit.ToString("f1"));

		// 強スパート値
		GUI.Label(new Rect(posX, posY + 80f, width, 20f),
			"強スパート値:" +
			(this.raceHorse.superSpurtSpeedRate).ToString("f2"));

		// Restoring the identity matrix keeps this scale from affecting GUI code drawn after this
		// script.
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// レース馬を設定する
	/// </summary>
	public void SetRaceHorse(RaceHorse i_raceHorse) {
		this.raceHorse = i_raceHorse;
	}
}
