// Stand-in for the game server's part of the fruit slot game (CherryGame): turns (59 -> 60), taking
// a win into the bonus (65), the double-up (66 -> 67, 68) and the pool (69), in the room the user
// entered (its pool and its cherry2 and bell counters; its wins for room_oneinfo.php). Boards are
// drawn at random (or from draws queued at the console) and scored by the client's own rule,
// FSlotsResultCheck.Score; the event counters follow SpinCodePack's counts.
using System;
using System.Collections.Generic;
using System.Linq;

// One user's fruit game: the board, the event turns and mode, and what waits to be paid.
public class CherryPlay
{
	public int[] Board = new int[9];
	public int[] EventCount = new int[5];
	public SpinIndex Mode = SpinIndex.Spin_Normal;
	// The coin per reel of the last turn; wins and the pool are paid in it.
	public int Rpm = 1;
	// The last turn's win, until it is taken (65) or staked on the double-up (66).
	public int Win;
	public int Stake;
	public int Degree;
	// Boards queued at the console for the next turns (held cells still keep theirs).
	public Queue<int[]> Draws = new Queue<int[]>();

	public static readonly SpinCodePack CherryCounts = new SpinCodePack();
}

public partial class GameServer
{
	public readonly Dictionary<string, CherryPlay> CherryPlays = new Dictionary<string, CherryPlay>();
	public Random CherryRandom = new Random();

	// The strips the cells are drawn from: normal boards from symbols 0..9 (FSlotOneCtrl.SetStartMix),
	// event boards from the event strip with the event's own symbol first (SetStartEventMix).
	static readonly int[] eventStrip = { 0, 5, 6, 7, 8, 9, 11, 5, 6, 7 };

	public CherryPlay Cherry(User u)
	{
		if (!CherryPlays.TryGetValue(u.Id, out CherryPlay p)) CherryPlays[u.Id] = p = new CherryPlay();
		return p;
	}

	// 59 MSG_TURNSTART_REQ: a normal turn costs bet x coin per reel; an event turn is free. Held
	// columns (one flag each) keep their cells, the others are drawn, the board is scored and the
	// event counters move; answered with 60 (result 0: not in a room, no bet or not enough coin).
	[Tcp(59)]
	void CherryTurn(Client c, byte[] body)
	{
		if (c.User == null) return;
		S_MSG_TURNSTART_REQ req = new ReadPackets().READ_MSG_TURNSTART_REQ(body);
		User u = c.User;
		CherryPlay p = Cherry(u);
		Room room = Rooms.FirstOrDefault(x => x.Holder == u && x.Kind != Room.Game37);
		S_MSG_TURNSTART_ANS ans = new S_MSG_TURNSTART_ANS();
		bool eventTurn = p.Mode != SpinIndex.Spin_Normal;
		int cost = req.bet * req.coin;
		if (room == null || !eventTurn && (req.bet <= 0 || req.coin <= 0 || u.Coin < cost))
		{
			c.Send(WritePackets.WRITE_MSG_TURNSTART_ANS(ans));
			return;
		}
		if (!eventTurn) u.Coin -= cost;
		p.Rpm = req.coin;

		int[] strip = (int[])eventStrip.Clone();
		if (p.Mode == SpinIndex.Spin_Bell) strip[0] = (int)FruitsAttr.F_JONG;
		if (p.Mode == SpinIndex.Spin_Bar) strip[0] = (int)FruitsAttr.F_SBAR;
		int[] draw = p.Draws.Count > 0 ? p.Draws.Dequeue() : null;
		for (int i = 0; i < 9; i++)
		{
			if (!eventTurn && req.hold[i % 3] == 1) continue;
			p.Board[i] = draw != null ? draw[i] : eventTurn ? strip[CherryRandom.Next(strip.Length)] : CherryRandom.Next(10);
		}
		int[] bets = req.linebet.Select(b => (int)b).ToArray();
		FSlotsResultCheck.Result r = FSlotsResultCheck.Score(p.Board, bets, eventTurn);
		p.Win = r.score;
		room.Pool += r.pool;
		if (r.score > 0) RecordWin(room.Id, r.score * req.coin);
		if (r.score > 0) WinTicker(room, u, r.score * req.coin, p.Board[r.winCells.Count > 0 ? r.winCells[0] : FSlotsResultCheck.lines[r.winLines[0], 0]]);

		// SpinCodePack.OutputEventData: counted on normal turns with a bet of 16 or more; cherry2
		// and bell count down their abandon counters, cherry3 and bar start at once.
		if (eventTurn) p.EventCount[(int)p.Mode]--;
		else if (req.bet >= 16)
		{
			int[] max = CherryPlay.CherryCounts.eventMaxCount;
			p.EventCount[1] = max[1] * CherryCountDown(ref room.Cherry2, 1, r.events[0], ans.eventOn, 0);
			p.EventCount[2] = max[2] * r.events[1];
			p.EventCount[3] = max[3] * CherryCountDown(ref room.Bell, 3, r.events[2], ans.eventOn, 1);
			p.EventCount[4] = max[4] * r.events[3];
		}
		// SpinCodePack.CheckEventSeq: the first mode with turns left.
		p.Mode = SpinIndex.Spin_Normal;
		for (int m = 1; m < 5 && p.Mode == SpinIndex.Spin_Normal; m++)
			if (p.EventCount[m] > 0) p.Mode = (SpinIndex)m;

		ans.result = 1;
		ans.rell = p.Board.Select(b => (byte)b).ToArray();
		ans.gift = u.Gift;
		ans.coin = u.Coin;
		ans.money = u.Money;
		ans.pool = room.Pool;
		ans.thisPool = r.pool;
		ans.eventmode = (short)p.Mode;
		ans.score = r.score;
		ans.cherry2EventAbandon = room.Cherry2;
		ans.bellEventAbandon = room.Bell;
		for (int m = 0; m < 4; m++) ans.eventCount[m] = (byte)p.EventCount[m + 1];
		c.Send(WritePackets.WRITE_MSG_TURNSTART_ANS(ans));
	}

