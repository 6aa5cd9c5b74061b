using System;
using System.Collections.Generic;
using System.Linq;
using Derby.XMPP;

/// <summary>
/// チャットの新着(未読)通知.
/// 相手・ルームごとの未読数をXMPPのイベントから受け取り、その合計が変わった時にイベントで知らせる.
/// </summary>
public class ChatNewArrivalNotify : IXMPPClientEventListener
{
	/// <summary>
	/// 「種類/ID」ごとの未読数. 種類は個別チャットとグループチャットで分ける.
	/// </summary>
	private Dictionary<string, int> unreadCounts = new Dictionary<string, int>();

	/// <summary>
	/// 未読数の合計
	/// </summary>
	public int ChatMessageUnreadCount
	{
		get;
		private set;
	}

	/// <summary>
	/// 未読数の合計が変わった時に呼ばれる. 引数は新しい合計.
	/// </summary>
	public event Action<int> OnUpdatedChatMessageUnreadCountEvent;

	public void OnBind()
	{
	}

	/// <summary>
	/// 接続が閉じたら、未読数は分からなくなるので0に戻す
	/// </summary>
	public void OnClose()
	{
		this.unreadCounts.Clear();
		this.ApplyUnreadCount();
	}

	public void OnError()
	{
	}

	public void OnAuthError()
	{
	}

	public void OnReceivedRosterList()
	{
	}

	public void OnReceivedRoomCount(int i_roomCount)
	{
	}

	public void OnReceivedRoomListUnreadCount(string i_id, string i_type, int i_unreadCount)
	{
		this.SetUnreadCount(i_type, i_id, i_unreadCount);
	}

	public void OnReceivedRoomListLastMessage(string i_id, string i_type, string i_lastMessage, string i_timestamp)
	{
	}

	public void OnReceivedDirectMessage(MessageData i_messageData)
	{
	}

	public void OnReceivedRoomMessage(RoomMessageData i_roomMessageData)
	{
	}

	public void OnReceivedUnreadDirectMessageCount(string i_id, int i_unreadCount)
	{
		this.SetUnreadCount(QueryNotification.TypeChat, i_id, i_unreadCount);
	}

	public void OnReceivedUnreadRoomMessageCount(string i_id, string i_prefix, int i_unreadCount)
	{
		this.SetUnreadCount(QueryNotification.TypeGroupChat, i_id, i_unreadCount);
	}

	private void SetUnreadCount(string i_type, string i_id, int i_unreadCount)
	{
		this.unreadCounts[i_type + "/" + i_id] = i_unreadCount;
		this.ApplyUnreadCount();
	}

	/// <summary>
	/// 合計を計算し直し、変わっていればイベントを呼ぶ
	/// </summary>
	private void ApplyUnreadCount()
	{
		int total = this.unreadCounts.Values.Sum();
		if (total == this.ChatMessageUnreadCount)
		{
			return;
		}
		this.ChatMessageUnreadCount = total;
		if (this.OnUpdatedChatMessageUnreadCountEvent != null)
		{
			this.OnUpdatedChatMessageUnreadCountEvent(total);
		}
	}
}
