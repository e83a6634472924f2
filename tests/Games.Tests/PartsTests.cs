using System;
using System.IO;
using System.Threading;
using Xunit;

// The parts no scene of the game calls, run in the Parts and TextChat entry scenes (the board
// builder in the fruit game).
public class PartsTests
{
	static void Run(string scene, Action<GameServer> setup, Action<GameServer, PlayerRun> body)
	{
		GameServer server = Play.Server();
		setup?.Invoke(server);
		try
		{
			using (PlayerRun player = new PlayerRun(server, scene)) body(server, player);
		}
		finally { server.Stop(); }
	}

	// FruitsItemCodePack: LogPark1..3 by score, line and counts; item_list.php's codes.
	[Fact]
	public void BoardPatternsAndItemCodes()
	{
		Run("Parts", null, (server, player) =>
		{
			player.Send("press FruitsItemCodePack.LoadResource");
			player.Until("FruitsItemCodePack.returnCode", "1");
			// 14 draws the gaji line until the rate's draw (2nd to 4th) takes the row without it.
			Assert.Contains("line=8}", player.Press("FruitsItemCodePack.GetReelData 노말 14 0 0 0 0"));
			string draws = string.Empty;
			for (int i = 0; i < 3; i++) draws += player.Press("FruitsItemCodePack.GetReelData 노말 14 0 0 0 0");
			Assert.Contains("number=[2,2,-1,9,10,11,4,5,6]", draws);
			// Counts given: the row with exactly those counts; none: null.
			Assert.Contains("bell=1, bar=0, line=4}", player.Press("FruitsItemCodePack.GetReelData 노말 0 0 0 1 0"));
			Assert.Equal("null", player.Press("FruitsItemCodePack.GetReelData 노말 0 2 0 0 0"));
			Assert.Equal("null", player.Press("FruitsItemCodePack.GetReelData 노말 33 0 0 0 0"));
			Assert.Contains("Not Found ReelData:노말,33", player.Output);
			Assert.Matches("line=1[78]}", player.Press("FruitsItemCodePack.GetReelData 노말 120 0 0 0 0"));
			Assert.EndsWith("line=9} jumsoo=14", player.Press("FruitsItemCodePack.GetReelDataFromLine 노말 9 0"));
			// The offset is clamped to the score's last row.
			Assert.Contains("number=[0,-1,0,-1,0,-1,-1,-1,-1]", player.Press("FruitsItemCodePack.GetReelDataFromScoreNum 이벤트 30 5"));
			Assert.Contains("line=9}", player.Press("FruitsItemCodePack.CopyReelDataFromCurrent"));

			player.Send("press FruitsItemCodePack.ReadCode");
			player.Until("FruitsItemCodePack.FindCode 1", "itemId=1, item1=orange, item2=, located1=[1,2,3]");
			Assert.Contains("itemId=3, item1=cherry, item2=bell, located1=[1,2], located2=[7,8,9], except=[3,4,5,6], jumsoo=0, gubun=1, eventCt=2, eventGubun=1",
				player.Press("FruitsItemCodePack.FindCode 3"));
			foreach (string id in new[] { "1", "2", "3" })
				Assert.Contains("itemId=" + id + ",", player.Press("FruitsItemCodePack.GetCodeAuto"));
			Assert.Equal("null", player.Press("FruitsItemCodePack.GetCodeAuto"));
		});
	}

