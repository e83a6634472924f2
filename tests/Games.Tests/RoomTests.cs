using System;
using System.Linq;
using Xunit;

// The room lists (cherry, VIP, 37) from the login to the room-in answer; paging, taken rooms,
// reservations.
public class RoomTests
{
	static void Run(Action<GameServer> setup, Action<GameServer, PlayerRun> body) { Play.LoggedIn(setup, body); }

	static void OpenRoom(PlayerRun player, int n)
	{
		// Retried because a click that lands while the list is being read is dropped.
		player.SendUntil("click Canvas/Main/Room(Clone)[" + n + "]/Button", "Canvas/LotteryDlg/ButtonGame");
	}

	static void Got(GameServer server, uint protocol, PlayerRun player)
	{
		// Waits up to 20 seconds for the server to have received the protocol once; on failure the
		// message shows the player output.
		Assert.True(server.WaitReceived(protocol, 1, TimeSpan.FromSeconds(20)), player.Output);
	}

	[Fact]
	public void CherryRoomShowsItsWinsAndEntersTheGame()
	{
		// Room 5 gets a recorded win of 1234, which its dialog shows.
		Run(s => s.RecordWin(5, 1234), (server, player) =>
		{
			player.Send("press LobbyMain.PressGameRoom");
			Assert.True(player.WaitFor("[Text] \"30\""), player.Output);
			// A second pager button means the cherry list has more than one page.
			Assert.True(player.WaitFor("Canvas/Main/Pager2/Button2"), player.Output);
			OpenRoom(player, 4);
			Assert.True(player.WaitFor("[Text] \"1234\""), player.Output);
			player.Send("press LobbyRoomLotteryDlg.PressGame");
			Got(server, 301, player);
			Got(server, 1602, player);
			Assert.True(player.WaitFor("scene: CherryGame"), player.Output);
			S_MSG_PT_ROOM_IN_USER note = server.RoomInNotices.Single();
			// The notice carries the zero-based number 4 for room 5 and flag 10, while a 37 entry
			// carries flag 11.
			Assert.Equal(("user01", "Tester", 4, 10), (note.userid, note.usernick, (int)note.roomnum, (int)note.flag));
			Assert.Equal(server.Users["user01"], server.FindRoom(5).Holder);
			Assert.Contains(server.Requests.ToArray(), r => r.Contains("room_info.php?user_id=user01&vip=0"));
		});
	}

	[Fact]
	public void VipRoomEntersTheGame()
	{
		// user01 is set up again from a --user entry ending in 1. With it the VIP list opens, and
		// the room-info request carries vip=1.
		Run(s => s.UserSettings(new[] { "--user", "user01:pass01:Tester:5000:20000:1" }), (server, player) =>
		{
			player.Send("press LobbyMain.PressGameRoomVIP");
			Assert.True(player.WaitFor("scene: LobbyRoomVIP"), player.Output);
			Assert.True(player.WaitFor("Canvas/Main/Pager1/Button1"), player.Output);
			OpenRoom(player, 2);
			player.Send("press LobbyRoomLotteryDlg.PressGame");
			Got(server, 1602, player);
			Assert.True(player.WaitFor("scene: CherryGame"), player.Output);
			Room room = server.Rooms.Single(r => r.Holder != null);
			Assert.Equal(Room.Vip, room.Kind);
			Assert.Equal(3, room.Num);
			Assert.Contains(server.Requests.ToArray(), r => r.Contains("vip=1"));
		});
	}

	[Fact]
	public void Room37OfTheChosenStakeEntersTheGame()
	{
		Run(null, (server, player) =>
		{
			player.Send("press LobbyMain.Press37GameRoom");
			Assert.True(player.WaitFor("[Text] \"500 coin\""), player.Output);
			// Toggle3 picks a stake category, and the room entered ends up in Div 2.
			player.Send("click Canvas/Main/Toggle3");
			// The next read asks for the category, and the one-page category shows the first strip;
			// Next stays on its page.
			player.Send("wait 5");
			Assert.True(player.WaitFor("Canvas/Main/Pager1/Button1"), player.Output);
			player.Send("press STLobbyRoom.PageNext");
			OpenRoom(player, 0);
			player.Send("press LobbyRoomLotteryDlg.PressGame");
			Got(server, 401, player);
			Got(server, 1602, player);
			Assert.True(player.WaitFor("scene: Game37"), player.Output);
			Room room = server.Rooms.Single(r => r.Holder != null);
			Assert.Equal(Room.Game37, room.Kind);
			Assert.Equal(2, room.Div);
			Assert.Equal(1, room.Num);
			Assert.Equal(11, server.RoomInNotices.Single().flag);
		});
	}

	[Fact]
	public void PagesStepFromTheCurrentOneAndAReservationEntersAtOnce()
	{
		Run(null, (server, player) =>
		{
			player.Send("press LobbyMain.PressGameRoom");
			Assert.True(player.WaitFor("[Text] \"30\""), player.Output);
			// At the first and the last page, Prev and Next stay there.
			player.Send("press LobbyRoom.PagePrev");
			// PagePrev on the first page leaves it there, so one PageNext reaches the page
			// starting at 60. After the extra PageNext, one PagePrev returns to 30.
			player.SendUntil("press LobbyRoom.PageNext", "[Text] \"60\"");
			player.Send("press LobbyRoom.PageNext");
			player.SendUntil("press LobbyRoom.PagePrev", "[Text] \"30\"");
			Assert.DoesNotContain("Exception", player.Output);

			// The reservation is set on the server alone. The client, idle in the list, enters
			// room 7 by itself, logs it as 6, and the reservation is cleared.
			Room room = server.FindRoom(7);
			room.Holder = server.Users["user01"];
			room.Reserved = true;
			Got(server, 301, player);
			Assert.True(player.WaitFor("scene: CherryGame"), player.Output);
			Assert.Contains("Room In:6", player.Output);
			Assert.False(room.Reserved);
		});
	}

	[Fact]
	public void TakenRoomsAreOffAndAFreeMemberSeesNoWins()
	{
		// user01's entry ends in 0:0, which makes its room dialog show NotSupport instead of wins;
		// user02 exists only to take rooms.
		Run(s => s.UserSettings(new[] { "--user", "user01:pass01:Tester:5000:20000:0:0", "--user", "user02:pass02:Other" }), (server, player) =>
		{
			player.Send("press LobbyMain.PressGameRoom");
			Assert.True(player.WaitFor("[Text] \"30\""), player.Output);
			OpenRoom(player, 4);
			Assert.True(player.WaitFor("Canvas/LotteryDlg/NotSupport"), player.Output);
			// Taken by another while the dialog is open: the list, read again once it is closed,
			// shows the room taken.
			server.FindRoom(5).Holder = server.Users["user02"];
			player.Send("press LobbyRoomLotteryDlg.PressLobby");
			Assert.True(player.WaitFor("Canvas/Main/Room(Clone)/Button [Button] (off)"), player.Output);
			player.Send("click Canvas/Main/Room(Clone)[4]/Button");
			Assert.True(player.WaitOutput("button Canvas/Main/Room(Clone)/Button is off"), player.Output);
			// Taken by another after the list was read: the answer refuses, and the client
			// ends in NetError.
			OpenRoom(player, 5);
			server.FindRoom(6).Holder = server.Users["user02"];
			player.Send("press LobbyRoomLotteryDlg.PressGame");
			Got(server, 301, player);
			Assert.True(player.WaitFor("scene: NetError"), player.Output);
			// The refused entry leaves user02 as the holder.
			Assert.Equal("user02", server.FindRoom(6).Holder.Id);
		});
	}
}
