using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Derby.XMPP;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;
using UnityEngine;
using Xunit;

public class ChatTests : EngineTest
{
	class Recorder : IXMPPClientEventListener
	{
		public List<string> Events = new List<string>();
		public void OnBind() { Events.Add("OnBind"); }
		public void OnClose() { Events.Add("OnClose"); }
		public void OnError() { Events.Add("OnError"); }
		public void OnAuthError() { Events.Add("OnAuthError"); }
		public void OnReceivedRosterList() { }
		public void OnReceivedRoomCount(int i_roomCount) { Events.Add("rooms " + i_roomCount); }
		public void OnReceivedRoomListUnreadCount(string i_id, string i_type, int i_unreadCount) { Events.Add("unread " + i_id + " " + i_type + " " + i_unreadCount); }
		public void OnReceivedRoomListLastMessage(string i_id, string i_type, string i_lastMessage, string i_timestamp) { Events.Add("last " + i_id + " " + i_lastMessage + " " + i_timestamp); }
		public void OnReceivedDirectMessage(MessageData i_messageData) { }
		public void OnReceivedRoomMessage(RoomMessageData i_roomMessageData) { }
		public void OnReceivedUnreadDirectMessageCount(string i_id, int i_unreadCount) { }
		public void OnReceivedUnreadRoomMessageCount(string i_id, string i_prefix, int i_unreadCount) { }
	}

	static RoomListIq RoomList(params XElement[] content)
	{
		QueryRoomList query = new QueryRoomList();
		query.Add(content);
		return new RoomListIq { Type = IqType.Result, RoomList = query };
	}

	static XElement Room(string jid, string type, int unread, string lastMessage, string timestamp)
	{
		XNamespace ns = QueryRoomList.NameSpace;
		return new XElement(ns + "room", new XAttribute("jid", jid), new XAttribute("type", type), new XAttribute("unread", unread),
			new XElement(ns + "last-message", lastMessage), new XElement(ns + "timestamp", timestamp));
	}

	// Room list results reach the listeners through XMPPExtend: the room count, and per room its id
	// (user id for a private chat, room id for a group), unread count and last message; the
	// new-arrival notifier sums the unread counts.
	[Fact]
	public void RoomListResultsReachTheListeners()
	{
		XMPPWrapper.XMPPClientEvent clientEvent = new XMPPWrapper.XMPPClientEvent();
		ChatNewArrivalNotify notifier = new ChatNewArrivalNotify();
		Recorder recorder = new Recorder();
		clientEvent.AddListener(notifier);
		clientEvent.AddListener(recorder);
		XMPPExtend extend = new XMPPExtend(new XMPPWrapper(), clientEvent);
		extend.Initialize();

		extend.OnIqEvent(null, new IqEventArgs(RoomList(new XElement((XNamespace)QueryRoomList.NameSpace + "summary", new XAttribute("count", 3)))));
		extend.OnIqEvent(null, new IqEventArgs(RoomList(Room("u2@chat.example", "chat", 4, "やあ", "2026-01-02 03:04:05"))));
		extend.OnIqEvent(null, new IqEventArgs(RoomList(Room("r7@club.chat.example", "groupchat", 2, "集合", "2026-01-03 00:00:00"))));

		Assert.Equal(new[] { "rooms 3", "unread u2 chat 4", "last u2 やあ 2026-01-02 03:04:05", "unread r7 groupchat 2", "last r7 集合 2026-01-03 00:00:00" }, recorder.Events);
		Assert.Equal(6, notifier.ChatMessageUnreadCount);
	}

	// The chat log request for one user, built as XMPPExtend.RequestChatMessageLog builds it, goes
	// out as a get iq holding the log query for that user's JID.
	[Fact]
	public void ChatMessageLogRequestCarriesTheUsersJid()
	{
		XMPPWrapper wrapper = new XMPPWrapper();
		ChatMessageLogIq iq = new ChatMessageLogIq
		{
			Type = IqType.Get,
			ChatMessageLog = new QueryChatMessageLog { Type = QueryChatMessageLog.TypeChat, Jid = wrapper.UserIdToJid("u1") }
		};

		XElement sent = XElement.Parse(iq.ToString());
		XElement query = sent.Element(XName.Get("query", "neigh:chat:log"));
		Assert.Equal("get", (string)sent.Attribute("type"));
		Assert.Equal("chat", (string)query.Attribute("type"));
		Assert.Equal("u1@chat.example", (string)query.Attribute("jid"));
	}

	// The chat server refuses an account it does not hold: the login ends unlogged, and the listeners
	// hear OnAuthError then OnClose.
	[Fact]
	public void LoginWithAnUnknownAccountIsRefused()
	{
		XMPPWrapper client = ChatSession.Instance.Client;
		Recorder recorder = new Recorder();
		((XMPPWrapper.XMPPClientEvent)typeof(XMPPWrapper).GetField("clientEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client)).AddListener(recorder);

		client.Login("u1", "pw");
		PlayerLoop.RunFrames(3);

		Assert.False(client.IsLogin);
		Assert.Equal(new[] { "OnAuthError", "OnClose" }, recorder.Events);
	}
}
