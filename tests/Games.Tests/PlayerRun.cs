using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

// The player as a user runs it: its own process, with HTTP_PROXY pointing at the server
// stand-in, commands typed into its standard input and its output read back.
public sealed class PlayerRun : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	public readonly string Prefs;

	public PlayerRun(GameServer server, string scene = "Start", float speed = 4, string prefs = null, System.Collections.Generic.IDictionary<string, string> env = null)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = Path.GetTempPath()
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		info.ArgumentList.Add("--scene");
		info.ArgumentList.Add(scene);
		info.ArgumentList.Add("--speed");
		info.ArgumentList.Add(speed.ToString(System.Globalization.CultureInfo.InvariantCulture));
		string proxy = "http://127.0.0.1:" + server.WebPort;
		info.Environment["HTTP_PROXY"] = proxy;
		info.Environment["http_proxy"] = proxy;
		info.Environment.Remove("NO_PROXY");
		info.Environment.Remove("no_proxy");
		info.Environment["PLAYERPREFS_FILE"] = Prefs;
		if (env != null) foreach (System.Collections.Generic.KeyValuePair<string, string> e in env) info.Environment[e.Key] = e.Value;
		process = Process.Start(info);
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	public string Output { get { lock (output) return output.ToString(); } }

	public void Send(string command)
	{
		process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
	}

	// True when TEXT shows on the screen (a text, input field, button or IMGUI item) in time.
	public bool WaitFor(string text, double seconds = 20)
	{
		int from = Output.Length;
		Send("waitfor " + text + " " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		DateTime end = DateTime.Now + TimeSpan.FromSeconds(seconds + 10);
		while (DateTime.Now < end && !process.HasExited)
		{
			string o = "\n" + Output.Substring(from);
			if (o.Contains("\nnot found: " + text)) return false;
			if (o.Contains("\nfound: " + text)) return true;
			Thread.Sleep(20);
		}
		return false;
	}

	// Waits until the output has the text (a log line or what a command printed).
	public bool WaitOutput(string text, double seconds = 20)
	{
		DateTime end = DateTime.Now + TimeSpan.FromSeconds(seconds);
		while (DateTime.Now < end)
		{
			if (Output.Contains(text)) return true;
			if (process.HasExited) return Output.Contains(text);
			Thread.Sleep(20);
		}
		return false;
	}

	// What press COMMAND printed after "=> ".
	public string Press(string command)
	{
		int from = Output.Length;
		Send("press " + command);
		DateTime end = DateTime.Now.AddSeconds(30);
		while (DateTime.Now < end)
		{
			string o = Output.Substring(from);
			int i = o.IndexOf("=> "), n = i < 0 ? -1 : o.IndexOf('\n', i);
			if (n > 0) return o.Substring(i + 3, n - i - 3).TrimEnd('\r');
			Thread.Sleep(20);
		}
		Xunit.Assert.Fail(Output);
		return null;
	}

	// Presses until the answer holds TEXT.
	public string Until(string command, string text)
	{
		for (int i = 0; i < 40; i++)
		{
			string r = Press(command);
			if (r.Contains(text)) return r;
			Thread.Sleep(250);
		}
		Xunit.Assert.Fail(Output);
		return null;
	}

	public bool WaitExit(double seconds = 20) { return process.WaitForExit((int)(seconds * 1000)); }

	public void Dispose()
	{
		if (!process.HasExited) process.Kill(true);
		process.Dispose();
		File.Delete(Prefs);
	}
}

public static class Play
{
	// A server stand-in on free loopback ports with one user (coin and money to play with).
	public static GameServer Server(string id = "user01", string password = "pass01", string nick = "Tester")
	{
		GameServer server = new GameServer();
		server.Start(0, 0);
		User u = server.AddUser(id, password, nick);
		u.Coin = 5000;
		u.Money = 20000;
		u.Gift = 300;
		return server;
	}

	// A server set up by the test, the player logged in, then the test's steps.
	public static void LoggedIn(Action<GameServer> setup, Action<GameServer, PlayerRun> body)
	{
		GameServer server = Server();
		setup?.Invoke(server);
		try
		{
			using (PlayerRun player = new PlayerRun(server))
			{
				player.Login();
				body(server, player);
			}
		}
		finally { server.Stop(); }
	}

	// Sends the command until TEXT shows (a press or click during a list read is dropped).
	public static void SendUntil(this PlayerRun player, string command, string text)
	{
		for (int i = 0; i < 3; i++)
		{
			player.Send(command);
			if (player.WaitFor(text, 10)) return;
		}
		Xunit.Assert.Fail(player.Output);
	}

	// From the lobby into the first room of a list (LISTED, if given, shows once the list is there;
	// the room is clicked until its dialog shows).
	public static void EnterRoom(this PlayerRun player, string list, string listed, string scene, double seconds = 20)
	{
		player.Send("press LobbyMain." + list);
		if (listed != null) Xunit.Assert.True(player.WaitFor(listed), player.Output);
		player.SendUntil("click Canvas/Main/Room(Clone)[0]/Button", "Canvas/LotteryDlg/ButtonGame");
		player.Send("press LobbyRoomLotteryDlg.PressGame");
		Xunit.Assert.True(player.WaitFor("scene: " + scene, seconds), player.Output);
	}

	// From the launch to the main lobby, as the user types it.
	public static void Login(this PlayerRun player, string id = "user01", string password = "pass01")
	{
		Xunit.Assert.True(player.WaitFor("Version 1.7.1"), player.Output);
		player.Send("type Canvas/Main/inputId " + id);
		player.Send("type Canvas/Main/inputPass " + password);
		player.Send("press LobbyLogin.PressLogin");
		Xunit.Assert.True(player.WaitFor("scene: LobbyMain"), player.Output);
	}
}
