/*
 * Drives the game client through a PlayerRun harness against a GameServer, covering sign-up, login
 * and the main lobby. Each test sends text commands such as "press", "type" and "gui", then waits
 * for lines in the client's output. Every test builds its own server and stops it in a finally
 * block, so a failing assertion still frees it. ToSignUp opens the sign-up scene, and Register
 * fills form fields by index and submits them. Alert waits for a message and dismisses it, so each
 * refused Register must be followed by Alert before the next one. Once the player is disposed, the
 * tests check server state such as Users and Pending.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

// Sign-up, login and the main lobby.
public class LobbyTests
{
	/// <summary>
	/// Timeout for the server-side WaitReceived calls, which wait on packets the client sends after
	/// a round of UI steps.
	/// </summary>
	static readonly TimeSpan Long = TimeSpan.FromSeconds(20);

	// Closes the alert showing TEXT.
	static void Alert(PlayerRun player, string text)
	{
		// Only the opening quote and TEXT are matched, so the alert may say more after TEXT. The
		// client output is the failure message, so a timeout shows what the client printed.
		Assert.True(player.WaitFor("[Text] \"" + text), player.Output);
		// Dismissing the alert here lets each caller go straight to its next form step without
		// pressing OK itself.
		player.Send("press LobbyAlertDlg.PressOk");
	}

	// Types into the sign-up form's IMGUI fields (0 id, 1 nick, 2 password, 3 again, 4 phone,
	// 5 exchange password, 6 depositor, 7 bank, 8 account, 9 referral code), then presses register.
	static void Register(PlayerRun player, params string[] fields)
	{
		// Fields come as index/value pairs. For example, ("1", "Newbie") sends "gui
		// LobbyRegisterUser 1 Newbie", and an odd trailing value is skipped by the i + 1 bound. An
		// empty value sends the index with nothing after it, which is how SignUpRules clears the
		// phone.
		for (int i = 0; i + 1 < fields.Length; i += 2) player.Send("gui LobbyRegisterUser " + fields[i] + " " + fields[i + 1]);
		// Register is pressed once after all pairs, so fields typed in earlier calls stay in the
		// form and are submitted again.
		player.Send("press LobbyRegisterUser.PressRegister");
	}

	/// <summary>
	/// Waits for the version line of the login screen before pressing sign-up, so the press reaches
	/// a loaded scene. The caller owns and disposes the returned player.
	/// </summary>
	static PlayerRun ToSignUp(GameServer server)
	{
		PlayerRun player = new PlayerRun(server);
		Assert.True(player.WaitFor("Version 1.7.1"), player.Output);
		player.Send("press LobbyLogin.PressRegisterUser");
		Assert.True(player.WaitFor("scene: LobbyRegisterUser"), player.Output);
		return player;
	}

	[Fact]
	public void SignUpRegistersTheUserAndGoesBackToLogin()
	{
		// Set before the server and client start. The variable is process-wide and is not reset
		// afterwards. "+821012345678" is expected back in the field as "01012345678", eleven
		// digits split 3+4+4.
		Environment.SetEnvironmentVariable("DEVICE_PHONE_NUMBER", "+821012345678");
		GameServer server = Play.Server();
		try
		{
			using (PlayerRun player = ToSignUp(server))
			{
				// The phone comes from the device, cut to 3+4+4 digits.
				Assert.True(player.WaitFor("[GUI TextField 4] \"01012345678\""), player.Output);
				// Field 1, the nick, is left out, so this submit is refused with the nickname
				// alert. The other fields stay filled, and the next Register only adds the nick.
				Register(player, "0", "newbie1", "2", "pw1234", "3", "pw1234", "5", "ex12", "6", "Kim", "7", "Bank", "8", "123-456", "9", "user01");
				Alert(player, "닉네임을 입력해 주세요.");
				Register(player, "1", "Newbie");
				Alert(player, "회원 가입이 완료됐습니다.");
				Assert.True(player.WaitFor("scene: LobbyLogin"), player.Output);
			}
			// Read after the client is disposed: the registered user lives on the server, not in
			// the client.
			User u = server.Users["newbie1"];
			// Values are listed in form order 2, 1, 4, 5, 6, 7, 8, 9; the id, field 0, is the
			// dictionary key.
			Assert.Equal(new[] { "pw1234", "Newbie", "01012345678", "ex12", "Kim", "Bank", "123-456", "user01" },
				new[] { u.Password, u.Nick, u.Phone, u.ExchangePassword, u.Depositor, u.Bank, u.Account, u.Referrer });
			// A new user lands in Pending, the awaiting-approval list that the lobby test fills by
			// hand to make the room check refuse.
			Assert.Contains("newbie1", server.Pending);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void LoginKeepsTheIdAndOpensTheLobby()
	{
		GameServer server = Play.Server();
		try
		{
			// One prefs file is shared by both client runs, so the second start reads what the
			// first one saved.
			string prefs = System.IO.Path.GetTempFileName();
			using (PlayerRun player = new PlayerRun(server, prefs: prefs))
			{
				Assert.True(player.WaitFor("Version 1.7.1"), player.Output);
				// The fetched address with the platform after it, as the login sends it.
				Assert.True(player.WaitOutput("IP:127.0.0.1_0"), player.Output);
				// The first login press has no password, which brings up the password alert before
				// the real attempt.
				player.Send("type Canvas/Main/inputId user01");
				player.Send("press LobbyLogin.PressLogin");
				Alert(player, "비밀번호를 입력해 주세요");
				player.Send("type Canvas/Main/inputPass pass01");
				player.Send("press LobbyLogin.PressLogin");
				Assert.True(player.WaitFor("scene: LobbyMain"), player.Output);
				Assert.Contains("DeviceHelper.setAlarm(1, http://service.example/ajax_jquery/adv.php, user01)", player.Output);
				// The prefs file is read only after the client has exited.
				player.Send("quit");
				Assert.True(player.WaitExit(), player.Output);
				// At the next start the id is filled in; the password is not kept.
				Assert.DoesNotContain("pass01", System.IO.File.ReadAllText(prefs));
				using (PlayerRun again = new PlayerRun(server, prefs: prefs))
				{
					Assert.True(again.WaitFor("inputId [InputField] \"user01\""), again.Output);
					Assert.True(again.WaitFor("inputPass [InputField] \"\""), again.Output);
				}
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void LobbyShowsTheBalancesAndGoesThroughTheRoomCheck()
	{
		GameServer server = Play.Server();
		// Colon-separated user spec. "Tester" shows as the nick, and 5000 and 20000 show as
		// moneyText and moneyText2; the later Coin/Money updates land in those same two texts.
		server.UserSettings(new[] { "--user", "user01:pass01:Tester:5000:20000:0:0" });
		User u = server.Users["user01"];
		// Marking user01 as pending makes the room check refuse until the "approve" command below.
		server.Pending.Add("user01");
		try
		{
			using (PlayerRun player = new PlayerRun(server))
			{
				player.Login();
				Assert.True(player.WaitFor("userNickText [Text] \"Tester\""), player.Output);
				Assert.True(player.WaitFor("moneyText [Text] \"5,000\""), player.Output);
				Assert.True(player.WaitFor("moneyText2 [Text] \"20,000\""), player.Output);
				player.Send("press LobbyMain.PressMyPage");
				Assert.True(player.WaitFor("Canvas/MyPage/Page/Title [Text] \"My page\""), player.Output);
				player.Send("press LobbyMyPage.PressClose");
				// A short two-second wait that is expected to fail, showing the My page title is
				// gone after close.
				Assert.False(player.WaitFor("Canvas/MyPage/Page/Title", 2), player.Output);
				player.Send("press LobbyMain.PressGameRoomVIP");
				Assert.True(player.WaitOutput("button LobbyMain.PressGameRoomVIP is off"), player.Output);
				player.Send("press LobbyMain.PressOutcome");
				Alert(player, "무료 회원은 이용하실 수 없습니다.");
				player.Send("press LobbyMain.Press3x5GameRoom");
				Alert(player, "준비중입니다");
				// A charge approved on the server: 304, the client asks 303, 302 brings the balances.
				u.Coin = 7000;
				u.Money = 25000;
				server.NotifyCharge(u);
				// Waits until the server has received one protocol-303 request, so the balance
				// texts are checked only after the client asked for them.
				Assert.True(server.WaitReceived(303, 1, Long), player.Output);
				Assert.True(player.WaitFor("moneyText [Text] \"7,000\""), player.Output);
				Assert.True(player.WaitFor("moneyText2 [Text] \"25,000\""), player.Output);
				// Awaiting approval: the room check refuses; approved, the room scene loads.
				player.Send("press LobbyMain.PressGameRoom");
				Alert(player, "승인 대기 중입니다");
				// A server console command; its reply text is part of the check.
				Assert.Equal("approved user01", server.Command("approve user01"));
				player.Send("press LobbyMain.Press37GameRoom");
				Assert.True(player.WaitFor("scene: 37Room"), player.Output);
				player.Send("press STLobbyRoom.PressGoLobby");
				Assert.True(player.WaitFor("scene: LobbyMain"), player.Output);
				player.Send("press LobbyMain.PressExit");
				Assert.True(player.WaitExit(), player.Output);
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void LoginAnswers()
	{
		GameServer server = Play.Server();
		try
		{
			// Another connection is logged in as user01 already.
			using (TcpClient other = new TcpClient())
			{
				// A raw second connection logs in as user01 first, so the client's later correct
				// login is answered as a duplicate.
				other.Connect(IPAddress.Loopback, server.TcpPort);
				NStream ns = WritePackets.WRITE_MSG_USERLOGIN_REQ("user01", "pass01", "_0");
				// Hand-built frame: a 12-byte header (int total length, packet number 1, protocol
				// 4) followed by the login body. The header length counts itself: 12 + PacketSize.
				byte[] frame = new byte[12 + ns.PacketSize];
				BitConverter.GetBytes(12 + ns.PacketSize).CopyTo(frame, 0);
				BitConverter.GetBytes(1u).CopyTo(frame, 4);
				BitConverter.GetBytes(4u).CopyTo(frame, 8);
				Array.Copy(ns.Packets, 0, frame, 12, ns.PacketSize);
				other.GetStream().Write(frame, 0, frame.Length);
				// Waits for the raw login to arrive before the client starts, so user01 is on
				// already when the client logs in.
				Assert.True(server.WaitReceived(4, 1, Long));
				using (PlayerRun player = new PlayerRun(server))
				{
					Assert.True(player.WaitFor("Version 1.7.1"), player.Output);
					// "0" no such id, "1" wrong password: the same alert.
					player.Send("type Canvas/Main/inputId nobody");
					player.Send("type Canvas/Main/inputPass pass01");
					player.Send("press LobbyLogin.PressLogin");
					Alert(player, "아이디 패스워드가 일치하지 않습니다");
					player.Send("type Canvas/Main/inputId user01");
					player.Send("type Canvas/Main/inputPass wrong");
					player.Send("press LobbyLogin.PressLogin");
					Alert(player, "아이디 패스워드가 일치하지 않습니다");
					// Three protocol-4 packets by now: the raw login plus the client's two refused
					// attempts.
					Assert.True(server.WaitReceived(4, 3, Long));
					// "2": the user is on already; OK quits.
					player.Send("type Canvas/Main/inputPass pass01");
					player.Send("press LobbyLogin.PressLogin");
					Alert(player, "중복 접속자가 접속중입니다.");
					Assert.True(player.WaitExit(), player.Output);
				}
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void SignUpRules()
	{
		GameServer server = Play.Server();
		try
		{
			using (PlayerRun player = ToSignUp(server))
			{
				// The form checks each field in order; the phone is cleared first.
				Register(player, "4", "", "1", "Newbie", "0", "abc");
				Alert(player, "아이디를 입력해 주세요 6자 이상입니다");
				Register(player, "0", "user_01");
				Alert(player, "아이디는 영문과 숫자 조합입니다");
				Register(player, "0", "newbie1");
				Alert(player, "패스워드를 입력해 주세요");
				Register(player, "2", "pw 1");
				Alert(player, "패스워드는 영문과 숫자 조합입니다");
				Register(player, "2", "pw1");
				Alert(player, "패스워드 확인을 입력해 주세요");
				Register(player, "3", "pw2");
				Alert(player, "패스워드가 일치하지 않습니다");
				Register(player, "3", "pw1");
				Alert(player, "폰번호를 입력해 주세요");
				Register(player, "4", "01012345678");
				Alert(player, "예금주를 입력해 주세요");
				Register(player, "6", "Kim");
				Alert(player, "은행명을 입력해 주세요");
				Register(player, "7", "Bank");
				Alert(player, "환전계좌를 입력해 주세요");
				Register(player, "8", "123");
				Alert(player, "환전 비밀번호를 입력해 주세요");
				Register(player, "5", "ex1");
				Alert(player, "추천인을 입력해 주세요");
				Register(player, "9", "nobody");
				Alert(player, "추천인 코드를 인식할수없습니다.");
				// "user01" passes as a referral code because that user exists; the nick "Tester"
				// is taken by it.
				Register(player, "9", "user01", "1", "Tester");
				Alert(player, "이미 사용되는 닉네임 입니다.");
				Register(player, "1", "Newbie", "0", "user01");
				Alert(player, "이미 사용되는 아이디 입니다.");
				// No refused submit added a user: only the server's preset user remains.
				Assert.Single(server.Users);
				player.Send("press LobbyRegisterUser.PressCancel");
				Assert.True(player.WaitFor("scene: LobbyLogin"), player.Output);
			}
		}
		finally { server.Stop(); }
	}
}
