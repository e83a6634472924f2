// Stand-in for the game's servers, started on its own: `dotnet run --project stubs/GameServer --
// [--web PORT] [--tcp PORT] [--stream PORT] [--user ID:PASSWORD[:NICK[:COIN[:MONEY[:VIP[:TYPE]]]]]]...`
// (also GAME_WEB_PORT, GAME_TCP_PORT and GAME_STREAM_PORT, the webcam stream server, 3000 unless
// set; 0 takes a free port) and the bundle settings of Bundles.cs. It prints the ports it took,
// runs the commands typed at its console (see the README) and runs until it is stopped.
// `--notice TITLE|TEXT[|IMAGE]` adds a notice, as the console's `notice` does.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int web = Setting(args, "--web", "GAME_WEB_PORT", 8080);
		int tcp = Setting(args, "--tcp", "GAME_TCP_PORT", 9000);
		int stream = Setting(args, "--stream", "GAME_STREAM_PORT", 3000);
		GameServer server = new GameServer();
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--notice") server.Command("notice " + args[i + 1]);
		server.UserSettings(args);
		server.BundleSettings(args);
		server.Start(web, tcp);
		server.StartStream(stream);
		Console.WriteLine("web 127.0.0.1:" + server.WebPort + " tcp 127.0.0.1:" + server.TcpPort + " stream 127.0.0.1:" + server.StreamPort);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0) Console.WriteLine(server.Command(line));
		Thread.Sleep(Timeout.Infinite);
	}

	static int Setting(string[] args, string name, string env, int fallback)
	{
		int i = Array.IndexOf(args, name);
		if (i >= 0 && i + 1 < args.Length) return int.Parse(args[i + 1]);
		string e = Environment.GetEnvironmentVariable(env);
		return e != null ? int.Parse(e) : fallback;
	}
}
