// Stand-in for the web server's money pages: bank details, charge requests (approved at once),
// the balances after a charge, gift to coin, withdrawal requests, their lists, and saving money
// and gift (getUstate.php).
// Rows of the lists are '|'-separated fields, each row ended by '#', newest first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class MoneyRequest
{
	public int Number;
	public User User;
	public string Date;
	public int Money;
	public string Status;
	public string Name;
	public string Bank;
	public string Account;
}

public partial class GameServer
{
	public readonly List<MoneyRequest> Charges = new List<MoneyRequest>();
	public readonly List<MoneyRequest> Outcomes = new List<MoneyRequest>();
	int requestNumber;

	User UserOf(HttpRequest r)
	{
		Users.TryGetValue(r["user_id"], out User u);
		return u;
	}

	static int Amount(HttpRequest r)
	{
		int.TryParse(r["point"], out int p);
		return p;
	}

	MoneyRequest NewRequest(List<MoneyRequest> list, User u, int money, string status, HttpRequest r)
	{
		MoneyRequest q = new MoneyRequest
		{
			Number = ++requestNumber, User = u, Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), Money = money,
			Status = status, Name = r["name"], Bank = r["bank"], Account = r["account"]
		};
		list.Add(q);
		return q;
	}

	// A list page: del= drops one of the user's rows first.
	string Rows(List<MoneyRequest> list, HttpRequest r, Func<MoneyRequest, string> row)
	{
		User u = UserOf(r);
		list.RemoveAll(q => q.User == u && r["del"] == q.Number.ToString());
		return string.Concat(list.Where(q => q.User == u).Reverse().Select(q => row(q) + "#"));
	}

	// request_bank.php: bank^account^depositor^phone.
	[Http("request_bank.php")]
	string RequestBank(HttpRequest r)
	{
		User u = UserOf(r) ?? new User();
		return string.Join("^", u.Bank, u.Account, u.Depositor, u.Phone);
	}

	// request_ipkeum.php: a charge of point (won), approved at once: the coin grows by point / 10
	// (what LobbyCharge shows), then 304 tells the client. "1" when stored, "0" otherwise.
	[Http("request_ipkeum.php")]
	string RequestCharge(HttpRequest r)
	{
		User u = UserOf(r);
		int point = Amount(r);
		if (u == null || point <= 0) return "0";
		NewRequest(Charges, u, point, "완료", r);
		u.Coin += point / 10;
		NotifyCharge(u);
		return "1";
	}

	// request_charge.php: the balances the lobby reads at its start,
	// coin^userType^outcome^gift^money^bonus (outcome 1: withdrawals allowed; gift: gift to coin
	// allowed; bonus: the gift).
	[Http("request_charge.php")]
	string ChargeStatus(HttpRequest r)
	{
		User u = UserOf(r) ?? new User();
		return string.Join("^", u.Coin, u.UserType, 1, u.GiftExchange ? 1 : 0, u.Money, u.Gift);
	}

	// charge_list.php: date|money|status|name|number.
	[Http("charge_list.php")]
	string ChargeList(HttpRequest r)
	{
		return Rows(Charges, r, q => string.Join("|", q.Date, q.Money, q.Status, q.Name, q.Number));
	}

	// request_change.php: gift to coin, one to one. 1 no such user, 2 not enough gift, 3 no
	// points asked, else point^user^coin^gift.
	[Http("request_change.php")]
	string RequestChange(HttpRequest r)
	{
		User u = UserOf(r);
		int point = Amount(r);
		if (u == null) return "1";
		if (point <= 0) return "3";
		if (point > u.Gift) return "2";
		u.Gift -= point;
		u.Coin += point;
		return string.Join("^", point, u.Id, u.Coin, u.Gift);
	}

	// request_out.php: a withdrawal request. 2 wrong exchange password, 3 no such user or no
	// amount, 4 more than the money, else stored and "1" (the client then saves its money).
	[Http("request_out.php")]
	string RequestOut(HttpRequest r)
	{
		User u = UserOf(r);
		int point = Amount(r);
		if (u == null) return "3";
		if (r["pass"] != u.ExchangePassword) return "2";
		if (point <= 0) return "3";
		if (point > u.Money) return "4";
		NewRequest(Outcomes, u, point, "대기중", r);
		return "1";
	}

	// return_list.php: date|money|status|bank|account|name|number.
	[Http("return_list.php")]
	string ReturnList(HttpRequest r)
	{
		return Rows(Outcomes, r, q => string.Join("|", q.Date, q.Money, q.Status, q.Bank, q.Account, q.Name, q.Number));
	}

	// return_all_list.php: every user's withdrawals, date|money|status|id|name.
	[Http("return_all_list.php")]
	string ReturnAllList(HttpRequest r)
	{
		return string.Concat(Enumerable.Reverse(Outcomes).Select(q => string.Join("|", q.Date, q.Money, q.Status, q.User.Id, q.Name) + "#"));
	}

	// getUstate.php?save=true: sets money and gift when armho is the MD5 (lower-case hex) of
	// money + gift + 1234, as LobbyOutcome makes it. "1" when saved, "0" otherwise.
	[Http("getUstate.php")]
	string SaveState(HttpRequest r)
	{
		User u = UserOf(r);
		if (u == null || !int.TryParse(r["money"], out int money) || !int.TryParse(r["gift"], out int gift)) return "0";
		string armho = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes((money + gift + 1234).ToString()))).ToLower();
		if (r["save"] != "true" || r["armho"] != armho) return "0";
		u.Money = money;
		u.Gift = gift;
		return "1";
	}
}
