using System;
using System.Linq;
using Xunit;

// In both games: coin exchange, chat and notices, leaving the room, quitting.
public class PlayTests
{
	/// <summary>
	/// Every test goes through here, so the server is stopped and the player process killed even
	/// when an assertion inside the body throws.
	/// </summary>
	static void Run(Action<GameServer> setup, Action<GameServer, PlayerRun> body) { Play.LoggedIn(setup, body); }

	/// <summary>
	/// Fails with the whole player output as the message, so a failed wait prints everything the
	/// player logged up to then.
	/// </summary>
	static void See(PlayerRun player, string text, double seconds = 20) { Assert.True(player.WaitFor(text, seconds), player.Output); }

	static bool Asked(GameServer server, string page) { return server.Requests.ToArray().Any(r => r.Contains(page)); }

	/// <summary>
	/// Lobby to the 37 game: the 100 coin stake label shows that the room list arrived before a
	/// room is clicked, and the Start label on the spin button shows that the scene is ready for
	/// presses.
	/// </summary>
	static void Enter37(PlayerRun player)
	{
		player.EnterRoom("Press37GameRoom", "[Text] \"100 coin\"", "Game37");
		See(player, "SpinButton/Text [Text] \"Start\"");
	}

	/// <summary>
	/// Lobby to the fruit game: the 30 label shows the list is there, and PUSH BET on the win text
	/// shows the game is ready.
	/// </summary>
	static void EnterCherry(PlayerRun player)
	{
		player.EnterRoom("PressGameRoom", "[Text] \"30\"", "CherryGame");
		See(player, "Canvas/Game/Win [Text] \"PUSH BET\"");
	}

	// What show prints now.
	static string Screen(PlayerRun player)
	{
		// Output only grows by appending, so its length before the show marks where this dump
		// starts.
		int from = player.Output.Length;
		player.Send("show");
		// The wait result is ignored; the wait only gives the dump time to arrive, and whatever
		// printed by then is returned.
		player.WaitFor("end of show", 0.1);
		return player.Output.Substring(from);
	}

	/// <summary>
	/// Asserts the press was refused: the player prints that the handler's button is off instead of
	/// running it, which these tests use to prove a dialog or panel is closed.
	/// </summary>
	static void Off(PlayerRun player, string handler)
	{
		player.Send("press " + handler);
		Assert.True(player.WaitOutput("button " + handler + " is off"), player.Output);
	}

	[Fact]
	public void MoneyToCoinInTheFruitGame()
	{
		Run(null, (server, player) =>
		{
			EnterCherry(player);
			// Money to coin one to one: 5,000 + 100 = 5,100 coin and 20,000 − 100 = 19,900 money.
			player.Send("press FSlotsCtrl.PressMoneyToCoin100");
			See(player, "Canvas/Game/Coin [Text] \"5,100\"");
			See(player, "Canvas/Game [AudioSource volume 1] \"insertCoin\"");
			// 19,900 − 1,000 = 18,900 money, and coin rises to 6,100.
			player.Send("press FSlotsCtrl.PressMoneyToCoin1000");
			See(player, "Canvas/Game/Money [Text] \"18,900\"");
			// All in moves the remaining 18,900: 6,100 + 18,900 = 25,000 coin and 0 money.
			player.Send("press FSlotsCtrl.PressMoneyToCoinAllin");
			See(player, "Canvas/Game/Coin [Text] \"25,000\"");
			See(player, "Canvas/Game/Money [Text] \"0\"");
			// With no money left the client sends nothing.
			player.Send("press FSlotsCtrl.PressMoneyToCoin100");
			player.Send("wait 2");
			See(player, "Canvas/Game/Coin [Text] \"25,000\"");
			// Exactly three exchange requests with protocol 72 reached the server, one for each
			// press that had money behind it.
			Assert.Equal(3, server.Received.ToArray().Count(r => r.StartsWith("72 ")));
			Assert.Equal((25000, 0), (server.Users["user01"].Coin, server.Users["user01"].Money));
		});
	}