	// FSlotsRegisterCode2 in the fruit game: boards whose score under the board's rule is the one
	// asked; the losing, event, call and saved boards.
	[Fact]
	public void BoardBuilderMakesBoardsOfTheScoreAsked()
	{
		Run("Start", null, (server, player) =>
		{
			player.Login();
			player.EnterRoom("PressGameRoom", null, "CherryGame", 30);
			player.Send("press BetSlotsCtrl.PressBet");
			Assert.True(player.WaitFor("Canvas/BetSlots/Text [Text] \"8\""), player.Output);
			// No tables loaded yet: a losing board.
			player.Send("press FSlotsRegisterCode2.MakeNormal 10 0 0 0 0");
			Assert.Equal("0", player.Press("FSlotsResultCheck.CheckScore true"));
			player.Send("press FruitsItemCodePack.LoadResource");
			player.Until("FruitsItemCodePack.returnCode", "1");
			foreach (string score in new[] { "10", "14", "18", "20", "50", "100", "120" })
			{
				player.Send("press FSlotsRegisterCode2.MakeNormal " + score + " 0 0 0 0");
				Assert.Equal(score, player.Press("FSlotsResultCheck.CheckScore true"));
			}
			player.Send("press FSlotsRegisterCode2.MakeNormalContainHoldLines 50 0 0 0 0");
			Assert.Equal("[6,6,6,9,10,11,4,5,8]", player.Press("FSlotsRegisterCode2.GetSaveReel"));
			player.Send("press FSlotsRegisterCode2.MakeNormalFail");
			Assert.Equal("0", player.Press("FSlotsResultCheck.CheckScore true"));
			Assert.Equal("0", player.Press("FSlotsResultCheck.CheckPool"));
			Assert.Equal("2", player.Press("FSlotsRegisterCode2.MakeReelSmallerJumsoo"));
			Assert.Equal("1", player.Press("FSlotsRegisterCode2.MakeEventSuccess 체리 30"));
			Assert.Equal("[0,11,0,11,0,11,11,11,11]", player.Press("FSlotsRegisterCode2.GetSaveReel"));
			Assert.Equal("0", player.Press("FSlotsRegisterCode2.MakeEventSuccess 벨 25"));
			player.Send("press FSlotsRegisterCode2.TestSituation");
			Assert.Equal("0", player.Press("FSlotsResultCheck.CheckScore true"));
			Assert.Equal("1", player.Press("FSlotsResultCheck.cherry2Event"));

			// A call board shows once, and GetCall tells it once.
			player.Send("press SpinCodePack.IReadCallSpinData 2,2,2,9,10,11,4,5,6,0,0,0,0");
			player.Send("press FSlotsRegisterCode2.MakeNormalFail");
			Assert.Equal("1", player.Press("FSlotsRegisterCode2.GetCall"));
			Assert.Equal("0", player.Press("FSlotsRegisterCode2.GetCall"));
			// With a cell held, a board with counts waits (a loss, spins locked) for the next loss.
			player.Send("press FSlotsRegisterCode2.ResetCounter");
			player.Press("FSlotOneCtrl.hold true");
			player.Send("press FSlotsRegisterCode2.MakeNormal 0 0 0 1 0");
			Assert.Equal("1", player.Press("SpinCodePack.spinLock"));
			Assert.Equal("[2,2,2,9,10,11,4,5,6]", player.Press("FSlotsRegisterCode2.GetSaveReel"));
			player.Press("FSlotOneCtrl.hold false");
			player.Send("press FSlotsRegisterCode2.MakeNormalFail");
			Assert.Equal("[4,4,4,9,10,11,5,6,8]", player.Press("FSlotsRegisterCode2.GetSaveReel"));
			Assert.Equal("1", player.Press("FSlotsRegisterCode2.bell"));
		});
	}

