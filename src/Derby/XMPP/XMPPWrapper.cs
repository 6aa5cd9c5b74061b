using System;
using System.Collections.Generic;
using UnityEngine;
using Matrix;
using Matrix.Xmpp;
using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// XMPPクライアントをまとめて扱う.
	/// ログイン・ログアウト、Iqの送信、厩舎ID・ルームIDとJIDの変換を行い、
	/// 受け取ったイベントはXMPPClientEventから登録されたリスナーに知らせる.
	/// ルームのJIDは「ルームID@プレフィックス.ドメイン」.
	/// </summary>
	public class XMPPWrapper
	{
		/// <summary>
		/// リスナーにイベントを配る
		/// </summary>
		public class XMPPClientEvent
		{
			private List<IXMPPClientEventListener> listeners = new List<IXMPPClientEventListener>();

			public void AddListener(IXMPPClientEventListener i_listener)
			{
				this.listeners.Add(i_listener);
			}

			public void RemoveListener(IXMPPClientEventListener i_listener)
			{
				this.listeners.Remove(i_listener);
			}

			public void OnBind()
			{
				this.listeners.ForEach(x => x.OnBind());
			}

			public void OnClose()
			{
				this.listeners.ForEach(x => x.OnClose());
			}

			public void OnError()
			{
				this.listeners.ForEach(x => x.OnError());
			}

			public void OnAuthError()
			{
				this.listeners.ForEach(x => x.OnAuthError());
			}

			public void OnReceivedRoomCount(int i_roomCount)
			{
				this.listeners.ForEach(x => x.OnReceivedRoomCount(i_roomCount));
			}

			public void OnReceivedRoomListUnreadCount(string i_id, string i_type, int i_unreadCount)
			{
				this.listeners.ForEach(x => x.OnReceivedRoomListUnreadCount(i_id, i_type, i_unreadCount));
			}

			public void OnReceivedRoomListLastMessage(string i_id, string i_type, string i_lastMessage, string i_timestamp)
			{
				this.listeners.ForEach(x => x.OnReceivedRoomListLastMessage(i_id, i_type, i_lastMessage, i_timestamp));
			}

			public void OnReceivedDirectMessage(MessageData i_messageData)
			{
				this.listeners.ForEach(x => x.OnReceivedDirectMessage(i_messageData));
			}

			public void OnReceievedUnreadDirectMessageCount(string i_id, int i_unreadCount)
			{
				this.listeners.ForEach(x => x.OnReceivedUnreadDirectMessageCount(i_id, i_unreadCount));
			}

			public void OnReceievedUnreadRoomMessageCount(string i_id, string i_prefix, int i_unreadCount)
			{
				this.listeners.ForEach(x => x.OnReceivedUnreadRoomMessageCount(i_id, i_prefix, i_unreadCount));
			}
		}

		/// <summary>
		/// チャットサーバーのドメイン
		/// </summary>
		private const string DOMAIN = "chat.example";

		private XmppClient xmppClient = null;
		private XMPPExtend xmppExtend = null;
		private XMPPClientEvent clientEvent = new XMPPClientEvent();

		public XMPPWrapper()
		{
			this.NewArrivalNotifier = new ChatNewArrivalNotify();
			this.clientEvent.AddListener(this.NewArrivalNotifier);
		}

		/// <summary>
		/// ログインしているか. ログインできた時にtrue、接続が閉じた時にfalseになる.
		/// </summary>
		public bool IsLogin
		{
			get;
			private set;
		}

		/// <summary>
		/// 新着(未読)の通知
		/// </summary>
		public ChatNewArrivalNotify NewArrivalNotifier
		{
			get;
			private set;
		}

		/// <summary>
		/// イベントを受け取るリスナーの登録先
		/// </summary>
		public XMPPClientEvent ClientEvent
		{
			get { return this.clientEvent; }
		}

		/// <summary>
		/// 独自拡張(履歴・既読・ルームリストの要求). ログインするまではnull.
		/// </summary>
		public XMPPExtend Extend
		{
			get { return this.xmppExtend; }
		}

		/// <summary>
		/// チャットサーバーに接続してログインする. 結果はイベントで届く.
		/// </summary>
		public void Login(string i_userId, string i_password)
		{
			this.Logout();

			this.xmppClient = new XmppClient
			{
				Username = i_userId,
				Password = i_password,
				XmppDomain = DOMAIN,
				Hostname = DOMAIN
			};
			this.xmppExtend = new XMPPExtend(this, this.clientEvent);
			this.xmppExtend.Initialize();

			this.xmppClient.OnLogin += this.OnLogin;
			this.xmppClient.OnBind += this.OnBind;
			this.xmppClient.OnAuthError += this.OnAuthError;
			this.xmppClient.OnError += this.OnError;
			this.xmppClient.OnClose += this.OnClose;
			this.xmppClient.OnIq += this.xmppExtend.OnIqEvent;

			this.xmppClient.Open();
		}

		/// <summary>
		/// 接続を閉じる. 接続していなければ何もしない.
		/// </summary>
		public void Logout()
		{
			if (this.xmppClient == null)
			{
				return;
			}
			this.xmppClient.Close();
			this.xmppClient = null;
			this.xmppExtend = null;
			this.IsLogin = false;
		}

		/// <summary>
		/// Iqを送る. 結果はi_callbackに届く(nullなら受け取らない).
		/// </summary>
		public void SendIq(Iq i_iq, EventHandler<IqEventArgs> i_callback)
		{
			this.xmppClient.IqFilter.SendIq(i_iq, i_callback);
		}

		/// <summary>
		/// グループ(ルーム)を扱うXMPPRoomを作る. グループの種類はプレフィックスと同じ.
		/// </summary>
		public XMPPRoom CreateRoom(string i_roomId, string i_prefix)
		{
			return new XMPPRoom(this.xmppClient, this.xmppExtend, this.MakeRoomAddress(i_roomId, i_prefix), i_prefix);
		}

		/// <summary>
		/// 個別メッセージを送る. スタンプなら本文はnullでi_mediaIdにスタンプのID.
		/// </summary>
		public void SendDirectMessage(string i_userId, string i_message, string i_mediaId)
		{
			var message = new Message { To = this.UserIdToJid(i_userId), Type = MessageType.Chat };
			if (i_mediaId == null)
			{
				message.Body = i_message;
			}
			else
			{
				this.xmppExtend.AddMediaXmlToMessage(message, XMPPExtend.MediaType.Stamp, i_mediaId);
			}
			this.xmppClient.Send(message);
		}

		public string UserIdToJid(string i_userId)
		{
			return i_userId + "@" + DOMAIN;
		}

		public string MakeRoomAddress(string i_roomId, string i_prefix)
		{
			return i_roomId + "@" + i_prefix + "." + DOMAIN;
		}

		public string JidToUserId(string i_jid)
		{
			return new Jid(i_jid).User;
		}

		public string JidToRoomId(string i_jid)
		{
			return new Jid(i_jid).User;
		}

		public string JidToRoomPrefix(string i_jid)
		{
			string server = new Jid(i_jid).Server;
			string suffix = "." + DOMAIN;
			return server.EndsWith(suffix) ? server.Substring(0, server.Length - suffix.Length) : server;
		}

		private void OnLogin(object i_sender, EventArgs i_eventArgs)
		{
			this.IsLogin = true;
		}

		private void OnBind(object i_sender, JidEventArgs i_eventArgs)
		{
			this.clientEvent.OnBind();
			// 未読数を知るために、ルームリストを要求する
			this.xmppExtend.RequestRoomList();
		}

		private void OnAuthError(object i_sender, EventArgs i_eventArgs)
		{
			Debug.Log("XMPPWrapper OnAuthError");
			this.clientEvent.OnAuthError();
		}

		private void OnError(object i_sender, ExceptionEventArgs i_eventArgs)
		{
			Debug.Log("XMPPWrapper OnError : " + i_eventArgs.Exception.Message);
			this.clientEvent.OnError();
		}

		private void OnClose(object i_sender, EventArgs i_eventArgs)
		{
			this.IsLogin = false;
			this.clientEvent.OnClose();
		}
	}
}
