using System;
using System.Linq;
using Xunit;

// In both games: coin exchange, chat and notices, leaving the room, quitting.
public class PlayTests
{
	static void Run(Action<GameServer> setup, Action<GameServer, PlayerRun> body)
	{
		GameServer server = Play.Server();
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

	static bool Asked(GameServer server, string page)
	{
		return server.Requests.ToArray().Any(r => r.Contains(page));
	}

	[Fact]
	public void QuittingFromTheLobbyOnlyLogsOut()
	{
		Run(null, (server, player) =>
		{
			player.Send("quit");
			Assert.True(player.WaitExit(), player.Output);
			Assert.True(Asked(server, "logout.php?user_id=user01"), player.Output);
			Assert.False(Asked(server, "room_out.php"));
			Assert.Null(server.Users["user01"].Connection);
		});
	}
}
