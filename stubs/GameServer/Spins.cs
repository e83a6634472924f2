// Stand-in for the web server's spin pages of the fruit game (read by src/SpinCodePack.cs) and its
// item codes (src/FruitsItemCodePack.cs): room_in_new.php and lottery_spin_new.php give a room's
// five spin tables, status_server.php the user's play status (its failures go to error_log.php,
// Board.cs) and item_list.php gives the code table. Console: spin, spinroom, pig, statuspage.
using System;
using System.Collections.Generic;
using System.Linq;

// A win of a spin table: the spin it comes at, its score and its event digits (cherry2, cherry3,
// bell and bar, as "0100"; null for none).
public class SpinWin
{
	public int Spin;
	public int Score;
	public string Events;
}

// A room's spins: the five tables (normal, cherry2, cherry3, bell, bar), the spin the normal table
// goes on from (0: its start) and the event state (null, or the cherry2 and bell counters and the
// spins of the four event tables). The pool is the room's (Rooms.cs).
public class SpinRoom
{
	public readonly List<SpinWin>[] Tables = Enumerable.Range(0, 5).Select(i => new List<SpinWin>()).ToArray();
	public int StartSpin;
	public int[] Events;
}

// What status_server.php tells a user, beside the chat and gift settings (Play.cs's status).
public class PlayStatus
{
	public bool ForceExit;
	public string Notice = string.Empty;
	public bool Error;
}

public partial class GameServer
{
	// The numbers of the spin pages go over the wire XORed with these two.
	const int Rot = 5000 ^ 5800;

	public readonly Dictionary<int, SpinRoom> SpinRooms = new Dictionary<int, SpinRoom>();
	public readonly Dictionary<string, int> PigMoney = new Dictionary<string, int>();
	public readonly Dictionary<string, PlayStatus> Statuses = new Dictionary<string, PlayStatus>();

	// item_list.php's codes: id^item1^cells1^item2^cells2^cells kept free^score^kind^event count^event kind.
	public readonly List<string> ItemCodes = new List<string>
	{
		"1^orange^123^^^^10^0^0^0",
		"2^gaji^456^^^^14^0^0^0",
		"3^cherry^12^bell^789^3456^0^1^2^1"
	};

	public SpinRoom Spins(int room)
	{
		if (!SpinRooms.TryGetValue(room, out SpinRoom s)) SpinRooms[room] = s = new SpinRoom();
		return s;
	}

	PlayStatus StatusOf(string user)
	{
		if (!Statuses.TryGetValue(user, out PlayStatus s)) Statuses[user] = s = new PlayStatus();
		return s;
	}

	// room_in_new.php?room_id=N&user_id=ID: the tables, start spin, event state, pool and the
	// user's savings; "3" for no such room or user, "5" while the room is another user's.
	[Http("room_in_new.php")]
	string RoomInNew(HttpRequest r)
	{
		int id;
		int.TryParse(r["room_id"], out id);
		Room room = FindRoom(id);
		if (room == null || !Users.ContainsKey(r["user_id"])) return "3";
		if (room.Holder != null && room.Holder.Id != r["user_id"]) return "5";
		SpinRoom s = Spins(id);
		PigMoney.TryGetValue(r["user_id"], out int pig);
		return SpinText(s) + "|" + (s.StartSpin != 0 ? (s.StartSpin ^ Rot).ToString() : "0")
			+ "|" + (s.Events != null ? string.Join("_", s.Events) : "0") + "|" + room.Pool + "|" + pig;
	}

	// lottery_spin_new.php?room_id=N&free=T: the room's tables again.
	[Http("lottery_spin_new.php")]
	string LotterySpin(HttpRequest r)
	{
		int id;
		int.TryParse(r["room_id"], out id);
		return FindRoom(id) == null ? "3" : SpinText(Spins(id));
	}

	// The five tables split by '|', each win "spin step,score[,events]" split by '^' with the spin
	// counted from the last win. A table without wins still has its one entry: no win at spin 1.
	static string SpinText(SpinRoom s)
	{
		return string.Join("|", s.Tables.Select(t =>
		{
			List<SpinWin> wins = t.Count > 0 ? t.OrderBy(w => w.Spin).ToList() : new List<SpinWin> { new SpinWin { Spin = 1 } };
			int last = 0;
			return string.Join("^", wins.Select(w =>
			{
				string e = ((w.Spin - last) ^ Rot) + "," + (w.Score ^ Rot) + (w.Events != null ? "," + w.Events : string.Empty);
				last = w.Spin;
				return e;
			}));
		}));
	}

	// status_server.php?room_id=N&user_id=ID: force exit^chat^gift exchange^notice ("0": none)^error.
	[Http("status_server.php")]
	string StatusServer(HttpRequest r)
	{
		Users.TryGetValue(r["user_id"], out User u);
		PlayStatus s = StatusOf(r["user_id"]);
		return string.Join("^", s.ForceExit ? 1 : 0, ChatOff.Contains(r["user_id"]) ? 0 : 1, u != null && u.GiftExchange ? 1 : 0,
			s.Notice.Length > 0 ? s.Notice : "0", s.Error || u == null ? 1 : 0);
	}

	[Http("item_list.php")]
	string ItemList(HttpRequest r) { return string.Concat(ItemCodes.Select(c => c + "#")); }

	// spin ROOM TABLE SPIN SCORE [EVENTS]: a win in one of the room's tables (0 normal, 1 cherry2,
	// 2 cherry3, 3 bell, 4 bar).
	[Command("spin")]
	string SpinCommand(string rest)
	{
		string[] a = rest.Split(' ');
		SpinRoom s = Spins(int.Parse(a[0]));
		s.Tables[int.Parse(a[1])].Add(new SpinWin { Spin = int.Parse(a[2]), Score = int.Parse(a[3]), Events = a.Length > 4 ? a[4] : null });
		return SpinText(s);
	}

	// spinroom ROOM START POOL [C2_BELL_S1_S2_S3_S4]: where the room goes on from, its pool and
	// event state.
	[Command("spinroom")]
	string SpinRoomCommand(string rest)
	{
		string[] a = rest.Split(' ');
		SpinRoom s = Spins(int.Parse(a[0]));
		s.StartSpin = int.Parse(a[1]);
		FindRoom(int.Parse(a[0])).Pool = int.Parse(a[2]);
		s.Events = a.Length > 3 ? a[3].Split('_').Select(int.Parse).ToArray() : null;
		return "room " + a[0] + ": start " + s.StartSpin + ", pool " + a[2];
	}

	// pig USER MONEY: the user's savings (may be negative).
	[Command("pig")]
	string PigCommand(string rest)
	{
		string[] a = rest.Split(' ');
		PigMoney[a[0]] = int.Parse(a[1]);
		return a[0] + " pig " + a[1];
	}

	// statuspage USER exit|error 0|1, statuspage USER notice TEXT; statuspage down|up: the page
	// fails (404) or answers again.
	[Command("statuspage")]
	string StatusCommand(string rest)
	{
		string[] a = rest.Split(new[] { ' ' }, 3);
		if (a[0] == "down") httpHandlers.Remove("status_server.php");
		else if (a[0] == "up") httpHandlers["status_server.php"] = GetType().GetMethod("StatusServer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		else
		{
			PlayStatus s = StatusOf(a[0]);
			if (a[1] == "exit") s.ForceExit = a[2] == "1";
			if (a[1] == "error") s.Error = a[2] == "1";
			if (a[1] == "notice") s.Notice = a[2];
		}
		return "statuspage " + rest;
	}
}
