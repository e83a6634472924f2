// Stand-in for the game server's rooms: the room table (cherry rooms, VIP cherry rooms and the 37
// game's rooms in five stake categories), who sits where, each room's pool and counters and the
// wins recorded in it. Answers room_info.php, 37room_info.php, room_oneinfo.php and
// 37room_oneinfo.php, and entering a room over TCP (301 -> 300, 401 -> 406; 1602 is recorded).
using System;
using System.Collections.Generic;
using System.Linq;

// One room and the state the games keep in it.
public class Room
{
	public const int Cherry = 0, Vip = 1, Game37 = 2;

	public int Id;
	public int Kind;
	// The 37 game's stake category.
	public int Div;
	// 1-based, within its kind (and category).
	public int Num;
	public int Pool;
	public byte Cherry2;
	public byte Bell;
	public short GameMode;
	public short Fever;
	// The user who entered the room; it is theirs until they leave it or enter another.
	public User Holder;
	// Kept for the holder after a reserved exit: their next room list sends them into it.
	public bool Reserved;
	// Wins recorded in the room, newest first: "date time|money".
	public readonly List<string> Wins = new List<string>();
}

public partial class GameServer
{
	// The 37 game's stake per category, as the client's GameInfo.roomDivCoin.
	public readonly int[] RoomDivCoin = { 100, 300, 500, 600, 700 };
	public readonly List<Room> Rooms = MakeRooms(60, 30, new[] { 60, 30, 30, 30, 30 });

	// The cherry list's pages of 30; the login answer carries it.
	public int RoomPages { get { return Pages(Rooms.Where(x => x.Kind == Room.Cherry)); } }

	static int Pages(IEnumerable<Room> rooms) { return (rooms.Count() + 29) / 30; }

	static List<Room> MakeRooms(int cherry, int vip, int[] rooms37)
	{
		List<Room> list = new List<Room>();
		Action<int, int, int> add = (kind, div, count) =>
		{
			for (int i = 1; i <= count; i++) list.Add(new Room { Id = list.Count + 1, Kind = kind, Div = div, Num = i });
		};
		add(Room.Cherry, 0, cherry);
		add(Room.Vip, 0, vip);
		for (int d = 0; d < rooms37.Length; d++) add(Room.Game37, d, rooms37[d]);
		return list;
	}

	public Room FindRoom(int id) { return Rooms.FirstOrDefault(x => x.Id == id); }

