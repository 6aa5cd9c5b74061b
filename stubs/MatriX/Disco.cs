// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): service discovery info (disco#info), kept as real XML.
using System.Collections.Generic;
using Matrix.Xml;

namespace Matrix.Xmpp.Disco
{
	/// <summary>&lt;query xmlns="http://jabber.org/protocol/disco#info"&gt;: identities and an info form.</summary>
	public class Info : XmppXElement
	{
		public const string NameSpace = "http://jabber.org/protocol/disco#info";

		public Info() : base(NameSpace, "query")
		{
		}

		public IEnumerable<Identity> GetIdentities()
		{
			return this.Elements<Identity>();
		}

		public Matrix.Xmpp.XData.Data XData
		{
			get { return this.Element<Matrix.Xmpp.XData.Data>(); }
		}
	}

	public class Identity : XmppXElement
	{
		public Identity() : base(Info.NameSpace, "identity")
		{
		}

		/// <summary>The identity's name attribute (the element's XML name stays XElement.Name).</summary>
		public new string Name
		{
			get { return this.GetAttribute("name"); }
		}
	}
}
