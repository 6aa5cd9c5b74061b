using System.Collections;
using UnityEngine;
using Derby.XMPP;

/// <summary>
/// チャットのセッション.
/// ゲームサーバーからチャットのアカウントを受け取り、そのアカウントでチャットサーバーにログインする.
/// 通信はバックグラウンドで行い、失敗してもダイアログは出さない(ログインしていないままになる).
/// </summary>
public class ChatSession : SingletonMonoBehaviour<ChatSession>
{
	private XMPPWrapper client = new XMPPWrapper();

	/// <summary>
	/// 接続中の招待ID
	/// </summary>
	private string inviteId = string.Empty;

	public XMPPWrapper Client
	{
		get { return this.client; }
	}

	/// <summary>
	/// チャットのアカウント(厩舎ID・ニックネーム). 取得するまではnull.
	/// </summary>
	public HttpConnectionChatGetAccount Account
	{
		get;
		private set;
	}

	/// <summary>
	/// 接続を開始する. 同じ招待IDでログイン済みなら何もしない.
	/// 別の招待ID(引き継ぎなど)なら、今のセッションを終了して接続し直す.
	/// </summary>
	public void Connect(string i_inviteId)
	{
		if (this.client.IsLogin && this.inviteId == i_inviteId)
		{
			return;
		}
		this.DestroySession();
		this.inviteId = i_inviteId;
		this.StartCoroutine(this.ConnectCoroutine());
	}

	/// <summary>
	/// セッションを終了する. 接続途中ならそれも止める.
	/// </summary>
	public void DestroySession()
	{
		this.StopAllCoroutines();
		this.client.Logout();
		this.inviteId = string.Empty;
	}

	private IEnumerator ConnectCoroutine()
	{
		// チャットのアカウントを取得
		HttpConnectionChatGetAccount account = new HttpConnectionChatGetAccount();
		account.initSendData<ConnectionBase.SendParameterBase>(null);
		HttpConnection connection = new HttpConnection();
		connection.setScript(account);
		yield return this.StartCoroutine(connection.SendStart(null));

		if (connection.getConnectionResult() != HttpConnection.E_CONNECTION_RESULT.SUCCESS)
		{
			Debug.Log("ChatSession could not get the chat account : " + connection.getConnectionResult());
			yield break;
		}

		// チャットサーバーにログイン
		this.Account = account;
		this.client.Login(account.UserId, account.Password);
	}
}
