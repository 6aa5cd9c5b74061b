// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): multi-user-chat elements (room status, room owner form), kept as real XML.
using System;
using System.Linq;
using Matrix.Xml;

namespace Matrix.Xmpp.Muc
{
	public enum Role
	{
		None,
		Visitor,
		Participant,
		Moderator,
	}
}

namespace Matrix.Xmpp.Muc.User
{
	/// <summary>&lt;x xmlns="http://jabber.org/protocol/muc#user"&gt;: an occupant's item and status codes.</summary>
	public class X : XmppXElement
	{
		public const string NameSpace = "http://jabber.org/protocol/muc#user";

		public X() : base(NameSpace, "x")
		{
		}

		public Item Item
		{
			get { return this.Element<Item>(); }
		}

		public bool HasStatus(int code)
		{
			return this.Elements(this.Name.Namespace + "status").Any(x => (string)x.Attribute("code") == code.ToString());
		}
	}

	public class Item : XmppXElement
	{
		public Item() : base(X.NameSpace, "item")
		{
		}

		public Jid Jid
		{
			get { return this.GetAttribute("jid"); }
		}

		public Matrix.Xmpp.Muc.Role Role
		{
			get
			{
				Matrix.Xmpp.Muc.Role role;
				return Enum.TryParse(this.GetAttribute("role"), true, out role) ? role : Matrix.Xmpp.Muc.Role.None;
			}
		}
	}
}

namespace Matrix.Xmpp.Muc.Owner
{
	/// <summary>&lt;query xmlns="http://jabber.org/protocol/muc#owner"&gt;: carries the room configuration form.</summary>
	public class OwnerQuery : XmppXElement
	{
		public OwnerQuery() : base("http://jabber.org/protocol/muc#owner", "query")
		{
		}

		public Matrix.Xmpp.XData.Data XData
		{
			get { return this.Element<Matrix.Xmpp.XData.Data>(); }
		}
	}
}
