using System.Collections;

/// <summary>
/// ガチャキャスト
/// </summary>
public class HttpConnectionGachaCast : HttpConnectionScriptBase
{
	public RET_CODE retCode;
	public JSONObject status;

	public enum RET_CODE
	{
		NONE = 0,
		SUCCESS = 1, 				//	成功
		ERROR = 2, 					//	なんらかのエラー
		GACHA_TOP = 3, 				//	ガチャTOPへ
		POINT_NONE = 4, 			//	ポイント足りない
		TICKET_NONE = 5, 			//	チケット足りない
		FAILED_SAVE = 6, 			//	XMLセーブ失敗
		PRESENTBOX_FILL = 7, 		//	ガチャ結果付与時にプレゼントボックスがいっぱいになった
		UNEXPECT_ERROR = -1,		//	No server code: the response gave none.
	}

	public string gachaKey = string.Empty;

	/// <summary>
	/// The form is kept as a field so that addForm can append keys after initSendData has run.
	/// initSendData clears it each time it is called.
	/// </summary>
	private Hashtable form = new Hashtable();


	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData(int gachaId, 				// id
							 int turnCount, 			// 回数
							 int actualUsePoint	 		// ポイント回数
	)
	{
		// URLの生成
		setUrl (UtilityFunction.makeURL("game", "gacha/cast"));
		
		// POST用パラメータの生成
		form.Clear();
		// The values are boxed ints, not strings.
		form.Add ("id", gachaId);
		form.Add ("turn_count", turnCount);
		form.Add ("use_point", actualUsePoint);

		// ガチャにセットで付与できるアイテムが連打で受け取れてしまう問題の対応、取得ガチャキー追加
		// アイテム付与後に、取得ガチャキー以下のガチャを引こうとしたときに付与済みを返すようにする
		setFormData (form);

		return true;
	}

    /// <summary>
    /// 追加フォームをセット
    /// </summary>
	public void addForm<T>(string i_key, T i_value)
	{
		form.Add(i_key, i_value);
		setFormData(form);
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData(Hashtable reciveData)
	{
		// A missing ret_code reads as NONE (0). An unknown number is still cast, so it can fall
		// outside the named values.
		retCode = (RET_CODE)JsonUtility.getByHashtableToStringWithParseInteger(reciveData, "ret_code", (int)RET_CODE.NONE);

		status = JsonUtility.getByHashtableToJSONObject(reciveData, "gacha_status");

		gachaKey = JsonUtility.getByHashtableToString(reciveData, "gacha_key", string.Empty);

		return true;
	}
}