	// Counts hits down the room's abandon counter of the event; the hits that reach 0 start it.
	static int CherryCountDown(ref byte counter, int index, int hits, byte[] on, int onIndex)
	{
		int started = 0;
		for (int j = 0; j < hits; j++)
		{
			int left = counter - 1;
			if (left < 0) left = CherryPlay.CherryCounts.eventAbandonMaxCount[index] - 1;
			counter = (byte)left;
			if (left == 0)
			{
				started++;
				on[onIndex] = 1;
			}
		}
		return started;
	}

	// 65 MSG_EATCOIN_NTF: the last win goes into the bonus (gift), in coins per reel.
	[Tcp(65)]
	void CherryTake(Client c, byte[] body)
	{
		if (c.User == null) return;
		CherryPlay p = Cherry(c.User);
		c.User.Gift += p.Win * p.Rpm;
		p.Win = 0;
	}

	// 66 MSG_DOUBLEUP_REQ: the last win is staked; the degree (rounds the player will win) is drawn
	// round by round with the user's double-up rates; answered with 67.
	[Tcp(66)]
	void CherryDoubleUp(Client c, byte[] body)
	{
		if (c.User == null) return;
		CherryPlay p = Cherry(c.User);
		p.Stake = p.Win;
		p.Win = 0;
		p.Degree = 0;
		while (p.Degree < 5 && CherryRandom.Next(100) < c.User.DoubleRate[p.Degree]) p.Degree++;
		c.Send(WritePackets.WRITE_MSG_DOUBLEUP_ANS((short)p.Degree));
	}

	// 68 MSG_DOUBLEUP_RESULT: result 1 pays the stake doubled once a round won (five rounds add 50
	// times the stake, as CrDoubleUp counts it); result 0 drops it. The rounds are those the client
	// played (multi): its open card decides the round it reaches the result slot, past the degree too.
	[Tcp(68)]
	void CherryDoubleUpResult(Client c, byte[] body)
	{
		if (c.User == null) return;
		S_MSG_DOUBLEUP_RESULT res = new ReadPackets().READ_MSG_DOUBLEUP_RESULT(body);
		CherryPlay p = Cherry(c.User);
		int rounds = res.multi;
		if (res.result == 1 && rounds > 0)
			c.User.Gift += ((p.Stake << rounds) + (rounds >= 5 ? p.Stake * 50 : 0)) * p.Rpm;
		p.Stake = 0;
	}

	// 69 MSG_EATPOOL_NTF: the room's pool goes into the bonus, in coins per reel.
	[Tcp(69)]
	void CherryEatPool(Client c, byte[] body)
	{
		Room room = Rooms.FirstOrDefault(x => x.Holder == c.User && x.Kind != Room.Game37);
		if (c.User == null || room == null) return;
		c.User.Gift += room.Pool * Cherry(c.User).Rpm;
		room.Pool = 0;
	}

	// cherrydraw ID c0,...,c8: the user's next turn draws these cells (FruitsAttr numbers).
	[Command("cherrydraw")]
	string CherryDraw(string rest)
	{
		string[] w = rest.Split(' ');
		if (w.Length < 2 || !Users.TryGetValue(w[0], out User u)) return "usage: cherrydraw ID c0,...,c8";
		int[] cells = w[1].Split(',').Select(int.Parse).ToArray();
		if (cells.Length != 9) return "nine cells";
		Cherry(u).Draws.Enqueue(cells);
		return "queued";
	}
}
