// Stand-in for the game's chat server (not rebuilt): a plain XMPP server inside the program that the MatriX stand-in's client talks to,
// stanza by stanza as XML text. It serves the domain and the accounts that ChatServer.json beside the program lists (the account
// chat/getAccount hands out), answers a room-list query with the account's rooms (their unread counts and last messages), and then
// brings the account the messages the file has waiting for it: each counts as unread in its room and comes as a carbon copy (a
// message to the user) and a notification of the room's new unread count, as the game's chat server sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Matrix.Xmpp.Client
{
	internal class ChatServer
	{
		private static readonly XNamespace Client = "jabber:client";
		private static readonly XNamespace RoomList = "neigh:chat:roomlist";

		private class Room
		{
			public string Jid;
			public string Type;
			public int Unread;
			public string LastMessage;
			public string Timestamp;
		}

		private readonly XmppClient client;
		private readonly string userJid;
		private readonly List<Room> rooms = new List<Room>();
		private readonly List<JSONObject> waiting = new List<JSONObject>();

		private ChatServer(XmppClient client, JSONObject account, string domain)
		{
			this.client = client;
			this.userJid = client.Username + "@" + domain;
			foreach (JSONObject room in account.GetField("rooms").list)
			{
				this.rooms.Add(new Room { Jid = room.GetField("jid").str, Type = room.GetField("type").str, Unread = (int)room.GetField("unread").n, LastMessage = room.GetField("last_message").str, Timestamp = room.GetField("timestamp").str });
			}
			this.waiting.AddRange(account.GetField("waiting").list);
		}

		/// <summary>
		/// The server's session for the client's account, or null when no server serves the client's host or the account is refused
		/// (the client has been told which, through its own events).
		/// </summary>
		internal static ChatServer Open(XmppClient client)
		{
			JSONObject data = new JSONObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "MatriX", "ChatServer.json")));
			string domain = data.GetField("domain").str;
			string host = string.IsNullOrEmpty(client.Hostname) ? client.XmppDomain : client.Hostname;
			if (host != domain)
			{
				client.Raise("could not connect to the chat server " + host + ": no chat server");
				return null;
			}
			JSONObject account = data.GetField("accounts").list.FirstOrDefault(x => x.GetField("user").str == client.Username && x.GetField("password").str == client.Password);
			Console.WriteLine("ChatServer: login " + client.Username + (account == null ? " refused" : string.Empty));
			if (account == null)
			{
				client.Raise(null);
				return null;
			}
			return new ChatServer(client, account, domain);
		}

		/// <summary>An iq the client sends; the answers come on the following frames.</summary>
		internal void Receive(string stanza)
		{
			XElement iq = XElement.Parse(stanza);
			XElement query = iq.Element(RoomList + "query");
			if ((string)iq.Attribute("type") != "get" || query == null)
			{
				return;
			}
			string type = (string)query.Attribute("type") ?? string.Empty;
			List<Room> listed = this.rooms.Where(x => type.Length == 0 || x.Type == type).ToList();
			Console.WriteLine("ChatServer: room list for " + this.client.Username + ": " + string.Join(", ", listed.Select(x => x.Jid + " unread " + x.Unread)));
			// The count comes first, then a result a room, each with the request's id.
			this.Send(this.Result(iq, new XElement(RoomList + "summary", new XAttribute("count", listed.Count))));
			foreach (Room room in listed)
			{
				this.Send(this.Result(iq, new XElement(RoomList + "room", new XAttribute("jid", room.Jid), new XAttribute("type", room.Type), new XAttribute("unread", room.Unread),
					new XElement(RoomList + "last-message", room.LastMessage), new XElement(RoomList + "timestamp", room.Timestamp))));
			}
			this.Deliver();
		}

		/// <summary>The messages waiting for the account: each adds to its room's unread count.</summary>
		private void Deliver()
		{
			foreach (JSONObject message in this.waiting)
			{
				string from = message.GetField("from").str;
				string body = message.GetField("body").str;
				Room room = this.rooms.FirstOrDefault(x => x.Jid == message.GetField("room").str);
				if (room == null)
				{
					continue;
				}
				room.Unread++;
				room.LastMessage = body;
				room.Timestamp = message.GetField("timestamp").str;
				Console.WriteLine("ChatServer: message from " + from + " in " + room.Jid + ": " + body + " (unread " + room.Unread + ")");
				bool direct = room.Type == "chat";
				if (direct)
				{
					this.Send(new XElement(Client + "iq", new XAttribute("type", "set"), new XAttribute("to", this.userJid),
						new XElement((XNamespace)"neigh:chat:carbon" + "query",
							new XElement(Client + "message", new XAttribute("type", "chat"), new XAttribute("from", from), new XAttribute("to", this.userJid), new XElement(Client + "body", body)))));
				}
				// A direct chat's notification comes from the other user; a room's is addressed to the room.
				this.Send(new XElement(Client + "iq", new XAttribute("type", "set"), new XAttribute("from", direct ? room.Jid : from), new XAttribute("to", direct ? this.userJid : room.Jid),
					new XElement((XNamespace)"neigh:chat:notification" + "query", new XAttribute("type", room.Type), new XAttribute("unread", room.Unread))));
			}
			this.waiting.Clear();
		}

		private XElement Result(XElement request, XElement content)
		{
			return new XElement(Client + "iq", new XAttribute("type", "result"), new XAttribute("id", (string)request.Attribute("id") ?? string.Empty), new XAttribute("to", this.userJid),
				new XElement(RoomList + "query", content));
		}

		private void Send(XElement stanza)
		{
			string xml = stanza.ToString(SaveOptions.DisableFormatting);
			XmppDispatcher.Post(() => this.client.Receive(xml));
		}
	}
}
