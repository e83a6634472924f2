using UnityEngine;

/// <summary>
/// Turns the item of a turn answer (405) into the board the four reels stop on.
/// An item is "RRR:S:M": RRR are three flags for the top, middle and bottom rows, '1' for a
/// winning row; S is the symbol number (STReelName, 0..10) a winning row shows on all four reels;
/// M is the multiplier. For example "101:4:2" wins the top and bottom rows with four sevens, times
/// 2. string.Empty is a losing turn: no row wins and the multiplier is 1.
/// </summary>
public class STReelResultCode : MonoBehaviour {

	/// <summary>
	/// [0] the multiplier, [1] unused, [2..13] three rows of four symbol numbers. A row that does not
	/// win ends on another symbol than it starts with, so it never shows four of a kind.
	/// </summary>
	public int[] GetReelArray(string item, out bool top, out bool middle, out bool bottom){
		int[] reel = new int[14];
		string[] f = item.Split(':');
		bool win = f.Length == 3;
		top = win && f[0][0] == '1';
		middle = win && f[0][1] == '1';
		bottom = win && f[0][2] == '1';
		bool[] rows = new bool[]{top, middle, bottom};
		reel[0] = win ? int.Parse(f[2]) : 1;
		for(int r=0;r<3;r++){
			int off = 2 + r*4;
			for(int k=0;k<4;k++){
				reel[off+k] = rows[r] ? int.Parse(f[1]) : Random.Range(0,11);
			}
			if(!rows[r] && reel[off+3] == reel[off]){
				reel[off+3] = (reel[off]+1) % 11;
			}
		}
		return reel;
	}

	/// <summary>
	/// A win plays its symbol's sound: the symbol number indexes eatAudioSounds.
	/// </summary>
	public int getSound(string item){
		if(item.Length == 0) return -1;
		return int.Parse(item.Split(':')[1]);
	}
}
