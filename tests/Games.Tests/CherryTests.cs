/*
 * Drives the fruit slot game end to end through a scripted player and a test server, then checks
 * the board's scoring rule directly. Each game test goes through Run, which logs in, picks the VIP
 * or plain room from the user's Vip flag and hands the server and player to the body. Draw queues
 * exact boards at the server so spins are predictable, and See and Got wait on screen text and on
 * counts of received protocol messages. The scoring tests call FSlotsResultCheck.Score with one
 * bet on all eight lines, and the last test builds the Unity objects by hand to check holding.
 */
using System;
using System.Linq;
using Xunit;

// The fruit slot game (CherryGame), from entering a room: bet and spin, take, hold, auto, events
// and the pool, the double-up, coin per reel in VIP rooms, sound; then the board's rule.
public class CherryTests
{
	// Boards (FruitsAttr numbers, row by row) queued at the stand-in for the next turns.
	const string Orange = "2,3,4,1,1,1,5,6,8";      // the middle row of oranges: 10 x the line bet
	/// <summary>
	/// Cells 0 and 1 are both 1, a near miss in the top row, which is what offers the hold buttons
	/// in the hold tests.
	/// </summary>
	const string Lose = "1,1,2,3,4,5,6,7,8";        // nothing; cells 0 and 1 a near miss
	const string Blank = "11,11,11,11,11,11,11,11,11";

	/// <summary>
	/// setup runs before login, so a test can set user fields such as Vip or DoubleRate that the
	/// room choice and the game read; a Vip of 1 picks the VIP room.
	/// </summary>
	static void Run(Action<GameServer> setup, Action<GameServer, PlayerRun> body)
	{
		Play.LoggedIn(setup, (server, player) =>
		{
			player.EnterRoom(server.Users["user01"].Vip == 1 ? "PressGameRoomVIP" : "PressGameRoom", null, "CherryGame", 30);
			body(server, player);
		});
	}

	/// <summary>
	/// Each board becomes one cherrydraw command, sent in the order given, one board per turn.
	/// </summary>
	static void Draw(GameServer server, params string[] boards)
	{
		foreach (string b in boards) server.Command("cherrydraw user01 " + b);
	}

	/// <summary>
	/// Fails with the whole player output as the message, so a timeout shows what the screen
	/// printed.
	/// </summary>
	static void See(PlayerRun player, string text, double seconds = 30)
	{
		Assert.True(player.WaitFor(text, seconds), player.Output);
	}

	/// <summary>
	/// Waits up to 30 seconds until the server has received count messages with the given protocol
	/// number.
	/// </summary>
	static void Got(GameServer server, uint protocol, int count, PlayerRun player)
	{
		Assert.True(server.WaitReceived(protocol, count, TimeSpan.FromSeconds(30)), player.Output);
	}

