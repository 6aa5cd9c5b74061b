// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): the client, which talks to the chat-server stand-in beside it.
using System;
using System.Collections.Generic;
using Matrix.Xml;
using Matrix.Xmpp.XData;

namespace Matrix
{
	public class ExceptionEventArgs : EventArgs
	{
		public Exception Exception { get; private set; }

		public ExceptionEventArgs(Exception exception)
		{
			this.Exception = exception;
		}
	}

	public class JidEventArgs : EventArgs
	{
	}
}

namespace Matrix.Xmpp.Client
{
	/// <summary>
	/// An XMPP client talking to the chat-server stand-in (ChatServer) in this folder, stanza by stanza as XML text. Open logs in on
	/// the next frame: OnLogin and OnBind, or OnAuthError then OnClose when the account is refused, or OnError then OnClose when no
	/// server serves the host. What the server sends arrives on the following frames, an iq through OnIq or the callback its
	/// request was sent with.
	/// </summary>
	public class XmppClient
	{
		private ChatServer server;

		public XmppClient()
		{
			this.IqFilter = new IqFilter(this);
		}

		public string Username { get; set; }
		public string Password { get; set; }
		public string XmppDomain { get; set; }
		public string Hostname { get; set; }

		public IqFilter IqFilter { get; private set; }
		public Filter<PresenceEventArgs> PresenceFilter { get; private set; } = new Filter<PresenceEventArgs>();
		public Filter<MessageEventArgs> MessageFilter { get; private set; } = new Filter<MessageEventArgs>();

		public event EventHandler<EventArgs> OnLogin;
		public event EventHandler<JidEventArgs> OnBind;
		public event EventHandler<EventArgs> OnAuthError;
		public event EventHandler<ExceptionEventArgs> OnError;
		public event EventHandler<EventArgs> OnClose;
		public event EventHandler<IqEventArgs> OnIq;

		public void Open()
		{
			XmppDispatcher.Post(() =>
			{
				this.server = ChatServer.Open(this);
				if (this.server == null)
				{
					return;
				}
				if (this.OnLogin != null)
				{
					this.OnLogin(this, EventArgs.Empty);
				}
				if (this.OnBind != null)
				{
					this.OnBind(this, new JidEventArgs());
				}
			});
		}

		/// <summary>Ends the session, which reports its close on the next frame.</summary>
		public void Close()
		{
			if (this.server == null)
			{
				return;
			}
			this.server = null;
			XmppDispatcher.Post(() => this.Raise(string.Empty));
		}

		/// <summary>Sends the stanza to the server, when a session is open.</summary>
		public void Send(XmppXElement stanza)
		{
			if (this.server != null)
			{
				this.server.Receive(stanza.ToString());
			}
		}

		/// <summary>
		/// What the server sends: an iq goes to the callback its request was sent with, or to OnIq; a message or a presence to the
		/// handlers registered for its sender.
		/// </summary>
		internal void Receive(string xml)
		{
			XmppXElement stanza = Factory.Parse(xml);
			if (stanza is Message)
			{
				this.MessageFilter.Dispatch(this, ((Message)stanza).From, new MessageEventArgs((Message)stanza));
			}
			if (stanza is Presence)
			{
				this.PresenceFilter.Dispatch(this, ((Presence)stanza).From, new PresenceEventArgs((Presence)stanza));
			}
			Iq iq = stanza as Iq;
			if (iq != null && !this.IqFilter.Answer(iq) && this.OnIq != null)
			{
				this.OnIq(this, new IqEventArgs(iq));
			}
		}