	[Fact]
	public void GiftToCoinInBothGames()
	{
		Run(null, (server, player) =>
		{
			// The same User object the server updates, read by the assertions in both halves.
			User u = server.Users["user01"];
			Enter37(player);
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressChangeCoin");
			See(player, "CoinChange/Panel/Gift [Text] \"300\"");
			// 100 of the 300 gift: 5,000 + 100 = 5,100 coin, with 200 gift left.
			player.Send("press UICoinChange.Press100");
			See(player, "CoinChange/Panel/Coin [Text] \"5,100\"");
			player.Send("press UICoinChange.PressOK");
			See(player, "Coins/Coin [Text] \"5,100\"");
			See(player, "Coins/Gift [Text] \"200\"");
			Assert.Equal((200, 5100), (u.Gift, u.Coin));
			// After OK the dialog is closed, so its OK press is refused.
			Off(player, "UICoinChange.PressOK");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");

			EnterCherry(player);
			player.Send("press FSlotsCtrl.PressChangeCoin");
			See(player, "CoinChange/Panel/Gift [Text] \"200\"");
			// All in takes the 200 gift left over from the 37 room: 5,100 + 200 = 5,300 coin, 0
			// gift.
			player.Send("press UICoinChange.PressAllin");
			See(player, "CoinChange/Panel/Coin [Text] \"5,300\"");
			player.Send("press UICoinChange.PressOK");
			See(player, "Canvas/Game/Coin [Text] \"5,300\"");
			See(player, "Canvas/Game/Bonus [Text] \"0\"");
			Assert.Equal((0, 5300), (u.Gift, u.Coin));
			player.Send("press FSlotsCtrl.PressChangeCoin");
			// Cancel closes the dialog as well, so any of its buttons is off.
			player.Send("press UICoinChange.PressCancel");
			Off(player, "UICoinChange.Press1000");
		});
	}

	[Fact]
	public void ChatInBothGames()
	{
		Run(null, (server, player) =>
		{
			Enter37(player);
			player.Send("press YUIChatBox.PressChatOpen");
			// The first open places the window at x 456; the second press further down moves it to
			// x 746.
			See(player, "Canvas/Chat/Window [RectTransform] 280x216 at 456,-80");
			player.Send("gui YUIChatBox 0 hi all");
			player.Send("key Return");
			See(player, "[GUI Label] \"Tester : hi all\"");
			// Lines from the server's say command show under the server's fixed sender name rather
			// than a player's nick.
			server.Command("say hello");
			See(player, "[GUI Label] \"운영자 : hello\"");
			// Of the two tell lines, the one sent with 0 never reaches the screen and the one sent
			// with 1 does. The check for hidden runs only after shown has drawn, so the earlier
			// line has had its chance to appear.
			server.Command("tell user01 0 hidden");
			server.Command("tell user01 1 shown");
			See(player, "[GUI Label] \"운영자 : shown\"");
			Assert.DoesNotContain("hidden", player.Output);
			// Until polls the client's p2pid until it reads 7, so the next chat line is built with
			// the new id.
			server.Command("chatid user01 7");
			player.Until("MyInfo.p2pid", "7");
			player.Send("gui YUIChatBox 0 again");
			// This line is sent by clicking GUI item 0 instead of pressing the Return key.
			player.Send("guiclick YUIChatBox 0");
			See(player, "[GUI Label] \"Tester : again\"");
			S_MSG_PT_GAME_CHAT_USER line = server.ChatLines.Last();
			// The recorded line carries room 0, flag 0 and the p2pid 7 that was just set.
			Assert.Equal(("Tester", "again", 0, 0, 7), (line.who, line.str, (int)line.room, (int)line.flag, (int)line.p2pid));
			player.Send("press YUIChatBox.PressChatOpen");
			See(player, "Canvas/Chat/Window [RectTransform] 280x216 at 746,-80");
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");

			EnterCherry(player);
			player.Send("press YUIChatBox.PressChatOpen");
			// The fruit game's chat box lives under a different path and opens at x 495.
			See(player, "Canvas/ChatBox/Window [RectTransform] 280x216 at 495,-80");
			server.Command("chatnotice big event");
			See(player, "[GUI Label] \"운영자 : big event\"");
			player.Send("gui YUIChatBox 0 fruit room");
			player.Send("guiclick YUIChatBox 0");
			See(player, "[GUI Label] \"Tester : fruit room\"");
			// In the fruit room the line goes out with p2pid 0, although the 37 room sent 7.
			Assert.Equal(0, server.ChatLines.Last().p2pid);
		});
	}

