using System;
using Xunit;

// From the launch to the login screen.
public class BootTests
{
	[Fact]
	public void StartReachesTheLoginScreenAndKeepsTheHeartbeat()
	{
		GameServer server = new GameServer();
		server.Start(0, 0);
		try
		{
			using (PlayerRun player = new PlayerRun(server))
			{
				Assert.True(player.WaitFor("Version 1.7.1"), player.Output);
				Assert.True(player.WaitFor(server.SettingText), player.Output);
				// 97 goes out at once and every 3 s after; each 98 reaches the TCPPacket components.
				Assert.True(server.WaitReceived(97, 2, TimeSpan.FromSeconds(10)), player.Output);
				Assert.True(player.WaitOutput("proto:98"), player.Output);
			}
		}
		finally { server.Stop(); }
	}

	// The game server down, or the web server too (no address to connect to).
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ServerDownEndsInNetErrorAndQuits(bool webToo)
	{
		GameServer server = new GameServer();
		server.Start(0, 0);
		if (webToo) server.Stop();
		else server.StopGame();
		try
		{
			// NetError quits 3 s after it shows: at speed 4 that is 0.75 s, less than a busy machine
			// may take to read the first command, so this run keeps the real clock.
			using (PlayerRun player = new PlayerRun(server, speed: 1))
			{
				Assert.True(player.WaitFor("scene: NetError"), player.Output);
				Assert.True(player.WaitExit(), player.Output);
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void LostConnectionEndsInNetErrorAndQuits()
	{
		GameServer server = new GameServer();
		server.Start(0, 0);
		try
		{
			using (PlayerRun player = new PlayerRun(server))
			{
				Assert.True(player.WaitFor("Version 1.7.1"), player.Output);
				server.StopGame();
				Assert.True(player.WaitFor("scene: NetError"), player.Output);
				Assert.True(player.WaitExit(), player.Output);
			}
		}
		finally { server.Stop(); }
	}
}
