using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The asset-bundle loader's entry scene against the stand-in's store page, bundle list and bundles.
public class BundleTests
{
	// The stand-in started with the settings, the player at the loader with a fresh bundle cache.
	static void Run(string[] settings, Action<GameServer, PlayerRun, string> test)
	{
		GameServer server = new GameServer();
		server.BundleSettings(settings);
		server.Start(0, 0);
		string cache = Path.Combine(Path.GetTempPath(), "cache-" + Guid.NewGuid().ToString("N"));
		Dictionary<string, string> env = new Dictionary<string, string> { ["UNITY_CACHE"] = cache, ["BUNDLE_URL"] = "http://127.0.0.1:" + server.WebPort };
		try
		{
			using (PlayerRun player = new PlayerRun(server, "LoadAssetBundle", env: env)) test(server, player, cache);
		}
		finally
		{
			server.Stop();
			if (Directory.Exists(cache)) Directory.Delete(cache, true);
		}
	}

	[Fact]
	public void UpToDateFetchesEveryBundleAndGoesOnToTheGame()
	{
		Run(new[] { "--store-version", "171", "--bundle", "Lobby:2", "--bundle", "CherryGame:5" }, (server, player, cache) =>
		{
			// Start, then Intro, then the login screen: the game goes on from the bundles.
			Assert.True(player.WaitFor("Version 1.7.1", 40), player.Output);
			Assert.Contains("SceneName:Lobby,2", player.Output);
			Assert.Contains("SceneName:CherryGame,5", player.Output);
			Assert.Contains(server.Requests, r => r.EndsWith("/Bundles/Scenes/Android/171/cherrygame.unity3d"));
			Assert.Equal(2, Directory.GetFiles(cache).Length);
		});
	}

	// The store has a newer version: the update panel shows over the version and nothing loads;
	// the device's download progress then moves the panel's cursor.
	[Fact]
	public void NewerStoreVersionShowsTheUpdatePanelWhoseCursorFollowsTheDevice()
	{
		Run(new[] { "--store-version", "172", "--bundle", "Lobby:2" }, (server, player, cache) =>
		{
			Assert.True(player.WaitFor("Canvas/UpdatePanel/UpdateCursor [RectTransform] 0x20", 30), player.Output);
			Assert.True(player.WaitFor("Canvas/VerText [Text] \"171\""), player.Output);
			player.Send("press LoadAssetBundleExample.ViewProgress 50");
			Assert.True(player.WaitFor("Canvas/UpdatePanel/UpdateCursor [RectTransform] 250x20"), player.Output);
			Assert.DoesNotContain(server.Requests, r => r.EndsWith("scene.txt"));
			Assert.False(Directory.Exists(cache));
		});
	}

	[Fact]
	public void AMissingBundleLoadsTheDownloadErrorScene()
	{
		Run(new[] { "--bundle", "Lobby:2", "--missing-bundle", "CherryGame:5" }, (server, player, cache) =>
		{
			Assert.True(player.WaitOutput("Scene 'CR_DownError' couldn't be loaded", 40), player.Output);
			Assert.Contains("404", player.Output);
			Assert.True(player.WaitFor("scene: LoadAssetBundle"), player.Output);
		});
	}

	// A list with no bundle leaves nothing to load the game from: the download error scene too.
	[Fact]
	public void AnEmptyBundleListLoadsTheDownloadErrorScene()
	{
		Run(new string[0], (server, player, cache) => Assert.True(player.WaitOutput("Scene 'CR_DownError' couldn't be loaded", 40), player.Output));
	}
}
