// Stand-in for the game server's parts around play in a room: gift to coin (70 -> 71), chat (603
// to the users in the sender's room; 602 and 501 from the operator; 604 sets a chat id), leaving
// a room (28 -> 29, 402 -> 403, room_out.php, 37room_out.php), logout.php, the win ticker (75),
// the status notices (400) and a charge approved in play (304). Events with no request behind
// them come from a console command or from WinTicker, the rule the fruit game's turn (59,
// Cherry.cs) and the 37 turn (404, Game37.cs) call on a win.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
	// Ids of the users whose chat the operator turned off (400 is_say 0).
	public readonly HashSet<string> ChatOff = new HashSet<string>();

	// A win of at least TickerScore goes to every player's ticker (75); one of at least
	// PopupScore is flagged to pop up for the other players.
	public int TickerScore = 1000;
	public int PopupScore = 5000;

	IEnumerable<User> Online() { return Users.Values.Where(u => u.Connection != null && !u.Connection.Closed); }

	User Named(string id)
	{
		User u;
		return Users.TryGetValue(id.Trim(), out u) ? u : null;
	}

	// 70 MSG_GIFT2COIN_REQ: moves start gift - end gift from the gift to the coin when the user
	// has that much gift and may exchange it, and the coin grows by as much; 71, result 1 or 0.
	[Tcp(70)]
	void GiftToCoin(Client c, byte[] body)
	{
		S_MSG_GIFT2COIN_REQ req = new ReadPackets().READ_MSG_GIFT2COIN_REQ(body);
		int move = req.startgift - req.endgift;
		short result = 0;
		if (c.User != null && c.User.GiftExchange && move > 0 && move <= c.User.Gift && req.endcoin - req.startcoin == move)
		{
			c.User.Gift -= move;
			c.User.Coin += move;
			result = 1;
		}
		c.Send(WritePackets.WRITE_MSG_GIFT2COIN_ANS(result));
	}

	// The chat lines users sent, in order.
	public readonly List<S_MSG_PT_GAME_CHAT_USER> ChatLines = new List<S_MSG_PT_GAME_CHAT_USER>();

	// 603 MSG_PT_GAME_CHAT_USER: the line is kept and goes, as sent, to every logged-in user seated
	// in the sender's room (a room seats one player, its holder, so it comes back to the sender); a
	// user whose chat is off or who sits in no room is not relayed.
	[Tcp(603)]
	void ChatUser(Client c, byte[] body)
	{
		S_MSG_PT_GAME_CHAT_USER chat = new ReadPackets().READ_MSG_PT_GAME_CHAT_USER(body);
		ChatLines.Add(chat);
		Room room = Rooms.FirstOrDefault(x => x.Holder != null && x.Holder == c.User && !x.Reserved);
		if (room == null || ChatOff.Contains(c.User.Id)) return;
		foreach (User u in Online().Where(u => u == room.Holder))
			u.Connection.Send(WritePackets.WRITE_MSG_PT_GAME_CHAT_USER(chat));
	}

	// say TEXT: the operator's line (602) to every logged-in user; chatnotice TEXT: the same as a
	// notice.
	[Command("say")]
	string Say(string text) { return ChatAll(text, 0); }

	[Command("chatnotice")]
	string ChatNotice(string text) { return ChatAll(text, 1); }

	string ChatAll(string text, short notice)
	{
		List<User> to = Online().ToList();
		foreach (User u in to)
			u.Connection.Send(WritePackets.WRITE_MSG_PT_GAME_CHATALL(new S_MSG_PT_GAME_CHATALL { who = "운영자", str = text, notice = notice, flag = 1 }));
		return "sent to " + to.Count;
	}

	// tell ID FLAG TEXT: the operator's line to one user (501); the client shows it when FLAG > 0.
	[Command("tell")]
	string Tell(string rest)
	{
		string[] a = rest.Trim().Split(new[] { ' ' }, 3);
		User u = Named(a[0]);
		if (u == null || u.Connection == null || a.Length < 3) return "usage: tell ID FLAG TEXT (a logged-in user)";
		u.Connection.Send(WritePackets.WRITE_MSG_PT_GAME_CHAT2(new S_MSG_PT_GAME_CHAT2 { who = "운영자", str = a[2], flag = short.Parse(a[1]), sendnick = u.Nick }));
		return "sent";
	}

	// chatid ID N: the user's chat id (604), which their lines then carry.
	[Command("chatid")]
	string ChatId(string rest)
	{
		string[] a = rest.Trim().Split(' ');
		User u = Named(a[0]);
		if (u == null || u.Connection == null || a.Length < 2) return "usage: chatid ID N (a logged-in user)";
		u.Connection.Send(WritePackets.WRITE_MSG_PT_GAME_CHAT_P2PID(new S_MSG_PT_GAME_CHAT_P2PID { sendnick = u.Nick, p2pid = short.Parse(a[1]) }));
		return "sent";
	}

	// The rule for a win in a room: a win of TickerScore or more goes to every logged-in user's
	// ticker (75) with the room's number (a 37 room's text starts with '@'), flagged as a popup
	// with the fruit's image from PopupScore up.
	public void WinTicker(Room room, User u, int score, int fruit = 0)
	{
		if (score < TickerScore) return;
		string text = (room.Kind == Room.Game37 ? "@" : string.Empty) + score + "점 당첨";
		foreach (User to in Online().ToList())
			to.Connection.Send(WritePackets.WRITE_MSG_POINT_CHAT_NTF(room.Num.ToString(), text, (short)(score >= PopupScore ? 1 : 0), (short)fruit, u.Nick));
	}

	// Frees the room the user holds, unless they left it reserved.
	void Leave(Client c, int id, int kind, int kind2)
	{
		Room room = FindRoom(id);
		if (room != null && (room.Kind == kind || room.Kind == kind2) && room.Holder != null && room.Holder == c.User && !room.Reserved) room.Holder = null;
	}

	// 28 MSG_ROOMOUT_REQ: a cherry room is left; 29.
	[Tcp(28)]
	void RoomOut(Client c, byte[] body)
	{
		Leave(c, new ReadPackets().READ_MSG_ROOMOUT_REQ(body).roomSeq, Room.Cherry, Room.Vip);
		c.Send(WritePackets.WRITE_MSG_ROOMOUT_ANS());
	}

	// 402 MSG_ROOMOUT_37ST_REQ: a 37 room is left; 403 with the room.
	[Tcp(402)]
	void RoomOut37(Client c, byte[] body)
	{
		int id = new ReadPackets().READ_MSG_ROOMOUT_37ST_REQ(body).roomSeq;
		Leave(c, id, Room.Game37, Room.Game37);
		c.Send(WritePackets.WRITE_ROOMOUT_37ST_ANS(id));
	}

	// room_out.php?user_id=ID&room_id=N&yeyak=0|1: "1" when the room is free or the user's: yeyak 0
	// frees it, 1 keeps it reserved for them (the room list shows it as status 2); else "0".
	[Http("room_out.php")]
	string RoomOutPage(HttpRequest r) { return RoomOutWeb(r, Room.Cherry, Room.Vip); }

	[Http("37room_out.php")]
	string RoomOutPage37(HttpRequest r) { return RoomOutWeb(r, Room.Game37, Room.Game37); }

	string RoomOutWeb(HttpRequest r, int kind, int kind2)
	{
		int id;
		int.TryParse(r["room_id"], out id);
		Room room = FindRoom(id);
		User u = Named(r["user_id"]);
		if (u == null || room == null || room.Kind != kind && room.Kind != kind2 || room.Holder != null && room.Holder != u) return "0";
		room.Reserved = r["yeyak"] == "1";
		room.Holder = room.Reserved ? u : null;
		return "1";
	}

	// logout.php?user_id=ID: ends the user's session; the connection no longer acts for them and
	// they may log in again; "1".
	[Http("logout.php")]
	string Logout(HttpRequest r)
	{
		User u = Named(r["user_id"]);
		if (u == null) return "0";
		if (u.Connection != null) u.Connection.User = null;
		u.Connection = null;
		return "1";
	}

	// status ID [is_out=0|1] [is_say=0|1] [is_gift=0|1] [status=0|1] [memo=TEXT]: a status notice
	// (400) to the user. is_say and is_gift are kept as the user's settings (sent as they stand
	// when not given); memo takes the rest of the line, "$$" a new line (none: "0").
	[Command("status")]
	string Status(string rest)
	{
		string[] a = rest.Trim().Split(new[] { ' ' }, 2);
		User u = Named(a[0]);
		if (u == null) return "no user " + a[0];
		S_MSG_STATUS_NTF st = new S_MSG_STATUS_NTF { gongji_memo = "0" };
		string opts = a.Length > 1 ? a[1] : string.Empty;
		int m = opts.IndexOf("memo=");
		if (m >= 0)
		{
			st.gongji_memo = opts.Substring(m + 5);
			opts = opts.Substring(0, m);
		}
		foreach (string o in opts.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = o.Split('=');
			short v = short.Parse(kv[1]);
			if (kv[0] == "is_out") st.is_out = v;
			else if (kv[0] == "status") st.status = v;
			else if (kv[0] == "is_gift") u.GiftExchange = v != 0;
			else if (kv[0] == "is_say" && v == 0) ChatOff.Add(u.Id);
			else if (kv[0] == "is_say") ChatOff.Remove(u.Id);
			else return "unknown " + kv[0];
		}
		st.is_say = (short)(ChatOff.Contains(u.Id) ? 0 : 1);
		st.is_gift = (short)(u.GiftExchange ? 1 : 0);
		if (u.Connection == null) return u.Id + " is not logged in";
		u.Connection.Send(WritePackets.WRITE_MSG_STATUS_NTF(st));
		return "sent";
	}

	// charge ID MONEY: a charge approved by the operator: the money grows, and 304 tells the user.
	[Command("charge")]
	string Charge(string rest)
	{
		string[] a = rest.Trim().Split(' ');
		User u = Named(a[0]);
		int money;
		if (u == null || a.Length < 2 || !int.TryParse(a[1], out money)) return "usage: charge ID MONEY";
		u.Money += money;
		NotifyCharge(u);
		return u.Id + " money " + u.Money;
	}

	// kick ID: the forced exit, a status notice with is_out 1.
	[Command("kick")]
	string Kick(string id) { return Status(id.Trim() + " is_out=1"); }
}