	[Fact]
	public void BetSpinWinTakeAndLose()
	{
		Run(null, (server, player) =>
		{
			See(player, "Canvas/Game/Win [Text] \"PUSH BET\"");
			// Spinning with no bet sends one protocol 59 message that is refused, and the coin
			// stays at the starting 5,000.
			player.Send("press FSlotsCtrl.PressRunReq");
			Got(server, 59, 1, player);
			// The refusal frees the bet.
			player.Until("BetSlotsCtrl.active", "True");
			See(player, "Canvas/Game/Coin [Text] \"5,000\"");

			player.Send("press BetSlotsCtrl.PressBet");
			// One press of the bet button sets the bet shown as 8, which each spin below takes
			// from the coin.
			See(player, "Canvas/BetSlots/Text [Text] \"8\"");
			// Orange serves this spin and Lose the later spin after the take.
			Draw(server, Orange, Lose);
			player.Send("click Canvas/Game/ButtonStart");
			// Pressed while the spin's answer is pending; the bet text still reads 8 afterwards.
			player.Send("press BetSlotsCtrl.PressBet");     // refused: the turn is asked for
			See(player, "YOU WIN 10");
			// The board: each cell's symbol in view (the strip copy at the row) and the lit row's markers.
			player.Send("show");
			See(player, "Canvas/Game/Slots/Slot5/correntLine/1 [Image] \"line1\"");
			for (int i = 0; i < 9; i++)
				Assert.Matches("Slot" + i + "/parent/SlotPref\\(Clone\\) \\[RectTransform\\] 100x110 at 100,-\\d\\d\\S*\\s+\\S+ \\[Image\\] \"fruit" + Orange[2 * i] + "\"", player.Output);
			See(player, "Canvas/Game/ButtonDoubleUp/Text [Text] \"D-UP\"");
			// 5,000 minus the bet of 8; the win is not yet in the coin or the gift.
			See(player, "Canvas/Game/Coin [Text] \"4,992\"");
			See(player, "Canvas/BetSlots/Text [Text] \"8\"");

			player.Send("press FSlotsCtrl.PressTake");
			// Take sends one protocol 65 message, and the 10 won joins the starting gift of 300 to
			// make 310.
			Got(server, 65, 1, player);
			See(player, "Canvas/Game/Bonus [Text] \"310\"");
			Assert.Equal(310, server.Users["user01"].Gift);

			See(player, "PUSH START");
			player.Send("click Canvas/Game/ButtonStart");
			See(player, "GAME OVER");
			// The losing spin takes another 8: 4,992 − 8 = 4,984.
			Assert.Equal(4984, server.Users["user01"].Coin);
		});
	}

	[Fact]
	public void HoldKeepsTheColumnForTheNextSpin()
	{
		Run(null, (server, player) =>
		{
			player.Send("press BetSlotsCtrl.PressBet");
			// The second board's cells 0, 3 and 6 are zeros because the held column replaces them.
			Draw(server, Lose, "0,1,1,0,8,9,0,2,3");
			player.Send("click Canvas/Game/ButtonStart");
			See(player, "GAME OVER");
			See(player, "Canvas/Game/HoldLinePanel/ButtonHoldLine1");
			player.Send("press FSlotsCtrl.PressHoldLine1");
			player.Send("click Canvas/Game/ButtonStart");
			// Column 0 kept 1, 3, 6: the top row now holds three oranges.
			See(player, "YOU WIN 10");
			// Held cells 0, 3, 6 keep 1, 3 and 6 from Lose and the other six come from the drawn
			// board, giving 1,1,1 / 3,8,9 / 6,2,3.
			Assert.Equal(new[] { 1, 1, 1, 3, 8, 9, 6, 2, 3 }, server.Cherry(server.Users["user01"]).Board);
		});
	}

	[Fact]
	public void AutoTakesWinsAndSpinsOn()
	{
		Run(null, (server, player) =>
		{
			player.Send("press BetSlotsCtrl.PressBet");
			Draw(server, Orange, Lose, Lose);
			// Auto plays the three queued boards without further presses: three protocol 59
			// messages and one 65, the protocol the take sends, for the orange win.
			player.Send("press FSlotsCtrl.PressAuto");
			Got(server, 65, 1, player);
			Got(server, 59, 3, player);
			// A second press turns auto off; the gift of 310 shows the win was taken
			// automatically.
			player.Send("press FSlotsCtrl.PressAuto");
			See(player, "Canvas/Game/Bonus [Text] \"310\"");
			Assert.Equal(310, server.Users["user01"].Gift);
		});
	}

