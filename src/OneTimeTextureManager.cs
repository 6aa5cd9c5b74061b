/*
 * Downloads one packed file of images, splits it into textures keyed by numeric id and hands
 * control back through a callback. GetDataConnectionStart stores the callback and starts the
 * GetDataConnection coroutine by name. The coroutine shows the loading indicator and parses the
 * header, then decodes images one per frame into textureDataHashtable. Last, it runs the callback
 * and sets the finish flag that getIsFinishFlg reports.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 立ち絵１枚用PACKテクスチャ管理クラス
/// </summary>
public  class OneTimeTextureManager : MonoBehaviour
{
	private bool isFinishFlg = false;  //処理終了フラグ
	private CallBack _callBack = null;

	//テクスチャを格納するハッシュテーブル
	public Hashtable textureDataHashtable = new Hashtable();

	//テクスチャをセットする
	private void addTexture(int key,Texture2D val)
	{
		// Hashtable.Add throws ArgumentException on a repeated id, which stops the coroutine
		// partway through a pack that lists one id twice.
		textureDataHashtable.Add(key, val);
	}

	//全てのテクスチャをクリアする
	public void allTextureDelete()
	{
		if (this.textureDataHashtable.Count > 0) this.textureDataHashtable.Clear();
	}

	//テクスチャを取得する
	public Texture getTexture(int key)
	{
		// The Hashtable indexer gives null for a missing key, so an id that is not loaded returns
		// null.
		return (Texture)this.textureDataHashtable[key];
	}

	//データ取得処理を開始する
	public void GetDataConnectionStart(string graphicPass, CallBack callBack = null)
	{
		if (callBack != null) this.setCallBack(callBack);
		//データ取得サービスの発行
		StartCoroutine("GetDataConnection", graphicPass);
	}

	//サーバーからデータを受信する
	private IEnumerator GetDataConnection(string graphicPass)
	{
		Debug.Log("GetDataConnection++++++++++++++++++++++++++++++++start");

		// An empty path finishes at once, with no download and no loading indicator.
		if (graphicPass == string.Empty)
		{
			//callBackメソッドが指定されているかチェック
			if (this.getCallBack() != null)
			{
				this.callBackExec();
			}

			//処理終了フラグ
			this.isFinishFlg = true;

			yield break;
		}

		//ローディング開始
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();

		//テクスチャアトラスのURLを取得
		string texturePackPass = UtilityFunction.getResourceUrl(string.Empty) + "/" + graphicPass;

		Debug.Log("TexturePackPass === " + texturePackPass);

		using (WWW www = new WWW(texturePackPass))
		{
			yield return www;

			// On error no textures are loaded, but the callback still runs and isFinishFlg is set.
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("TexturePackPass === www error");
				//ローディング終了
				SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
				//callBackメソッドが指定されているかチェック
				if (this.getCallBack() != null)
				{
					this.callBackExec();
				}
				//処理終了フラグ
				this.isFinishFlg = true;
				yield break;
			}

			//先頭3バイトが「テクスチャ数」
			int textureNum = int.Parse(www.text.ToString().Substring(0, 3));
			//テクスチャデータ開始バイト位置　＝　(情報文字数)＋(テクスチャ数)×(1テクスチャにつき必要文字数)
			int textureDataStartByteNum = 3 + 24 * textureNum;

			for (int i = 0; i < textureNum; i++)
			{
				int texture_id   = int.Parse(www.text.ToString().Substring(3 + 24 * i, 6));
				int texture_x    = int.Parse(www.text.ToString().Substring(9 + 24 * i, 4));
				int texture_y    = int.Parse(www.text.ToString().Substring(13 + 24 * i, 4));
				int texture_size = int.Parse(www.text.ToString().Substring(17 + 24 * i, 10));

				//テクスチャバイトデータを抜き出す
				Byte[] textureByteData = new Byte[texture_size];
				Buffer.BlockCopy(www.bytes, textureDataStartByteNum, textureByteData, 0, texture_size);
				textureDataStartByteNum += texture_size;

				//テクスチャを作る
				Texture2D texture = new Texture2D(2,2,TextureFormat.ARGB32,false,false);
				texture.LoadImage(textureByteData);

				this.addTexture(texture_id, texture);

				// Yields after each image, so decoding is spread over frames at one texture per
				// frame.
				yield return null;
			}
		}

		//callBackメソッドが指定されているかチェック
		if (this.getCallBack() != null)
		{
			// The callback runs before isFinishFlg turns true and before the loading indicator
			// ends, so a callback that polls getIsFinishFlg still sees false.
			this.callBackExec();
		}

		//処理終了フラグ
		this.isFinishFlg = true;

		//ローディング終了
		SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
		
		Debug.Log("GetDataConnection++++++++++++++++++++++++++++++++end");
	}

	/// <summary>
	/// 処理終了フラグのゲット
	/// </summary>
	/// <returns></returns>
	public bool getIsFinishFlg()
	{
		return this.isFinishFlg;
	}

	//----------------------------------------------------------------------------
	/// <summary>
	/// CallBack取得・設定・実行
	/// </summary>
	//----------------------------------------------------------------------------
	//取得
	public CallBack getCallBack()
	{
		return this._callBack;
	}

	//セット
	public void setCallBack(CallBack callBack)
	{
		this._callBack = callBack;
	}

	//実行
	public void callBackExec()
	{
		if (this._callBack == null) return;
		// The delegate receives this manager, so the caller can fetch textures with getTexture.
		this._callBack(this);
	}

	//コールバックのデリゲートメソッド
	public delegate void CallBack(OneTimeTextureManager oneTimeTextureManager);

}
