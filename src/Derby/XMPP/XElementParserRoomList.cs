using System.Xml.Linq;

namespace Derby.XMPP
{
	/// <summary>
	/// グループ(ルーム)リストの結果を読む.
	/// 結果は、ルームの数を知らせるsummaryと、ルーム一つずつのroomが、別々のIqで届く.
	/// <query xmlns="neigh:chat:roomlist">
	///     <summary count="ルームの数"/>
	/// </query>
	/// <query xmlns="neigh:chat:roomlist">
	///     <room jid="相手またはルームのJID" type="chat|groupchat" unread="未読数">
	///         <last-message>最後のメッセージ</last-message>
	///         <timestamp>最後のメッセージの日時</timestamp>
	///     </room>
	/// </query>
	/// </summary>
	public class XElementParserRoomList
	{
		public class SummaryTag
		{
			public SummaryTag(XElement i_element)
			{
				this.RoomCount = ParseInt(i_element.Attribute("count"));
			}

			public int RoomCount
			{
				get;
				private set;
			}
		}

		public class RoomTag
		{
			/// <summary>
			/// 個別チャット(1対1)のルーム
			/// </summary>
			public const string TypeChat = "chat";

			public RoomTag(XElement i_element)
			{
				XNamespace ns = i_element.Name.Namespace;
				this.Jid = (string)i_element.Attribute("jid") ?? string.Empty;
				this.Type = (string)i_element.Attribute("type") ?? string.Empty;
				this.UnreadCount = ParseInt(i_element.Attribute("unread"));
				this.LastMessage = (string)i_element.Element(ns + "last-message") ?? string.Empty;
				this.Timestamp = (string)i_element.Element(ns + "timestamp") ?? string.Empty;
			}

			public string Jid
			{
				get;
				private set;
			}

			public string Type
			{
				get;
				private set;
			}

			public int UnreadCount
			{
				get;
				private set;
			}

			public string LastMessage
			{
				get;
				private set;
			}

			public string Timestamp
			{
				get;
				private set;
			}

			/// <summary>
			/// 個別チャットなら、JIDは相手の厩舎のJID
			/// </summary>
			public bool IsPrivate
			{
				get { return this.Type == TypeChat; }
			}
		}

		/// <summary>
		/// summaryが無ければnull
		/// </summary>
		public SummaryTag Summary
		{
			get;
			private set;
		}

		/// <summary>
		/// roomが無ければnull. 複数あっても最初の一つ.
		/// </summary>
		public RoomTag Room
		{
			get;
			private set;
		}

		public XElementParserRoomList(XElement i_query)
		{
			XNamespace ns = i_query.Name.Namespace;
			XElement summary = i_query.Element(ns + "summary");
			if (summary != null)
			{
				this.Summary = new SummaryTag(summary);
			}
			XElement room = i_query.Element(ns + "room");
			if (room != null)
			{
				this.Room = new RoomTag(room);
			}
		}

		/// <summary>
		/// 数でなければ0
		/// </summary>
		static int ParseInt(XAttribute i_attribute)
		{
			int value;
			return (i_attribute != null && int.TryParse(i_attribute.Value, out value)) ? value : 0;
		}
	}
}
