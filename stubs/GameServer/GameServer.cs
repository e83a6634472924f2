// Stand-in for the game's web server (the PHP pages under ajax_jquery/) and its game server (TCP
// frames of src/PacketSession.cs). Plain, in memory: answers are computed from the request and the
// state kept here. Binds 127.0.0.1 only. Handlers are methods marked [Http("page.php")] or
// [Tcp(protocol)] in the partial files beside this one; they run one at a time under one lock.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;

[AttributeUsage(AttributeTargets.Method)]
public class HttpAttribute : Attribute
{
	public readonly string Page;

	public HttpAttribute(string page) { Page = page; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class TcpAttribute : Attribute
{
	public readonly uint Protocol;

	public TcpAttribute(uint protocol) { Protocol = protocol; }
}

// A line typed at the stand-in's console: its first word names the command.
[AttributeUsage(AttributeTargets.Method)]
public class CommandAttribute : Attribute
{
	public readonly string Name;

	public CommandAttribute(string name) { Name = name; }
}

public class HttpRequest
{
	public string Path;
	public NameValueCollection Query;
	public string RemoteIp;

	public string this[string key] { get { return Query[key] ?? string.Empty; } }
}

// One game-server connection.
public class Client
{
	readonly NetworkStream stream;
	readonly object writeLock = new object();
	uint number;

	public User User;

	public Client(TcpClient tcp) { stream = tcp.GetStream(); }

	public bool Closed { get; private set; }

	// Frames the body as the client's PacketSession reads it: total length, packet number and
	// protocol, each 4 bytes in host order, then the body.
	public void Send(uint protocol, byte[] body, uint length)
	{
		byte[] frame = new byte[12 + length];
		lock (writeLock)
		{
			number++;
			BitConverter.GetBytes(12 + length).CopyTo(frame, 0);
			BitConverter.GetBytes(number).CopyTo(frame, 4);
			BitConverter.GetBytes(protocol).CopyTo(frame, 8);
			Array.Copy(body, 0, frame, 12, length);
			try { stream.Write(frame, 0, frame.Length); }
			catch (Exception) { Closed = true; }
		}
	}

	public void Send(NStream ns) { Send(ns.Protocols, ns.Packets, ns.PacketSize); }

	public void Close()
	{
		Closed = true;
		stream.Close();
	}

	internal bool ReadFrame(out uint protocol, out byte[] body)
	{
		protocol = 0;
		body = null;
		byte[] head = new byte[12];
		if (!ReadAll(head, 12)) return false;
		int total = BitConverter.ToInt32(head, 0);
		if (total < 12 || total > 8192) return false;
		protocol = BitConverter.ToUInt32(head, 8);
		// The client's readers expect a full-size buffer (src/NStream.cs is shared through a pool).
		body = new byte[8192];
		return ReadAll(body, total - 12);
	}

	bool ReadAll(byte[] buf, int count)
	{
		int got = 0;
		while (got < count)
		{
			int n;
			try { n = stream.Read(buf, got, count - got); }
			catch (Exception) { return false; }
			if (n == 0) return false;
			got += n;
		}
		return true;
	}
}

public partial class GameServer
{
	readonly object gate = new object();
	readonly Dictionary<string, MethodInfo> httpHandlers = new Dictionary<string, MethodInfo>();
	readonly Dictionary<uint, MethodInfo> tcpHandlers = new Dictionary<uint, MethodInfo>();
	readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>();
	readonly List<Client> clients = new List<Client>();
	TcpListener webListener;
	TcpListener tcpListener;

	// Every page asked for (path and query) and every frame got ("protocol from user"), in order.
	public readonly List<string> Requests = new List<string>();
	public readonly List<string> Received = new List<string>();

	public int WebPort { get; private set; }
	public int TcpPort { get; private set; }

	// The text getsetting.php answers; LobbyLogin shows it under the version.
	public string SettingText = "Support ID: help";

	public GameServer()
	{
		foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			HttpAttribute h = m.GetCustomAttribute<HttpAttribute>();
			if (h != null) httpHandlers[h.Page] = m;
			foreach (TcpAttribute t in m.GetCustomAttributes<TcpAttribute>()) tcpHandlers[t.Protocol] = m;
			CommandAttribute k = m.GetCustomAttribute<CommandAttribute>();
			if (k != null) commands[k.Name] = m;
		}
	}

	// Port 0 takes a free port; the ports taken are in WebPort and TcpPort.
	public void Start(int webPort, int tcpPort)
	{
		webListener = new TcpListener(IPAddress.Loopback, webPort);
		webListener.Start();
		WebPort = ((IPEndPoint)webListener.LocalEndpoint).Port;
		tcpListener = new TcpListener(IPAddress.Loopback, tcpPort);
		tcpListener.Start();
		TcpPort = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
		Thread(() => Accept(webListener, ServeHttp));
		Thread(() => Accept(tcpListener, ServeGame));
	}

	public void Stop()
	{
		webListener?.Stop();
		StopGame();
	}

	// Takes the game server down (the web server stays): new connections are refused and the
	// live ones are dropped.
	public void StopGame()
	{
		tcpListener?.Stop();
		lock (gate) foreach (Client c in clients.ToList()) c.Close();
	}

	static void Thread(ThreadStart run) { new Thread(run) { IsBackground = true }.Start(); }

	static void Accept(TcpListener listener, Action<TcpClient> serve)
	{
		while (true)
		{
			TcpClient c;
			try { c = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			Thread(() => serve(c));
		}
	}

	void ServeHttp(TcpClient tcp)
	{
		using (tcp)
		using (NetworkStream s = tcp.GetStream())
		{
			StreamReader reader = new StreamReader(s, Encoding.ASCII);
			string line = reader.ReadLine();
			if (line == null) return;
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string[] parts = line.Split(' ');
			string target = parts.Length > 1 ? parts[1] : "/";
			// A request through the proxy setting names the whole URL; any host is answered here.
			if (target.StartsWith("http://")) target = new Uri(target).PathAndQuery;
			int q = target.IndexOf('?');
			HttpRequest req = new HttpRequest
			{
				Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)),
				Query = HttpUtility.ParseQueryString(q < 0 ? string.Empty : target.Substring(q + 1), Encoding.UTF8),
				RemoteIp = ((IPEndPoint)tcp.Client.RemoteEndPoint).Address.ToString()
			};
			byte[] body;
			int status = 200;
			lock (gate)
			{
				Requests.Add(target);
				body = Answer(req, ref status);
			}
			string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n", status, status == 200 ? "OK" : "Not Found", body.Length);
			byte[] h = Encoding.ASCII.GetBytes(head);
			s.Write(h, 0, h.Length);
			s.Write(body, 0, body.Length);
		}
	}

