using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ビデオアド広告の宣伝を促す.
/// 報酬獲得後に呼ばれる.
/// </summary>
public class VideoAdPromoter : MonoBehaviour
{
	/// <summary>
	/// 宣伝を促すダイアログのプレハブへのパス.
	/// </summary>
	private const string PATH_PREFAB_VIDEO_AD_PROMOTE_DIALOGBOX = "prefabs/Layout/VideoAdGacha/VideoAdPromoteDialogBox";

	/// <summary>
	/// ダイアログの奥行きのデフォルト.
	/// </summary>
	private const float DEFAULT_DIALOG_DEPTH = -200.0f;

	/// <summary>
	/// 宣伝キー.
	/// 各画面毎に割り当て.
	/// 最大50文字まで登録可能.
	/// </summary>
	private const string PROMOTE_KEY_PRESENTBOX = "presentbox";
	/// <summary>
	/// Each key must be at most 50 characters, per the note above.
	/// </summary>
	private const string PROMOTE_KEY_OFFLINERACE_RESULT = "offlinerace_result";

	/// <summary>
	/// 宣伝を促す箇所Id.
	/// </summary>
	public enum PromoteId
	{
		ClosedPresentBox,
	}

	/// <summary>
	/// 宣伝を促す箇所ID毎の宣伝キーのテーブル.
	/// </summary>
	private Dictionary<PromoteId, string> promoteKeyTable;

	/// <summary>
	/// 宣伝を促す認証内容.
	/// </summary>
	public HttpConnectionVideoAdGachaPromotePrepare.RecievedParameter RecievedData
	{
		get; private set;
	}

	/// <summary>
	/// 宣伝可能か.
	/// </summary>
	public bool CanPromote
	{
		get 
		{
			if(RecievedData == null)
			{
				return false;
			}

			return RecievedData.CanPromote;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="VideoAdPromoter"/> class.
	/// </summary>
	public VideoAdPromoter() : base()
	{
		// Only ClosedPresentBox has a key. Any other id makes Prepare return without contacting
		// the server.
		promoteKeyTable = new Dictionary<PromoteId, string> ()
		{ 
			{ PromoteId.ClosedPresentBox, PROMOTE_KEY_PRESENTBOX },
		};

		RecievedData = null;
	}

	/// <summary>
	/// 宣伝の準備.
	/// すぐに宣伝したい時はこちらではなくImmediatelyPromoteを使用する.
	/// </summary>
	/// <param name="i_id">Promoteを促す箇所のId.</param>
	public void Prepare(PromoteId i_id)
	{
		Prepare (i_id, null);
	}

	/// <summary>
	/// Prepare the specified i_id and i_callback.
	/// </summary>
	/// <param name="i_id">I identifier.</param>
	/// <param name="i_callback">I callback.</param>
	private void Prepare(PromoteId i_id, System.Action i_callback)
	{
		// 宣伝を促す箇所Idから宣伝キーを取り出す.
		string promoteKey = string.Empty;
		if(promoteKeyTable.TryGetValue (i_id, out promoteKey) == false)
		{
			return;
		}

		// 宣伝の準備の通信を送る.
		HttpConnectionVideoAdGachaPromotePrepare connection = new HttpConnectionVideoAdGachaPromotePrepare ();
		var parameter = new HttpConnectionVideoAdGachaPromotePrepare.SendOptionalParameter ();
		parameter.PromoteKey = promoteKey;

		connection.initSendData (NeighUtilityPlugin.getIDFA (), parameter);

		LayerConnection.ConnectionStart (connection, (i_connection) => 
		{
			// The server reply replaces any earlier prepared data. Promote reads it through
			// CanPromote.
			RecievedData = ((HttpConnectionVideoAdGachaPromotePrepare)i_connection).RecievedData;

			if(i_callback != null)
			{
				i_callback ();
			}
		});
	}

	/// <summary>
	/// 宣伝の実行.
	/// 宣伝準備が終わってから行うこと.
	/// </summary>
	/// <param name="i_depth">I depth.</param>
	public void Promote(float i_depth = DEFAULT_DIALOG_DEPTH)
	{
		// Promote does nothing until Prepare has received a reply that allows promotion.
		if(CanPromote == false)
		{
			return;
		}

		// 宣伝ダイアログを作成.
		// ダイアログの画像は宣伝実行時にダウンロード.
		var layoutPromoteDialog = UtilityFunction.createPrefab (PATH_PREFAB_VIDEO_AD_PROMOTE_DIALOGBOX, gameObject, Vector3.zero);
		layoutPromoteDialog.transform.SetPositionX (0.0f);
		layoutPromoteDialog.transform.SetPositionY (0.0f);
		layoutPromoteDialog.transform.SetPositionZ (i_depth);

		var promoteDialogBox = layoutPromoteDialog.GetComponent<VideoAdPromoteDialogBox>();
		promoteDialogBox.ShowsWithDownload (RecievedData.PromoteImagePath, null);

		// Clearing the data makes each Prepare good for one dialog only. A second Promote call
		// shows nothing.
		RecievedData = null;
	}

	/// <summary>
	/// すぐに宣伝する.
	/// </summary>
	/// <param name="i_id">I identifier.</param>
	/// <param name="i_depth">I depth.</param>
	public void ImmediatelyPromote(PromoteId i_id, float i_depth = DEFAULT_DIALOG_DEPTH)
	{
		// The callback runs only after the server reply, so Promote sees fresh data. If the id has
		// no key, neither Prepare nor Promote runs.
		Prepare (i_id, () => { Promote (i_depth); });
	}
}
