using UnityEngine;

/// <summary>
/// 利用規約が更新された時のダイアログ.
/// 規約はミニブラウザで読め、同意ボタンで閉じてコールバックを呼ぶ (同意するまで閉じない).
/// </summary>
public class DialogTerms : DialogScaleBase
{
	private GameObject target = null;				//!コールバック口
	private string funcName = string.Empty;			//!コールバック関数名

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="obj">呼び出し元</param>
	/// <param name="z">表示位置</param>
	/// <param name="func">同意した時のコールバック関数名</param>
	/// <param name="callBackTarget">コールバック口 (null なら呼び出し元)</param>
	public static GameObject start(GameObject obj, float z, string func, GameObject callBackTarget)
	{
		// 親が既に持っていればそれを返す
		Transform find = obj.transform.Find("CommonDialogTerms(Clone)");
		if (find != null)
		{
			return find.gameObject;
		}

		GameObject dialogObj = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonDialogTerms"));
		dialogObj.transform.SetParentNormalize(obj.transform);
		dialogObj.transform.SetLocalPositionZ(z);

		DialogTerms dialog = dialogObj.GetComponent<DialogTerms>();
		dialog.target = !callBackTarget ? obj : callBackTarget;
		dialog.funcName = func;
		return dialogObj;
	}

	//! @brief 規約を読むボタン
	public void pushButtonTerms()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);
		webView.LaunchMiniWebView("利用規約", "help_title/termslist", -10.0f);
	}

	//! @brief 同意ボタン
	public void pushButtonAgree()
	{
		SoundManager.playSe(SoundManager.SE.OK, 1.0f);

		// The rename lets start open a new dialog while this one is closing.
		this.gameObject.name = "CommonDialogTerms(Clone)close";
		this.close();
		if (this.target != null && !string.IsNullOrEmpty(this.funcName))
		{
			this.target.SendMessage(this.funcName);
		}
	}
}
