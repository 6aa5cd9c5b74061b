// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): the client never connects, so nothing is sent and no reply or stanza ever arrives.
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
	/// An XMPP client with no server behind it: Open reports on the next frame, through OnError
	/// then OnClose, that it could not connect. It never logs in, binds or receives anything.
	/// </summary>
	public class XmppClient
	{
		public string Username { get; set; }
		public string Password { get; set; }
		public string XmppDomain { get; set; }
		public string Hostname { get; set; }

		public IqFilter IqFilter { get; private set; } = new IqFilter();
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
			string host = string.IsNullOrEmpty(this.Hostname) ? this.XmppDomain : this.Hostname;
			XmppDispatcher.Post(() =>
			{
				if (this.OnError != null)
				{
					this.OnError(this, new ExceptionEventArgs(new InvalidOperationException("could not connect to the chat server " + host + ": no chat server")));
				}
				if (this.OnClose != null)
				{
					this.OnClose(this, EventArgs.Empty);
				}
			});
		}

		/// <summary>Nothing is open, so nothing closes.</summary>
		public void Close()
		{
		}

		/// <summary>Not connected: the stanza goes nowhere.</summary>
		public void Send(XmppXElement stanza)
		{
		}
	}

	/// <summary>Keeps the handlers registered per address; with no server none is ever called.</summary>
	public class Filter<TEventArgs> where TEventArgs : EventArgs
	{
		private readonly Dictionary<string, EventHandler<TEventArgs>> handlers = new Dictionary<string, EventHandler<TEventArgs>>();

		public void Add(Jid jid, IComparer<Jid> comparer, EventHandler<TEventArgs> handler)
		{
			this.handlers[(string)jid] = handler;
		}

		public void Remove(Jid jid)
		{
			this.handlers.Remove((string)jid);
		}
	}

	/// <summary>Sends iq requests; with no server no result ever comes back to the callback.</summary>
	public class IqFilter
	{
		public void SendIq(Iq iq, EventHandler<IqEventArgs> callback)
		{
		}
	}

	/// <summary>Multi-user chat requests; with no server no room answers.</summary>
	public class MucManager
	{
		public MucManager(XmppClient client)
		{
		}

		public void EnterRoom(Jid room, string nickname)
		{
		}

		public void ExitRoom(Jid room, string nickname)
		{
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

	/// <summary>Service discovery requests; with no server nothing answers.</summary>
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
