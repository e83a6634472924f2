/*
 * Checks the MonstersReel five-reel slot in two ways. Through its scene, via PlayerRun, it covers
 * bets, auto play, help, chat and the button sound. In process, it calls MakeReel and ReelBuffer
 * directly. Play gives each scene test a fresh server, waits for the starting coin of 5,000, runs
 * the body and fails on any "error:" line. Schedule makes the scene print all 400 drawn spins, so
 * a test can pick an index and use MakeReel.SetSpin to land on a known win. The direct tests share
 * the ReelBuffer, MakeReel and GameInfo singletons, so they read the tables and draw a schedule
 * first, and set bet per line back to 1 after changing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MonstersReel;
using UnityEngine;
using Xunit;

// The five-reel video slot, from its own entry scene; then the schedule and the score tables.
public class MonstersTests
{
	static void Play(Action<PlayerRun> body, float speed = 4)
	{
		// Each Play call owns its server, and the finally block stops it even when the body's
		// assertion throws.
		GameServer server = new GameServer();
		server.Start(0, 0);
		try
		{
			using (PlayerRun player = new PlayerRun(server, scene: "MonstersReel", speed: speed))
			{
				Assert.True(player.WaitFor("Canvas/UI/Coin [Text] \"5,000\""), player.Output);
				body(player);
				// Checked after the body, so an error logged at any point of the run fails the
				// test.
				Assert.DoesNotContain("error:", player.Output);
			}
		}
		finally { server.Stop(); }
	}

	/// <summary>
	/// The total is the per-line bet times 25 lines: 2 gives 50 and 10 gives 250.
	/// </summary>
	static void Bet(PlayerRun player, string perLine, string total)
	{
		Assert.True(player.WaitFor("BetPerLine [Text] \"" + perLine + "\""), player.Output);
		Assert.True(player.WaitFor("TotalBet [Text] \"" + total + "\""), player.Output);
	}

	// The schedule, drawn at random at the start: spins 0 to 399 as "=> EV score=N" (about one in
	// twenty a normal win, EV 1).
	static List<Match> Schedule(PlayerRun player)
	{
		// Each Send carries two newline-joined commands, so every index is set and then read. The
		// read prints "=> EV score=N" for that spin.
		for (int i = 0; i < 400; i++) player.Send("press MakeReel.SetSpin " + i + "\npress MakeReel.GetReelData 0");
		Assert.True(player.WaitFor("Coin [Text]"), player.Output);
		// EV is one digit and the score any number of digits; one match is expected per spin, in
		// index order.
		List<Match> boards = Regex.Matches(player.Output, @"=> (\d) score=(\d+)").ToList();
		Assert.Equal(400, boards.Count);
		return boards;
	}

	[Fact]
	public void BetPerLineStepsAndStopsAtTheEnds()
	{
		Play(player =>
		{
			// Minus at the lowest step changes nothing, so the first Plus brings 2. Plus at 10
			// also stays put, which is why one Minus then gives 5.
			player.Send("press UIMain.PressBPLMinus");
			player.Send("press UIMain.PressBPLPlus");
			Bet(player, "2", "50");
			player.Send("press UIMain.PressBPLPlus");
			Bet(player, "3", "75");
			player.Send("press UIMain.PressBPLPlus");
			Bet(player, "5", "125");
			player.Send("press UIMain.PressBPLPlus");
			Bet(player, "10", "250");
			player.Send("press UIMain.PressBPLPlus");
			player.Send("press UIMain.PressBPLMinus");
			Bet(player, "5", "125");
		});
	}

	[Fact]
	public void AutoPlaySpinsUntilTurnedOff()
	{
		Play(player =>
		{
			Assert.True(player.WaitFor("ButtonAuto [Image] \"autoButtonImg0\""), player.Output);
			// Play starts two spins before a win.
			int at = Schedule(player).FindIndex(2, m => m.Groups[1].Value == "1");
			player.Send("press MakeReel.SetSpin " + (at - 2) + "\npress UIMain.PressAutoButton");
			Assert.True(player.WaitFor("ButtonAuto [Image] \"autoButtonImg1\""), player.Output);
			Regex win = new Regex(@"spin ev:\d score:\d+ win:[1-9]");
			// Polls the output for up to 90 seconds for a paid spin. An auto run without one ends
			// at the deadline and fails on lastWin below.
			DateTime end = DateTime.Now.AddSeconds(90);
			while (!win.IsMatch(player.Output) && DateTime.Now < end) Thread.Sleep(100);
			player.Send("press UIMain.PressAutoButton");
			Assert.True(player.WaitFor("ButtonAuto [Image] \"autoButtonImg0\""), player.Output);
			// The 60-second wait leaves time for the spin in progress to finish before the ledger
			// is checked.
			player.Send("wait 30");
			Assert.True(player.WaitFor("Coin [Text]", 60), player.Output);

			// Each spin takes the bet of 25 (none in a scatter round) and pays score x 1.
			MatchCollection spins = Regex.Matches(player.Output, @"spin ev:(\d) score:(\d+) win:(\d+) coin:(-?\d+)");
			// Replays the ledger from 5000. A normal spin costs 25; a spin while free > 0 costs
			// nothing and uses one free spin. For example, an EV 3 spin scoring 150 takes 5000 to
			// 5125 and sets 15 free spins.
			int coin = 5000, free = 0, lastWin = 0;
			foreach (Match m in spins)
			{
				int ev = int.Parse(m.Groups[1].Value), score = int.Parse(m.Groups[2].Value);
				coin += (free > 0 ? 0 : -25) + score;
				// The count drops before a trigger is applied. So the triggering spin itself is
				// paid for, and a trigger inside a scatter round restarts the count rather than
				// adding to it.
				free = free > 0 ? free - 1 : 0;
				if (ev >= 2 && ev <= 4) free = new[] { 10, 15, 20 }[ev - 2];
				Assert.Equal(score, int.Parse(m.Groups[3].Value));
				Assert.Equal(coin, int.Parse(m.Groups[4].Value));
				if (score > 0) lastWin = score;
			}
			Assert.True(lastWin > 0, player.Output);
			Assert.True(player.WaitFor("Coin [Text] \"" + GameInfo.GetMoneyString(coin) + "\""), player.Output);
			Assert.True(player.WaitFor("Win [Text] \"" + GameInfo.GetMoneyString(lastWin) + "\""), player.Output);
			// Off stops the play: no spin follows.
			player.Send("wait 20");
			Assert.True(player.WaitFor("Coin [Text]"), player.Output);
			// The spin count is the same as before the extra 20-second wait, so no spin came after
			// auto play was turned off.
			Assert.Equal(spins.Count, Regex.Matches(player.Output, "spin ev:").Count);
		});
	}

	[Fact]
	public void SpinPaysAtTheBetTakenAndNeedsTheCoin()
	{
		Play(player =>
		{
			// A winning normal spin of the schedule; the bet steps up while it turns.
			List<Match> boards = Schedule(player);
			int at = boards.FindIndex(m => m.Groups[1].Value == "1"), score = int.Parse(boards[at].Groups[2].Value);
			// Auto on, bet up and auto off go in one batch. The one spin is taken at 1 per line,
			// and it pays and costs at that bet even though BetPerLine shows 2 by the time it
			// ends.
			player.Send("press MakeReel.SetSpin " + at + "\npress UIMain.PressAutoButton\npress UIMain.PressBPLPlus\npress UIMain.PressAutoButton");
			Assert.True(player.WaitFor("Win [Text] \"" + GameInfo.GetMoneyString(score) + "\""), player.Output);
			Assert.Contains("spin ev:1 score:" + score + " win:" + score + " coin:" + (5000 - 25 + score) + " ", player.Output);
			// 30 coins can't pay 2 a line (50): no spin, and auto play stops.
			player.Send("wait 2\npress MyInfo.SetCoin 30\npress UIMain.PressAutoButton\nwait 3");
			Assert.True(player.WaitFor("ButtonAuto [Image] \"autoButtonImg0\""), player.Output);
			// Only the earlier winning spin exists, so the refused press made no spin.
			Assert.Single(Regex.Matches(player.Output, "spin ev:"));
		});
	}

	[Fact]
	public void HelpPagesGoNextPreviousAndClose()
	{
		Play(player =>
		{
			player.Send("press UIMain.PressHelp");
			Assert.True(player.WaitFor("Help/Page1/ButtonNext"), player.Output);
			player.Send("press UIHelpPanel.PressNextButton");
			Assert.True(player.WaitFor("Help/Page2/ButtonPrev"), player.Output);
			player.Send("press UIHelpPanel.PressNextButton");
			Assert.True(player.WaitFor("Help/Page3/ButtonPrev"), player.Output);
			// Page 3 has no Next button; the one-second wait is expected to run out.
			Assert.False(player.WaitFor("Help/Page3/ButtonNext", 1), player.Output);
			player.Send("press UIHelpPanel.PressPrevButton");
			Assert.True(player.WaitFor("Help/Page2/ButtonNext"), player.Output);
			player.Send("press UIHelpPanel.PressCloseButton");
			Assert.False(player.WaitFor("Help/", 1), player.Output);
		});
	}

	[Fact]
	public void ChatPanelWrapsScrollsAndClearsItsField()
	{
		Play(player =>
		{
			player.Send("key A");
			Assert.True(player.WaitFor("[GUI Label] \"똘이녀석\""), player.Output);
			Assert.True(player.WaitFor("[GUI Label] \"둘 바를 모르겠다.\""), player.Output);
			// Seven lines: the second message pushes the first one's name out.
			player.Send("key B");
			Assert.True(player.WaitFor("[GUI Label] \"궈달라의 에이전트이기도 하구요.\""), player.Output);
			// The window holds seven lines, so the second message pushes out the first one's name
			// line.
			Assert.False(player.WaitFor("[GUI Label] \"똘이녀석\"", 2), player.Output);
			player.Send("gui ColorUIChatBox 0 hello");
			Assert.True(player.WaitFor("[GUI TextField 0] \"hello\""), player.Output);
			// Clicking field 0 sends its text and empties it; Return below does the same.
			player.Send("guiclick ColorUIChatBox 0");
			Assert.True(player.WaitFor("[GUI TextField 0] \"\""), player.Output);
			player.Send("gui ColorUIChatBox 0 again");
			Assert.True(player.WaitFor("[GUI TextField 0] \"again\""), player.Output);
			player.Send("key Return");
			Assert.True(player.WaitFor("[GUI TextField 0] \"\""), player.Output);
			// A one-character message shows; one of more than seven lines shows its last seven.
			player.Send("press ColorUIChatBox.AddChatString 0 Kim x");
			Assert.True(player.WaitFor("[GUI Label] \"x\""), player.Output);
			// 400 letters plus "END" is more than seven lines, so only the tail, ending in
			// "ijEND", must show.
			player.Send("press ColorUIChatBox.AddChatString 0 Kim " + string.Concat(Enumerable.Repeat("abcdefghij", 40)) + "END");
			Assert.True(player.WaitFor("ijEND\""), player.Output);
		});
	}

	[Fact]
	public void ButtonsClickThroughTheSoundClipPack()
	{
		Play(player =>
		{
			player.Send("click Canvas/UI/ButtonFreeCharge");
			Assert.True(player.WaitFor("SoundClipPack [AudioSource volume 1] \"buttonClick\""), player.Output);
		});
	}

	[Fact]
	public void MakeReelDecodesTheScheduledSpins()
	{
		// Reads the score tables into the singleton before Make draws a schedule from them.
		ReelBuffer.Instance.ReadReelBuffer();
		MakeReel make = MakeReel.Instance;
		make.Make(72);
		// Positive is a normal win, negative a joker, 30000/40000/50000 plus the score a scatter trigger.
		HashSet<int> seen = new HashSet<int>();
		int scatter = 0, empty = -1;
		// Walks the schedule in blocks of 100 spins; each block gives its scheduled indexes and
		// their raw values.
		for (int from = 0; from < 20000; from += 100)
		{
			List<int> spin = new List<int>(), raw = new List<int>();
			make.SetSpin(from);
			make.GetCurReelData(spin, raw);
			// Finds the first spin of block 0 with nothing scheduled; it is -1 if every index is
			// listed.
			if (empty < 0) empty = Enumerable.Range(from, 100).FirstOrDefault(i => !spin.Contains(i), -1);
			for (int i = 0; i < spin.Count; i++)
			{
				int v = raw[i], score;
				make.SetSpin(spin[i]);
				int ev = make.GetReelData(out score);
				// Decodes a raw value. A negative value is a joker (5) with score -v, and under
				// 30000 is a normal win (1). Otherwise v / 10000 - 1 gives 2 to 4, with score v %
				// 10000. For example, 40150 gives EV 3 and score 150.
				int want = v < 0 ? 5 : v < 30000 ? 1 : v / 10000 - 1;
				Assert.Equal(want, ev);
				Assert.Equal(v < 0 ? -v : v % 10000, score);
				// Keeps a trigger index for the bet-per-line check below.
				if (ev >= 2 && ev <= 4) scatter = spin[i];
				seen.Add(ev);
			}
		}
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, seen.OrderBy(e => e));
		int s;
		make.SetSpin(empty);
		Assert.Equal(0, make.GetReelData(out s));
		Assert.Equal(0, s);
		// At 25 or more per line a trigger is no event, though its score comes back.
		GameInfo.Instance.SetBetPerLine(25);
		make.SetSpin(scatter);
		Assert.Equal(0, make.GetReelData(out s));
		Assert.True(s > 0);
		GameInfo.Instance.SetBetPerLine(1);
		// A scatter round has its own schedule of normal wins and its length.
		make.SetEventMode(ReelTypeAttr._Scatter4);
		Assert.True(make.IsEventMode());
		// Fifteen free spins, the same as the ledger's count for EV 3 in the auto-play test.
		Assert.Equal(15, make.GetEventTotal());
		List<int> rs = new List<int>(), rv = new List<int>();
		make.GetCurReelData(rs, rv);
		Assert.NotEmpty(rv);
		Assert.All(rv, v => Assert.Contains(v, ReelBuffer.Instance.GetTypeOfScores(ReelTypeAttr._Normal)));
		make.SetEventMode(ReelTypeAttr._Normal);
		Assert.False(make.IsEventMode());
	}

	[Fact]
	public void MakeReelDrawsEachRowOfTheDegreeTableAsWeighed()
	{
		ReelBuffer.Instance.ReadReelBuffer();
		MakeReel make = MakeReel.Instance;
		// Band 8 (850) weighs 1.5 in rows 0, 1, 3 and 4: 15 draws in the first pass. It outweighs
		// band 7 (750, joker 700) in rows 4, 7 and 8 alone.
		bool fifteen = false, over = false;
		// Draws up to 200 schedules, because one random draw may show neither case. The loop stops
		// once both are seen.
		for (int n = 0; n < 200 && !(fifteen && over); n++)
		{
			make.Make(72);
			List<int> spin = new List<int>(), raw = new List<int>();
			for (int from = 0; from < 20000; from += 100)
			{
				make.SetSpin(from);
				// The same two lists are passed for every block, so raw is counted over the whole
				// schedule.
				make.GetCurReelData(spin, raw);
			}
			// Band 7 counts both its normal score 750 and its joker value -700.
			int band8 = raw.Count(v => v == 850), band7 = raw.Count(v => v == 750 || v == -700);
			fifteen |= band8 == 15;
			over |= band8 > band7;
		}
		Assert.True(fifteen, "no schedule drew band 8 fifteen times");
		Assert.True(over, "no schedule drew band 8 over band 7");
	}

	[Fact]
	public void ReelBufferReadsTheScoreTables()
	{
		ReelBuffer buffer = ReelBuffer.Instance;
		buffer.ReadReelBuffer();
		// Read twice to show that a second read replaces the tables, not adds to them.
		buffer.ReadReelBuffer();
		// One entry per distinct score, in table order; reading again replaces the tables.
		Assert.Equal(new[] { 0, 30, 150, 250, 350, 450, 550, 650, 750, 850, 950 }, buffer.GetTypeOfScores(ReelTypeAttr._Normal));
		Assert.Equal(new[] { 50 }, buffer.GetTypeOfScores(ReelTypeAttr._Scatter3));
		Assert.Equal(new[] { 150 }, buffer.GetTypeOfScores(ReelTypeAttr._Scatter4));
		Assert.Equal(new[] { 400 }, buffer.GetTypeOfScores(ReelTypeAttr._Scatter5));
		Assert.Equal(new[] { 60, 300, 700 }, buffer.GetTypeOfScores(ReelTypeAttr._Joker));
		int[] board = buffer.GetReelData(ReelTypeAttr._Scatter5, 400);
		// The board has 15 cells, five reels of three, five of them scatters.
		Assert.Equal(15, board.Length);
		Assert.Equal(5, board.Count(c => c == (int)MonstersReel.ReelAttrib.Reel_Scatter));
		// 400 is no normal score, so the lookup gives a board of -1 cells.
		Assert.Equal(Enumerable.Repeat(-1, 15), buffer.GetReelData(ReelTypeAttr._Normal, 400));
	}
}
