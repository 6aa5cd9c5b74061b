/*
 * Shows a modal dialog prefab under a caller object and reports the pressed button back by method
 * name. All static start overloads lead to one that reuses any dialog already under the caller.
 * Otherwise it instantiates the prefab for the dialog type, sets the text, lays out buttons for
 * the style and stores the callback target and name. A button press closes the dialog, then sends
 * the name with a BUTTON value through SendMessage. close shrinks the panel, and the tween's
 * finish handler destroys the object. Every started dialog holds one count on
 * DataManager.touchGuardCount until destroyed.
 */
using UnityEngine;

using System.Collections.Generic;


public class Dialog : MonoBehaviour
{
	//!ダイアログボタンタイプ　OK NG
	public enum BUTTON
	{
		OK,
		NG,
		SKIP,
		YES = OK,
	}
	
	//!ダイアログボタン配置タイプ　Disのそと
	public enum BUTTON_ALIGN
	{
		DEFAULT,
		OUTSIDE_UNDER,
	}
	
	//!ダイアログボタンスタイル　OK OK/NG NONE
	public enum STYLE
	{
		OK,
		OK_NG,
		OK_NG_SKIP,
		NONE,
	}

	public enum DIALOG_TYPE
	{
		TYPE_NORMAL,
		TYPE_REVIEW,
	}

	// ダイアログ用のプレファブのパスの辞書
	private static Dictionary<DIALOG_TYPE, string> dlgAssetPathTable = new Dictionary<DIALOG_TYPE, string>() {
		{ DIALOG_TYPE.TYPE_NORMAL, "prefabs/Common/CommonDialog" },
		{ DIALOG_TYPE.TYPE_REVIEW, "prefabs/Common/CommonDialogReview" },
	};

	private GameObject target = null;				//!コールバック口
	private string funcName = string.Empty;				//!コールバック関数名
	private Dialog.STYLE style = Dialog.STYLE.NONE;
	/// <summary>
	/// 0 until a scale tween first finishes, 1 after tweenScaleFinish restored full size, 2 once
	/// close starts; tweenScaleFinish destroys the dialog only at 2.
	/// </summary>
	private int scaleFlag = 0;
	private Dialog.BUTTON_ALIGN buttonAlign;

	//スキップボタン
	[SerializeField] private GameObject btnSkip = null;

	/// <summary>
	/// OKボタンの文言
	/// </summary>
	public string LabelTextOK
	{
		// Does nothing when the label child is not found.
		set {
			GameObject label = this.gameObject.FindChildObject("Panel/Button(OK)/Label");
			if (label == null) {
				return;
			}
			label.GetComponent<UILabel>().text = value;
		}
	}