	// A line written before the chat box first draws is one row; a line that wraps on its last
	// letter keeps that letter, on the next row.
	[Fact]
	public void ChatLinesKeepEveryLetter()
	{
		Run(null, (server, player) =>
		{
			// EnterRoom is not used here because it waits for the scene before returning. This
			// test has to queue its line in the player's input before the first frame draws.
			player.Send("press LobbyMain.Press37GameRoom");
			See(player, "[Text] \"100 coin\"");
			player.SendUntil("click Canvas/Main/Room(Clone)[0]/Button", "Canvas/LotteryDlg/ButtonGame");
			player.Send("press LobbyRoomLotteryDlg.PressGame");
			// The line goes in the game's first frame, before its first drawing.
			player.Send("waitfor scene: Game37 20");
			player.Send("press YUIChatBox.WriteSelf 2 코인충전5,000");
			See(player, "[GUI Label] \"코인충전5,000\"");
			player.Send("gui YUIChatBox 0 abcdefghijklmn");
			player.Send("key Return");
			// Fourteen letters: the row ends at m, and n wraps to a row of its own instead of
			// being dropped.
			See(player, "[GUI Label] \"Tester : abcdefghijklm\"");
			See(player, "[GUI Label] \"n\"");
		});
	}

	[Fact]
	public void ChatDisabledShowsTheLocalLine()
	{
		Run(null, (server, player) =>
		{
			EnterCherry(player);
			// The client logs is_say=0 as a status line. Waiting for that line makes sure chat is
			// already off before the text is typed.
			server.Command("status user01 is_say=0");
			Assert.True(player.WaitOutput("Msg Status:0,0"), player.Output);
			player.Send("gui YUIChatBox 0 let me talk");
			player.Send("key Return");
			// The line is wider than the window: its first row.
			See(player, "[GUI Label] \"Tester : 본 회원은");
			// Nothing went to the server; the line is shown only locally.
			Assert.Empty(server.ChatLines);
		});
	}

	[Fact]
	public void WinTickerInTheFruitGame()
	{
		// With a ticker threshold of 10 and a popup threshold of 1000, a win of 10 reaches only
		// the ticker, while a win of 2000 also pops up.
		Run(s => { s.TickerScore = 10; s.PopupScore = 1000; }, (server, player) =>
		{
			EnterCherry(player);
			player.Send("press BetSlotsCtrl.PressBet");
			See(player, "Canvas/BetSlots/Text [Text] \"8\"");
			// Fixes user01's next draw so the spin's win is known in advance.
			server.Command("cherrydraw user01 2,3,4,1,1,1,5,6,8");
			player.Send("click Canvas/Game/ButtonStart");
			// The player's own win of 10 goes to the ticker, not popped up.
			See(player, "UIChatBox [GUI Label] \"10점 당첨\"");
			See(player, "UIChatBox [GUI Label] \"1번방\"");
			// Screen reads the current dump, so this absence means no popup is open at this
			// moment.
			Assert.DoesNotContain("Popup/Text0", Screen(player));
			// Another player's big win pops up with its fruit for 3 s.
			server.WinTicker(server.FindRoom(2), server.AddUser("user02", "pass02", "Other"), 2000, 3);
			See(player, "UIChatBox/Popup/Text0 [Text] \"2 Other님 \"");
			string screen = Screen(player);
			Assert.Contains("UIChatBox/Popup/Text1 [Text] \"2000점 당첨\"", screen);
			Assert.Contains("UIChatBox/Popup/Image [Image] \"fruit3\"", screen);
			Assert.Contains("UIChatBox [GUI Label] \"2번방\"", screen);
			// Four seconds outlasts the 3 second popup.
			player.Send("wait 4");
			Assert.DoesNotContain("Popup/Text0", Screen(player));
		});
	}

