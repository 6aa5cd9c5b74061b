/*
 * Callbacks through which XMPP chat events are reported, from connection state and authentication
 * errors to room lists, messages and unread counts.
 */
namespace Derby.XMPP {

	public interface IXMPPClientEventListener {
		void OnBind();
		void OnClose();
		void OnError();
		void OnAuthError();
		void OnReceivedRosterList();
		void OnReceivedRoomCount(int i_roomCount);
		void OnReceivedRoomListUnreadCount(string i_id, string i_type, int i_unreadCount);
		void OnReceivedRoomListLastMessage(string i_id, string i_type, string i_lastMessage, string i_timestamp);
		void OnReceivedDirectMessage(MessageData i_messageData);
		void OnReceivedRoomMessage(RoomMessageData i_roomMessageData);
		void OnReceivedUnreadDirectMessageCount(string i_id, int i_unreadCount);
		/// <summary>
		/// Room notifications carry a prefix with the id, since a room address is built from both.
		/// </summary>
		void OnReceivedUnreadRoomMessageCount(string i_id, string i_prefix, int i_unreadCount);
	}

}
