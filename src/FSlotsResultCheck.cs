using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scores the 3x3 board of the fruit game and keeps its win lines and holds. It sits beside
/// FSlotsCtrl and reads the board from its nine FSlotOneCtrl cells (finalResult, row by row:
/// 0 1 2 / 3 4 5 / 6 7 8) and the line bets from BetSlotsCtrl.
/// </summary>
public class FSlotsResultCheck : MonoBehaviour
{
	// The rule of the board (the server stand-in scores its turns with Score too):
	// - The eight lines are the rows {3,4,5} {0,1,2} {6,7,8}, the diagonals {0,4,8} {6,4,2} and the
	//   columns {0,3,6} {1,4,7} {2,5,8}; line i carries line bet i. A line with bet 0 pays nothing.
	// - Normal mode: three equal symbols on a line pay linePay x the line bet (orange 10, gaji 14,
	//   watermelon 20, 2-bar 50, 3-bar 100); three 7s (70) or 77s (140) go to the pool instead
	//   (linePool, CheckPool). The small wins (FSlotsRegisterCode2's 2 to 12 and 18): a line of mixed
	//   bars (1-, 2- and 3-bars, not three alike) pays 5 x the line bet, and a line with one cherry
	//   1 x the line bet (a lone cherry pays 2 to 4, by its lines) unless the board counts a cherry
	//   event. A board of fruits only (cherry, orange, gaji, watermelon) pays 120 x the bet of line 0
	//   in place of its lines.
	// - Event counts, whatever the bet: a line with exactly two cherries counts cherry2, three
	//   cherries cherry3, three bells bell and three 1-bars bar.
	// - Event mode: each cell showing an event symbol (cherry, bell, star bar) pays 10 x the bet of
	//   line 0; nothing else pays or counts. An event board only holds its own event's symbol.
	// - Holds: on a losing board, a line with two equal symbols (not blank) and a different third is
	//   a near miss. The hold lines are the three columns (the turn request carries one hold flag a
	//   column, from cells 0..2); a column with a cell of a near miss may be held. A held cell keeps
	//   its symbol through the next spin; the holds end when those reels stop.
	public static readonly int[,] lines = new int[,] {
		{ 3,4,5 }, { 0,1,2 }, { 6,7,8 },
		{ 0,4,8 }, { 6,4,2 }, { 0,3,6 }, { 1,4,7 }, { 2,5,8 }
	};
	static readonly LineAttr[] lineAttr = new LineAttr[] {
		LineAttr.가로, LineAttr.가로, LineAttr.가로, LineAttr.대각선_아래로, LineAttr.대각선_위로,
		LineAttr.세로, LineAttr.세로, LineAttr.세로
	};
	// By FruitsAttr: cherry, orange, gaji, watermelon, bell, 1-bar, 2-bar, 3-bar, 7, 77, star bar, blank.
	static readonly int[] linePay = new int[] { 0, 10, 14, 20, 0, 0, 50, 100, 0, 0, 0, 0 };
	static readonly int[] linePool = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 70, 140, 0, 0 };

	public class Result
	{
		public int score;
		public int pool;
		// cherry2, cherry3, bell, bar
		public int[] events = new int[4];
		public List<int> winLines = new List<int>();
		public List<int> winCells = new List<int>();
	}

	[System.NonSerialized]
	public int cherry2Event;
	[System.NonSerialized]
	public int cherry3Event;
	[System.NonSerialized]
	public int bellEvent;
	[System.NonSerialized]
	public int barEvent;

	// The last board scored for real (not a test), shown by StartGainAnimation.
	Result last = null;
	// The near misses CheckHold found: the pair of cells and the line of each.
	List<HoldInfo> holdInfos = new List<HoldInfo>();

	public static Result Score(int[] board, int[] lineBet, bool eventMode)
	{
		Result r = new Result();
		if (eventMode)
		{
			for (int i = 0; i < 9; ++i)
			{
				FruitsAttr a = (FruitsAttr)board[i];
				if ((a == FruitsAttr.F_CHERRY || a == FruitsAttr.F_JONG || a == FruitsAttr.F_SBAR) && lineBet[0] > 0)
				{
					r.score += 10 * lineBet[0];
					r.winCells.Add(i);
				}
			}
			return r;
		}

		bool fruits = true;
		for (int i = 0; i < 9; ++i)
		{
			if (board[i] > (int)FruitsAttr.F_WMELON)
				fruits = false;
		}

		List<int> cherryLines = new List<int>();
		for (int l = 0; l < 8; ++l)
		{
			int a = board[lines[l, 0]];
			int b = board[lines[l, 1]];
			int c = board[lines[l, 2]];
			int cherries = (a == 0 ? 1 : 0) + (b == 0 ? 1 : 0) + (c == 0 ? 1 : 0);
			if (cherries == 2)
				r.events[0]++;
			if (cherries == 1 && !fruits && lineBet[l] > 0)
				cherryLines.Add(l);
			bool bars = a >= 5 && a <= 7 && b >= 5 && b <= 7 && c >= 5 && c <= 7;
			if (bars && (a != b || b != c) && lineBet[l] > 0)
			{
				r.score += 5 * lineBet[l];
				r.winLines.Add(l);
			}
			if (a != b || b != c)
				continue;

			if (a == (int)FruitsAttr.F_CHERRY) r.events[1]++;
			if (a == (int)FruitsAttr.F_JONG) r.events[2]++;
			if (a == (int)FruitsAttr.F_BAR1) r.events[3]++;

			if (fruits || lineBet[l] == 0 || linePay[a] + linePool[a] == 0)
				continue;
			r.score += linePay[a] * lineBet[l];
			r.pool += linePool[a] * lineBet[l];
			r.winLines.Add(l);
		}
		if (r.events[0] + r.events[1] == 0)
			foreach (int l in cherryLines)
			{
				r.score += lineBet[l];
				r.winLines.Add(l);
			}

		if (fruits && lineBet[0] > 0)
		{
			r.score = 120 * lineBet[0];
			for (int i = 0; i < 9; ++i)
				r.winCells.Add(i);
		}
		return r;
	}

	FSlotOneCtrl[] Cells()
	{
		return GetComponent<FSlotsCtrl>().slotCtrls;
	}

	Result Check(bool test, bool eventMode)
	{
		FSlotOneCtrl[] cells = Cells();
		int[] board = new int[9];
		for (int i = 0; i < 9; ++i)
			board[i] = (int)cells[i].finalResult;

		int[] bets = new int[8];
		for (int i = 0; i < 8; ++i)
			bets[i] = BetSlotsCtrl.Instance.betSlotCtrl[i].betMulti;

		Result r = Score(board, bets, eventMode);
		cherry2Event = r.events[0];
		cherry3Event = r.events[1];
		bellEvent = r.events[2];
		barEvent = r.events[3];
		if (!test)
			last = r;
		return r;
	}

	// test: a trial board (FSlotsRegisterCode2); otherwise the board shown, whose lines
	// StartGainAnimation draws.
	public int CheckScore(bool test)
	{
		return Check(test, false).score;
	}

	// The mode does not change the rule; FSlotsCtrl passes the mode already set for the next spin.
	public int CheckEventScore(bool test, REventAttr eattr)
	{
		return Check(test, true).score;
	}

	public int CheckPool()
	{
		return Check(true, false).pool;
	}

	/// <summary>
	/// After the reels stop: the holds of this spin end, and the winning lines and cells of the
	/// board scored show on the cells.
	/// </summary>
	public void StartGainAnimation()
	{
		FSlotOneCtrl[] cells = Cells();
		for (int i = 0; i < 9; ++i)
		{
			cells[i].hold = false;
			cells[i].ClearHoldLines();
		}

		if (last != null)
		{
			Color gold = new Color(1.0f, 0.8f, 0.0f);
			foreach (int l in last.winLines)
			{
				for (int k = 0; k < 3; ++k)
				{
					cells[lines[l, k]].AddLine(lineAttr[l]);
					cells[lines[l, k]].SetFrameColor(gold);
				}
			}
			foreach (int i in last.winCells)
				cells[i].SetFrameColor(gold);
		}

		for (int i = 0; i < 9; ++i)
			cells[i].DrawLines(true);
	}

	/// <summary>
	/// Forgets the lines shown and what may be held. Cells already held stay held for the spin
	/// that starts now (FSlotsCtrl.PressRun resets before Run counts the holds).
	/// </summary>
	public void GameReset()
	{
		last = null;
		holdInfos.Clear();
	}

	/// <summary>
	/// After a losing spin: finds the near misses, the pairs that may be held.
	/// </summary>
	public void CheckHold()
	{
		holdInfos.Clear();
		FSlotOneCtrl[] cells = Cells();
		for (int l = 0; l < 8; ++l)
		{
			for (int k = 0; k < 3; ++k)
			{
				FruitsAttr p = cells[lines[l, k]].finalResult;
				FruitsAttr q = cells[lines[l, (k + 1) % 3]].finalResult;
				FruitsAttr o = cells[lines[l, (k + 2) % 3]].finalResult;
				if (p != q || p == o || p == FruitsAttr.F_BLANK)
					continue;

				HoldInfo info = new HoldInfo();
				HoldData d = new HoldData();
				d.offset = lines[l, k];
				d.ldir = lineAttr[l];
				info.info.Add(d);
				d = new HoldData();
				d.offset = lines[l, (k + 1) % 3];
				d.ldir = lineAttr[l];
				info.info.Add(d);
				holdInfos.Add(info);
			}
		}
	}

	// holdType 0: holds the two cells of the first near miss.
	public void HoldAction()
	{
		if (holdInfos.Count == 0)
			return;

		foreach (HoldData d in holdInfos[0].info)
			Hold(d.offset, d.ldir);
	}

	// holdType 1: holds the columns of the first near miss's pair.
	public void HoldLineAction()
	{
		if (holdInfos.Count == 0)
			return;

		foreach (HoldData d in holdInfos[0].info)
			HoldColumn(d.offset % 3);
	}

	// The hold-line buttons: holds column line (0..2) if a near miss has a cell in it.
	public void HoldLineButtonAction(int line)
	{
		foreach (HoldInfo h in holdInfos)
		{
			foreach (HoldData d in h.info)
			{
				if (d.offset % 3 == line)
				{
					HoldColumn(line);
					return;
				}
			}
		}
	}

	void HoldColumn(int col)
	{
		for (int r = 0; r < 3; ++r)
			Hold(col + r * 3, LineAttr.세로);
	}

	void Hold(int offset, LineAttr ldir)
	{
		FSlotOneCtrl cell = Cells()[offset];
		if (!cell.hold)
		{
			cell.hold = true;
			cell.AddHoldLine(ldir);
		}
		cell.DrawLines(true);
	}
}