	byte[] Answer(HttpRequest req, ref int status)
	{
		string page = req.Path.Substring(req.Path.LastIndexOf('/') + 1);
		if (httpHandlers.TryGetValue(page, out MethodInfo m))
		{
			object r = m.Invoke(this, new object[] { req });
			return r as byte[] ?? Encoding.UTF8.GetBytes((string)r);
		}
		status = 404;
		return Encoding.UTF8.GetBytes("Not Found");
	}

	void ServeGame(TcpClient tcp)
	{
		Client c = new Client(tcp);
		lock (gate) clients.Add(c);
		while (c.ReadFrame(out uint protocol, out byte[] body))
		{
			lock (gate)
			{
				Received.Add(protocol + " from " + (c.User != null ? c.User.Id : "?"));
				if (tcpHandlers.TryGetValue(protocol, out MethodInfo m))
				{
					try { m.Invoke(this, new object[] { c, body }); }
					catch (TargetInvocationException e) { Console.WriteLine("handler " + protocol + ": " + e.InnerException); }
				}
			}
		}
		lock (gate)
		{
			clients.Remove(c);
			Disconnected(c);
		}
		tcp.Close();
	}

	partial void Disconnected(Client c);

	// Runs a console line: `[Command("name")] string Name(string rest)`; gives what it printed.
	public string Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		if (!commands.TryGetValue(w[0], out MethodInfo m)) return "commands: " + string.Join(", ", commands.Keys.OrderBy(k => k));
		lock (gate) return (string)m.Invoke(this, new object[] { w.Length > 1 ? w[1] : string.Empty });
	}

	// Waits until a frame of the protocol has come, for tests and scripts.
	public bool WaitReceived(uint protocol, int count, TimeSpan timeout)
	{
		DateTime end = DateTime.Now + timeout;
		while (DateTime.Now < end)
		{
			lock (gate) if (Received.Count(r => r.StartsWith(protocol + " ")) >= count) return true;
			System.Threading.Thread.Sleep(20);
		}
		return false;
	}

	// getChatPort2.php: this server's game address, encrypted as TCPIpGet.DC decrypts it (AES-256,
	// CBC, zero IV, PKCS7, base64) with the key line of Resources/ServerKey.txt.
	[Http("getChatPort2.php")]
	string ChatPort(HttpRequest r)
	{
		string key = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "ServerKey.txt"))[0].Trim();
		using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = new byte[16];
			byte[] plain = Encoding.UTF8.GetBytes("127.0.0.1:" + TcpPort);
			return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV));
		}
	}

	[Http("getsetting.php")]
	string Setting(HttpRequest r) { return SettingText; }

	// getip.php: the address the request came from.
	[Http("getip.php")]
	string Ip(HttpRequest r) { return r.RemoteIp; }

	// 97 MSG_CON_CHECK_REQ, the heartbeat: answered with 98.
	[Tcp(97)]
	void ConCheck(Client c, byte[] body) { c.Send(WritePackets.WRITE_MSG_CON_CHECK_ANS(1)); }
}