	[Fact]
	public void BellLinesStartTheBellEventWhichTakesThePool()
	{
		Run(null, (server, player) =>
		{
			player.Send("press BetSlotsCtrl.PressBet");
			player.Send("press BetSlotsCtrl.PressBet");
			// Two bell lines start the bell event (two turns); the sevens add 70 x 2 to the pool.
			Draw(server, "4,4,4,4,4,4,8,8,8", Blank, Blank);
			player.Send("click Canvas/Game/ButtonStart");
			// The event's start sends one protocol 69 message.
			Got(server, 69, 1, player);
			See(player, "Canvas/Game/EventCount [Text] \"2\"");
			See(player, "Canvas/Game/IconBell [Image] \"IconBell\"");
			// 440 is the starting gift of 300 plus the 140 pool, which the event pays out; the
			// pool is 0 afterwards.
			See(player, "Canvas/Game/Bonus [Text] \"440\"");
			// Three spins in all: the drawn spin and the two event turns on Blank boards.
			Got(server, 59, 3, player);
			See(player, "bellEvent");
			See(player, "pool7");
			See(player, "PUSH START");
			// The bell counter blinked as its event started; the blink ended by itself.
			int from = player.Output.Length;
			// Five shows 0.2 s apart; a still blinking counter would be missing from some of them,
			// so exactly five BellCount lines means it stays shown.
			for (int i = 0; i < 5; i++) player.Send("show\nwait 0.2");
			// Waits for the last show's output before counting.
			See(player, "scene: CherryGame");
			Assert.Equal(5, System.Text.RegularExpressions.Regex.Count(player.Output.Substring(from), "BellCount \\[Text\\]"));
			Assert.Equal(440, server.Users["user01"].Gift);
			// The room with a holder is the one this player sits in.
			Assert.Equal(0, server.Rooms.Single(r => r.Holder != null).Pool);
			Assert.Equal(SpinIndex.Spin_Normal, server.Cherry(server.Users["user01"]).Mode);
		});
	}

	[Fact]
	public void DoubleUpPaysTheDoubledWinOrDropsIt()
	{
		// Only the first rate is 100, so round 1 is won by rate and round 2 is lost unless the
		// open card lands in the result slot.
		Run(s => s.Users["user01"].DoubleRate = new[] { 100, 0, 0, 0, 0 }, (server, player) =>
		{
			player.Send("press BetSlotsCtrl.PressBet");
			// Both spins win 10, one for each double-up attempt.
			Draw(server, Orange, Orange);
			player.Send("click Canvas/Game/ButtonStart");
			See(player, "YOU WIN 10");
			player.Send("press FSlotsCtrl.PressDoubleUp");
			See(player, "Canvas/DoubleUp/Panel/StartCoin [Text] \"10\"");
			// The open card, a small one, reaches the result slot in round 2 (past degree 1) and wins it.
			player.Send("press CrDoubleUp.openState 0");
			player.Send("press CrDoubleUp.openCardNum 0");
			player.Send("press CrDoubleUp.PressSmall");
			// Each won round doubles the stake: 10, then 20, then 40.
			See(player, "Canvas/DoubleUp/Panel/Odds [Text] \"20\"");
			player.Send("press CrDoubleUp.PressUpButton");
			player.Send("wait 1");
			player.Send("press CrDoubleUp.PressSmall");
			See(player, "Canvas/DoubleUp/Panel/Odds [Text] \"40\"");
			player.Send("press CrDoubleUp.PressTakeButton");
			// Taking sends one protocol 68 message; the gift becomes 300 + 40 = 340.
			Got(server, 68, 1, player);
			See(player, "Canvas/Game/Bonus [Text] \"340\"");
			Assert.Equal(340, server.Users["user01"].Gift);

			See(player, "PUSH START");
			player.Send("click Canvas/Game/ButtonStart");
			See(player, "YOU WIN 10");
			player.Send("press FSlotsCtrl.PressDoubleUp");
			See(player, "Canvas/DoubleUp/Panel/StartCoin [Text] \"10\"");
			// The open card is drawn to a random place; here it stays out of the result slot, so the degree decides round 2.
			player.Send("press CrDoubleUp.openState 2");
			player.Send("press CrDoubleUp.PressSmall");
			See(player, "Canvas/DoubleUp/Panel/Odds [Text] \"20\"");
			player.Send("press CrDoubleUp.PressUpButton");
			player.Send("wait 1");
			player.Send("press CrDoubleUp.PressBig");
			// The lost round sends the second 68 message; the gift stays 340 because the stake is
			// dropped.
			Got(server, 68, 2, player);
			See(player, "PUSH START");
			Assert.Equal(340, server.Users["user01"].Gift);
		});
	}

