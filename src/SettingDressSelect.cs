/*
 * Color picker panel. Start loads a cursor prefab from Resources and moves it onto the current
 * color's button. Each press turns the button's name into a color id, stores it in ColorId and
 * forwards it by SendMessage to the grandparent object. Names and ids map both ways: White 1,
 * Black 2, Green 3, Blue 4, Gray 5, Purple 6.
 */
using UnityEngine;

public class SettingDressSelect : MonoBehaviour
{

	//////////////////////////////
	// メンバ変数.

	// 現在選択中のカーソル
	private GameObject CurPreObj = null;

	/// <summary>
	/// Start reads this to place the cursor, so a value set before Start decides where the cursor
	/// first appears.
	/// </summary>
	public int ColorId = 1;

	//////////////////////////////
	// 共通メソッド.

// Use this for initialization
	void Start ()
	{
		CurPreObj = (GameObject)Instantiate (Resources.Load ("prefabs/layers/layerSetting/parts/SettingDressCursor"));
		CurPreObj.transform.parent = transform;
		CurPreObj.transform.localScale = new Vector3 (1f, 1f, 1f);
		CurPreObj.transform.localPosition = new Vector3 (-180f, 0f, -10f);

		setCursor (ColorId);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//////////////////////////////
	// ポーリング処理.

	// ボタンを押した.
	public void pushButton (GameObject obj)
	{
		SoundManager.playSe (SoundManager.SE.OK, 1.0f);
		
		// カーソルの位置をボタンの位置に変更する.
		float posX = obj.transform.localPosition.x;
		float posY = obj.transform.localPosition.y;
		CurPreObj.transform.localPosition = new Vector3 (posX, posY, -10f);

		// ボタンの名前により、どのような色か判定する.
		int col = 0;
		// A name outside the six leaves col at 0, which is still stored and sent. setCursor
		// ignores 0. Example: Button(Blue) gives 4, and selectColor receives 4.
		string cname = obj.name;
		if (cname.CompareTo ("Button(Black)") == 0) {
			col = 2;
		} else if (cname.CompareTo ("Button(Blue)") == 0) {
			col = 4;
		} else if (cname.CompareTo ("Button(Gray)") == 0) {
			col = 5;
		} else if (cname.CompareTo ("Button(Green)") == 0) {
			col = 3;
		} else if (cname.CompareTo ("Button(Purple)") == 0) {
			col = 6;
		} else if (cname.CompareTo ("Button(White)") == 0) {
			col = 1;
		}

		// 色のIDを格納.
		ColorId = col;

		// メッセージを見送る.
		gameObject.transform.parent.parent.SendMessage ("selectColor", ColorId);
	}

	// 次へボタンを押した.
	public void pushButtonNext ()
	{
		// The grandparent must have a pushButtonNext receiver, just as it needs selectColor above,
		// because SendMessage finds it by name.
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// メッセージを見送る.
		gameObject.transform.parent.parent.SendMessage ("pushButtonNext");
	}

	//////////////////////////////
	// 公開メソッド.

	// カーソルの位置を設定する.
	public void setCursor (int colorNo)
	{
		// カラー番号で現在設定すべきボタンの名前を取得する.
		string btnName = string.Empty;
		// Uses CurPreObj, so call it only after Start. Ids outside 1 to 6 leave the cursor where
		// it is.
		switch (colorNo) {
		case 1:
			btnName = "Button(White)";
			break;
		case 2:
			btnName = "Button(Black)";
			break;
		case 3:
			btnName = "Button(Green)";
			break;
		case 4:
			btnName = "Button(Blue)";
			break;
		case 5:
			btnName = "Button(Gray)";
			break;
		case 6:
			btnName = "Button(Purple)";
			break;
		default:
			break;
		}

		// 現在設定すべきボタンの名前が空でない場合は処理を進める.
		if (btnName.CompareTo (string.Empty) != 0) {
			// 名前からボタンのゲームオブジェクトを取得する.
			GameObject btn = gameObject.transform.Find (btnName).gameObject;
			// カーソルの位置をボタンの位置に変更する.
			float posX = btn.transform.localPosition.x;
			float posY = btn.transform.localPosition.y;
			CurPreObj.transform.localPosition = new Vector3 (posX, posY, -10f);

			CurPreObj.SetActive(true);
		}
	}
}
