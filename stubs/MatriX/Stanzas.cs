// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): the iq, message and presence stanzas, kept as real XML.
using System;
using Matrix.Xml;

namespace Matrix.Xmpp
{
	public enum IqType
	{
		Get,
		Set,
		Result,
		Error,
	}

	public enum MessageType
	{
		Normal,
		Chat,
		Groupchat,
		Headline,
		Error,
	}
}

namespace Matrix.Xmpp.Client
{
	/// <summary>The attributes every stanza has: to, from, id, and the type kept as a lower-case word.</summary>
	public abstract class Stanza : XmppXElement
	{
		protected Stanza(string tagName) : base("jabber:client", tagName)
		{
		}

		public Jid To
		{
			get { return this.GetAttribute("to"); }
			set { this.SetAttribute("to", (string)value); }
		}

		public Jid From
		{
			get { return this.GetAttribute("from"); }
		}

		protected T GetTypeAttribute<T>(T i_default) where T : struct
		{
			T value;
			return Enum.TryParse(this.GetAttribute("type"), true, out value) ? value : i_default;
		}

		protected void SetTypeAttribute<T>(T value) where T : struct
		{
			this.SetAttribute("type", value.ToString().ToLowerInvariant());
		}
	}

	public class Iq : Stanza
	{
		public Iq() : base("iq")
		{
		}

		public IqType Type
		{
			get { return this.GetTypeAttribute(IqType.Get); }
			set { this.SetTypeAttribute(value); }
		}

		/// <summary>The iq's payload: its first child element.</summary>
		public XmppXElement Query
		{
			get { return this.Element<XmppXElement>(); }
		}
	}

	public class Message : Stanza
	{
		public Message() : base("message")
		{
		}

		public MessageType Type
		{
			get { return this.GetTypeAttribute(MessageType.Normal); }
			set { this.SetTypeAttribute(value); }
		}

		public string Body
		{
			get { return this.GetTag("body"); }
			set { this.SetTag("body", value); }
		}
	}

	public class Presence : Stanza
	{
		public Presence() : base("presence")
		{
		}

		/// <summary>The multi-user-chat status this presence carries, or null.</summary>
		public Matrix.Xmpp.Muc.User.X MucUser
		{
			get { return this.Element<Matrix.Xmpp.Muc.User.X>(); }
		}
	}

	public class IqEventArgs : EventArgs
	{
		public Iq Iq { get; private set; }

		public IqEventArgs(Iq iq)
		{
			this.Iq = iq;
		}
	}

	public class MessageEventArgs : EventArgs
	{
		public Message Message { get; }

		public MessageEventArgs(Message message)
		{
			this.Message = message;
		}
	}

	public class PresenceEventArgs : EventArgs
	{
		public Presence Presence { get; }

		public PresenceEventArgs(Presence presence)
		{
			this.Presence = presence;
		}
	}
}
