// Stand-in for the game's server (not rebuilt): an HTTP listener on 127.0.0.1 at a free port inside the program.
// Each request /<apps>/<path> is answered from replies/<apps>/<path>.json beside the program, URL-encoded as the game's server
// sends it, with "{server}" read as the stand-in's own address. session/create hands out a hash key encrypted with the game's
// public key; a reply's "data" object goes out 3DES-encrypted with that key, as the protocol has it. web/ pages are blank, and
// so are the asset bundles, but for the data assets and the prefab that a file replies/assetbundle/<path> describes. Its only state: the devices that created or took over the sample farm, in a file beside PlayerPrefs,
// and beside it the name each device's createfarm gave the farm, which farm/get, make/checkDeviceToken and chat/getAccount answer for the session's device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

public static class GameServer
{
	private static HttpListener listener;
	private static readonly string replies = Path.Combine(AppContext.BaseDirectory, "stubs", "GameServer", "replies");
	private static string hashKey = string.Empty;
	// The open id of the last race whose result a raceresult received in this session ("raced=<id>" in a variant's name).
	private static string raced = string.Empty;
	// The device of this session (the one session/auth or make/createfarm named).
	private static string device = string.Empty;

	public static string Domain { get; private set; }

	// The result (its horses' rankings and times) that a race's raceresult received last in this session.
	public static string RaceResult { get; private set; } = string.Empty;

	// The sample farm's week that a run plays (GAME_SERVER_SCENARIO, e.g. "born"): a variant named "@scenario=<name>" answers it.
	public static string Scenario = Environment.GetEnvironmentVariable("GAME_SERVER_SCENARIO") ?? string.Empty;

	public static string DevicesFile
	{
		get { return Path.Combine(UnityEngine.Application.persistentDataPath, "GameServerDevices.txt"); }
	}

	// "<device>\t<farm name>" a line, the last line of a device the name its farm has.
	public static string FarmNamesFile
	{
		get { return Path.Combine(UnityEngine.Application.persistentDataPath, "GameServerFarmNames.txt"); }
	}

	// Starts the listener once, and points the game's API and resource domains at it.
	public static void Start()
	{
		if (GameServer.listener == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			GameServer.Domain = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			GameServer.listener = new HttpListener();
			GameServer.listener.Prefixes.Add("http://" + GameServer.Domain + "/");
			GameServer.listener.Start();
			Task.Run(GameServer.Listen);
		}
		ConnectionData.getInstance().setBaseDomain(GameServer.Domain);
		ConnectionData.getInstance().setResourceBaseDomein(GameServer.Domain);
	}

