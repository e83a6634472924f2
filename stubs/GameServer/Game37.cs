// Stand-in for the game server's 37 game: a turn (404 -> 405) takes the room's stake from the
// user's coin and draws a result, sent as an item of src/STReelResultCode.cs's format "RRR:S:M"
// (winning rows, symbol, multiplier); money to coin (72 -> 73). The console command next37
// sets the results the next turns give.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	// Results the next turns give instead of a draw: items, "-" for a losing turn.
	public readonly Queue<string> Next37 = new Queue<string>();
	readonly Random draw37 = new Random();

	// A turn wins one time in four: random rows, symbol (0..10) and multiplier.
	string Draw37()
	{
		if (draw37.Next(4) > 0) return string.Empty;
		return Convert.ToString(draw37.Next(1, 8), 2).PadLeft(3, '0') + ":" + draw37.Next(11) + ":" + new[] { 1, 2, 3, 5, 10 }[draw37.Next(5)];
	}

	// 404 MSG_TURNSTART_37ST_REQ (the 0-based number of the room the user holds): 405 with result
	// 1, the item, the score (stake x multiplier x winning rows, added to the gift), the multiplier,
	// the room's game mode and fever (turns since its last win) and the balances; result 3 when the
	// coin is short of the stake, 0 when the user holds no such room.
	[Tcp(404)]
	void Turn37(Client c, byte[] body)
	{
		S_MSG_TURNSTART_37ST_REQ req = new ReadPackets().READ_MSG_TURNSTART_37ST_REQ(body);
		User u = c.User;
		if (u == null) return;
		Room room = Rooms.FirstOrDefault(x => x.Kind == Room.Game37 && x.Holder == u && (x.Num - 1).ToString() == req.roomNo);
		S_MSG_TURNSTART_37ST_ANS ans = new S_MSG_TURNSTART_37ST_ANS { item = string.Empty, baedang = 1 };
		if (room != null && u.Coin < RoomDivCoin[room.Div]) ans.result = 3;
		else if (room != null)
		{
			int stake = RoomDivCoin[room.Div];
			string item = Next37.Count > 0 ? Next37.Dequeue().Replace("-", string.Empty) : Draw37();
			u.Coin -= stake;
			room.Fever++;
			if (item.Length > 0)
			{
				string[] f = item.Split(':');
				ans.baedang = short.Parse(f[2]);
				ans.score = stake * ans.baedang * f[0].Count(ch => ch == '1');
				u.Gift += ans.score;
				room.Fever = 0;
				RecordWin(room.Id, ans.score);
				WinTicker(room, u, ans.score);
			}
			ans.result = 1;
			ans.item = item;
			ans.gameMode = room.GameMode;
			ans.fev = room.Fever;
		}
		ans.gift = u.Gift;
		ans.coin = u.Coin;
		ans.money = u.Money;
		c.Send(WritePackets.WRITE_TURNSTART_37ST_ANS(ans));
	}

	// 72 MSG_MONEY2COIN_REQ: moves the amount (-1 is all) from money to coin; 73 with the balances,
	// unchanged when the money is short or the amount is not one.
	[Tcp(72)]
	void MoneyToCoin(Client c, byte[] body)
	{
		S_MSG_MONEY2COIN_REQ req = new ReadPackets().READ_MSG_MONEY2COIN_REQ(body);
		User u = c.User;
		if (u == null) return;
		int add = req.addmoney == -1 ? u.Money : req.addmoney;
		if (add > 0 && add <= u.Money)
		{
			u.Money -= add;
			u.Coin += add;
		}
		c.Send(WritePackets.WRITE_MSG_MONEY2COIN_ANS(u.Coin, u.Money));
	}

	// next37 ITEM...: the results of the next turns, in STReelResultCode's format, "-" a loss.
	[Command("next37")]
	string SetNext37(string rest)
	{
		foreach (string item in rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) Next37.Enqueue(item);
		return "next 37 results: " + string.Join(" ", Next37);
	}
}