	// SpinCodePack: room_in_new.php fills the tables, start spin, event state, pool and savings;
	// spins and event modes step through them; lottery_spin_new.php starts over.
	[Fact]
	public void RoomInFillsTheSpinTablesWhichTheEventsStepThrough()
	{
		Run("Parts", s =>
		{
			s.Command("spin 1 0 3 10");
			s.Command("spin 1 0 7 20 1000");
			s.Command("spin 1 2 1 25");
			s.Command("spin 1 2 2 30");
			s.Command("spinroom 1 7 250 2_1_3_1_1_1");
			s.Command("pig user01 -40");
		}, (server, player) =>
		{
			player.Press("MyInfo.userID user01");
			player.Send("press SpinCodePack.ReadReelSpinDataCode 1 false");
			player.Until("MyInfo.GetPool", "250");
			Assert.Equal("[7,3,1,1,1]", player.Press("SpinCodePack.currentSpin"));
			Assert.Equal("[0,2,1,1,1]", player.Press("SpinCodePack.abandonEvent"));
			Assert.Equal("-40", player.Press("MyInfo.GetPigMoney"));
			Assert.Contains("[ReelSpinData {spin=3, score=10, eventCount=[0,0,0,0]},ReelSpinData {spin=7, score=20, eventCount=[1,0,0,0]}]", player.Press("SpinCodePack.reelSpinData"));
			Assert.Equal("ReelSpinData {spin=7, score=20, eventCount=[1,0,0,0]}", player.Press("SpinCodePack.GetCurrentReelData"));
			player.Send("press SpinCodePack.AddSpin");
			Assert.Equal("null", player.Press("SpinCodePack.GetCurrentReelData"));

			// Counted from a bet of 16: cherry3 and bar at once, bell on its counter's last step.
			player.Send("press SpinCodePack.OutputEventData 1 1 1 1");
			Assert.Equal("[0,0,0,0,0]", player.Press("SpinCodePack.eventCount"));
			player.Send("press BetSlotsCtrl.PressBet");
			player.Send("press BetSlotsCtrl.PressBet");
			Assert.True(player.WaitFor("Canvas/Bet/Text [Text] \"16\""), player.Output);
			player.Send("press SpinCodePack.OutputEventData 1 1 1 1");
			Assert.Equal("[0,0,1,2,7]", player.Press("SpinCodePack.eventCount"));
			Assert.Equal("Spin_Cherry3", player.Press("SpinCodePack.CheckEventSeq"));
			Assert.Equal("체리", player.Press("SpinCodePack.ConvertEventMode"));
			player.Send("press SpinCodePack.AddSpin");
			Assert.Equal("ReelSpinData {spin=2, score=30, eventCount=[0,0,0,0]}", player.Press("SpinCodePack.GetCurrentReelData"));
			// Past its last spin the table starts over from its first.
			player.Send("press SpinCodePack.AddSpin\npress SpinCodePack.AddSpin");
			Assert.Equal("ReelSpinData {spin=1, score=25, eventCount=[0,0,0,0]}", player.Press("SpinCodePack.GetCurrentReelData"));
			player.Send("press SpinCodePack.SubEventCount");
			Assert.Equal("Spin_Bell", player.Press("SpinCodePack.CheckEventSeq"));
			Assert.Equal("벨", player.Press("SpinCodePack.ConvertEventMode"));

			player.Send("press SpinCodePack.ReadReelSpinDataCode 1 true");
			player.Until("SpinCodePack.currentSpin", "[1,1,1,1,1]");
			Assert.Contains("/lottery_spin_new.php?room_id=1&free=0", string.Join("\n", server.Requests));
		});
	}

	// "3" (no such user or room) gives error 1, "5" (the room is another user's) error 5.
	[Fact]
	public void RoomInRefusalsSetTheError()
	{
		Run("Parts", s => s.FindRoom(2).Holder = s.AddUser("user02", "pass02", "Other"), (server, player) =>
		{
			player.Press("MyInfo.userID nobody");
			player.Send("press SpinCodePack.ReadReelSpinDataCode 1 false");
			player.Until("SpinCodePack.error", "1");
			player.Press("MyInfo.userID user01");
			player.Send("press SpinCodePack.ReadReelSpinDataCode 2 false");
			player.Until("SpinCodePack.error", "5");
		});
	}

	// Status: status_server.php's flags; ten failed reads (each reported) set the session error.
	[Fact]
	public void StatusSetsTheFlagsAndTenFailuresTheSessionError()
	{
		Run("Parts", s =>
		{
			s.Command("statuspage user01 exit 1");
			s.Command("status user01 is_say=0");
			s.Command("statuspage user01 notice Check at noon");
		}, (server, player) =>
		{
			player.Press("MyInfo.userID user01");
			player.Press("GameInfo.roomID 1");
			player.Send("press SpinCodePack.Status");
			player.Until("MyInfo.noticeMsg", "Check at noon");
			Assert.Equal("True", player.Press("MyInfo.forceUserExit"));
			Assert.Equal("False", player.Press("MyInfo.chatEnable"));
			Assert.Equal("0", player.Press("ClientSession.GetErrorCode"));

			server.Command("statuspage down");
			for (int i = 1; i <= 10; i++)
			{
				player.Send("press SpinCodePack.Status");
				player.Until("SpinCodePack.statusError", i.ToString());
				if (i < 10) Assert.Equal("0", player.Press("ClientSession.GetErrorCode"));
			}
			Assert.Equal("1", player.Press("ClientSession.GetErrorCode"));
			Assert.True(SpinWait.SpinUntil(() => server.ErrorLog.Count == 10, 20000), player.Output);
			Assert.Equal("Status: 404 Not Found", server.ErrorLog[0]);
		});
	}

	// ReelInfo.GetScore: the pay of a symbol and a count.
	[Fact]
	public void PayTableGivesTheScoreOfASymbolAndCount()
	{
		Run("Parts", null, (server, player) =>
		{
			Assert.Equal("50", player.Press("ReelInfo.GetScore Reel_Bar 4"));
			Assert.Equal("1000", player.Press("ReelInfo.GetScore Reel_Dragon 5"));
			Assert.Equal("0", player.Press("ReelInfo.GetScore Reel_Twins 2"));
		});
	}

