// Stand-in for the game servers' users: their balances and settings, and logging in over TCP (4 -> 6).
using System;
using System.Collections.Generic;

public class User
{
	public string Id = string.Empty;
	public string Password = string.Empty;
	public string Nick = string.Empty;
	public string Phone = string.Empty;
	public string ExchangePassword = string.Empty;
	public string Depositor = string.Empty;
	public string Bank = string.Empty;
	public string Account = string.Empty;
	public string Referrer = string.Empty;
	public int Coin;
	public int Gift;
	public int Money;
	// 0 is a free member, 1 a paying one.
	public int UserType = 1;
	public bool HoldEnable = true;
	public bool DoubleEnable = true;
	public int[] DoubleRate = { 50, 40, 30, 20, 10 };
	public int OutcomeRate = 4;
	public int Vip;
	public bool GiftExchange = true;
	// The live game connection, if the user is logged in.
	public Client Connection;
}

public partial class GameServer
{
	public readonly Dictionary<string, User> Users = new Dictionary<string, User>();

	public User AddUser(string id, string password, string nick)
	{
		lock (gate)
		{
			User u = new User { Id = id, Password = password, Nick = nick };
			Users[id] = u;
			return u;
		}
	}

	// --user ID:PASSWORD[:NICK[:COIN[:MONEY[:VIP[:TYPE]]]]]: an approved user; VIP 1 may enter the
	// VIP rooms, TYPE 0 is a free member.
	public void UserSettings(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] != "--user") continue;
			string[] u = args[i + 1].Split(':');
			User user = AddUser(u[0], u[1], u.Length > 2 ? u[2] : u[0]);
			if (u.Length > 3) user.Coin = int.Parse(u[3]);
			if (u.Length > 4) user.Money = int.Parse(u[4]);
			if (u.Length > 5) user.Vip = int.Parse(u[5]);
			if (u.Length > 6) user.UserType = int.Parse(u[6]);
		}
	}

	// 4 MSG_USERLOGIN_REQ: answered with 6, result 1 and "0" (no such id), "1" (wrong password),
	// "2" (the user is connected already) or the user's record, fields split by '^'.
	[Tcp(4)]
	void Login(Client c, byte[] body)
	{
		S_MSG_USERLOGIN_REQ req = new ReadPackets().READ_MSG_USERLOGIN_REQ(body);
		string answer;
		if (!Users.TryGetValue(req.id, out User u)) answer = "0";
		else if (u.Password != req.pw) answer = "1";
		else if (u.Connection != null && u.Connection != c && !u.Connection.Closed) answer = "2";
		else
		{
			c.User = u;
			u.Connection = c;
			answer = string.Join("^", u.Id, u.Nick, u.Coin, u.Gift, u.Bank, u.OutcomeRate,
				string.Join("_", u.UserType, u.HoldEnable ? 1 : 0, u.DoubleEnable ? 1 : 0, string.Join("_", u.DoubleRate)),
				RoomPages + 1, u.Money, u.Vip, u.GiftExchange ? 1 : 0);
		}
		c.Send(WritePackets.WRITE_MSG_USERLOGIN_ANS(new S_MSG_USERLOGIN_ANS { result = 1, answer = answer }));
	}

	// Tells a logged-in user that a charge was approved (304); the client then asks 303.
	public void NotifyCharge(User u)
	{
		if (u.Connection != null) u.Connection.Send(WritePackets.WRITE_MSG_REQUESTCHARGE_NTF(1));
	}

	// 303 MSG_REQUESTCHARGE_REQ: the user's balances, answered with 302.
	[Tcp(303)]
	void ChargeBalances(Client c, byte[] body)
	{
		S_MSG_REQUESTCHARGE_REQ req = new ReadPackets().READ_MSG_REQUESTCHARGE_REQ(body);
		if (!Users.TryGetValue(req.userid, out User u)) return;
		c.Send(WritePackets.WRITE_MSG_REQUESTCHARGE_ANS(new S_MSG_REQUESTCHARGE_ANS
		{
			result = 1, userid = u.Id, coin = u.Coin, gift = u.Gift, money = u.Money, is_gift = (short)(u.GiftExchange ? 1 : 0)
		}));
	}

	partial void Disconnected(Client c)
	{
		if (c.User != null && c.User.Connection == c) c.User.Connection = null;
	}
}
