/*
 * Start hides the row templates, takes the chat client and requests the scene info. The reply then
 * triggers two things: the stamp asset-key request, and, when logged in, listener registration and
 * a room-list request. Room-list callbacks create room rows lazily, and pressing a row calls
 * OpenRoom. The pair roomId and room is the state shared by sending, receiving and closing: roomId
 * set with room null means a direct chat is open, and both set means a club room is open.
 * OnDestroy unregisters the listener from the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Derby.XMPP;

/// <summary>
/// チャットレイヤー.
/// チャット画面の情報(クラブ・フレンド・スタンプボード)を取得してから、ルームリスト(フレンドとの個別チャット、クラブのルーム)を
/// 未読数と最後のメッセージと並べ、スタンプパッケージを読み込む. ルームを押すと開いて履歴を出し、既読にする(クラブのルームには入室する).
/// 入力した文と選んだスタンプは開いているルームに送る. 戻るでルームを閉じ、ルームを開いていなければ前のシーンに戻る.
/// </summary>
public class LayerChat : LayerBase, IXMPPClientEventListener
{
	/// <summary>
	/// Passed as the prefix to CreateRoom and to the club log and read requests; any room type
	/// other than QueryChatMessageLog.TypeChat is treated as a club room.
	/// </summary>
	private const string CLUB_PREFIX = "club";				// クラブのルームのプレフィックス(グループの種類)

	[SerializeField]
	private GameObject roomListObject = null;				// ルームリスト
	[SerializeField]
	private GameObject originRoomObject = null;				// ルームリストの行(複製元): 名前と最後のメッセージ、未読数のバッジ
	[SerializeField]
	private GameObject roomObject = null;					// 開いたルーム
	[SerializeField]
	private UILabel memberLabel = null;						// クラブのルームにいる人数 / 最大人数
	[SerializeField]
	private GameObject originLogObject = null;				// 履歴の行(複製元): 送信者と本文、スタンプの画像
	[SerializeField]
	private UIInput input = null;							// 入力欄
	[SerializeField]
	private FramePackageLine originPackageLine = null;		// スタンプボードの行(複製元)
	[SerializeField]
	private GameObject stampNoticeObject = null;			// スタンプボードのお知らせ

	private XMPPWrapper client = null;
	private HttpConnectionChatGetChatSceneInfo sceneInfo = null;
	/// <summary>
	/// Stays null until the scene info arrives while logged in, which is also when room rows can
	/// start to appear.
	/// </summary>
	private AppManagedRoster rosters = null;				// 名前を出す厩舎: フレンドと自分
	private List<StampPackage> stampPackages = new List<StampPackage>();
	/// <summary>
	/// Lets ApplyStampBoard add only packages loaded since its last run, so opening rooms again
	/// does not duplicate the board's rows.
	/// </summary>
	private int appliedStampPackageCount = 0;				// スタンプボードに並べたスタンプパッケージの数
	/// <summary>
	/// Log rows of the open room, all destroyed together when the room is closed.
	/// </summary>
	private List<GameObject> logObjects = new List<GameObject>();
	private string roomId = null;							// 開いているルームのID(個別チャットは相手の厩舎ID). 開いていなければnull
	private XMPPRoom room = null;							// 入室しているクラブのルーム

	private void Start()
	{
		// The templates stay hidden so that only their clones are ever shown.
		this.originRoomObject.SetActive(false);
		this.originLogObject.SetActive(false);
		this.originPackageLine.gameObject.SetActive(false);
		this.roomObject.SetActive(false);
		// Kept so that OnDestroy can remove this layer as a listener from the same client.
		this.client = ChatSession.Instance.Client;

		HttpConnectionChatGetChatSceneInfo connection = new HttpConnectionChatGetChatSceneInfo();
		connection.initSendData<ConnectionBase.SendParameterBase>(null);
		LayerConnection.ConnectionStart(connection, this.OnReceiveChatSceneInfo);
	}

	private new void OnDestroy()
	{
		// The listener is removed so client callbacks stop reaching a destroyed layer.
		base.OnDestroy();
		if (this.client != null)
		{
			this.client.ClientEvent.RemoveListener(this);
		}
	}

	/// <summary>
	/// チャット画面の情報を受け取ったら、スタンプのアセットキーとルームリストを取得する. ログインしていなければルームは無い.
	/// </summary>
	private void OnReceiveChatSceneInfo(HttpConnectionScriptBase i_connection)
	{
		// Kept for OpenRoom, which reads the stamp board notice and the club's maximum member
		// count from it.
		this.sceneInfo = (HttpConnectionChatGetChatSceneInfo)i_connection;

		HttpConnectionChatGetStampAssetKeys connection = new HttpConnectionChatGetStampAssetKeys();
		connection.initSendData<ConnectionBase.SendParameterBase>(null);
		// Stamp packages are loaded whether or not the client is logged in.
		LayerConnection.ConnectionStart(connection, this.OnReceiveStampAssetKeys);

		if (this.client.IsLogin)
		{
			this.rosters = this.sceneInfo.FriendList.Rosters;
			this.rosters.Add(ChatSession.Instance.Account.UserId, ChatSession.Instance.Account.Nickname);
			// Registered only after rosters is filled, because the room-list callbacks call
			// NameOf.
			this.client.ClientEvent.AddListener(this);
			this.client.Extend.RequestRoomList();
		}
	}

	/// <summary>
	/// アセットキーごとに、スタンプパッケージのアセットバンドルを読み込む.
	/// </summary>
	private void OnReceiveStampAssetKeys(HttpConnectionScriptBase i_connection)
	{
		foreach (string key in ((HttpConnectionChatGetStampAssetKeys)i_connection).AssetKeys)
		{
			// The callback is given as this object plus a method name taken from a delegate, so
			// the name stays in step with OnLoadedStampPackage if that method is renamed.
			SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(key, new AssetBundleManager.LoadedCallback(this.gameObject, new Action<Dictionary<string, object>>(this.OnLoadedStampPackage).Method.Name));
		}
	}

	private void OnLoadedStampPackage(Dictionary<string, object> i_parameter)
	{
		AssetBundle bundle = (AssetBundle)i_parameter["Asset"];
		this.stampPackages.Add(bundle.LoadAsset<StampPackage>(UtilityFunction.FindAssetName(bundle, ".asset", true)));
		// A package that arrives while a room is open goes onto the board at once; otherwise the
		// next OpenRoom adds it.
		if (this.roomId != null)
		{
			this.ApplyStampBoard();
		}
	}

	/// <summary>
	/// まだ並べていないスタンプパッケージのスタンプを、スタンプボードに1行 FramePackageLine.Max 個ずつ並べる.
	/// 行はボード(ルーム)が出ている時に作る.
	/// </summary>
	private void ApplyStampBoard()
	{
		foreach (StampPackage package in this.stampPackages.Skip(this.appliedStampPackageCount))
		{
			// With 10 stamps and Max at 4, i takes 0, 4 and 8, giving rows of 4, 4 and 2 stamps.
			for (int i = 0; i < package.Stamps.Count; i += FramePackageLine.Max)
			{
				FramePackageLine line = (FramePackageLine)Instantiate(this.originPackageLine, this.originPackageLine.transform.parent);
				line.gameObject.SetActive(true);
				line.Apply(package.Stamps.Skip(i).Take(FramePackageLine.Max).ToList());
				line.OnSelectedStampEvent += this.OnSelectedStamp;
				// 枠はパッケージの中の番号で呼ぶ(Stamp(1)から)
				UIButtonAction[] frames = line.GetComponentsInChildren<UIButtonAction>();
				for (int j = 0; j < frames.Length; j++)
				{
					// Numbering runs on across the rows of one package and restarts at 1 for each
					// package; with Max at 4, the second row holds Stamp(5) to Stamp(8).
					frames[j].name = "Stamp(" + (i + j + 1) + ")";
				}
			}
		}
		this.appliedStampPackageCount = this.stampPackages.Count;
	}

	public void OnReceivedRoomListUnreadCount(string i_id, string i_type, int i_unreadCount)
	{
		// FindRoomObject creates the row on first mention, so either room-list callback may arrive
		// first.
		this.FindRoomObject(i_id, i_type).GetComponent<UIBadge>().Apply(i_unreadCount);
	}

	public void OnReceivedRoomListLastMessage(string i_id, string i_type, string i_lastMessage, string i_timestamp)
	{
		// A direct chat is labelled with the partner's name, and any other type with the fixed
		// club label.
		string name = (i_type == QueryChatMessageLog.TypeChat) ? this.NameOf(i_id) : "クラブ";
		this.FindRoomObject(i_id, i_type).GetComponent<UILabel>().text = name + "\n" + i_lastMessage;
	}

	/// <summary>
	/// 開いている個別チャットの相手から届いたメッセージは履歴に足す.
	/// </summary>
	public void OnReceivedDirectMessage(MessageData i_messageData)
	{
		// Nothing is added from other senders, or while a club room is open.
		if (this.room == null && this.roomId == i_messageData.UserId)
		{
			this.AddLog(i_messageData);
		}
	}

	public void OnBind() { }
	public void OnClose() { }
	public void OnError() { }
	public void OnAuthError() { }
	public void OnReceivedRosterList() { }
	public void OnReceivedRoomCount(int i_roomCount) { }
	public void OnReceivedRoomMessage(RoomMessageData i_roomMessageData) { }
	public void OnReceivedUnreadDirectMessageCount(string i_id, int i_unreadCount) { }
	public void OnReceivedUnreadRoomMessageCount(string i_id, string i_prefix, int i_unreadCount) { }

	/// <summary>
	/// ルームリストの行. 無ければ作り、押すとそのルームを開くようにする.
	/// </summary>
	private GameObject FindRoomObject(string i_id, string i_type)
	{
		// Rows are found by their name "Room(id)", so repeated callbacks for one id update a
		// single row.
		Transform found = this.roomListObject.transform.Find("Room(" + i_id + ")");
		if (found != null)
		{
			return found.gameObject;
		}
		GameObject roomRow = (GameObject)Instantiate(this.originRoomObject, this.roomListObject.transform);
		roomRow.name = "Room(" + i_id + ")";
		roomRow.SetActive(true);
		// The click handler keeps the id and type given when the row was first created.
		UIEventListener.Get(roomRow).onClick = x => this.OpenRoom(i_id, i_type);
		return roomRow;
	}

	/// <summary>
	/// ルームを開く: 履歴を出して既読にし、既読にしたらルームリストを取り直して未読数(バッジ)を更新する.
	/// クラブのルームには入室し、ルームに届いたメッセージを履歴に足す. スタンプボードのお知らせは、ここで見たので既読にする.
	/// </summary>
	private void OpenRoom(string i_id, string i_type)
	{
		SoundManager.playSe(SoundManager.SE.OK, 1f);
		// Setting roomId here also makes OnLoadedStampPackage add packages that load while this
		// room is open.
		this.roomId = i_id;
		this.roomListObject.SetActive(false);
		this.roomObject.SetActive(true);
		// Only club participant events refill this label, so it stays empty in a direct chat.
		this.memberLabel.text = string.Empty;
		this.ApplyStampBoard();

		HttpConnectionChat.StampBoardInfo stampBoard = this.sceneInfo.StampBoardInfo;
		this.stampNoticeObject.SetActive(stampBoard != null && stampBoard.HasNotice);
		if (this.stampNoticeObject.activeSelf)
		{
			// The flag is cleared locally as well, so opening another room in this session does
			// not show the notice again; the server call has no callback.
			stampBoard.HasNotice = false;
			HttpConnectionChatStampBoardDoReadNotice connection = new HttpConnectionChatStampBoardDoReadNotice();
			connection.initSendData<ConnectionBase.SendParameterBase>(null);
			LayerConnection.ConnectionStart(connection, null);
		}

		if (i_type == QueryChatMessageLog.TypeChat)
		{
			this.client.Extend.RequestChatMessageLog(i_id, x => x.ForEach(y => this.AddLog(new MessageData(y))));
			// When the read is confirmed, the room list is requested again so that the unread
			// badges refresh through OnReceivedRoomListUnreadCount.
			this.client.Extend.RequestDirectMessageRead(i_id, () => this.client.Extend.RequestRoomList());
			return;
		}
		// Storing the room here is what switches sending, receiving and the back button to the
		// club path.
		this.room = this.client.CreateRoom(i_id, CLUB_PREFIX);
		// With 3 participants and a MaxMember of 30, for example, the label reads "3/30"; it is
		// rewritten on each enter event.
		this.room.OnEnterParticipantsEvent += (i_roomAddress, i_userId, i_count) => this.memberLabel.text = this.room.ParticipantIds.Count + "/" + this.sceneInfo.Club.MaxMember;
		// Handlers are attached before EnterRoom, so any event raised while entering already
		// reaches them.
		this.room.OnReceivedMessageEvent += this.AddLog;
		this.room.EnterRoom(ChatSession.Instance.Account.UserId);
		// History rows and live messages are appended in whatever order they arrive.
		this.client.Extend.RequestRoomChatMessageLog(i_id, CLUB_PREFIX, x => x.ForEach(y => this.AddLog(new RoomMessageData(y, i_id, CLUB_PREFIX))));
		this.client.Extend.RequestRoomMessageRead(i_id, CLUB_PREFIX, () => this.client.Extend.RequestRoomList());
	}

	/// <summary>
	/// 入力欄から(UIInput). 空でなければ開いているルームに送る.
	/// 個別チャットは送った文を履歴に足し、クラブのルームの文はルームから届いた時に足す.
	/// </summary>
	private void OnSubmit(string i_text)
	{
		if (string.IsNullOrEmpty(i_text))
		{
			return;
		}
		// The input is cleared only for non-empty text.
		this.input.text = string.Empty;
		if (this.room != null)
		{
			this.room.SendMessage(i_text);
			return;
		}
		this.client.SendDirectMessage(this.roomId, i_text, null);
		// Added under the player's own id so that NameOf shows the player's nickname.
		this.AddLog(ChatSession.Instance.Account.UserId, i_text, null);
	}

	/// <summary>
	/// スタンプボードから. 開いているルームにスタンプを送り、履歴に足す(本文の無いメッセージはルームからは届かない).
	/// </summary>
	private void OnSelectedStamp(string i_mediaId, GameObject i_stampObject)
	{
		if (this.room != null)
		{
			this.room.SendStampMessage(i_mediaId);
		}
		else
		{
			this.client.SendDirectMessage(this.roomId, null, i_mediaId);
		}
		this.AddLog(ChatSession.Instance.Account.UserId, null, i_mediaId);
	}

	/// <summary>
	/// 戻るボタン. ルームを開いていれば閉じて(クラブのルームは退室)ルームリストに戻り、開いていなければ前のシーンに戻る.
	/// </summary>
	private void OnPushButtonBack()
	{
		SoundManager.playSe(SoundManager.SE.CLOSE, 1f);
		// With no room open, Back leaves the scene instead.
		if (this.roomId == null)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithEnable(true, true, true);
			return;
		}
		if (this.room != null)
		{
			// Leaving the club room and clearing it lets the next OpenRoom start from a clean
			// state.
			this.room.ExitRoom();
			this.room = null;
		}
		this.roomId = null;
		// Only the log rows go; the stamp rows stay, since appliedStampPackageCount tracks them
		// across rooms.
		this.logObjects.ForEach(x => Destroy(x));
		this.logObjects.Clear();
		this.roomObject.SetActive(false);
		this.roomListObject.SetActive(true);
	}

	private void AddLog(MessageData i_messageData)
	{
		this.AddLog(i_messageData.UserId, i_messageData.Message, i_messageData.MediaId);
	}

	/// <summary>
	/// 履歴に1行足す: 送信者の名前と本文、スタンプならその画像.
	/// </summary>
	private void AddLog(string i_userId, string i_message, string i_mediaId)
	{
		GameObject logObject = (GameObject)Instantiate(this.originLogObject, this.originLogObject.transform.parent);
		logObject.SetActive(true);
		// A stamp message has a null message, so its row reads just the name and the separator.
		logObject.GetComponent<UILabel>().text = this.NameOf(i_userId) + "：" + i_message;
		// The first package whose Find returns a stamp supplies it; when none does, the texture is
		// set to null and the row shows no image.
		StampObject stamp = this.stampPackages.Select(x => x.Find(i_mediaId)).FirstOrDefault(x => x != null);
		logObject.GetComponentInChildren<UITexture>().mainTexture = (stamp != null) ? stamp.Texture : null;
		this.logObjects.Add(logObject);
	}

	/// <summary>
	/// 厩舎の名前. フレンドと自分はニックネーム、それ以外は厩舎ID.
	/// </summary>
	private string NameOf(string i_userId)
	{
		AppRoster roster = this.rosters.Find(i_userId);
		// Ids not in the rosters are shown as they are.
		return (roster != null) ? roster.Nickname : i_userId;
	}
}