	[Fact]
	public void A37WinReachesTheTickerWithItsIcon()
	{
		// Before anyone connects, user02 gets 1,000 coin to spin with and the next 37 result is
		// fixed; the ticker threshold is 100.
		Run(s => { s.TickerScore = 100; s.AddUser("user02", "pass02", "Other").Coin = 1000; s.Command("next37 010:4:2"); }, (server, player) =>
		{
			EnterCherry(player);
			// A second player process; disposing it kills the process and deletes its prefs file.
			using (PlayerRun other = new PlayerRun(server))
			{
				other.Login("user02", "pass02");
				Enter37(other);
				other.Send("press STReelCtrl.PressSpinButton");
				// user01 sits in the fruit game yet sees the 37 win of 200, which is over the
				// threshold of 100. Both players' outputs go into the failure message.
				Assert.True(player.WaitFor("UIChatBox [GUI Label] \"200점 당첨\""), player.Output + other.Output);
				Assert.Contains("UIChatBox [GUI Texture] \"gameTypeImg1\"", Screen(player));
			}
		});
	}

	[Fact]
	public void ServerNoticesInBothGames()
	{
		Run(null, (server, player) =>
		{
			User u = server.Users["user01"];
			Enter37(player);
			// The memo's $$ shows as a line break. See waits on the first row only, then Screen
			// checks the whole text with the newline.
			server.Command("status user01 memo=line one$$line two");
			See(player, "NoticeMsg/Text [Text] \"line one");
			Assert.Contains("NoticeMsg/Text [Text] \"line one\nline two\"", Screen(player));
			// A charge adds to money: 20,000 + 1,000 = 21,000.
			server.Command("charge user01 1000");
			See(player, "Coins/Money [Text] \"21,000\"");
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");

			EnterCherry(player);
			server.Command("status user01 memo=fruit notice");
			See(player, "CherryMasterMgr/NoticeMsg/Text [Text] \"fruit notice\"");
			// Coin is changed on the server only and then pushed: 5,000 + 500 = 5,500, with money
			// still at 21,000 from the charge.
			u.Coin += 500;
			server.NotifyCharge(u);
			See(player, "Canvas/Game/Coin [Text] \"5,500\"");
			See(player, "Canvas/Game/Money [Text] \"21,000\"");
			// status=1 sends the client to its NetError scene.
			server.Command("status user01 status=1");
			See(player, "scene: NetError");
		});
	}

	[Fact]
	public void LeavingTheRoomInBothGames()
	{
		Run(null, (server, player) =>
		{
			Enter37(player);
			// The one room with a holder is the one just entered.
			Room room = server.Rooms.Single(r => r.Holder != null);
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressMainMenu");
			See(player, "ExitPanel/Main/ButtonExit");
			// Cancel closes the exit panel, so its Exit press is refused.
			player.Send("press UIExitPanel.PressCancel");
			Off(player, "UIExitPanel.PressExit");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");
			// The 37 exit sends protocol 402 and the web room-out request with yeyak=0, and the
			// server frees the room.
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
			player.Send("press STReelCtrl.PressSubMenu");
			player.Send("press STReelCtrl.PressMainMenu");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");

			EnterCherry(player);
			// Looked up again because the fruit game takes a room of its own.
			room = server.Rooms.Single(r => r.Holder != null);
			player.Send("press CherryMasterMgr.PressGoLobby");
			player.Send("press UIExitPanel.PressExit");
			See(player, "scene: LobbyMain");
			// The fruit exit uses protocol 28 and room_out.php without the 37 prefix.
			Assert.True(server.WaitReceived(28, 1, TimeSpan.FromSeconds(20)), player.Output);
			Assert.True(Asked(server, "room_out.php?user_id=user01&room_id=" + room.Id + "&yeyak=0"));
			Assert.Null(room.Holder);
			EnterCherry(player);
		});
	}