	// A game's win in the room, for room_oneinfo.php and 37room_oneinfo.php.
	public void RecordWin(int roomId, int money)
	{
		FindRoom(roomId).Wins.Insert(0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|" + money);
	}

	// The user's reserved room of the kind, if any.
	Room ReservedFor(string userId, int kind)
	{
		return Rooms.FirstOrDefault(x => x.Reserved && x.Kind == kind && x.Holder != null && x.Holder.Id == userId);
	}

	// The reservation record (user^reserved^roomID^room number, then the extra fields), then
	// roomID^room number^status for each room, each ending in '#'; status 0 is a free room, 1 one
	// taken, 2 one reserved.
	string RoomList(string userId, Room held, IEnumerable<Room> rooms, string extra)
	{
		string text = string.Join("^", userId, held != null ? 1 : 0, held != null ? held.Id : 0, held != null ? held.Num : 0) + extra + "#";
		foreach (Room x in rooms) text += x.Id + "^" + x.Num + "^" + (x.Holder == null ? 0 : x.Reserved ? 2 : 1) + "#";
		return text;
	}

	// room_info.php?user_id=ID&vip=0|1
	[Http("room_info.php")]
	string RoomInfo(HttpRequest r)
	{
		int kind = r["vip"] == "1" ? Room.Vip : Room.Cherry;
		return RoomList(r["user_id"], ReservedFor(r["user_id"], kind), Rooms.Where(x => x.Kind == kind), string.Empty);
	}

	// 37room_info.php?user_id=ID&room_div=N: the reservation record also carries the five stakes,
	// for each category (pages + 1) * 32 (the client shows pager strip total / 32 - 2, the one with
	// a button per page) and the reserved room's stake ("0" with none); then the category's rooms.
	[Http("37room_info.php")]
	string RoomInfo37(HttpRequest r)
	{
		int div;
		int.TryParse(r["room_div"], out div);
		List<Room> rooms37 = Rooms.Where(x => x.Kind == Room.Game37).ToList();
		Room held = ReservedFor(r["user_id"], Room.Game37);
		string extra = "^" + string.Join("^", RoomDivCoin) + "^"
			+ string.Join("^", RoomDivCoin.Select((c, d) => (Pages(rooms37.Where(x => x.Div == d)) + 1) * 32))
			+ "^" + (held != null ? RoomDivCoin[held.Div].ToString() : "0");
		return RoomList(r["user_id"], held, rooms37.Where(x => x.Div == div), extra);
	}

	// room_oneinfo.php?room_id=N: the room's wins, roomID|date time|money each ending in '#'.
	[Http("room_oneinfo.php")]
	string RoomWins(HttpRequest r) { return Wins(r, Room.Cherry, Room.Vip); }

	[Http("37room_oneinfo.php")]
	string RoomWins37(HttpRequest r) { return Wins(r, Room.Game37, Room.Game37); }

	string Wins(HttpRequest r, int kind, int kind2)
	{
		int id;
		int.TryParse(r["room_id"], out id);
		Room room = FindRoom(id);
		if (room == null || room.Kind != kind && room.Kind != kind2) return string.Empty;
		return string.Concat(room.Wins.Select(w => room.Id + "|" + w + "#"));
	}

	// Seats the client's user in the room when it is of the kinds asked and not another user's;
	// they leave the room they held. Null is a refusal.
	Room Sit(Client c, int id, int kind, int kind2)
	{
		Room room = FindRoom(id);
		if (c.User == null || room == null || room.Kind != kind && room.Kind != kind2) return null;
		if (room.Holder != null && room.Holder != c.User) return null;
		foreach (Room x in Rooms) if (x.Holder == c.User) x.Holder = null;
		room.Holder = c.User;
		room.Reserved = false;
		return room;
	}

	// 301 MSG_ROOMIN_REQ: a cherry (or VIP) room; 300 with result 0, the pool and the counters.
	[Tcp(301)]
	void RoomIn(Client c, byte[] body)
	{
		S_MSG_ROOMIN_REQ req = new ReadPackets().READ_MSG_ROOMIN_REQ(body);
		Room room = Sit(c, req.roomSeq, Room.Cherry, Room.Vip);
		S_MSG_ROOMIN_ANS ans = new S_MSG_ROOMIN_ANS { result = 1, roomSeq = req.roomSeq };
		if (room != null)
		{
			ans.result = 0;
			ans.pool = room.Pool;
			ans.cherry2_ct = room.Cherry2;
			ans.bell_ct = room.Bell;
		}
		c.Send(WritePackets.WRITE_MSG_ROOMIN_ANS(ans));
	}

	// 401 MSG_ROOMIN_37ST_REQ: a 37 room; 406 with result 0, the game mode and the fever count.
	[Tcp(401)]
	void RoomIn37(Client c, byte[] body)
	{
		S_MSG_ROOMIN_37ST_REQ req = new ReadPackets().READ_MSG_ROOMIN_37ST_REQ(body);
		Room room = Sit(c, req.roomSeq, Room.Game37, Room.Game37);
		S_MSG_ROOMIN_37ST_ANS ans = new S_MSG_ROOMIN_37ST_ANS { result = 1, roomSeq = req.roomSeq };
		if (room != null)
		{
			ans.result = 0;
			ans.gameMode = room.GameMode;
			ans.fev = room.Fever;
		}
		c.Send(WritePackets.WRITE_MSG_ROOMIN_37ST_ANS(ans));
	}

	// 1602 MSG_PT_ROOM_IN_USER: who went into which room (number from 0) of which game (flag 10
	// cherry, 11 the 37 game), as the client tells it; kept, not answered.
	public readonly List<S_MSG_PT_ROOM_IN_USER> RoomInNotices = new List<S_MSG_PT_ROOM_IN_USER>();

	[Tcp(1602)]
	void RoomInUser(Client c, byte[] body) { RoomInNotices.Add(new ReadPackets().READ_MSG_PT_ROOM_IN_USER(body)); }
}
