using System.Collections.Generic;
using System.Linq;
using Matrix.Xml;
using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// チャット履歴の要素.
	/// 要求は宛先を指定し、結果には履歴のメッセージが入って返ってくる.
	/// <query xmlns="neigh:chat:log" type="chat|groupchat" jid="相手またはルームのJID">
	///     <message ...>...</message>
	/// </query>
	/// </summary>
	public class QueryChatMessageLog : XmppXElement
	{
		public const string NameSpace = "neigh:chat:log";
		public const string TagName = "query";

		/// <summary>
		/// 個別チャットの履歴
		/// </summary>
		public const string TypeChat = "chat";

		/// <summary>
		/// グループチャットの履歴
		/// </summary>
		public const string TypeGroupChat = "groupchat";

		public QueryChatMessageLog() : base(NameSpace, TagName)
		{
		}

		public string Type
		{
			get { return this.GetAttribute("type"); }
			set { this.SetAttribute("type", value); }
		}

		/// <summary>
		/// 履歴を取得する相手(ルーム)のJID
		/// </summary>
		public string Jid
		{
			get { return this.GetAttribute("jid"); }
			set { this.SetAttribute("jid", value); }
		}

		/// <summary>
		/// 履歴のメッセージ. 要素に入っている順.
		/// </summary>
		public List<Message> Messages
		{
			get { return this.Elements<Message>().ToList(); }
		}
	}
}
