/*
 * Drives the lobby's charge, withdrawal, question, notice, score and withdrawal-list screens
 * through a logged-in player against a test server. Run fills in the user's bank and contact
 * fields and exchange password before login, runs the steps and stops the server even when a step
 * fails. Screen captures one full show by ending it with a waitfor that cannot succeed, Gui types
 * into IMGUI fields by class and index, and Count checks how many requests reached a server page.
 * Tests then compare screen text, alert text and the server's stored charges, withdrawals and
 * questions.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

// The lobby's screens (LobbyCombine, LobbyRealTimeOutList), from the lobby's buttons.
public class CombineTests
{
	/// <summary>
	/// Shared across tests so each Screen call gets a fresh marker; Interlocked keeps it unique if
	/// tests run in parallel.
	/// </summary>
	static int marks;

	// The screen as `show` prints it.
	static string Screen(PlayerRun p)
	{
		// The marker never appears on screen, so its waitfor fails with "not found: marker",
		// printed after the show output; that line ends the capture.
		string mark = "end" + Interlocked.Increment(ref marks);
		int from = p.Output.Length;
		p.Send("show");
		// Timeout 0 makes the failure immediate.
		p.Send("waitfor " + mark + " 0");
		Assert.True(p.WaitOutput("not found: " + mark), p.Output);
		// Everything printed since the show was sent, up to and including the not-found line.
		return p.Output.Substring(from);
	}

	// Types into an IMGUI field.
	static void Gui(PlayerRun p, string cls, int n, string text) { p.Send("gui " + cls + " " + n + " " + text); }

	static void Open(PlayerRun p, string lobbyButton, string shown)
	{
		p.Send("press LobbyMain." + lobbyButton);
		Assert.True(p.WaitFor(shown), p.Output);
	}

	static void Run(Action<GameServer, User, PlayerRun> steps)
	{
		GameServer server = Play.Server();
		User u = server.Users["user01"];
		// These fields fill the charge and withdrawal screens, and the exchange password is the
		// one the withdrawal tests type.
		u.Bank = "Bank7";
		u.Account = "123-45";
		u.Depositor = "Hong";
		u.Phone = "01012345678";
		u.ExchangePassword = "7777";
		try
		{
			using (PlayerRun p = new PlayerRun(server))
			{
				p.Login();
				steps(server, u, p);
			}
		}
		finally { server.Stop(); }
	}

	/// <summary>
	/// ToArray takes a snapshot of the request list before counting; any request whose text
	/// contains the page name counts.
	/// </summary>
	static int Count(GameServer server, string page) { return server.Requests.ToArray().Count(r => r.Contains(page)); }

	[Fact]
	public void ChargeIsRequestedAndGiftTurnsIntoCoin()
	{
		Run((server, u, p) =>
		{
			// The deposit name comes from the user's Depositor field.
			Open(p, "PressCharge", "Canvas/Charge/depositName [Text] \"Hong\"");
			// The bonus shown is the starting gift of 300.
			Assert.True(p.WaitFor("Canvas/Charge/bonusText0 [Text] \"300\""), p.Output);
			p.Send("press LobbyCharge.PressCharge");
			Assert.True(p.WaitFor("금액을 입력해 주세요"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			// Gift to coin: more than the gift, then 200 of it.
			Gui(p, "LobbyCharge", 1, "500");
			p.Send("press LobbyCharge.PressChange");
			Assert.True(p.WaitFor("전환 금액이 부족합니다"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			// 200 of the gift to coin: coin 5,000 + 200 = 5,200 and gift 300 − 200 = 100.
			Gui(p, "LobbyCharge", 1, "200");
			p.Send("press LobbyCharge.PressChange");
			Assert.True(p.WaitFor("포인트 전환 완료"), p.Output);
			Assert.True(p.WaitFor("Canvas/Charge/creditText [Text] \"5,200\""), p.Output);
			Assert.True(p.WaitFor("Canvas/Charge/bonusText0 [Text] \"100\""), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			p.Send("press LobbyCharge.Press1Man");
			// The two amount buttons add up to 6,000 coin, stored on the server as a charge of
			// 60,000.
			p.Send("press LobbyCharge.Press5Man");
			Assert.True(p.WaitFor("Coin 6,000"), p.Output);
			p.Send("press LobbyCharge.PressCharge");
			Assert.True(p.WaitFor("충전 신청이 완료됐습니다."), p.Output);
			// The charge adds the 6,000 coin: 5,200 + 6,000 = 11,200.
			Assert.Equal(5200 + 6000, u.Coin);
			Assert.Equal(100, u.Gift);
			Assert.Equal("60000 Hong", server.Charges.Select(c => c.Money + " " + c.Name).Single());
			p.Send("press LobbyAlertDlg.PressOk");
			// The lobby reads the balances after the charge.
			Assert.True(p.WaitFor("Canvas/Main/moneyText [Text] \"11,200\""), p.Output);
		});
	}

	[Fact]
	public void WithdrawalTakesTheMoneyAndSavesIt()
	{
		Run((server, u, p) =>
		{
			Open(p, "PressOutcome", "Canvas/Outcome/accountText [Text] \"123-45\"");
			// One capture checks the other stored fields at once.
			string s = Screen(p);
			Assert.Contains("bankText [Text] \"Bank7\"", s);
			Assert.Contains("phoneText [Text] \"01012345678\"", s);
			Assert.Contains("rateText [Text] \"(4% 공제)\"", s);
			// Gift into money, saved with the client's armho.
			p.Send("press LobbyOutcome.GiftToCoin");
			Assert.True(p.WaitFor("변환할까요?"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			// 20,000 money plus the 300 gift makes 20,300; the SpinWait confirms the server saved
			// it and zeroed the gift.
			Assert.True(p.WaitFor("Canvas/Outcome/creditText [Text] \"20,300\""), p.Output);
			Assert.True(SpinWait.SpinUntil(() => u.Money == 20300 && u.Gift == 0, 20000));
			// 999 is under the minimum, so the request is refused.
			Gui(p, "LobbyOutcome", 0, "999");
			p.Send("press LobbyOutcome.PressOutcome");
			Assert.True(p.WaitFor("최소 출금액은 천머니 이상입니다"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			Gui(p, "LobbyOutcome", 0, "5000");
			Gui(p, "LobbyOutcome", 1, "7777");
			// 5,000 typed shows as an actual amount of 50,000.
			Assert.True(p.WaitFor("실제금액 50,000"), p.Output);
			p.Send("press LobbyOutcome.PressOutcome");
			Assert.True(p.WaitFor("출금 신청이 완료됐습니다."), p.Output);
			// 20,300 − 5,000 = 15,300.
			Assert.True(SpinWait.SpinUntil(() => u.Money == 15300, 20000));
			Assert.Equal("5000 Bank7 123-45 Hong", server.Outcomes.Select(o => o.Money + " " + o.Bank + " " + o.Account + " " + o.Name).Single());
			p.Send("press LobbyAlertDlg.PressOk");
			Assert.True(p.WaitFor("Canvas/Main/moneyText2 [Text] \"15,300\""), p.Output);
		});
	}

	[Fact]
	public void QuestionsAreWrittenAnsweredAndDeleted()
	{
		Run((server, u, p) =>
		{
			Open(p, "PressQnA", "Canvas/QnAList/ButtonWrite");
			p.Send("press LobbyQnAList.PressWrite");
			// Waits for the write form's second text area.
			Assert.True(p.WaitFor("LobbyQnAWrite [GUI TextArea 1]"), p.Output);
			// No title: nothing is sent.
			Gui(p, "LobbyQnAWrite", 1, "Where is my charge?");
			// Sent with only a body: no request goes out, which the single write request counted
			// after the titled one confirms.
			p.Send("press LobbyQnAWrite.PressWrite");
			Gui(p, "LobbyQnAWrite", 0, "Charge");
			p.Send("press LobbyQnAWrite.PressWrite");
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_1/Rep [Text] \"대기중\""), p.Output);
			Assert.Equal(1, Count(server, "iltoil_write.php"));
			// The list's status read answers that a question waits.
			p.Until("LobbyQnAList.writeEnable", "False");
			p.Send("press LobbyQnAList.PressWrite");
			Assert.True(p.WaitFor("미답변 글이 있습니다"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			// The server command marks question 1 answered.
			Assert.Equal("answered 1", server.Command("answer 1 It is done"));
			// The answer shows once the list is read again.
			p.Send("press LobbyQnAList.PagePre");
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_1/Rep [Text] \"완료\""), p.Output);
			p.Send("click Canvas/QnAList/List/1_1/Button");
			Assert.True(p.WaitFor("Canvas/QnAView/repText [Text] \"It is done\""), p.Output);
			Assert.Contains("contText [Text] \"Where is my charge?\"", Screen(p));
			p.Send("press LobbyQnAView.PressGoPrev");
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_1/Rep [Text] \"완료\""), p.Output);
			// No question waits: the list allows writing again.
			Assert.Equal("True", p.Press("LobbyQnAList.writeEnable"));
			// Adds the account question used by the delete below.
			p.Send("press LobbyQnAList.PressAccount");
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_2/Button/Text [Text] \"계좌문의합니다.\""), p.Output);
			p.Send("click Canvas/QnAList/List/1_2/ButtonDel");
			Assert.True(p.WaitFor("문의 기록을 삭제할까요?"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_1/Rep [Text] \"완료\""), p.Output);
			Assert.DoesNotContain("계좌문의", Screen(p));
			// Only the first question remains on the server.
			Assert.Single(server.Questions);
			p.Send("press LobbyQnAList.PageNext");
			// Page 2 has no rows.
			Assert.True(p.WaitFor("Canvas/QnAList/Page [Text] \"2\""), p.Output);
			Assert.DoesNotContain("List/1_1", Screen(p));
			p.Send("press LobbyQnAList.PagePre");
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_1/Button/Text [Text] \"Charge\""), p.Output);
		});
	}

	[Fact]
	public void AFailedQuestionIsReportedAndItsAlertTurnsTheButtonsOff()
	{
		Run((server, u, p) =>
		{
			Open(p, "PressQnA", "Canvas/QnAList/ButtonWrite");
			p.Send("press LobbyQnAList.PressWrite");
			Assert.True(p.WaitFor("LobbyQnAWrite [GUI TextArea 1]"), p.Output);
			// Another device of the same user asks first, so this one is refused.
			server.Questions.Add(new Question { Number = 9, User = u, Title = "t", Text = "x", Date = "d" });
			Gui(p, "LobbyQnAWrite", 0, "Title");
			Gui(p, "LobbyQnAWrite", 1, "Body");
			p.Send("press LobbyQnAWrite.PressWrite");
			Assert.True(p.WaitFor("글 작성에 실패하셨습니다"), p.Output);
			// While the alert is up the previous button is off.
			Assert.True(p.WaitFor("Canvas/QnAWrite/ButtonPrev [Button LobbyQnAWrite.PressGoPrev] (off)"), p.Output);
			// The client's error message reaches the server's error log.
			Assert.True(SpinWait.SpinUntil(() => server.ErrorLog.Contains("LobbyWriteMsg: 글 작성에 실패하셨습니다. 다시 시도해 주세요"), 20000));
			p.Send("press LobbyAlertDlg.PressOk");
			p.Send("press LobbyQnAWrite.PressGoPrev");
			// Back on the list, question 9 shows as waiting.
			Assert.True(p.WaitFor("Canvas/QnAList/List/1_9/Rep [Text] \"대기중\""), p.Output);
		});
	}

	[Fact]
	public void NoticesOpenWithTheirOwnImages()
	{
		Run((server, u, p) =>
		{
			// The notice command takes a title, a text and an optional image name separated by
			// bars.
			server.Command("notice Opening|Welcome all|banner");
			server.Command("notice Rules|Play fair");
			// The later notice, Rules, is listed first.
			Open(p, "PressNotice", "Canvas/Notice/List/NoticeItem(Clone)/Button/Text [Text] \"Rules\"");
			p.Send("click Canvas/Notice/List/NoticeItem(Clone)[1]/Button");
			Assert.True(p.WaitFor("Canvas/NoticeCont/contStr [Text] \"Welcome all\""), p.Output);
			Assert.True(p.WaitFor("Canvas/NoticeCont/Image [Image]"), p.Output);
			// Opening the notice with an image fetches it once by name.
			Assert.Equal(1, Count(server, "notice_image.php?name=banner"));
			p.Send("press LobbyNotice2.PressGoPrev");
			Assert.True(p.WaitFor("Canvas/Notice/List/NoticeItem(Clone)/Button/Text [Text] \"Rules\""), p.Output);
			p.Send("click Canvas/Notice/List/NoticeItem(Clone)[0]/Button");
			Assert.True(p.WaitFor("Canvas/NoticeCont/contStr [Text] \"Play fair\""), p.Output);
			// The count stays 1 after two seconds: a notice without an image fetches none.
			p.Send("wait 2");
			Assert.True(p.WaitFor("Canvas/NoticeCont/ButtonPrev"), p.Output);
			Assert.Equal(1, Count(server, "notice_image.php"));
		});
	}

	[Fact]
	public void ScorePagesEndInTheLobby()
	{
		Run((server, u, p) =>
		{
			Open(p, "PressScore", "Canvas/ScorePanel/ButtonNext");
			p.Send("press LobbyScorePanel.PressPrev");
			// On the first page the previous button is off.
			Assert.True(p.WaitOutput("button LobbyScorePanel.PressPrev is off"), p.Output);
			p.Send("press LobbyScorePanel.PressNext");
			Assert.True(p.WaitFor("Canvas/ScorePanel/ButtonPrev"), p.Output);
			p.Send("press LobbyScorePanel.PressPrev");
			p.Send("press LobbyScorePanel.PressNext");
			p.Send("press LobbyScorePanel.PressNext");
			p.Send("wait 1");
			// After the third page the screen is still the combine scene.
			Assert.Contains("scene: LobbyCombine", Screen(p));
			p.Send("press LobbyScorePanel.PressNext");
			// Next on the last page returns to the lobby.
			Assert.True(p.WaitFor("scene: LobbyMain"), p.Output);
		});
	}

	[Fact]
	public void EveryonesWithdrawalsAreListed()
	{
		Run((server, u, p) =>
		{
			// The list must also show a second user's request.
			User other = server.AddUser("user02", "pass02", "Other");
			server.Outcomes.Add(new MoneyRequest { Number = 1, User = other, Date = "d1", Money = 3000, Status = "대기중", Name = "Kim" });
			server.Outcomes.Add(new MoneyRequest { Number = 2, User = u, Date = "d2", Money = 4000, Status = "완료", Name = "Hong" });
			Open(p, "PressRealTimeOut", "Canvas/Main/List/OutItem(Clone)/ID [Text] \"user02\"");
			string s = Screen(p);
			// The pattern spans lines, since the fields print on separate lines.
			Assert.Matches("ID \\[Text\\] \"user01\"(.|\n)*Money \\[Text\\] \"3000\"(.|\n)*Name \\[Text\\] \"Kim\"", s);
			p.Send("press LobbyRealTimeOut.PressLobby");
			Assert.True(p.WaitFor("scene: LobbyMain"), p.Output);
		});
	}

	// Charge list: the window stack turns the charge screen's buttons off under the list, and the
	// list's under its alert; a row deleted is gone when the list is read again. The alert shows
	// the buttons of each open: OK and Cancel to delete, after and before a plain alert's OK.
	[Fact]
	public void ListsStackOverTheScreenAndDeleteRows()
	{
		Run((server, u, p) =>
		{
			// Nine charges, amounts 1,000 to 9,000.
			for (int i = 1; i <= 9; i++)
				server.Charges.Add(new MoneyRequest { Number = i, User = u, Date = "d" + i, Money = i * 1000, Status = "완료", Name = "Hong" });
			Open(p, "PressCharge", "Canvas/Charge/depositName [Text] \"Hong\"");
			// Opens a plain alert first, so the later check for a third button compares against
			// it.
			p.Send("press LobbyCharge.PressCharge");
			Assert.True(p.WaitFor("금액을 입력해 주세요"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			p.Send("press LobbyCharge.OpenChargeList");
			Assert.True(p.WaitFor("Canvas/ChargeList/List/9/Money [Text] \"9000\""), p.Output);
			string s = Screen(p);
			// The list opened over the charge screen turns its charge button off.
			Assert.Contains("Canvas/Charge/ButtonCharge [Button LobbyCharge.PressCharge] (off)", s);
			// Ends with a newline, so the close button is on, with no (off) after it.
			Assert.Contains("Canvas/ChargeList/ButtonClose [Button UUIButtonLinkDlg.CloseButton]" + Environment.NewLine, s);
			// At most 8 rows: the oldest is left out.
			Assert.Contains("List/2/Date [Text] \"d2\"", s);
			// Nine rows, eight shown: rows 2 to 9 appear and row 1 is left out.
			Assert.DoesNotContain("List/1/", s);
			p.Send("click Canvas/ChargeList/List/5/ButtonDel");
			Assert.True(p.WaitFor("충전 기록을 삭제할까요?"), p.Output);
			s = Screen(p);
			Assert.Contains("Canvas/ChargeList/ButtonClose [Button UUIButtonLinkDlg.CloseButton] (off)", s);
			// The delete alert shows the ButtonOK3 close button, and the list's close button is
			// off under it.
			Assert.Contains("Canvas/AlertDlg/ButtonOK3 [Button LobbyAlertDlg.PressClose]", s);
			p.Send("press LobbyAlertDlg.PressOk");
			// After deleting row 5 the list is read again: eight charges remain, so row 1 now
			// fits.
			Assert.True(p.WaitFor("Canvas/ChargeList/List/1/Money [Text] \"1000\""), p.Output);
			s = Screen(p);
			Assert.DoesNotContain("List/5/", s);
			Assert.Contains("Canvas/ChargeList/ButtonClose [Button UUIButtonLinkDlg.CloseButton]" + Environment.NewLine, s);
			// The charge button stays off while the list is still open.
			Assert.Contains("Canvas/Charge/ButtonCharge [Button LobbyCharge.PressCharge] (off)", s);
			p.Send("press UUIButtonLinkDlg.CloseButton");
			p.Send("wait 1");
			s = Screen(p);
			Assert.DoesNotContain("Canvas/ChargeList", s);
			// With the list closed, the charge button is on again.
			Assert.Contains("Canvas/Charge/ButtonCharge [Button LobbyCharge.PressCharge]" + Environment.NewLine, s);
			p.Send("press LobbyCharge.PressCharge");
			Assert.True(p.WaitFor("금액을 입력해 주세요"), p.Output);
			// A plain alert opened afterwards shows no ButtonOK3.
			Assert.DoesNotContain("ButtonOK3", Screen(p));
		});
	}

	// Withdrawal answers: 2 (exchange password) and 4 (more than the server's money) keep the
	// money; the list shows the request stored, and a row can be deleted.
	[Fact]
	public void WithdrawalAnswersAndList()
	{
		Run((server, u, p) =>
		{
			Open(p, "PressOutcome", "Canvas/Outcome/accountText [Text] \"123-45\"");
			Gui(p, "LobbyOutcome", 0, "3000");
			// A wrong exchange password gives answer 2.
			Gui(p, "LobbyOutcome", 1, "1111");
			p.Send("press LobbyOutcome.PressOutcome");
			Assert.True(p.WaitFor("환전 비밀번호 오류입니다."), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			// Money of 2,000, less than the 3,000 asked, gives answer 4; neither answer stores a
			// request.
			u.Money = 2000;
			Gui(p, "LobbyOutcome", 1, "7777");
			p.Send("press LobbyOutcome.PressOutcome");
			Assert.True(p.WaitFor("환전 데이터 오류입니다."), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			Assert.Empty(server.Outcomes);
			// With 20,000 the same request goes through.
			u.Money = 20000;
			p.Send("press LobbyOutcome.PressOutcome");
			Assert.True(p.WaitFor("출금 신청이 완료됐습니다."), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			Assert.True(p.WaitFor("scene: LobbyMain"), p.Output);
			Open(p, "PressOutcome", "Canvas/Outcome/accountText [Text] \"123-45\"");
			p.Send("press LobbyOutcome.OpenChargeList");
			Assert.True(p.WaitFor("Canvas/OutcomeList/List/1/Name [Text] \"Hong\""), p.Output);
			Assert.Contains("Canvas/OutcomeList/List/1/Money [Text] \"3000\"", Screen(p));
			p.Send("click Canvas/OutcomeList/List/1/ButtonDel");
			Assert.True(p.WaitFor("출금 기록을 삭제할까요?"), p.Output);
			p.Send("press LobbyAlertDlg.PressOk");
			// The list is read again after the delete.
			Assert.True(p.WaitOutput("goL:0"), p.Output);
			Assert.Empty(server.Outcomes);
			Assert.DoesNotContain("OutcomeList/List/1", Screen(p));
		});
	}
}
