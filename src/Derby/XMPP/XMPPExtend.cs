/*
 * Extends an XMPP client wrapper with custom query elements and stamp media attachments. The
 * constructor fills two tables keyed by MediaType: one gives the type attribute value, and the
 * other gives the method that writes a <media> element into an outgoing Message. Initialize must
 * run before OnIqEvent is used, because it registers the custom queries with the library factory
 * before it sets the handler. Request methods send Get or Set IQs through the wrapper. OnIq sorts
 * incoming IQs by query type and forwards their data to the client event object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Matrix;
using Matrix.Xml;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;

namespace Derby.XMPP {
	public class XMPPExtend {

		/// <summary>
		/// Invalid (-1) is what MediaValueToType returns for an unknown value; it has no entry in
		/// either table, so AddMediaXmlToMessage ignores it.
		/// </summary>
		public enum MediaType
		{
			Invalid = -1,
			Stamp = 0,
			MiniStamp,
			IngameStamp,
		}

		/// <summary>
		/// Converts between user or room ids and JIDs, and sends every IQ built here.
		/// </summary>
		XMPPWrapper wrapper;
		XMPPWrapper.XMPPClientEvent clientEvent;
		Dictionary<MediaType, string> mediaTypeToValuePairs;
		/// <summary>
		/// Keyed by the same MediaType values as mediaTypeToValuePairs; each method looks its own
		/// value up again instead of receiving it.
		/// </summary>
		Dictionary<MediaType, System.Action<Message, string>> addMediaAttributeXmlMethodPairs;
		/// <summary>
		/// Stays null until Initialize runs, so OnIqEvent returns null before then.
		/// </summary>
		System.EventHandler<IqEventArgs> onIqEvent;

		public XMPPExtend(XMPPWrapper i_wrapper, XMPPWrapper.XMPPClientEvent i_clientEvent) {
			wrapper = i_wrapper;
			clientEvent = i_clientEvent;

			// MediaTypeをxmlのvalueに変換するテーブル
			// 取得できない時は空文字を返す（MediaTypeToValue()を参照）
			mediaTypeToValuePairs = new Dictionary<MediaType, string>();
			mediaTypeToValuePairs.Add(MediaType.Stamp, "stamp");
			mediaTypeToValuePairs.Add(MediaType.MiniStamp, "stamp");
			mediaTypeToValuePairs.Add(MediaType.IngameStamp, "ingame-stamp");

			// MediaTypeによって、Messageクラスのメディア属性を設定するメソッドのテーブル
			addMediaAttributeXmlMethodPairs = new Dictionary<MediaType, System.Action<Message, string>>();
			addMediaAttributeXmlMethodPairs.Add(MediaType.Stamp, AddMediaStampXmlToMessage);
			addMediaAttributeXmlMethodPairs.Add(MediaType.MiniStamp, AddMediaMiniStampXmlToMessage);
			addMediaAttributeXmlMethodPairs.Add(MediaType.IngameStamp, AddMediaIngameStampXmlToMessage);
		}

		public System.EventHandler<IqEventArgs> OnIqEvent {
			get { return onIqEvent; }
		}

		/// <summary>
		/// Registration comes first, so the query classes are known to the factory before the
		/// handler that casts to them is exposed.
		/// </summary>
		public void Initialize () {
			RegisterXmlElements();
			onIqEvent = OnIq;
		}

		/// <summary>
		/// 独自拡張したxml要素を登録
		/// </summary>
		void RegisterXmlElements() {
			// <query type="chat">
			Factory.RegisterElement<QueryChatMessageLog>(
				QueryChatMessageLog.NameSpace,
				QueryChatMessageLog.TagName
			);

			// Carbon copies, room lists, notifications and read markers are registered the same
			// way, pairing each class with the namespace and tag name that the as-casts in OnIq
			// and the reply handlers rely on.
			Factory.RegisterElement<QueryCarbonCopy>(
				QueryCarbonCopy.NameSpace,
				QueryCarbonCopy.TagName
			);

			Factory.RegisterElement<QueryRoomList>(
				QueryRoomList.NameSpace,
				QueryRoomList.TagName
			);

			Factory.RegisterElement<QueryNotification>(
				QueryNotification.NameSpace,
				QueryNotification.TagName
			);

			Factory.RegisterElement<QueryRead>(
				QueryRead.NameSpace,
				QueryRead.TagName
			);
		}

		/// <summary>
		/// MediaTypeを、xmlのvalueに変換する
		/// </summary>
		/// <returns>Xmlのvalue属性の値。変換できなければ空文字</returns>
		/// <param name="i_mediaType">MediaType型の値</param>
		string MediaTypeToValue(MediaType i_mediaType) {
			// TryGetValue sets value to null when the key is missing, so the explicit string.Empty
			// return keeps the empty-string checks in the Add methods working; for example,
			// Invalid yields string.Empty and not null.
			var value = string.Empty;
			if (mediaTypeToValuePairs.TryGetValue(i_mediaType, out value) == false) {
				return string.Empty;
			}
			return value;
		}

		/// <summary>
		/// xmlのvalueをMediaTypeに変換する
		/// </summary>
		/// <returns>MediaType型の値。変換できなければInvalidを返す</returns>
		MediaType MediaValueToType(string i_mediaValue) {
			// A linear search over the pairs; Stamp and MiniStamp both map to "stamp", so for that
			// value the key returned is whichever of them is enumerated first.
			var pair = mediaTypeToValuePairs
				.FirstOrDefault(x => x.Value == i_mediaValue);
			// No match gives default(KeyValuePair), whose Key is Stamp (0) but whose Value is
			// null, so the null check and not the key marks failure; "ingame-stamp" gives
			// IngameStamp, while "video" gives Invalid.
			if (pair.Value == null) {
				return MediaType.Invalid;
			}
			return pair.Key;
		}

		/// <summary>
		/// メディア属性のXMLを追加する
		/// </summary>
		/// <param name="i_message">メッセージ型オブジェクト</param>
		/// <param name="i_type">追加するメディアの種類のMediaType型の値</param>
		/// <param name="i_mediaId">追加するメディアのID</param>
		public void AddMediaXmlToMessage (Message i_message, MediaType i_type, string i_mediaId) {
			System.Action<Message, string> addMediaMethod = null;
			// Types without a table entry, such as Invalid, leave the message unchanged.
			if (addMediaAttributeXmlMethodPairs.TryGetValue(i_type, out addMediaMethod) == false) {
				return;
			}
			addMediaMethod(i_message, i_mediaId);
		}

		/// <summary>
		/// メディア属性のXMLを追加する。
		/// メディア属性のXMLは、形は以下のとおり。
		/// <media type="Xmlのvalue">
		///     <id>media id</id>
		/// </media>
		/// </summary>
		/// <param name="i_message">メッセージ型オブジェクト</param>
		/// <param name="i_mediaId">追加するメディアのID</param>
		void AddMediaStampXmlToMessage(Message i_message, string i_mediaId) {
			string mediaTypeValue = MediaTypeToValue(MediaType.Stamp);
			if (mediaTypeValue == string.Empty) {
				return;
			}
			// メディア属性のXMLを作る
			AddMediaElement(i_message, mediaTypeValue, i_mediaId);
		}

		/// <summary>
		/// メディア属性のXMLを追加する。
		/// メディア属性のXMLは、形は以下のとおり。
		/// <media type="Xmlのvalue">
		///     <id>i_mediaId</id>
		///     <size>mini</size>
		/// </media>
		/// </summary>
		/// <param name="i_message">メッセージ型オブジェクト</param>
		/// <param name="i_mediaId">追加するメディアのID</param>
		void AddMediaMiniStampXmlToMessage(Message i_message, string i_mediaId) {
			// Uses the Stamp value, so a mini stamp is written as type "stamp" and is told apart
			// only by the size child added below.
			string mediaTypeValue = MediaTypeToValue(MediaType.Stamp);
			if (mediaTypeValue == string.Empty) {
				return;
			}
			// メディア属性のXMLを作る
			XElement mediaElement = AddMediaElement(i_message, mediaTypeValue, i_mediaId);
			// メディアサイズを指定するXMLタグを作る
			XNamespace ns = "neigh:media";
			// Same namespace as in AddMediaElement, so size sits beside id in neigh:media.
			mediaElement.Add(new XElement(ns + "size", "mini"));
		}

		/// <summary>
		/// メディア属性のXMLを追加する。
		/// メディア属性のXMLは、形は以下のとおり。
		/// <media type="Xmlのvalue">
		///     <id>media id</id>
		/// </media>
		/// </summary>
		/// <param name="i_message">メッセージ型オブジェクト</param>
		/// <param name="i_mediaId">追加するメディアのID</param>
		void AddMediaIngameStampXmlToMessage(Message i_message, string i_mediaId) {
			string mediaTypeValue = MediaTypeToValue(MediaType.IngameStamp);
			if (mediaTypeValue == string.Empty) {
				return;
			}
			// メディア属性のXMLを作る
			AddMediaElement(i_message, mediaTypeValue, i_mediaId);
		}

		/// <summary>
		/// メディア属性のXMLを作って追加する。
		/// メディア属性のXMLは、形は以下のとおり。
		/// <media type="Xmlのvalue">
		///     <id>media id</id>
		/// </media>
		/// </summary>
		/// <returns>追加したXMLのメディア属性要素。</returns>
		/// <param name="i_root">ルート要素</param>
		/// <param name="i_mediaTypeValue"><media>要素のtype属性に追加するXMLのvalueの値</param>
		/// <param name="i_mediaId">追加するメディアのID</param>
		XElement AddMediaElement (XmppXElement i_root, string i_mediaTypeValue, string i_mediaId) {
			// メディア属性のXMLを作る
			XNamespace ns = "neigh:media";
			// Set through SetTag with empty content, then given the type attribute and an id
			// child; it is returned so callers can append more children, as the mini stamp does.
			XElement mediaElement = i_root.SetTag(ns, "media", string.Empty);
			mediaElement.SetAttributeValue("type", i_mediaTypeValue);
			mediaElement.Add(new XElement(ns + "id", i_mediaId));
			return mediaElement;
		}

		/// <summary>
		/// 個別チャット履歴を要求
		/// </summary>
		/// <param name="i_toUserId">取得する個別チャット履歴の宛先の厩舎ID</param>
		/// <param name="i_callback">取得完了時のコールバック</param>
		public void RequestChatMessageLog(string i_toUserId, System.Action<List<Message>> i_callback) {
			// The wrapper turns the target user id into a JID for the chat-type log query.
			string jid = wrapper.UserIdToJid (i_toUserId);
			var requestIq = new ChatMessageLogIq {
				Type = IqType.Get,
				ChatMessageLog = new QueryChatMessageLog {
					Type = QueryChatMessageLog.TypeChat,
					Jid = jid
				}
			};
			// The reply handler passes an empty list when the result holds no chat-log query; a
			// reply whose query is another type makes query null.
			wrapper.SendIq(requestIq, (i_xmppSender, i_iqEventArgs) => {
				// A null callback still sends the request; the reply is then dropped.
				if (i_callback == null) {
					return;
				}
				var query = i_iqEventArgs.Iq.Query as QueryChatMessageLog;
				i_callback(query != null ? query.Messages : new List<Message>());
			});
		}

		/// <summary>
		/// グループチャット履歴を要求
		/// </summary>
		/// <param name="i_roomId">グループ(ルーム)のID</param>
		/// <param name="i_prefix">グループ(ルーム)のプレフィックス</param>
		/// <param name="i_callback">取得完了時のコールバック</param>
		public void RequestRoomChatMessageLog(string i_roomId, string i_prefix, System.Action<List<Message>> i_callback) {
			// Group logs are addressed by the room address built from both id and prefix, with the
			// group-chat query type.
			string jid = wrapper.MakeRoomAddress(i_roomId, i_prefix);
			var requestIq = new ChatMessageLogIq {
				Type = IqType.Get,
				ChatMessageLog = new QueryChatMessageLog {
					Type = QueryChatMessageLog.TypeGroupChat,
					Jid = jid
				}
			};
			wrapper.SendIq(requestIq, (i_xmppSender, i_iqEventArgs) => {
				if (i_callback == null) {
					return;
				}
				var query = i_iqEventArgs.Iq.Query as QueryChatMessageLog;
				i_callback(query != null ? query.Messages : new List<Message>());
			});
		}

		/// <summary>
		/// グループ(ルーム)リストを要求
		/// </summary>
		/// <param name="i_type">取得するグループ(ルーム)の種類(所属しているかどうか、自分が作成したものかどうか)</param>
		public void RequestRoomList(string i_type = "") {
			var requestIq = new RoomListIq {
				Type = IqType.Get,
				RoomList = new QueryRoomList {
					Type = i_type
				}
			};
			// No reply handler is passed, so the result is seen only if it reaches OnIq, where
			// OnIqRoomList accepts Result IQs alone.
			wrapper.SendIq(requestIq, null);
		}

		/// <summary>
		/// 個別メッセージを既読する要求
		/// </summary>
		/// <param name="i_userId">取得する個別チャット履歴の宛先の厩舎ID</param>
		public void RequestDirectMessageRead(string i_userId, System.Action i_callback) {
			// Direct and room read requests differ only in how the JID is built.
			RequestMessageRead(wrapper.UserIdToJid(i_userId), i_callback);
		}

		/// <summary>
		/// グループメッセージを既読する要求
		/// </summary>
		/// <param name="i_roomId">グループ(ルーム)のID</param>
		/// <param name="i_prefix">グループ(ルーム)のプレフィックス</param>
		public void RequestRoomMessageRead(string i_roomId, string i_prefix, System.Action i_callback) {
			RequestMessageRead(wrapper.MakeRoomAddress(i_roomId, i_prefix), i_callback);
		}

		/// <summary>
		/// メッセージを既読する要求
		/// </summary>
		/// <param name="i_fromJid">既読したいメッセージの送信元のJID</param>
		void RequestMessageRead(string i_fromJid, System.Action i_callback) {
			var requestIq = new ReadIq {
				Type = IqType.Set,
				Read = new QueryRead {
					From = i_fromJid
				}
			};
			wrapper.SendIq(requestIq, (i_xmppSender, i_iqEventArgs) => {
				// The callback receives nothing from the reply; any reply the handler gets
				// triggers it.
				if (i_callback == null) {
					return;
				}
				i_callback();
			});
		}

		/// <summary>
		/// Iqを受信した時に呼ばれる
		/// </summary>
		void OnIq(object i_xmppSender, IqEventArgs i_iqEventArgs) {
			// All three checks run on every IQ in this order, each calling its handler only when
			// the query casts to that type.
			var iq = i_iqEventArgs.Iq;

			// ルーム情報が飛んできた場合
			CastQuery<QueryRoomList>(iq, (QueryRoomList i_castIq) => {
				OnIqRoomList(iq, i_castIq);
			});

			// 簡易メッセージ情報が飛んできた場合
			CastQuery<QueryCarbonCopy>(iq, (QueryCarbonCopy i_castIq) => {
				OnIqCarbonCopy(iq, i_castIq);
			});

			// 通知情報が飛んできた場合
			CastQuery<QueryNotification>(iq, (QueryNotification i_castIq) => {
				OnIqNotification(iq, i_castIq);
			});
		}

		/// <summary>
		/// RoomListのIqを受信した時
		/// </summary>
		/// <param name="i_query">Query.</param>
		void OnIqRoomList(Iq i_originIq, QueryRoomList i_query) {
			if (i_originIq.Type != IqType.Result) {
				return;
			}
			var room = new XElementParserRoomList(i_query);
			// Summary and Room are each optional, so either, both or neither may raise events.
			if (room.Summary != null) {
				clientEvent.OnReceivedRoomCount (room.Summary.RoomCount);
			}
			if (room.Room != null) {
				XElementParserRoomList.RoomTag roomTag = room.Room;
				string id = string.Empty;
				// A private room's JID is converted to a user id; other rooms use the room id.
				if (roomTag.IsPrivate) {
					id = wrapper.JidToUserId(roomTag.Jid);
				} else {
					id = wrapper.JidToRoomId(roomTag.Jid);
				}
				// Both events get the same id and type, so listeners can pair the unread count
				// with the last message.
				clientEvent.OnReceivedRoomListUnreadCount (id, roomTag.Type, roomTag.UnreadCount);
				clientEvent.OnReceivedRoomListLastMessage (id, roomTag.Type, roomTag.LastMessage, roomTag.Timestamp);
			}
		}

		/// <summary>
		/// CarbonCopyのIqを受信した時
		/// </summary>
		/// <param name="i_query">Query.</param>
		void OnIqCarbonCopy(Iq i_originIq, QueryCarbonCopy i_query) {
			// Carbon copies are handled only as Set IQs.
			if (i_originIq.Type != IqType.Set) {
				return;
			}
			if (clientEvent != null) {
				clientEvent.OnReceivedDirectMessage(new MessageData(i_query.Message));
			}
		}

		/// <summary>
		/// Notificationを受信した時
		/// </summary>
		/// <param name="i_query">Querynotification.</param>
		void OnIqNotification(Iq i_originIq, QueryNotification i_query) {
			if (i_originIq.Type != IqType.Set) {
				return;
			}

			// Notification types other than chat and group chat are ignored.
			if (i_query.Type == QueryNotification.TypeChat) {
				// 1対1の通知
				string id = wrapper.JidToUserId((string)i_originIq.From);
				clientEvent.OnReceievedUnreadDirectMessageCount(id, i_query.UnreadCount);

			} else if (i_query.Type == QueryNotification.TypeGroupChat) {
				// グループの通知
				string id = wrapper.JidToRoomId((string)i_originIq.To);
				string prefix = wrapper.JidToRoomPrefix((string)i_originIq.To);
				clientEvent.OnReceievedUnreadRoomMessageCount(id, prefix, i_query.UnreadCount);
			}
		}

		/// <summary>
		/// Queryを特定の型にキャスト出来たら、コールバックを呼ぶ
		/// </summary>
		void CastQuery<T>(Iq i_iq, System.Action<T> i_callback) where T : XmppXElement {
			// The as-cast gives null for a missing query or one of another type, so the callback
			// runs only on a type match.
			var query = i_iq.Query as T;
			if (query == null) {
				// キャスト出来ない時は終了
				return;
			}
			i_callback(query);
		}
	}

}
