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

	static void See(PlayerRun player, string text, double seconds = 20) { Assert.True(player.WaitFor(text, seconds), player.Output); }

	static bool Asked(GameServer server, string page) { return server.Requests.ToArray().Any(r => r.Contains(page)); }

	// From the lobby into the first room of the list (a click during a list read is dropped).
	static void Enter(PlayerRun player, string list, string listed, string scene)
	{
		player.Send("press LobbyMain." + list);
		See(player, listed);
		for (int i = 0; i < 3; i++)
		{
			player.Send("click Canvas/Main/Room(Clone)[0]/Button");
			if (player.WaitFor("Canvas/LotteryDlg/ButtonGame", 10)) break;
		}
		player.Send("press LobbyRoomLotteryDlg.PressGame");
		See(player, "scene: " + scene);
	}

	static void Enter37(PlayerRun player)
	{
		Enter(player, "Press37GameRoom", "[Text] \"100 coin\"", "Game37");
		See(player, "SpinButton/Text [Text] \"Start\"");
	}

	static void Off(PlayerRun player, string handler)
	{
		player.Send("press " + handler);
		Assert.True(player.WaitOutput("button " + handler + " is off"), player.Output);
	}

	[Fact]
	public void GiftToCoin()
	{
		Run(null, (server, player) =>
		{
			User u = server.Users["user01"];
			Enter37(player);
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressChangeCoin");
			See(player, "CoinChange/Panel/Gift [Text] \"300\"");
			player.Send("press UICoinChange.Press100");
			See(player, "CoinChange/Panel/Coin [Text] \"5,100\"");
			player.Send("press UICoinChange.PressOK");
			See(player, "Coins/Coin [Text] \"5,100\"");
			See(player, "Coins/Gift [Text] \"200\"");
			Assert.Equal((200, 5100), (u.Gift, u.Coin));
			Off(player, "UICoinChange.PressOK");
			player.Send("press STReelCtrl.PressChangeCoin");
			player.Send("press UICoinChange.PressCancel");
			Off(player, "UICoinChange.Press1000");
		});
	}

	[Fact]
	public void Chat()
	{
		Run(null, (server, player) =>
		{
			Enter37(player);
			player.Send("press YUIChatBox.PressChatOpen");
			See(player, "Canvas/Chat/Window [RectTransform] 280x216 at 456,-80");
			player.Send("gui YUIChatBox 0 hi all");
			player.Send("key Return");
			See(player, "[GUI Label] \"Tester : hi all\"");
			server.Command("say hello");
			See(player, "[GUI Label] \"운영자 : hello\"");
			server.Command("tell user01 0 hidden");
			server.Command("tell user01 1 shown");
			See(player, "[GUI Label] \"운영자 : shown\"");
			Assert.DoesNotContain("hidden", player.Output);
			server.Command("chatid user01 7");
			player.Send("wait 1");
			player.Send("gui YUIChatBox 0 again");
			player.Send("guiclick YUIChatBox 0");
			See(player, "[GUI Label] \"Tester : again\"");
			S_MSG_PT_GAME_CHAT_USER line = server.ChatLines.Last();
			Assert.Equal(("Tester", "again", 0, 0, 7), (line.who, line.str, (int)line.room, (int)line.flag, (int)line.p2pid));
			player.Send("press YUIChatBox.PressChatOpen");
			See(player, "Canvas/Chat/Window [RectTransform] 280x216 at 746,-80");
		});
	}

	[Fact]
	public void ServerNotices()
	{
		Run(null, (server, player) =>
		{
			User u = server.Users["user01"];
			Enter37(player);
			server.Command("status user01 memo=line one$$line two");
			See(player, "NoticeMsg/Text [Text] \"line one");
			player.Send("show");
			Assert.True(player.WaitOutput("NoticeMsg/Text [Text] \"line one\nline two\""), player.Output);
			u.Money += 1000;
			u.Coin += 500;
			server.NotifyCharge(u);
			See(player, "Coins/Money [Text] \"21,000\"");
			See(player, "Coins/Coin [Text] \"5,500\"");
			server.Command("status user01 status=1");
			See(player, "scene: NetError");
		});
	}

	[Fact]
	public void LeavingTheRoom()
	{
		Run(null, (server, player) =>
		{
			Enter37(player);
			Room room = server.Rooms.Single(r => r.Holder != null);
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressMainMenu");
			See(player, "ExitPanel/Main/ButtonExit");
			player.Send("press UIExitPanel.PressCancel");
			Off(player, "UIExitPanel.PressExit");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");
			Assert.True(server.WaitReceived(402, 1, TimeSpan.FromSeconds(20)), player.Output);
			Assert.True(Asked(server, "37room_out.php?user_id=user01&room_id=" + room.Id + "&yeyak=0"));
			Assert.Null(room.Holder);
			// Free again in the list; a reserved exit keeps it, and the list goes back in at once.
			Enter37(player);
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressReservedExit");
			See(player, "scene: LobbyMain");
			Assert.True(room.Reserved && room.Holder == server.Users["user01"]);
			player.Send("press LobbyMain.Press37GameRoom");
			See(player, "scene: Game37");
			Assert.False(room.Reserved);
		});
	}

	[Fact]
	public void QuittingFromARoomLeavesItAndLogsOut()
	{
		Run(null, (server, player) =>
		{
			Enter37(player);
			Room room = server.Rooms.Single(r => r.Holder != null);
			player.Send("quit");
			Assert.True(player.WaitExit(), player.Output);
			Assert.True(Asked(server, "37room_out.php?user_id=user01&room_id=" + room.Id + "&yeyak=0"), player.Output);
			Assert.True(Asked(server, "logout.php?user_id=user01"));
			Assert.Null(room.Holder);
			Assert.Null(server.Users["user01"].Connection);
		});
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
