using Matrix.Xml;

namespace Derby.XMPP
{
	/// <summary>
	/// 既読の要素. fromのJIDから届いたメッセージを既読にする.
	/// <query xmlns="neigh:chat:read" from="送信元(相手またはルーム)のJID"/>
	/// </summary>
	public class QueryRead : XmppXElement
	{
		public const string NameSpace = "neigh:chat:read";
		public const string TagName = "query";

		public QueryRead() : base(NameSpace, TagName)
		{
		}

		public string From
		{
			get { return this.GetAttribute("from"); }
			set { this.SetAttribute("from", value); }
		}
	}
}