	[Fact]
	public void DoubleUpDealsEachCardOnceAndPaysFiveWonRoundsOnce()
	{
		// All five rates are 100, so every round is won while card 0 is the open card and small is
		// guessed.
		Run(s => s.Users["user01"].DoubleRate = new[] { 100, 100, 100, 100, 100 }, (server, player) =>
		{
			player.Send("press BetSlotsCtrl.PressBet");
			Draw(server, Orange);
			player.Send("click Canvas/Game/ButtonStart");
			See(player, "YOU WIN 10");
			player.Send("press FSlotsCtrl.PressDoubleUp");
			See(player, "Canvas/DoubleUp/Panel/StartCoin [Text] \"10\"");
			// The deck: the 48 cards of the ranks other than 6, each once.
			string deck = string.Join(",", new[] { "downCardBuffer", "allCardBuffer", "openCardNum", "resultCardNum" }.Select(f => player.Press("CrDoubleUp." + f).Trim('[', ']')));
			// Sorted, the cards must equal 0–51 without c % 13 == 6, that is 48 numbers with none
			// repeated or missing.
			Assert.Equal(Enumerable.Range(0, 52).Where(c => c % 13 != 6), deck.Split(',').Select(int.Parse).OrderBy(c => c));
			player.Send("press CrDoubleUp.openCardNum 0");
			// Rounds one to four double 10 to 20, 40, 80 and 160.
			foreach (int odds in new[] { 20, 40, 80, 160 })
			{
				player.Send("press CrDoubleUp.PressSmall");
				See(player, "Canvas/DoubleUp/Panel/Odds [Text] \"" + odds + "\"");
				player.Send("press CrDoubleUp.PressUpButton\nwait 1");
			}
			// The fifth win pays 10 x 50 + 320, counted down on Odds; take is off meanwhile.
			player.Send("press CrDoubleUp.PressSmall");
			// The wait catches the Odds count at 800 on its way through the payout.
			See(player, "Canvas/DoubleUp/Panel/Odds [Text] \"800\"");
			// wait 4 gives the count time to finish, while take is off.
			player.Send("press CrDoubleUp.PressTakeButton\nwait 4");
			See(player, "PUSH START");
			// 300 + 10 x 50 + 320 = 1,120, paid once.
			See(player, "Canvas/Game/Bonus [Text] \"1,120\"");
			Assert.Equal(1120, server.Users["user01"].Gift);
		});
	}

	[Fact]
	public void VipRoomStepsTheCoinPerReel()
	{
		Run(s => s.Users["user01"].Vip = 1, (server, player) =>
		{
			See(player, "Canvas/Game/ReelPerMoney [Text] \"100 코인\"");
			// Left from 100 wraps to 1,000, and two rights from 1,000 go to 100 and then 200.
			player.Send("press FSlotsCtrl.PressReelPerCoinLeft");
			See(player, "\"1,000 코인\"");
			player.Send("press FSlotsCtrl.PressReelPerCoinRight");
			player.Send("press FSlotsCtrl.PressReelPerCoinRight");
			See(player, "\"200 코인\"");
			player.Send("press BetSlotsCtrl.PressBet");
			Draw(server, Orange);
			// Pressed as the reels start (the answer came).
			player.Send("click Canvas/Game/ButtonStart\nwaitfor Canvas/Game/Win [Text] \"\" 20\npress FSlotsCtrl.PressReelPerCoinRight");
			See(player, "릴 회전 중에는 설정할 수 없습니다.");
			See(player, "YOU WIN 10");
			// A bet of 8 at 200 a reel: 5,000 − 1,600 = 3,400.
			Assert.Equal(5000 - 8 * 200, server.Users["user01"].Coin);
			player.Send("press FSlotsCtrl.PressTake");
			See(player, "Canvas/Game/Bonus [Text] \"2,300\"");
			// The 10 won is multiplied by the reel coin: 300 + 2,000 = 2,300.
			Assert.Equal(300 + 10 * 200, server.Users["user01"].Gift);
		});
	}

