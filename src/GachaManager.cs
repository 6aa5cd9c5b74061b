/*
 * Holds draw flags for each gacha kind and starts a gacha data request through LayerConnection,
 * with GachaDataConnectionCallBack registered to receive the finished script.
 */
using UnityEngine;


public class GachaManager : MonoBehaviour
{

	public class AllGachaData
	{
		/// <summary>
		/// All five flags start false when an AllGachaData is created.
		/// </summary>
		public bool	drawFlg_FreeGacha		= false;
		public bool	drawFlg_NnormalGacha	= false;
		public bool	drawFlg_DreamGacha		= false;
		public bool	drawFlg_SpecialGacha	= false;
		public bool	drawFlg_BeginnerGacha	= false;
	}

	public AllGachaData	allGachaData;

	void Awake()
	{
	}

	public void getGachaDataConnection()
	{
		HttpConnectionScriptCreateHashKey connection = new HttpConnectionScriptCreateHashKey ();
		HttpConnection.CallBack callBack = new HttpConnection.CallBack (GachaDataConnectionCallBack);

		LayerConnection.ConnectionStart (connection, callBack);
	}

	public void GachaDataConnectionCallBack(HttpConnectionScriptBase script)
	{
		// ガチャ情報取得通信完了
	}
}