		/// <summary>The end of a session: an error (null: the account refused; empty: a plain close), then the close.</summary>
		internal void Raise(string error)
		{
			if (error == null && this.OnAuthError != null)
			{
				this.OnAuthError(this, EventArgs.Empty);
			}
			if (!string.IsNullOrEmpty(error) && this.OnError != null)
			{
				this.OnError(this, new ExceptionEventArgs(new InvalidOperationException(error)));
			}
			if (this.OnClose != null)
			{
				this.OnClose(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>Keeps the handlers registered per address; a stanza goes to each handler whose address its comparer finds equal to the sender's.</summary>
	public class Filter<TEventArgs> where TEventArgs : EventArgs
	{
		private readonly Dictionary<string, KeyValuePair<IComparer<Jid>, EventHandler<TEventArgs>>> handlers = new Dictionary<string, KeyValuePair<IComparer<Jid>, EventHandler<TEventArgs>>>();

		public void Add(Jid jid, IComparer<Jid> comparer, EventHandler<TEventArgs> handler)
		{
			this.handlers[(string)jid] = new KeyValuePair<IComparer<Jid>, EventHandler<TEventArgs>>(comparer, handler);
		}

		public void Remove(Jid jid)
		{
			this.handlers.Remove((string)jid);
		}

		internal void Dispatch(object sender, Jid from, TEventArgs args)
		{
			foreach (KeyValuePair<string, KeyValuePair<IComparer<Jid>, EventHandler<TEventArgs>>> entry in new List<KeyValuePair<string, KeyValuePair<IComparer<Jid>, EventHandler<TEventArgs>>>>(this.handlers))
			{
				if (entry.Value.Key.Compare(entry.Key, from) == 0)
				{
					entry.Value.Value(sender, args);
				}
			}
		}
	}

	/// <summary>Sends iq requests, each with an id, and hands the result with that id to the request's callback.</summary>
	public class IqFilter
	{
		private readonly XmppClient client;
		private readonly Dictionary<string, EventHandler<IqEventArgs>> callbacks = new Dictionary<string, EventHandler<IqEventArgs>>();
		private int nextId;

		internal IqFilter(XmppClient client)
		{
			this.client = client;
		}

		public void SendIq(Iq iq, EventHandler<IqEventArgs> callback)
		{
			if (string.IsNullOrEmpty(iq.GetAttribute("id")))
			{
				iq.SetAttribute("id", "iq" + ++this.nextId);
			}
			if (callback != null)
			{
				this.callbacks[iq.GetAttribute("id")] = callback;
			}
			this.client.Send(iq);
		}

		internal bool Answer(Iq iq)
		{
			EventHandler<IqEventArgs> callback;
			string id = iq.GetAttribute("id") ?? string.Empty;
			if (!this.callbacks.TryGetValue(id, out callback))
			{
				return false;
			}
			this.callbacks.Remove(id);
			callback(this.client, new IqEventArgs(iq));
			return true;
		}
	}

	/// <summary>Multi-user chat requests: entering and leaving a room by presence; the chat-server stand-in creates or configures no room.</summary>
	public class MucManager
	{
		private readonly XmppClient client;

		public MucManager(XmppClient client)
		{
			this.client = client;
		}

		public void EnterRoom(Jid room, string nickname)
		{
			this.client.Send(new Presence { To = room.Bare + "/" + nickname });
		}

		public void ExitRoom(Jid room, string nickname)
		{
			Presence presence = new Presence { To = room.Bare + "/" + nickname };
			presence.SetAttribute("type", "unavailable");
			this.client.Send(presence);
		}

		public void RequestInstantRoom(Jid room, EventHandler<IqEventArgs> callback)
		{
		}

		public void RequestRoomConfiguration(Jid room, EventHandler<IqEventArgs> callback)
		{
		}

		public void SubmitRoomConfiguration(Jid room, Data form, EventHandler<IqEventArgs> callback)
		{
		}

		public void RevokeMembership(Jid room, string nickname)
		{
		}
	}

	/// <summary>Service discovery requests; the chat-server stand-in does not answer them.</summary>
	public class DiscoManager
	{
		public DiscoManager(XmppClient client)
		{
		}

		public void DiscoverInformation(Jid jid, EventHandler<IqEventArgs> callback)
		{
		}
	}
}