	[Fact]
	public void SoundMutesAndButtonsClick()
	{
		Run(null, (server, player) =>
		{
			player.Send("click Canvas/BetSlots/ButtonBet");
			player.Send("click Canvas/Game/ButtonAuto");
			player.Send("click Canvas/Game/ButtonAuto");
			player.Send("click Canvas/Game/HoldPanel/ButtonHold");
			// The button audio lists the clips played so far, the button click and the hold click.
			See(player, "ButtonAudio [AudioSource volume 1] \"buttonClick,holdClick\"");
			player.Send("press UISound.PressSound");
			// One press mutes the game canvas and the button audio; a second restores the button
			// audio.
			See(player, "Canvas/Game [AudioSource volume 0]");
			See(player, "ButtonAudio [AudioSource volume 0]");
			player.Send("press UISound.PressSound");
			See(player, "ButtonAudio [AudioSource volume 1]");
		});
	}

	// ---- the board's rule (FSlotsResultCheck.Score) ----

	static FSlotsResultCheck.Result Score(string board, int bet = 1, bool eventMode = false)
	{
		// Every one of the eight lines gets the same bet; board numbers are FruitsAttr values row
		// by row.
		return FSlotsResultCheck.Score(board.Split(',').Select(int.Parse).ToArray(), Enumerable.Repeat(bet, 8).ToArray(), eventMode);
	}

	[Fact]
	public void EachKindOfLinePays()
	{
		// Win line index 0 is the middle row; Orange pays 10 per unit of line bet.
		Assert.Equal(new[] { 0 }, Score(Orange).winLines);                      // row: orange 10
		Assert.Equal(10, Score(Orange).score);
		FSlotsResultCheck.Result diagonal = Score("2,3,4,1,2,5,6,7,2", 2);      // gaji 14, bet 2
		Assert.Equal(new[] { 3 }, diagonal.winLines);
		Assert.Equal(28, diagonal.score);
		// Cells 6, 4 and 2 hold 6.
		Assert.Equal(50, Score("5,3,6,1,6,5,6,7,8").score);                     // 2-bar, 6 4 2
		Assert.Equal(100, Score("7,3,4,7,8,5,7,3,8").score);                    // 3-bar, 0 3 6
		FSlotsResultCheck.Result column = Score("4,3,9,1,3,5,6,3,8");           // watermelon, 1 4 7
		Assert.Equal(new[] { 6 }, column.winLines);
		Assert.Equal(20, column.score);
		// The top row 5, 6, 7 mixes bars for 5, and the lone cherry (0) in cell 3 adds 2.
		Assert.Equal(5 + 2, Score("5,6,7,0,10,11,4,1,2").score);                // mixed bars, a lone cherry
		// 120 per unit bet x 3 = 360, and all nine cells count as winning.
		Assert.Equal(120 * 3, Score("0,1,2,3,0,1,2,3,3", 3).score);             // fruits only
		Assert.Equal(9, Score("0,1,2,3,0,1,2,3,3").winCells.Count);
		Assert.Equal(0, Score(Lose).score);
		// Rows of 8 and 9 pay no score; they add 70 and 140 per unit bet to the pool, 420 at bet
		// 2.
		FSlotsResultCheck.Result sevens = Score("8,8,8,9,9,9,1,2,3", 2);        // 7s and 77s: the pool
		Assert.Equal(0, sevens.score);
		Assert.Equal((70 + 140) * 2, sevens.pool);
	}