	[Fact]
	public void QuittingFromARoomLeavesItAndLogsOut()
	{
		Run(null, (server, player) =>
		{
			Enter37(player);
			Room room = server.Rooms.Single(r => r.Holder != null);
			// Quitting from a room sends both the room-out request and the logout request, and the
			// server drops the user's connection.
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
			// From the lobby no room-out request of either kind goes out, since room_out.php also
			// matches 37room_out.php.
			Assert.False(Asked(server, "room_out.php"));
			Assert.Null(server.Users["user01"].Connection);
		});
	}

	[Fact]
	public void RunningMessage()
	{
		Run(null, (server, player) =>
		{
			EnterCherry(player);
			// Nothing in the client sets SpinCodePack.running, so the push panel stays hidden.
			Assert.DoesNotContain("RunMsg/pushPanel", Screen(player));
			player.Send("press UIRunMsg.OpenWindow");
			See(player, "Canvas/RunMsg/Msg/Text");
			player.Send("press UIRunMsg.PressClose");
			player.Send("wait 0.5");
			Assert.DoesNotContain("Canvas/RunMsg/Msg/Text", Screen(player));
		});
	}

	[Fact]
	public void RefusedExchangeLeavesTheDialogOpen()
	{
		Run(null, (server, player) =>
		{
			EnterCherry(player);
			// is_gift=0 makes the server refuse the exchange.
			server.Command("status user01 is_gift=0");
			player.Send("press FSlotsCtrl.PressChangeCoin");
			player.Send("press UICoinChange.PressAllin");
			See(player, "CoinChange/Panel/Coin [Text] \"5,300\"");
			player.Send("press UICoinChange.PressOK");
			// The answer (71) is read.
			Assert.True(player.WaitOutput("proto:71" + Environment.NewLine), player.Output);
			// The refusal zeroes the gift shown in the dialog. The game still shows 5,000 coin,
			// and the server keeps 300 gift and 5,000 coin.
			See(player, "CoinChange/Panel/Gift [Text] \"0\"");
			See(player, "Canvas/Game/Coin [Text] \"5,000\"");
			Assert.Equal((300, 5000), (server.Users["user01"].Gift, server.Users["user01"].Coin));
			// While the reels turn the dialog does not open.
			player.Send("press UICoinChange.PressCancel");
			player.Send("press BetSlotsCtrl.PressBet");
			server.Command("cherrydraw user01 1,1,2,3,4,5,6,7,8");
			// The three commands go in one write, so the player runs the change-coin press right
			// after the win text clears, with no round trip to the test.
			player.Send("click Canvas/Game/ButtonStart\nwaitfor Canvas/Game/Win [Text] \"\" 20\npress FSlotsCtrl.PressChangeCoin");
			Off(player, "UICoinChange.Press100");
		});
	}

	[Fact]
	public void ForcedExitLeavesTheRoomLogsOutAndQuits()
	{
		Run(null, (server, player) =>
		{
			EnterCherry(player);
			Room room = server.Rooms.Single(r => r.Holder != null);
			// kick makes the client leave the room, log out and exit on its own, and the wait
			// allows 30 seconds for all three.
			server.Command("kick user01");
			Assert.True(player.WaitExit(30), player.Output);
			Assert.True(Asked(server, "room_out.php?user_id=user01&room_id=" + room.Id + "&yeyak=0"), player.Output);
			// Two logout requests are counted here, where the quit tests look for one.
			Assert.Equal(2, server.Requests.ToArray().Count(r => r.Contains("logout.php?user_id=user01")));
			Assert.Null(room.Holder);
		});
	}
}
