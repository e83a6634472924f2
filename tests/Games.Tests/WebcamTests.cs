using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// The webcam viewer (--scene Webcam) and the H263Lib stand-in. StreamMain's port 3000 is fixed in
// src, so these tests run one at a time in one collection.
[Collection("Webcam")]
public class WebcamTests
{
	[DllImport("H263Lib")]
	static extern void H263Init(int width, int height);
	[DllImport("H263Lib")]
	static extern int H263Decompress(byte[] cdata, int count, byte[] outdata, int ocount);

	// What the n-th show printed for the texture: its frame count and mean colour.
	static Match Show(PlayerRun player, int n)
	{
		player.Send("show");
		DateTime end = DateTime.Now.AddSeconds(20);
		MatchCollection m;
		while ((m = Regex.Matches(player.Output, @"\[WebcamTex\] frames (\d+) mean (\S+)")).Count < n && DateTime.Now < end) Thread.Sleep(20);
		Assert.True(m.Count >= n, player.Output);
		return m[n - 1];
	}

	[Fact]
	public void WatchingAsksForTheStreamKeepsTheHeartbeatAndShowsEachFrame()
	{
		GameServer server = Play.Server();
		server.StartStream(3000);
		try
		{
			using (PlayerRun player = new PlayerRun(server, "Webcam"))
			{
				Assert.True(server.WaitReceived(12, 1, TimeSpan.FromSeconds(20)), player.Output);
				// 30 every 3 s of game time.
				Assert.True(server.WaitReceived(30, 2, TimeSpan.FromSeconds(20)), player.Output);
				player.Send("wait 8");
				Match first = Show(player, 1);
				player.Send("wait 8");
				Match second = Show(player, 2);
				Assert.True(int.Parse(first.Groups[1].Value) > 0, player.Output);
				Assert.True(int.Parse(second.Groups[1].Value) > int.Parse(first.Groups[1].Value), player.Output);
				Assert.NotEqual("0,0,0", second.Groups[2].Value);
			}
		}
		finally
		{
			server.StopStream();
			server.Stop();
		}
	}

	[Fact]
	public void NoServerShowsNotConnectAndOkQuits()
	{
		GameServer server = Play.Server();
		try
		{
			using (PlayerRun player = new PlayerRun(server, "Webcam"))
			{
				Assert.True(player.WaitFor("Not Connect To Server"), player.Output);
				player.Send("guiclick StreamMain 0");
				Assert.True(player.WaitExit(), player.Output);
			}
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void DecompressGivesAPictureOnlyOnceItIsWholeBlueFirst()
	{
		byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "stream.263"));
		// The second picture begins at the next picture start code (0000 0000 0000 0000 1000 00).
		int next = 1;
		while (!(data[next] == 0 && data[next + 1] == 0 && (data[next + 2] & 0xFC) == 0x80)) next++;
		byte[] outdata = new byte[176 * 144 * 3];
		H263Init(176, 144);
		Assert.Equal(0, H263Decompress(data, next / 2, outdata, outdata.Length));
		byte[] rest = data[(next / 2)..(next + 4)];
		Assert.Equal(1, H263Decompress(rest, rest.Length, outdata, outdata.Length));
		// The test pattern's third bar is blue: at (66, 12) the first byte is high, the third low.
		int i = (12 * 176 + 66) * 3;
		Assert.True(outdata[i] > 200 && outdata[i + 2] < 50, outdata[i] + "," + outdata[i + 1] + "," + outdata[i + 2]);
	}
}