	[Fact]
	public void BoardsCountEventsAndEventModePaysItsSymbols()
	{
		// events[0] counts the two cherries.
		Assert.Equal(new[] { 1, 0, 0, 0 }, Score("0,0,5,6,7,8,9,5,6").events);  // two cherries
		Assert.Equal(new[] { 0, 1, 1, 1 }, Score("0,0,0,4,4,4,5,5,5").events);  // cherries, bells, 1-bars
		// In event mode this board scores 4 x 10 x 2 = 80 and counts no events.
		FSlotsResultCheck.Result ev = Score("4,5,0,11,6,7,10,4,6", 2, true);
		Assert.Equal(4 * 10 * 2, ev.score);
		Assert.Equal(new[] { 0, 0, 0, 0 }, ev.events);
		// Bar rows pay nothing in event mode.
		Assert.Equal(0, Score("5,5,5,6,6,6,7,7,7", 1, true).score);
	}

	[Fact]
	public void ZeroBetPaysNothingButCountsEvents()
	{
		// Bet 0: the sevens add nothing to the pool and no line wins, but the bell row still
		// counts in events[2].
		FSlotsResultCheck.Result r = Score("8,8,8,1,1,1,4,4,4", 0);
		Assert.Equal(0, r.score);
		Assert.Equal(0, r.pool);
		Assert.Empty(r.winLines);
		Assert.Equal(new[] { 0, 0, 1, 0 }, r.events);
		Assert.Equal(0, Score("0,1,2,3,0,1,2,3,3", 0).score);
		Assert.Equal(0, Score("0,4,10,0,0,0,0,0,0", 0, true).score);
	}

	[Fact]
	public void NearMissesOfferTheirColumnsToHold()
	{
		// Builds FSlotsCtrl and FSlotsResultCheck on one object with nine slots, each with a
		// correntLine holding children 1–4 and its finalResult set from the board.
		UnityEngine.GameObject go = new UnityEngine.GameObject("Game");
		FSlotsCtrl slots = go.AddComponent<FSlotsCtrl>();
		FSlotsResultCheck check = go.AddComponent<FSlotsResultCheck>();
		slots.slotCtrls = new FSlotOneCtrl[9];
		int[] board = { 1, 1, 2, 3, 4, 5, 6, 7, 8 };
		for (int i = 0; i < 9; i++)
		{
			slots.slotCtrls[i] = new UnityEngine.GameObject("Slot" + i).AddComponent<FSlotOneCtrl>();
			slots.slotCtrls[i].correntLine = new UnityEngine.GameObject("correntLine");
			for (int k = 1; k <= 4; k++)
				new UnityEngine.GameObject(k.ToString()).transform.SetParent(slots.slotCtrls[i].correntLine.transform, false);
			slots.slotCtrls[i].finalResult = (FruitsAttr)board[i];
		}
		// One character per cell, H for held.
		Func<string> held = () => string.Concat(slots.slotCtrls.Select(c => c.hold ? "H" : "."));

		// CheckHold finds the near miss in cells 0 and 1 and offers columns 0 and 1.
		check.CheckHold();
		// Column 2 is not offered, so nothing is held.
		check.HoldLineButtonAction(2);
		Assert.Equal(".........", held());
		check.HoldLineButtonAction(0);
		Assert.Equal("H..H..H..", held());
		// HoldLineAction holds every offered column, adding column 1.
		check.HoldLineAction();
		Assert.Equal("HH.HH.HH.", held());
		// Starting the gain animation clears all holds.
		check.StartGainAnimation();
		Assert.Equal(".........", held());
		// After GameReset no column is offered, so the button for column 1 does nothing.
		check.GameReset();
		check.HoldLineButtonAction(1);
		Assert.Equal(".........", held());
	}
}
