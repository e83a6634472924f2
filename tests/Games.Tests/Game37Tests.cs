using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The 37 game (Game37): spin and win, money to coin and the menus, from entering a 37 room.
public class Game37Tests
{
	[Fact]
	public void ResultCodeGivesTheItemsRowsAndMultiplier()
	{
		STReelResultCode code = new GameObject("ReelCtrl").AddComponent<STReelResultCode>();
		bool top, middle, bottom;
		int[] reel = code.GetReelArray("101:4:2", out top, out middle, out bottom);
		Assert.True(top && !middle && bottom);
		Assert.Equal(2, reel[0]);
		Assert.Equal(new[] { 4, 4, 4, 4 }, reel.Skip(2).Take(4));
		Assert.Equal(new[] { 4, 4, 4, 4 }, reel.Skip(10).Take(4));
		Assert.NotEqual(reel[6], reel[9]);
		Assert.Equal(4, code.getSound("101:4:2"));
		for (int i = 0; i < 50; i++)
		{
			reel = code.GetReelArray(string.Empty, out top, out middle, out bottom);
			Assert.False(top || middle || bottom);
			Assert.Equal(1, reel[0]);
			for (int r = 0; r < 3; r++) Assert.NotEqual(reel[2 + r * 4], reel[5 + r * 4]);
			Assert.True(reel.Skip(2).All(n => n >= 0 && n <= 10));
		}
		Assert.Equal(-1, code.getSound(string.Empty));
	}
}
