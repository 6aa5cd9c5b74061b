/*
 * Supplies a persistent device identifier and reacts to application lifecycle events. getUIID
 * tries an environment override first, then the stored preference, then a backup text file in
 * persistent data. Failing those, it creates an id from the Android Java plugin or from random
 * bytes. It writes the result back to the preferences and, when the file is absent, to the backup
 * file. Preferences are flushed on quit, and a session start is sent on resume from the
 * background.
 */
using System.IO;
using UnityEngine;
using System;
using System.Security.Cryptography;

public class PluginManager : SingletonMonoBehaviour<PluginManager>
{
	#region フィールド

	/// <summary> 乱数生成 </summary>
	private System.Random Rndom_;

	/// <summary>
	/// java 呼び出し用のオブジェクト
	/// </summary>
	private AndroidJavaObject androidObject;
	
	/// <summary> ファイルからのUIID取得用のファイル名 </summary>
	private string backupFileName = string.Empty;

	#endregion

	#region 初期化
	//		<summary>
	/// 初期化
	///		</summary>
	void Awake()
	{
		backupFileName = Application.persistentDataPath + "/Backup.txt";

		//乱数生成クラスの初期化
		Rndom_ = new System.Random();

		if (Application.platform == RuntimePlatform.Android)
		{
			// The Java object is created only on Android, which matches the only branch of getUIID
			// that calls it.
			androidObject = new AndroidJavaObject("jp.co.dorletra.DerbyImpactPlugin");
		}
	}

	/// <summary>
	/// アプリケーションの終了を検知
	/// </summary>
	public void OnApplicationQuit()
	{
		PreviewLabs.PlayerPrefs.Flush();
	}
	#endregion

	#region 外部メソッド

	//	<summary>
	/// バックグランドから戻ってきたときに呼び出される
	///	</summary>
	private void OnApplicationPause(bool pause)
	{
		// バックグラウンドから復帰した時にセッション開始処理を行う
		if (pause == false)
		{
			ApplicationInsight.SendSessionStart();
		}
	}

	public int getFreeMemSize()
	{
		int freeSize = 0;
		
		switch(Application.platform) {
		case RuntimePlatform.Android:
			break;
		case RuntimePlatform.WindowsEditor:
			break;
		}
		return freeSize;
	}

	//	<summary>
	/// UIIDを返却する
	///	</summary>
	public string getUIID()
	{
		// A non-empty environment id is returned as is and is neither stored nor backed up.
		if (AppEnvSettings.EnvUiid.CompareTo(string.Empty) != 0)
		{
			Debug.Log("uiid use " + AppEnvSettings.EnvUiid);
			return AppEnvSettings.EnvUiid;
		}

		string uiid = PreviewLabs.PlayerPrefs.GetString("UIID", "0");
		
		// "0" marks that no id is stored. A blank first line in the backup file also becomes "0",
		// so the next step creates a fresh id.
		if (uiid.CompareTo("0") == 0)
		{
			Debug.Log("uiid read backup");
			if (File.Exists(backupFileName))
			{
				StreamReader SR_LocalStrage = new StreamReader(backupFileName);
				uiid = SR_LocalStrage.ReadLine();
				if (string.IsNullOrEmpty(uiid))
				{
					uiid = "0";
				}
				SR_LocalStrage.Close();
				PreviewLabs.PlayerPrefs.SetString("UIID", uiid);
				PreviewLabs.PlayerPrefs.Flush();
			}
		}

		if (uiid.CompareTo("0") == 0)
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					uiid = androidObject.Call<string>("getUuid");
					break;
				default:
					uiid = createRandomUiid();
					break;
			}
			
			PreviewLabs.PlayerPrefs.SetString("UIID", uiid);
			PreviewLabs.PlayerPrefs.Flush();
		}

		// The backup file is written only when it is missing, so it keeps the first id saved, and
		// that id is read back whenever the preference holds "0".
		if (!File.Exists(backupFileName))
		{
			StreamWriter SW_LocalStrage = File.CreateText(backupFileName);
			SW_LocalStrage.WriteLine(uiid);
			SW_LocalStrage.Close();
		}

		return uiid;
	}
	
	//暗号論的乱数からUIIDを生成する
	private static string createRandomUiid()
	{
		byte[] bytes = new byte[16];
		RandomNumberGenerator rng = new RNGCryptoServiceProvider();
		rng.GetBytes(bytes);
		// Sixteen random bytes become a Guid string in the 36-character hyphenated form.
		return new Guid(bytes).ToString();
	}

	//uiidを削除
	public void deleteUIID()
	{
		// DeleteAll wipes every stored preference, not only UIID. With the backup file also
		// removed, the next getUIID creates a new id.
		PreviewLabs.PlayerPrefs.DeleteAll();
		if (File.Exists(backupFileName))
		{
			File.Delete(backupFileName);
		}
	}

#endregion
}
