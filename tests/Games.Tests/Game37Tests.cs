/*
 * Plays the 37 slot game through a logged-in player against a test server and also checks the
 * result-code parser directly. Enter logs in, opens the first 100-coin room and waits for the
 * Start button, and each test stops the server in a finally block. Count tallies received messages
 * by protocol number under the server's lock; the spin test uses it to confirm play stops, and the
 * money test to count the conversions sent. The last test reads reel arrays from STReelResultCode
 * for a winning code and for an empty one.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The 37 game (Game37): spin and win, money to coin and the menus, from entering a 37 room.
public class Game37Tests
{
	// From the launch into the first 37 room of the first category (stake 100).
	static PlayerRun Enter(GameServer server)
	{
		PlayerRun player = new PlayerRun(server);
		player.Login();
		player.EnterRoom("Press37GameRoom", "[Text] \"100 coin\"", "Game37");
		Assert.True(player.WaitFor("Canvas/UI/Buttons/SpinButton/Text [Text] \"Start\""), player.Output);
		return player;
	}

	static int Count(GameServer server, uint protocol)
	{
		// Each message starts with its protocol number and a space, so 404 does not also match
		// 4040.
		lock (server.Received) return server.Received.Count(r => r.StartsWith(protocol + " "));
	}

	[Fact]
	public void SpinShowsTheWinAndStopEndsThePlay()
	{
		GameServer server = Play.Server();
		// The first turn gets 010:4:2, a win on the middle row; the dashes give losses to the
		// turns after it.
		server.Command("next37 010:4:2 - - -");     // losses, not draws, for a turn that starts before the stop
		try
		{
			using (PlayerRun player = Enter(server))
			{
				player.Send("press STReelCtrl.PressSpinButton");
				Assert.True(player.WaitFor("\"Stop\""), player.Output);
				Assert.True(player.WaitOutput("GameItem: 010:4:2"), player.Output);
				// The middle line blinks, the win of 100 x 2 counts into the gift: 300 + 200.
				Assert.True(player.WaitFor("Canvas/UI/ResultLine1 [Text] \"Line 2\""), player.Output);
				Assert.True(player.WaitFor("Coins/Multi [Text] \"2\""), player.Output);
				// 300 + 100 x 2 = 500.
				Assert.True(player.WaitFor("Coins/Gift [Text] \"500\""), player.Output);
				// Play goes on by itself: the next turn is a loss.
				Assert.True(server.WaitReceived(404, 2, TimeSpan.FromSeconds(30)), player.Output);
				// Two turns of 100 each: 5,000 − 200 = 4,800.
				Assert.True(player.WaitFor("Coins/Coin [Text] \"4,800\""), player.Output);
				player.Send("press STReelCtrl.PressSpinButton");
				Assert.True(player.WaitFor("\"Start\""), player.Output);
				// The first sleep lets a turn started before the stop finish; the count must then
				// stay the same for six seconds.
				Thread.Sleep(2000);
				int turns = Count(server, 404);
				Thread.Sleep(6000);
				Assert.Equal(turns, Count(server, 404));
				// Each turn took the stake of 100 from the coin.
				Assert.Equal(5000 - 100 * turns, server.Users["user01"].Coin);
				Assert.EndsWith("|200", server.Rooms.Single(r => r.Holder != null).Wins.Last());
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void MoneyToCoinMovesWhatTheUserHas()
	{
		GameServer server = Play.Server();
		try
		{
			using (PlayerRun player = Enter(server))
			{
				player.Send("press STReelCtrl.PressMoneyToCoin100");
				// 5,000 + 100 coin; then 1,000 more leaves money 20,000 − 1,100 = 18,900.
				Assert.True(player.WaitFor("Coins/Coin [Text] \"5,100\""), player.Output);
				player.Send("press STReelCtrl.PressMoneyToCoin1000");
				Assert.True(player.WaitFor("Coins/Money [Text] \"18,900\""), player.Output);
				player.Send("press STReelCtrl.PressMoneyToCoinAllin");
				// All in moves the remaining 18,900: coin 6,100 + 18,900 = 25,000.
				Assert.True(player.WaitFor("Coins/Coin [Text] \"25,000\""), player.Output);
				Assert.True(player.WaitFor("Coins/Money [Text] \"0\""), player.Output);
				// With no money left the buttons send nothing.
				player.Send("press STReelCtrl.PressMoneyToCoin100");
				player.Send("press STReelCtrl.PressMoneyToCoinAllin");
				player.Send("wait 2");
				Assert.True(player.WaitFor("Coins/Coin [Text] \"25,000\""), player.Output);
				// Only the three conversions reached the server.
				Assert.Equal(3, Count(server, 72));
				Assert.Equal(25000, server.Users["user01"].Coin);
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void SubMenuTogglesAndMainMenuOpensTheExitPanel()
	{
		GameServer server = Play.Server();
		try
		{
			using (PlayerRun player = Enter(server))
			{
				player.Send("press STReelCtrl.PressSubMenu");
				Assert.True(player.WaitFor("SubMenu/MainMenuButton"), player.Output);
				player.Send("press STReelCtrl.PressSubMenu");
				// The second press hides the menu, so this wait must time out after 2 seconds.
				Assert.False(player.WaitFor("SubMenu/MainMenuButton", 2), player.Output);
				player.Send("press STReelCtrl.PressSubMenu");
				player.Send("press STReelCtrl.PressMainMenu");
				Assert.True(player.WaitFor("Leave the room?"), player.Output);
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void NoCoinOpensTheCoinExchangeWhenThereIsABonus()
	{
		GameServer server = Play.Server();
		// 50 coin is below the stake of 100.
		server.Users["user01"].Coin = 50;
		try
		{
			using (PlayerRun player = Enter(server))
			{
				player.Send("press STReelCtrl.PressSpinButton");
				Assert.True(player.WaitFor("CoinChange/Panel/Gift [Text] \"300\""), player.Output);
				Assert.True(player.WaitFor("CoinChange/Panel/Coin [Text] \"50\""), player.Output);
				Assert.Equal(50, server.Users["user01"].Coin);
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void ResultCodeGivesTheItemsRowsAndMultiplier()
	{
		STReelResultCode code = new GameObject("ReelCtrl").AddComponent<STReelResultCode>();
		bool top, middle, bottom;
		// For 101:4:2, the first part sets which rows win, top and bottom here, 4 is the item and
		// 2 the multiplier in reel[0].
		int[] reel = code.GetReelArray("101:4:2", out top, out middle, out bottom);
		Assert.True(top && !middle && bottom);
		Assert.Equal(2, reel[0]);
		// The top row fills indices 2 to 5 and the bottom row 10 to 13 with item 4.
		Assert.Equal(new[] { 4, 4, 4, 4 }, reel.Skip(2).Take(4));
		Assert.Equal(new[] { 4, 4, 4, 4 }, reel.Skip(10).Take(4));
		// The middle row, indices 6 to 9, does not win, so its ends differ.
		Assert.NotEqual(reel[6], reel[9]);
		Assert.Equal(4, code.getSound("101:4:2"));
		for (int i = 0; i < 50; i++)
		{
			// An empty code gives random reels, so the checks repeat 50 times.
			reel = code.GetReelArray(string.Empty, out top, out middle, out bottom);
			Assert.False(top || middle || bottom);
			Assert.Equal(1, reel[0]);
			// Each row's first and last items differ, so no row wins by chance.
			for (int r = 0; r < 3; r++) Assert.NotEqual(reel[2 + r * 4], reel[5 + r * 4]);
			Assert.True(reel.Skip(2).All(n => n >= 0 && n <= 10));
		}
		Assert.Equal(-1, code.getSound(string.Empty));
	}
}
