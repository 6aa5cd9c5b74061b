using UnityEngine;
using System.Collections;

/// <summary>
/// トロフィー獲得ダイアログ. トロフィー名、報酬のメダル数、コメントを出し、
/// OK で受け取りをサーバに伝えて閉じ、親レイヤーに次のイベントへ進ませる.
/// </summary>
public class DialogTrophy : DialogScaleBase
{
	private GameObject parentObj;
	private string trophyId;

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="obj">呼び出し元 (牧場のレイヤー)</param>
	/// <param name="z">表示位置</param>
	/// <param name="info">id, name, medal(int), system_comment, reward_comment を持つトロフィー情報</param>
	public static GameObject start(GameObject obj, float z, Hashtable info)
	{
		Transform find = obj.transform.Find("CommonDialogTrophy(Clone)");
		if (find != null)
		{
			return find.gameObject;
		}

		GameObject dlgObj = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonDialogTrophy"));
		dlgObj.transform.parent = obj.transform;
		dlgObj.transform.localScale = new Vector3(1f, 1f, 1f);
		dlgObj.transform.localPosition = new Vector3(0f, 0f, z);

		DialogTrophy dlg = dlgObj.GetComponent<DialogTrophy>();
		dlg.parentObj = obj;
		dlg.trophyId = (string)info["id"];

		Transform panel = dlgObj.transform.Find("Panel");
		UtilityNGUI.SetTextToUILabel(UtilityFunction.findChildComponent<UILabel>(panel, "Label(Name)"), (string)info["name"]);
		UtilityNGUI.SetTextToUILabel(UtilityFunction.findChildComponent<UILabel>(panel, "Label(Medal)"), (int)info["medal"] + "枚");
		UtilityNGUI.SetTextToUILabel(UtilityFunction.findChildComponent<UILabel>(panel, "Label(SystemComment)"), (string)info["system_comment"]);
		UtilityNGUI.SetTextToUILabel(UtilityFunction.findChildComponent<UILabel>(panel, "Label(RewardComment)"), (string)info["reward_comment"]);

		SoundManager.playSe(SoundManager.SE.TROPHY_OPEN);
		return dlgObj;
	}

	public void pushButtonOK()
	{
		// 閉じている途中は受け付けない
		if (this.isClosing)
		{
			return;
		}
		SoundManager.playSe(SoundManager.SE.OK);

		// 受け取ったことをサーバに伝える
		HttpConnectionFarmTrophyFinish finish = new HttpConnectionFarmTrophyFinish();
		finish.initSendData(this.trophyId);
		LayerConnection.ConnectionStart(finish);
		this.close();
	}

	protected override void closed()
	{
		// 牧場のイベント待ちを次へ進める
		this.parentObj.SendMessage("executeNextEvent", SendMessageOptions.DontRequireReceiver);
	}
}
