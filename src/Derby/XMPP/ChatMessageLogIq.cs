using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// チャット履歴を要求するIq
	/// </summary>
	public class ChatMessageLogIq : Iq
	{
		public QueryChatMessageLog ChatMessageLog
		{
			get { return this.Element<QueryChatMessageLog>(); }
			set { this.Replace(value); }
		}
	}
}
