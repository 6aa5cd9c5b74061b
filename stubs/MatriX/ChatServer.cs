// Stand-in for the game's chat server (not rebuilt): a plain XMPP server inside the program that the MatriX stand-in's client talks to,
// stanza by stanza as XML text. It serves the domain and the accounts that ChatServer.json beside the program lists (the account
// chat/getAccount hands out) and keeps the account's rooms: each room's unread count, its messages (those the file lists and those
// sent) and who is in it. It answers a room-list query with the rooms (their unread counts and last messages), then brings the account
// the messages the file has waiting for it: each counts as unread in its room and comes as a carbon copy (a message to the user) and a
// notification of the room's new unread count, as the game's chat server sends them. It answers a room's log query with the room's
// messages, a read with the room's unread count set to 0, entering a room with the presence of each one in it, and passes a sent
// message on as an XMPP server does: a room's message to everyone in the room (the account is the one connected), a direct message kept
// for the other user, who is not connected here.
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
		private static readonly XNamespace Log = "neigh:chat:log";
		private static readonly XNamespace Read = "neigh:chat:read";
		private static readonly XNamespace Delay = "urn:xmpp:delay";

		private class Room
		{
			public string Jid;
			public string Type;
			public int Unread;
			public List<XElement> Messages = new List<XElement>();
			public List<string> Present = new List<string>();
		}

		private readonly XmppClient client;
		private readonly string domain;
		private readonly string userJid;
		private readonly List<Room> rooms = new List<Room>();
		private readonly List<JSONObject> waiting = new List<JSONObject>();

		private ChatServer(XmppClient client, JSONObject account, string domain)
		{
			this.client = client;
			this.domain = domain;
			this.userJid = client.Username + "@" + domain;
			foreach (JSONObject room in account.GetField("rooms").list)
			{
				Room kept = new Room { Jid = room.GetField("jid").str, Type = room.GetField("type").str, Unread = (int)room.GetField("unread").n };
				foreach (JSONObject message in room.GetField("log").list)
				{
					kept.Messages.Add(this.Message(kept, message.GetField("from").str, new XElement(Client + "body", message.GetField("body").str), message.GetField("timestamp").str));
				}
				if (room.HasField("present"))
				{
					kept.Present.AddRange(room.GetField("present").list.Select(x => x.str));
				}
				this.rooms.Add(kept);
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

		/// <summary>A stanza the client sends; the answers come on the following frames.</summary>
		internal void Receive(string stanza)
		{
			XElement element = XElement.Parse(stanza);
			string type = (string)element.Attribute("type") ?? string.Empty;
			Jid to = (string)element.Attribute("to");
			if (element.Name == Client + "message")
			{
				this.Pass(this.Find(to.Bare), element);
				return;
			}
			if (element.Name == Client + "presence")
			{
				this.Presence(this.Find(to.Bare), to.Resource, type == "unavailable");
				return;
			}
			XElement query = element.Elements().FirstOrDefault();
			if (type == "get" && query != null && query.Name == RoomList + "query")
			{
				this.AnswerRoomList(element, (string)query.Attribute("type") ?? string.Empty);
			}
			else if (type == "get" && query != null && query.Name == Log + "query")
			{
				Room room = this.Find((string)query.Attribute("jid"));
				Console.WriteLine("ChatServer: log of " + room.Jid + " for " + this.client.Username + ": " + room.Messages.Count + " messages");
				this.Send(this.Result(element, new XElement(Log + "query", query.Attributes(), room.Messages)));
			}
			else if (type == "set" && query != null && query.Name == Read + "query")
			{
				Room room = this.Find((string)query.Attribute("from"));
				room.Unread = 0;
				Console.WriteLine("ChatServer: " + this.client.Username + " read " + room.Jid + " (unread 0)");
				this.Send(this.Result(element, null));
			}
		}

		private void AnswerRoomList(XElement iq, string type)
		{
			List<Room> listed = this.rooms.Where(x => type.Length == 0 || x.Type == type).ToList();
			Console.WriteLine("ChatServer: room list for " + this.client.Username + ": " + string.Join(", ", listed.Select(x => x.Jid + " unread " + x.Unread)));
			// The count comes first, then a result a room, each with the request's id.
			this.Send(this.Result(iq, new XElement(RoomList + "query", new XElement(RoomList + "summary", new XAttribute("count", listed.Count)))));
			foreach (Room room in listed)
			{
				XElement last = room.Messages.LastOrDefault();
				this.Send(this.Result(iq, new XElement(RoomList + "query", new XElement(RoomList + "room", new XAttribute("jid", room.Jid), new XAttribute("type", room.Type), new XAttribute("unread", room.Unread),
					new XElement(RoomList + "last-message", last == null ? string.Empty : (string)last.Element(Client + "body") ?? string.Empty),
					new XElement(RoomList + "timestamp", last == null ? string.Empty : (string)last.Element(Delay + "delay").Attribute("stamp"))))));
			}
			this.Deliver();
		}

		/// <summary>The messages waiting for the account: each adds to its room's unread count.</summary>
		private void Deliver()
		{
			foreach (JSONObject message in this.waiting)
			{
				string from = message.GetField("from").str;
				Room room = this.Find(message.GetField("room").str);
				if (room == null)
				{
					continue;
				}
				room.Unread++;
				XElement kept = this.Message(room, from, new XElement(Client + "body", message.GetField("body").str), message.GetField("timestamp").str);
				room.Messages.Add(kept);
				Console.WriteLine("ChatServer: message from " + from + " in " + room.Jid + ": " + message.GetField("body").str + " (unread " + room.Unread + ")");
				bool direct = room.Type == "chat";
				if (direct)
				{
					this.Send(new XElement(Client + "iq", new XAttribute("type", "set"), new XAttribute("to", this.userJid), new XElement((XNamespace)"neigh:chat:carbon" + "query", kept)));
				}
				// A direct chat's notification comes from the other user; a room's is addressed to the room.
				this.Send(new XElement(Client + "iq", new XAttribute("type", "set"), new XAttribute("from", direct ? room.Jid : from + "@" + this.domain), new XAttribute("to", direct ? this.userJid : room.Jid),
					new XElement((XNamespace)"neigh:chat:notification" + "query", new XAttribute("type", room.Type), new XAttribute("unread", room.Unread))));
			}
			this.waiting.Clear();
		}

		/// <summary>A sent message, kept in its room; a room's comes back to everyone in the room.</summary>
		private void Pass(Room room, XElement sent)
		{
			XElement kept = this.Message(room, this.client.Username, sent.Elements(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			room.Messages.Add(kept);
			XElement media = kept.Element((XNamespace)"neigh:media" + "media");
			bool passed = room.Type == "groupchat" && room.Present.Contains(this.client.Username);
			Console.WriteLine("ChatServer: message from " + this.client.Username + " to " + room.Jid + ": " + (media != null ? "stamp " + media.Value : (string)kept.Element(Client + "body"))
				+ (passed ? " (passed to " + string.Join(", ", room.Present) + ")" : " (kept, its recipient not connected)"));
			if (passed)
			{
				XElement copy = new XElement(kept);
				copy.SetAttributeValue("to", this.userJid);
				this.Send(copy);
			}
		}

		/// <summary>Entering a room: the presence of each one in it, the account last; leaving: the account's presence as gone.</summary>
		private void Presence(Room room, string nickname, bool leave)
		{
			room.Present.Remove(nickname);
			if (!leave)
			{
				room.Present.Add(nickname);
			}
			Console.WriteLine("ChatServer: " + nickname + (leave ? " leaves " : " enters ") + room.Jid + ", present: " + string.Join(", ", room.Present));
			foreach (string present in leave ? new List<string> { nickname } : room.Present)
			{
				this.Send(new XElement(Client + "presence", new XAttribute("from", room.Jid + "/" + present), new XAttribute("to", this.userJid),
					new XElement((XNamespace)"http://jabber.org/protocol/muc#user" + "x",
						new XElement((XNamespace)"http://jabber.org/protocol/muc#user" + "item", new XAttribute("jid", present + "@" + this.domain), new XAttribute("role", leave ? "none" : "participant")))));
			}
		}

		/// <summary>A message kept in a room: a direct one from its sender's address, a room's from the room's address with the sender's id as nickname.</summary>
		private XElement Message(Room room, string user, object content, string timestamp)
		{
			return new XElement(Client + "message", new XAttribute("type", room.Type), new XAttribute("from", room.Type == "chat" ? user + "@" + this.domain : room.Jid + "/" + user),
				content, new XElement(Delay + "delay", new XAttribute("stamp", timestamp)));
		}

		private Room Find(string jid)
		{
			return this.rooms.FirstOrDefault(x => x.Jid == jid);
		}

		private XElement Result(XElement request, XElement query)
		{
			return new XElement(Client + "iq", new XAttribute("type", "result"), new XAttribute("id", (string)request.Attribute("id") ?? string.Empty), new XAttribute("to", this.userJid), query);
		}

		private void Send(XElement stanza)
		{
			string xml = stanza.ToString(SaveOptions.DisableFormatting);
			XmppDispatcher.Post(() => this.client.Receive(xml));
		}
	}
}
