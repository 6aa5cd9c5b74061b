using UnityEngine;

/// <summary>
/// 秘書ミッション(段階報酬)を達成した時の報酬ダイアログ.
/// OK で報酬を受け取り、閉じると setCallBack で指定した関数を呼ぶ. 全ての段階を終えていればその旨を計測に送る.
/// </summary>
public class DialogSecretaryMission : DialogScaleBase
{
	private GameObject target = null;				//!コールバック口
	private string funcName = string.Empty;			//!コールバック関数名

	/// <summary>
	/// 報酬ダイアログの開始
	/// </summary>
	/// <param name="obj">呼び出し元</param>
	/// <param name="z">表示位置</param>
	/// <param name="lv">受け取る報酬のLv</param>
	/// <param name="clearLv">達成済みの段階数</param>
	public static GameObject startReward(GameObject obj, float z, int lv, int clearLv)
	{
		Transform find = obj.transform.Find("CommonDialogSecretaryMission(Clone)");
		if (find != null)
		{
			return find.gameObject;
		}

		GameObject dlgObj = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonDialogSecretaryMission"));
		dlgObj.transform.parent = obj.transform;
		dlgObj.transform.localScale = new Vector3(1f, 1f, 1f);
		dlgObj.transform.localPosition = new Vector3(0f, 0f, z);

		UtilityNGUI.SetTextToUILabel(UtilityFunction.findChildComponent<UILabel>(dlgObj.transform, "Panel/Label(Lv)"), string.Empty + lv);

		// 最後の段階まで終えた
		if (clearLv >= FarmSecretaryManager.MISSION_LV_MAX)
		{
			ApplicationInsight.SendSecretaryMissionFinished();
		}

		SoundManager.playSe(SoundManager.SE.QUEST_SUCCESS);
		return dlgObj;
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

	public void pushButtonOK()
	{
		// 閉じている途中は受け付けない
		if (this.isClosing)
		{
			return;
		}
		SoundManager.playSe(SoundManager.SE.OK);

		// 報酬を受け取る
		HttpConnectionFarmSecretaryReceive receive = new HttpConnectionFarmSecretaryReceive();
		receive.initSendData();
		LayerConnection.ConnectionStart(receive);
		this.close();
		if (this.target != null && !string.IsNullOrEmpty(this.funcName))
		{
			this.target.SendMessage(this.funcName);
		}
	}
}
