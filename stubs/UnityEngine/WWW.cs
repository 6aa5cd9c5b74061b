// Stand-in for the Unity engine (not rebuilt): WWW and WWWForm, real HTTP requests to this machine that finish on a later frame; an asset bundle downloaded holds no art, only the data assets and the prefab its file describes (and the blank prefabs AssetBundle gives).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly int startFrame = Time.frameCount;
		private readonly Task<string> request;
		private byte[] body = new byte[0];
		private AssetBundle bundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		private WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			this.request = this.Send(url, postData, headers);
		}

		public string url { get; private set; }

		// Done once the answer has come and a frame has passed since the request, as in Unity.
		public bool isDone
		{
			get { return this.request.IsCompleted && Time.frameCount > this.startFrame; }
		}

		public string error
		{
			get { return this.isDone ? this.request.Result : null; }
		}

		public byte[] bytes
		{
			get { return this.isDone ? this.body : new byte[0]; }
		}

		public string text
		{
			get { return this.isDone ? new UTF8Encoding(false).GetString(this.body).TrimStart('\uFEFF') : string.Empty; }
		}

		// A bundle asked for by LoadFromCacheOrDownload, once downloaded: no art, the data assets its file describes.
		public AssetBundle assetBundle
		{
			get
			{
				if (this.isDone && this.error == null && this.bundle != null)
				{
					this.bundle.data = this.text;
				}
				return this.isDone && this.error == null ? this.bundle : null;
			}
		}

		// Images are not decoded: the texture keeps what it holds.
		public void LoadImageIntoTexture(Texture2D texture)
		{
		}

		public void Dispose()
		{
		}

		private async Task<string> Send(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.Scheme != "http" && uri.Scheme != "https")
				{
					return "<url> malformed";
				}
				// The player's network ends at this machine, where the game-server stand-in answers: no other host resolves.
				if (!uri.IsLoopback)
				{
					return "Cannot resolve destination host";
				}
				HttpRequestMessage message = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
				if (postData != null)
				{
					message.Content = new ByteArrayContent(postData);
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers)
					{
						if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
						{
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				using (HttpResponseMessage response = await WWW.client.SendAsync(message).ConfigureAwait(false))
				{
					this.body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						return (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				return null;
			}
			catch (HttpRequestException e)
			{
				SocketException socket = e.InnerException as SocketException;
				if (socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.TryAgain || socket.SocketErrorCode == SocketError.NoData))
				{
					return "Cannot resolve destination host";
				}
				return "Cannot connect to destination host";
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			return new WWW(url) { bundle = new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(url), holdsTextures = url.Contains("/textures/") } };
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url) { bundle = new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(url), holdsTextures = url.Contains("/textures/") } };
		}

		public static string EscapeURL(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}

	public sealed class WWWForm
	{
		private readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (this.fields.Length > 0)
			{
				this.fields.Append('&');
			}
			this.fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(this.fields.ToString()); }
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				result["Content-Type"] = "application/x-www-form-urlencoded";
				return result;
			}
		}
	}
}