	/// <summary>
	/// NGボタンの文言
	/// </summary>
	public string LabelTextNG
	{
		set {
			GameObject label = this.gameObject.FindChildObject("Panel/Button(NG)/Label");
			if (label == null) {
				return;
			}
			label.GetComponent<UILabel>().text = value;
		}
	}

	
/// <summary>
/// 開始 エイリアス２
/// </summary>
/// <param name="obj">呼び出し元</param>
/// <param name="z">表示領域</param>
/// <param name="style">ボタンのスタイル</param>
/// <param name="align">ボタンの配置(default or outside_under)</param>
/// <param name="dialogType">ダイアログタイプ</param>
/// <param name="info">文言</param>
/// <param name="func">コールバック関数名</param>
/// <param name="callBackTarget">コールバック口</param>
public static GameObject start(GameObject obj, float z, STYLE style, BUTTON_ALIGN align, DIALOG_TYPE dialogType, string info, string func = "", GameObject callBackTarget = null)
{
	//金額表示のエラー防止処理。親がすでにダイアログ持っていたら対象は既存ダイアログにする。
	Transform find = obj.transform.Find("CommonDialog(Clone)");
	// A dialog already under obj is returned unchanged, so this call's info, style and func are
	// dropped. A closing dialog has been renamed and no longer blocks a new one.
	if(find != null)
	{
		return find.gameObject;
	}
	
	// A dialog type missing from the table falls back to the TYPE_NORMAL prefab path.
	Object prefab = Resources.Load( (!dlgAssetPathTable.ContainsKey (dialogType)) ? dlgAssetPathTable[DIALOG_TYPE.TYPE_NORMAL] : dlgAssetPathTable[dialogType]);
	GameObject dialogObj = Instantiate(prefab) as GameObject;
	dialogObj.name = "CommonDialog(Clone)";

	//ビューポートではないスケールはCameraMainで作られているため、
	//このままでも問題ないはず

	//親を指定した際にシェーダーが再生成されるため、親を先に渡す処理を追加
	Dialog dialog = dialogObj.GetComponent<Dialog>();

	dialogObj.transform.parent = obj.transform;

	// 親からのスケール値の影響を排除するよう設定
	dialogObj.transform.SetParentNormalize(obj.transform);

	dialogObj.transform.SetLocalPositionZ (z);
	dialogObj.transform.SetPositionX( 0.0f );
	dialogObj.transform.SetPositionY( 0.0f );

	// ダイアログのタイプによって確認テキストの出力をしない
	if (dialogType != Dialog.DIALOG_TYPE.TYPE_REVIEW) {
		dialog.setText(info);
	}
	dialog.adjustmentLayout(style, align);
	// A null callBackTarget makes the caller object receive the button message.
	dialog.setCallBack(!callBackTarget ? obj : callBackTarget, func);
	return dialogObj;
}

/// <summary>
/// 開始 エイリアス１
/// </summary>
/// <param name="obj">呼び出し元</param>
/// <param name="z">表示</param>
/// <param name="style">ボタンのスタイル</param>
/// <param name="info">文言</param>
/// <param name="func">コールバック関数名</param>
public static GameObject start(GameObject obj, float z, Dialog.STYLE style, string info, string func = "", GameObject callBackTarget = null)
{
	return start(obj, z, style, Dialog.BUTTON_ALIGN.DEFAULT, Dialog.DIALOG_TYPE.TYPE_NORMAL, info, func, callBackTarget);
}

/// <summary>
/// 開始 エイリアス２
/// </summary>
/// <param name="obj">呼び出し元</param>
/// <param name="z">表示領域</param>
/// <param name="style">ボタンのスタイル</param>
/// <param name="info">文言</param>
/// <param name="func">コールバック関数名</param>
public static GameObject start(GameObject obj, float z, Dialog.STYLE style, Dialog.DIALOG_TYPE type, string info, string func = "", GameObject callBackTarget = null)
{
	return start(obj, z, style, Dialog.BUTTON_ALIGN.DEFAULT, type, info, func, callBackTarget);
}

/// <summary>
/// 開始 エイリアス３
/// </summary>
/// <param name="obj">呼び出し元</param>
/// <param name="z">表示領域</param>
/// <param name="style">ボタンのスタイル</param>
/// <param name="info">文言</param>
/// <param name="func">コールバック関数名</param>
public static GameObject start(GameObject obj, float z, Dialog.STYLE style, Dialog.BUTTON_ALIGN align, string info = "", string func = "", GameObject callBackTarget = null)
{
	return start(obj, z, style, align, Dialog.DIALOG_TYPE.TYPE_NORMAL, info, func, callBackTarget);
}

//! @brief 終了
//! @param obj 呼び出し元
public static void end(GameObject obj)
{
	if(obj == null) return;	//!<コールバックがなかったら閉じない。
	
	// Finds only a dialog that is not already closing, since close renames it away from this exact
	// name.
	Transform find = obj.transform.Find("CommonDialog(Clone)");
	if (find != null) {
		Dialog dialog = find.gameObject.GetComponent<Dialog>();
		dialog.close();
	}
}

	void Awake()
	{
		scaleFlag = 0;
	}

