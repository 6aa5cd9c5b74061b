using Matrix.Xml;

namespace Derby.XMPP
{
	/// <summary>
	/// 未読数の通知の要素. サーバーからsetで届く.
	/// 個別チャットなら送信元(from)が相手、グループチャットなら宛先(to)がルーム.
	/// <query xmlns="neigh:chat:notification" type="chat|groupchat" unread="未読数"/>
	/// </summary>
	public class QueryNotification : XmppXElement
	{
		public const string NameSpace = "neigh:chat:notification";
		public const string TagName = "query";

		/// <summary>
		/// 個別チャットの通知
		/// </summary>
		public const string TypeChat = "chat";

		/// <summary>
		/// グループチャットの通知
		/// </summary>
		public const string TypeGroupChat = "groupchat";

		public QueryNotification() : base(NameSpace, TagName)
		{
		}

		public string Type
		{
			get { return this.GetAttribute("type"); }
		}

		/// <summary>
		/// 未読数. 無い・数でない時は0.
		/// </summary>
		public int UnreadCount
		{
			get { return this.GetAttributeInt("unread"); }
		}
	}
}