	// TextChat: A and S add rows, D removes the first; the field with 보냄 or Return adds a line.
	[Fact]
	public void TextChatAddsAndRemovesRows()
	{
		Run("TextChat", null, (server, player) =>
		{
			player.Send("key A");
			Assert.True(player.WaitFor("[Text] \"테스터A :"), player.Output);
			player.Send("key S");
			Assert.True(player.WaitFor("[Text] \"테스터B :"), player.Output);
			player.Send("key D");
			Assert.False(player.WaitFor("[Text] \"테스터A :", 2), player.Output);
			player.Send("gui TextChat 0 hello there");
			player.Send("guiclick TextChat 0");
			Assert.True(player.WaitFor("Canvas/Content/ChatLine(Clone) [Text] \"테스터:hello there\""), player.Output);
			player.Send("gui TextChat 0 second");
			player.Send("key Return");
			Assert.True(player.WaitFor("[Text] \"테스터:second\""), player.Output);
		});
	}

	// The small screens of the Parts scene and the device's receivers.
	[Fact]
	public void SmallScreensOpenCloseAndMark()
	{
		Run("Parts", null, (server, player) =>
		{
			Assert.True(player.WaitFor("Canvas/InputFieldID/InputFieldID Input Caret [RectTransform] 2x30 at 0,-30"), player.Output);
			Assert.Equal("False", player.Press("CheckProcess.CheckDuplicateProcess"));
			player.Send("press SelectedLineCtrl.SetActive 2 true");
			player.Send("press SelectedLineCtrl.SetActive 5 true");
			Assert.Equal("[Line1 (off),Line2 (off),Line3,Line4 (off),Line5 (off),Line6,Line7 (off),Line8 (off)]", player.Press("SelectedLineCtrl.lineImg"));
			player.Send("press SelectedLineCtrl.GameReset");
			Assert.Equal(8, player.Press("SelectedLineCtrl.lineImg").Split(" (off)").Length - 1);
			player.Send("press DialogObjectReceiver.OnFunctionNo later please");
			player.Send("press ProgressObjectReceiver.OnCancelDialogFunction 42");
			Assert.True(player.WaitOutput("OnFunctionNo: later please"), player.Output);
			Assert.True(player.WaitOutput("OnCancelDialogFunction: 42"), player.Output);
		});
	}

	// Compressing and back, the channel room number, the name and icon lists, the sign-up scripts.
	[Fact]
	public void HelpersGiveTheirResults()
	{
		Run("Parts", null, (server, player) =>
		{
			string packed = player.Press("UIRunMsg.CompressString 체리 세 개, three cherries");
			Assert.Equal("체리 세 개, three cherries", player.Press("UIRunMsg.DecompressString " + packed));
			Assert.Equal("105", player.Press("WWWLocated.MakeChanelRoomNum 4"));
			player.Press("MyInfo.roomNum 9");
			Assert.Equal("115", player.Press("WWWLocated.MakeChanelRoomNum 14"));
			player.Send("press BurnProject.GetNameList");
			Assert.Equal("Cherry", player.Press("BurnProject.productName"));
			player.Send("press BurnProject.GetNameList");
			player.Send("press BurnProject.GetNameList");
			Assert.Equal("Fruits", player.Press("BurnProject.productName"));
			Assert.Equal("IconFruits", player.Press("BurnProject.icon"));
			player.Send("press BurnWindowData.ReadScriptFile");
			Assert.StartsWith("[Sign-up terms", player.Press("BurnWindowData.regScriptText"));
		});
	}

	// WWWLocated.Log and Log2: the day's files, named from the working directory.
	[Fact]
	public void LogWritesTheDaysFiles()
	{
		string dir = Path.Combine(Directory.GetCurrentDirectory(), "Logs"), day = DateTime.Today.ToString("yyyyMMdd");
		WWWLocated.Instance.Log("one");
		WWWLocated.Instance.Log("two");
		WWWLocated.Instance.Log2("other");
		string log = File.ReadAllText(Path.Combine(dir, "Log" + day + ".log")), log2 = File.ReadAllText(Path.Combine(dir, "Log2_" + day + ".log"));
		File.Delete(Path.Combine(dir, "Log" + day + ".log"));
		File.Delete(Path.Combine(dir, "Log2_" + day + ".log"));
		Directory.Delete(dir);
		Assert.Matches("^\\[.+\\] : one\n\\[.+\\] : two\n$", log);
		Assert.Matches("^\\[.+\\] : other\n$", log2);
	}
}