	//! @brief 初期化
	void Start()
	{
		// Paired with the decrement in OnDestroy, which is skipped while the application is
		// quitting.
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount++;
	}

	void OnDestroy()
	{
		//タッチガードカウントを戻す　キャンセル処理と成功処理は最後なので同じ処理を書く。
		if (!ApplicationDetector.IsApplicationQuitting) {

			SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
		}
	}
	
	void Update()
	{
		// The back key is ignored while the loading layer is shown and when UtilityFunction
		// reports no back press. A NONE dialog has no mapping below, so this key cannot dismiss
		// it.
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() == true) {
			return;
		}
		
		if (!UtilityFunction.WhetherPushedAndroidBackbutton()) {
			return;
		}

		// Androidのバックキーでダイアログを閉じる
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// OK style acts as OK, OK_NG as NG, and OK_NG_SKIP as skip.
			switch (this.style) {
			case Dialog.STYLE.OK:
				this.pushButtonOK ();
				break;
			case Dialog.STYLE.OK_NG:
				this.pushButtonNG ();
				break;
			case Dialog.STYLE.OK_NG_SKIP:
				this.pushButtonSkip ();
				break;
			}
		}

	}

	//! @brief ボタンを押したとき
	public void pushButtonOK()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		
		// close runs before the message is sent, so the handler sees the dialog already renamed
		// and can open a new one on the same parent. A null or empty funcName sends nothing.
		close ();
		if(funcName != null && funcName.CompareTo(string.Empty) != 0)
		{
			this.target.SendMessage(this.funcName, Dialog.BUTTON.OK);
		}
	}

	public void pushButtonNG()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		
		close ();
		if(funcName != null && funcName.CompareTo(string.Empty) != 0)
		{
			this.target.SendMessage(this.funcName, Dialog.BUTTON.NG);
		}
	}

	//! @brief スキップボタン
	public void pushButtonSkip()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		close ();
		if(funcName != null && funcName.CompareTo(string.Empty) != 0)
		{
			this.target.SendMessage(this.funcName, Dialog.BUTTON.SKIP);
		}
	}

	public void pushButtonBg()
	{
	}

	public void close()
	{
		GameObject panel = this.gameObject.transform.Find ("Panel").gameObject;
		// Shrinks the panel to zero over 0.25 seconds. The finish callback then destroys the
		// dialog because scaleFlag is set to 2 below.
		TweenScale scale = TweenScale.Begin(panel,0.25f,new Vector3(0.0f,0.0f,0f));
		scale.eventReceiver = this.gameObject;
		scale.callWhenFinished = "tweenScaleFinish";
		// start and end look up the exact name, so the renamed dialog is invisible to both while
		// it shrinks.
		this.gameObject.name = "CommonDialog(Clone)close";

		this.scaleFlag = 2;
	}

	private void tweenScaleFinish(TweenScale scale)
	{
		// With scaleFlag 0, the first finished tween starts a 0.1 second scale back to full size
		// and sets 1, so this happens only once; at 1, later tweens are ignored until close.
		if(this.scaleFlag == 0){
			TweenScale.Begin(scale.gameObject, 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
			this.scaleFlag = 1;
		}
		if (this.scaleFlag == 2)
		{
			Destroy (this.gameObject);
		}
	}
	
	//! @brief テキスト設定
	//! @param str 文字列
	public void setText(string str)
	{
		GameObject panel = this.gameObject.transform.Find ("Panel").gameObject;
		GameObject label = panel.transform.Find("Label").gameObject;
		UILabel ul = label.GetComponent("UILabel") as UILabel;
		ul.text = str;
	}

	//! @brief ボタン設定
	//! @param style ダイアログのスタイル
	//! @param align ボタン配置
	public void adjustmentLayout(Dialog.STYLE style, Dialog.BUTTON_ALIGN align)
	{
		this.style = style;
		this.buttonAlign = align;

		GameObject panel = this.gameObject.transform.Find ("Panel").gameObject;
		GameObject okButton = panel.transform.Find ("Button(OK)").gameObject;
		GameObject ngButton = panel.transform.Find ("Button(NG)").gameObject;
		
		float xp_left = 125.0f;
		float xp_right = -125.0f;
		float xp_center = 0.0f;

		// OUTSIDE_UNDER moves buttons from y -82 down to -270. OK sits at x 125 and NG at x -125
		// when both are shown, all at local z -3.
		float yp_top = (buttonAlign == Dialog.BUTTON_ALIGN.DEFAULT)? -82f : -270f;
		
		switch (this.style) {
			case Dialog.STYLE.OK:		//!<OKボタンだけ真ん中
				okButton.transform.localPosition = new Vector3(xp_center, yp_top, -3.0f);
				this.DestroySafety(ngButton);
				this.DestroySafety(this.btnSkip);
				break;
			case Dialog.STYLE.OK_NG:	//!<左右
				okButton.transform.localPosition = new Vector3(xp_left, yp_top, -3.0f);
				ngButton.transform.localPosition = new Vector3(xp_right, yp_top, -3.0f);
				this.DestroySafety(this.btnSkip);
				break;
			// Leaves the prefab's own positions for all three buttons untouched.
			case Dialog.STYLE.OK_NG_SKIP:	//!<左、右、上(真ん中)にスキップボタン
				break;
			case Dialog.STYLE.NONE:		//!<ボタンを消してしまう
				this.DestroySafety(okButton);
				this.DestroySafety(ngButton);
				this.DestroySafety(this.btnSkip);
				break;
		}
	}

	/// <summary>
	/// コールバックを指定します。
	/// </summary>
	/// <param name="inTarget"> コールバックオブジェクト</param>
	/// <param name="inFuncName"> ファンクション名</param>
	public void setCallBack(GameObject inTarget, string inFuncName)
	{
		this.target = inTarget;
		this.funcName = inFuncName;
	}
	
	/// <summary>
	/// Builds a separate child panel under Panel that holds a new black label and an instance of
	/// the font atlas prefab. It then moves that panel to layer 10 through
	/// UtilityFunction.setlayer. It returns the label object, not the panel.
	/// </summary>
	public GameObject AddLabel( string i_str, Vector3 i_pos, Vector3 i_scale, int i_lineWidth = 520, UIWidget.Pivot i_pivot = UIWidget.Pivot.Center )
	{
		GameObject a_panel = new GameObject();
		a_panel.transform.parent = this.gameObject.transform.Find( "Panel" );
		a_panel.AddComponent<UIPanel>();
		a_panel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		a_panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		a_panel.name = "labelpanel";

		GameObject a_label = new GameObject();
		a_label.transform.parent = a_panel.transform;
		UILabel a_uilabel = a_label.AddComponent<UILabel>();
		a_label.transform.localPosition = i_pos;
		a_label.transform.localScale = i_scale;
		a_label.name = "label";

		GameObject a_shingo = Instantiate(Resources.Load("fonts/FontShingoAtlas")) as GameObject;
		a_shingo.transform.parent = a_panel.transform;
		UIFont font = a_shingo.GetComponent<UIFont>();
		
		a_uilabel.font = font;
		a_uilabel.text = i_str;
		a_uilabel.color = new Color(0,0,0);
		a_uilabel.pivot = i_pivot;
		a_uilabel.lineWidth = i_lineWidth;
		
		UtilityFunction.setlayer(a_panel, 10);
		
		return a_label;
	}
	
	/// <summary>
	/// Hides the Button(Back) child by scaling it to zero rather than removing it; does nothing if
	/// that child is missing.
	/// </summary>
	public void clearBackGround()
	{
		Transform find = this.transform.Find("Button(Back)");
		if (find != null) {
			find.localScale = new Vector3 (0f, 0f, 0f);
		}
	}

}
