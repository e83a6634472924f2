// Stand-in for the lobby's web pages: join.php (sign-up) and room_pre.php (may the user enter the
// rooms). Users who sign up through join.php await an operator's approval (the console command
// `approve ID`); users given with --user (or AddUser) are approved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public partial class GameServer
{
	// Ids of the users awaiting approval.
	public readonly HashSet<string> Pending = new HashSet<string>();

	// join.php: 1 done, 2 bad input, 3 ck2 is not MD5(the caller's address + salt), 4 nick taken,
	// 5 id taken, 9 the referral code is no user's id.
	[Http("join.php")]
	string Join(HttpRequest r)
	{
		string ck2 = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(r.RemoteIp + "SALT_PLACEHOLDER"))).ToLower();
		if (r["ck2"] != ck2) return "3";
		string id = r["device_id"];
		string[] needed = { r["nickname"], r["password1"], r["phone"], r["password2"], r["bname"], r["bank"], r["account"], r["code"] };
		if (id.Length < 6 || !id.All(char.IsAsciiLetterOrDigit) || needed.Any(v => v.Length == 0)) return "2";
		if (Users.Values.Any(u => u.Nick == r["nickname"])) return "4";
		if (Users.ContainsKey(id)) return "5";
		if (!Users.ContainsKey(r["code"])) return "9";
		User n = AddUser(id, r["password1"], r["nickname"]);
		n.Phone = r["phone"];
		n.ExchangePassword = r["password2"];
		n.Depositor = r["bname"];
		n.Bank = r["bank"];
		n.Account = r["account"];
		n.Referrer = r["code"];
		Pending.Add(id);
		return "1";
	}

	// room_pre.php: "5" while the user awaits approval, else "1".
	[Http("room_pre.php")]
	string RoomPre(HttpRequest r) { return Pending.Contains(r["user_id"]) ? "5" : "1"; }

	// approve ID: the user may enter the rooms.
	[Command("approve")]
	string Approve(string id) { return Pending.Remove(id.Trim()) ? "approved " + id.Trim() : "no user awaits approval as " + id.Trim(); }
}
