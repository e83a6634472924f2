// Stand-in for the web server's boards: the users' questions (iltoil*.php, answered from the
// console with `answer ID TEXT`), the notices (gongji*.php, added with `notice TITLE|TEXT[|IMAGE]`
// at the console or `--notice` at the start), a notice's image (notice_image.php, a small PNG
// made here) and the client's error reports (error_log.php).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

public class Question
{
	public int Number;
	public User User;
	public string Title;
	public string Text;
	public string Reply = string.Empty;
	public string Date;
}

public class Notice
{
	public int Number;
	public string Title;
	public string Text;
	public string Image;
	public string Date;
}

public partial class GameServer
{
	public readonly List<Question> Questions = new List<Question>();
	public readonly List<Notice> Notices = new List<Notice>();
	// "func: str" for each error_log.php report.
	public readonly List<string> ErrorLog = new List<string>();
	int questionNumber;

	// iltoil.php: the user's questions, ten a page, newest first: count@#title^^text^^reply^^date^^number@#...
	// del= drops one of them first.
	[Http("iltoil.php")]
	string QnAList(HttpRequest r)
	{
		User u = UserOf(r);
		Questions.RemoveAll(q => q.User == u && r["del"] == q.Number.ToString());
		List<Question> mine = Questions.Where(q => q.User == u).Reverse().ToList();
		int.TryParse(r["page"], out int page);
		IEnumerable<Question> shown = mine.Skip(Math.Max(page - 1, 0) * 10).Take(10);
		return mine.Count + "@#" + string.Concat(shown.Select(q => string.Join("^^", q.Title, q.Text, q.Reply, q.Date, q.Number) + "@#"));
	}

	bool Waiting(User u) { return Questions.Any(q => q.User == u && q.Reply.Length == 0); }

	// iltoil_status.php: "1" while one of the user's questions waits for its answer, else "0".
	[Http("iltoil_status.php")]
	string QnAStatus(HttpRequest r) { return Waiting(UserOf(r)) ? "1" : "0"; }

	// iltoil_write.php: "1" when stored; "0" for no such user or while a question waits.
	[Http("iltoil_write.php")]
	string QnAWrite(HttpRequest r)
	{
		User u = UserOf(r);
		if (u == null || Waiting(u)) return "0";
		Questions.Add(new Question { Number = ++questionNumber, User = u, Title = r["subject"], Text = r["contents"], Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
		return "1";
	}

	// answer ID TEXT: replies to a question; `answer` alone lists those waiting.
	[Command("answer")]
	string Answer(string rest)
	{
		string[] w = rest.Split(new[] { ' ' }, 2);
		if (rest.Length == 0)
			return string.Join("\n", Questions.Where(q => q.Reply.Length == 0).Select(q => q.Number + " " + q.User.Id + ": " + q.Title + " / " + q.Text));
		Question a = Questions.FirstOrDefault(q => q.Number.ToString() == w[0]);
		if (a == null || w.Length < 2) return "usage: answer ID TEXT (answer alone lists the questions waiting)";
		a.Reply = w[1];
		return "answered " + a.Number;
	}

	// notice TITLE|TEXT[|IMAGE]: a new notice; IMAGE names the picture notice_image.php makes.
	[Command("notice")]
	string AddNotice(string rest)
	{
		string[] p = rest.Split('|');
		if (p.Length < 2 || p[0].Length == 0) return "usage: notice TITLE|TEXT[|IMAGE]";
		Notices.Add(new Notice { Number = Notices.Count + 1, Title = p[0], Text = p[1], Image = p.Length > 2 ? p[2] : string.Empty, Date = DateTime.Now.ToString("yyyy-MM-dd") });
		return "notice " + Notices.Count;
	}

	// gongji.php: count@#number^^title^^date@#..., newest first.
	[Http("gongji.php")]
	string NoticeList(HttpRequest r)
	{
		return Notices.Count + "@#" + string.Concat(Enumerable.Reverse(Notices).Select(n => string.Join("^^", n.Number, n.Title, n.Date) + "@#"));
	}

	// gongji_text.php?seqn=N: the text, then @# and the image's address when it has one.
	[Http("gongji_text.php")]
	string NoticeText(HttpRequest r)
	{
		Notice n = Notices.FirstOrDefault(x => x.Number.ToString() == r["seqn"]);
		if (n == null) return string.Empty;
		if (n.Image.Length == 0) return n.Text;
		string dir = r.Path.Substring(0, r.Path.LastIndexOf('/') + 1);
		return n.Text + "@#http://127.0.0.1:" + WebPort + dir + "notice_image.php?name=" + Uri.EscapeDataString(n.Image);
	}

	// notice_image.php: a grey PNG, 64 by 32.
	[Http("notice_image.php")]
	byte[] NoticeImage(HttpRequest r) { return Png(64, 32); }

	[Http("error_log.php")]
	string ErrorLogPage(HttpRequest r)
	{
		ErrorLog.Add(r["func"] + ": " + r["str"]);
		return "1";
	}

	static byte[] Png(int width, int height)
	{
		MemoryStream raw = new MemoryStream();
		using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			for (int y = 0; y < height; y++)
			{
				z.WriteByte(0);
				for (int x = 0; x < width * 3; x++) z.WriteByte(0x80);
			}
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
		byte[] head = new byte[13];
		BigEndian(head, 0, width);
		BigEndian(head, 4, height);
		head[8] = 8;
		head[9] = 2;
		Chunk(png, "IHDR", head);
		Chunk(png, "IDAT", raw.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void BigEndian(byte[] b, int at, int v)
	{
		for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
	}

	static void Chunk(Stream s, string type, byte[] data)
	{
		byte[] b = new byte[12 + data.Length];
		BigEndian(b, 0, data.Length);
		Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
		data.CopyTo(b, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++)
		{
			crc ^= b[i];
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
		}
		BigEndian(b, 8 + data.Length, (int)~crc);
		s.Write(b);
	}
}
