using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

// A game server for the tests on 127.0.0.1 and a free port: answers each POST with the JSON the test
// gives for its path, URL-encoded as the game's server sends it, and points the game's connections at
// itself through ConnectionData's base domain, the setting the version check fills in.
public sealed class LocalServer : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly string savedDomain = ConnectionData.getInstance().getBaseDomain();

	// "path body" of each request, in order.
	public readonly List<string> Requests = new List<string>();
	public readonly string Domain;

	public LocalServer(Func<string, string> reply)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		this.Domain = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		this.listener.Prefixes.Add("http://" + this.Domain + "/");
		this.listener.Start();
		ConnectionData.getInstance().setBaseDomain(this.Domain);
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = this.listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string path = context.Request.Url.AbsolutePath;
				lock (this.Requests)
				{
					this.Requests.Add(path + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
				}
				byte[] body = System.Text.Encoding.UTF8.GetBytes(Uri.EscapeDataString(reply(path)));
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
	}

	public void Dispose()
	{
		ConnectionData.getInstance().setBaseDomain(this.savedDomain);
		this.listener.Close();
	}
}
