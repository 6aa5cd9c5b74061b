using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// 受信したグループ(ルーム)メッセージのデータ
	/// </summary>
	public class RoomMessageData : MessageData
	{
		public RoomMessageData(Message i_message, string i_roomId, string i_groupCategory) : base(i_message)
		{
			// ルームからのメッセージの送信元は「ルームのJID/ニックネーム」で、ニックネームは入室した厩舎ID
			this.UserId = i_message.From == null ? string.Empty : i_message.From.Resource;
			this.RoomId = i_roomId;
			this.GroupCategory = i_groupCategory;
		}

		public string RoomId
		{
			get;
			private set;
		}

		public string GroupCategory
		{
			get;
			private set;
		}
	}
}