	private static void Listen()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = GameServer.listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				byte[] body = GameServer.Answer(context.Request);
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine("GameServer: " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	private static byte[] Answer(HttpListenerRequest request)
	{
		string path = request.Url.AbsolutePath.TrimStart('/');
		string bundle = Path.Combine(GameServer.replies, path);
		if (path.StartsWith("assetbundle/") && File.Exists(bundle))
		{
			Console.WriteLine("GameServer: " + path + " (data)");
			return File.ReadAllBytes(bundle);
		}
		if (path.StartsWith("web/") || path.StartsWith("assetbundle/"))
		{
			Console.WriteLine("GameServer: " + path + " (blank)");
			return new byte[0];
		}
		string file = Path.Combine(GameServer.replies, path + ".json");
		string reply;
		if (File.Exists(file))
		{
			string form = new StreamReader(request.InputStream).ReadToEnd();
			Console.WriteLine("GameServer: " + path + (form.Length > 0 ? " " + form : string.Empty));
			JSONObject json = GameServer.Variant(file, form + "&raced=" + GameServer.raced, new JSONObject(File.ReadAllText(file).Replace("{server}", GameServer.Domain)));
			reply = GameServer.Reply(path, json, form, request.Headers["X-Custom-Identifier"]);
		}
		else
		{
			Console.WriteLine("GameServer: no reply for " + path);
			reply = "{\"connection_result\":\"4\",\"connection_message\":\"" + path + " は準備中です。\"}";
		}
		return Encoding.UTF8.GetBytes(Uri.EscapeDataString(reply));
	}

	private static string Reply(string path, JSONObject reply, string form, string device)
	{
		switch (path)
		{
		case "game/session/create":
			// The game sends its public key as URL-escaped Base64 of its XML.
			GameServer.hashKey = RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", 24);
			using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create())
			{
				rsa.FromXmlString(Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(GameServer.Field(form, "pk")))));
				byte[] hash = rsa.Encrypt(Encoding.UTF8.GetBytes(GameServer.hashKey), RSAEncryptionPadding.Pkcs1);
				reply.SetField("hash", GameServer.Text(Uri.EscapeDataString(Convert.ToBase64String(hash))));
			}
			GameServer.raced = GameServer.RaceResult = string.Empty;
			break;
		case "game/session/auth":
			GameServer.device = device;
			if (!GameServer.Devices().Contains(device))
			{
				reply.SetField("auth_result", GameServer.Text("no_data"));
			}
			break;
		case "game/make/createfarm":
			GameServer.device = device;
			GameServer.AddDevice(device);
			// Its data is the URL-escaped JSON of the farm's settings.
			string name = new JSONObject(UnityEngine.WWW.UnEscapeURL(GameServer.Field(form, "data"))).GetField("farm_name").str;
			File.AppendAllText(GameServer.FarmNamesFile, device + "\t" + name + "\n");
			break;
		case "game/make/checkDeviceToken":
			reply.SetField("name", GameServer.Text(GameServer.FarmName(reply.GetField("name").str)));
			break;
		case "game/chat/getAccount":
			reply.SetField("nickname", GameServer.Text(GameServer.FarmName(reply.GetField("nickname").str)));
			break;
		case "game/make/takeOverDeviceToken":
			GameServer.AddDevice(GameServer.Field(form, "uiid"));
			break;
		case "game/init/isupdateassetbundlelist":
			// The list is newer than the game's when the game holds another version of it (0: none).
			JSONObject list = new JSONObject(File.ReadAllText(Path.Combine(GameServer.replies, "game", "init", "assetbundlelist.json")));
			reply.SetField("is_update", GameServer.Text(GameServer.Field(form, "list_version") == list.GetField("list_version").str ? "0" : "1"));
			break;
		case "game/farm/get":
			// The farm's calendar is at the date the game asks for (the next week's when it advances).
			reply.GetField("data").SetField("date", GameServer.Text(GameServer.Field(form, "next_date")));
			reply.GetField("data").SetField("name", GameServer.Text(GameServer.FarmName(reply.GetField("data").GetField("name").str)));
			break;
		}
		// A race's result (race/raceresult, <online race type>/raceresult): its horses' rankings and times, kept and shown.
		if (path.EndsWith("/raceresult"))
		{
			GameServer.raced = GameServer.Field(form, "open_id");
			GameServer.RaceResult = GameServer.Field(form, "result");
			Console.WriteLine("GameServer: " + path + " received the result " + GameServer.RaceResult);
		}
		JSONObject data = reply.GetField("data");
		if (data != null && data.type == JSONObject.Type.OBJECT)
		{
			reply.SetField("data", GameServer.Text(GameServer.Encrypt(Uri.EscapeDataString(data.Print(false)))));
		}
		return reply.Print(false);
	}

	// A variant "<path>@<field>=<value>[&<field>=<value>].json" beside the reply answers a form that has those values: its fields
	// (and those of its data object) replace the reply's, e.g. farm/get@scenario=farm&week=1&next_date=12.json names the events of that week;
	// "scenario=<name>" matches the run's Scenario, e.g. farm/get@scenario=born&week=1.json.
	// "raced=<open id>" matches once race/raceresult has received that race's result.
	private static JSONObject Variant(string file, string form, JSONObject reply)
	{
		string stem = Path.GetFileNameWithoutExtension(file) + "@";
		foreach (string variant in Directory.GetFiles(Path.GetDirectoryName(file), stem + "*.json"))
		{
			string[] values = Path.GetFileNameWithoutExtension(variant).Substring(stem.Length).Split('&');
			if (Array.TrueForAll(values, v => ("&" + form + "&scenario=" + GameServer.Scenario + "&").Contains("&" + v + "&")))
			{
				Console.WriteLine("GameServer: variant " + Path.GetFileName(variant));
				JSONObject fields = new JSONObject(File.ReadAllText(variant));
				for (int i = 0; i < fields.Count; i++)
				{
					if (fields.keys[i] != "data")
					{
						reply.SetField(fields.keys[i], fields.list[i]);
						continue;
					}
					JSONObject data = fields.list[i];
					for (int j = 0; j < data.Count; j++)
					{
						reply.GetField("data").SetField(data.keys[j], data.list[j]);
					}
				}
			}
		}
		return reply;
	}

	// As UtilityFunction.tdesDecrypt reads it: 3DES, ECB, PKCS7, the key the hash key's first 24 bytes, Base64.
	private static string Encrypt(string text)
	{
		byte[] key = new byte[24];
		byte[] hash = Encoding.UTF8.GetBytes(GameServer.hashKey);
		Array.Copy(hash, key, Math.Min(hash.Length, key.Length));
		using (TripleDES tdes = TripleDES.Create())
		{
			tdes.Mode = CipherMode.ECB;
			tdes.Padding = PaddingMode.PKCS7;
			tdes.Key = key;
			byte[] plain = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(tdes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	// A field of the form the game posts: "key=value&key=value", values as the game wrote them.
	private static string Field(string form, string key)
	{
		foreach (string pair in form.Split('&'))
		{
			if (pair.StartsWith(key + "="))
			{
				return pair.Substring(key.Length + 1);
			}
		}
		return string.Empty;
	}

	private static JSONObject Text(string text)
	{
		return new JSONObject(JSONObject.Type.STRING) { str = text };
	}

	private static List<string> Devices()
	{
		return File.Exists(GameServer.DevicesFile) ? File.ReadAllLines(GameServer.DevicesFile).ToList() : new List<string>();
	}

	// The name the session's device gave its farm; the reply's where it gave none.
	private static string FarmName(string name)
	{
		string[] kept = File.Exists(GameServer.FarmNamesFile) ? File.ReadAllLines(GameServer.FarmNamesFile) : new string[0];
		string line = kept.LastOrDefault(l => l.StartsWith(GameServer.device + "\t"));
		return line != null ? line.Substring(GameServer.device.Length + 1) : name;
	}

	private static void AddDevice(string device)
	{
		if (!GameServer.Devices().Contains(device))
		{
			File.AppendAllText(GameServer.DevicesFile, device + "\n");
		}
	}
}
