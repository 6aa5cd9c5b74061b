using System;
using System.Net;

/// <summary>
/// サーバー通信で使う情報を保持する
/// 
/// 接続先ドメイン、セッションのCookie、端末の情報、暗号キー(RSAの鍵と、サーバーから受け取ったハッシュキー)。
/// </summary>
public class ConnectionData
{
	private static ConnectionData instance = null;

	private string baseDomain = Define.EVN_DOMAIN_GET_APP_VERSION;		//!< APIの接続先. バージョンチェックでサーバーから受け取る
	private string resourceBaseDomein = Define.EVN_DOMAIN;				//!< リソースの接続先. バージョンチェックでサーバーから受け取る
	private Cookie cookie = null;										//!< セッションのCookie
	private string privateKey = string.Empty;							//!< RSA秘密鍵
	private string publicKey = string.Empty;							//!< RSA公開鍵
	private string hashKey = string.Empty;								//!< データ暗号化用のキー

	public static ConnectionData getInstance()
	{
		if (instance == null)
		{
			instance = new ConnectionData();
		}
		return instance;
	}

	public void setBaseDomain(string i_domain)
	{
		this.baseDomain = i_domain;
	}

	public string getBaseDomain()
	{
		return this.baseDomain;
	}

	public void setResourceBaseDomein(string i_domain)
	{
		this.resourceBaseDomein = i_domain;
	}

	public string getResourceBaseDomein()
	{
		return this.resourceBaseDomein;
	}

	public void setCookie(Cookie i_cookie)
	{
		this.cookie = i_cookie;
	}

	public Cookie getCookie()
	{
		return this.cookie;
	}

	/// <summary>
	/// Cookieを "名前=値; Path=パス; Domain=ドメイン" の形で返す. 無ければ空文字
	/// </summary>
	public string getToClientString()
	{
		if (this.cookie == null)
		{
			return string.Empty;
		}
		return this.cookie.Name + "=" + this.cookie.Value + "; Path=" + this.cookie.Path + "; Domain=" + this.cookie.Domain;
	}

	/// <summary>
	/// プッシュ通知用デバイストークン. DataManager.appInfo.deviceToken に持つ (無ければ空文字)
	/// </summary>
	public void setDeviceToken(string i_deviceToken)
	{
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.deviceToken = i_deviceToken ?? string.Empty;
	}

	public string getDeviceToken()
	{
		return SingletonMonoBehaviour<DataManager>.Instance.appInfo.deviceToken;
	}

	public void setPrivateKeyAndPublicKey(string i_privateKey, string i_publicKey)
	{
		this.privateKey = i_privateKey;
		this.publicKey = i_publicKey;
	}

	public string getPrivateKey()
	{
		return this.privateKey;
	}

	public string getPublicKey()
	{
		return this.publicKey;
	}

	public void setHashKey(string i_hashKey)
	{
		this.hashKey = i_hashKey;
	}

	public string getHashKey()
	{
		return this.hashKey;
	}

	public string getPlatformId()
	{
		return Define.PLATFORM_ID.ToString();
	}

	/// <summary>
	/// 端末ID (UIID)
	/// </summary>
	public string getDeviceId()
	{
		return SingletonMonoBehaviour<PluginManager>.Instance.getUIID();
	}

	public string getAppVersion()
	{
		return Define.APP_VERSION;
	}

	public string getOsVersion()
	{
		return Environment.OSVersion.ToString();
	}

	public string getRaceVersion()
	{
		return Define.RACE_VERSION;
	}
}
