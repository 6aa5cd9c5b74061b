using Matrix.Xml;
using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// 自分宛ての個別メッセージの写し(簡易メッセージ情報)の要素. サーバーからsetで届く.
	/// <query xmlns="neigh:chat:carbon">
	///     <message from="送信者のJID" ...><body>本文</body></message>
	/// </query>
	/// </summary>
	public class QueryCarbonCopy : XmppXElement
	{
		public const string NameSpace = "neigh:chat:carbon";
		public const string TagName = "query";

		public QueryCarbonCopy() : base(NameSpace, TagName)
		{
		}

		/// <summary>
		/// 写されたメッセージ. 無ければnull.
		/// </summary>
		public Message Message
		{
			get { return this.Element<Message>(); }
		}
	}
}
