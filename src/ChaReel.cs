/*
 * Defines the reel symbol kinds and a lazily created ReelInfo singleton whose GetScore turns a
 * symbol and its match count into a payout. GetScore picks the tier by testing enum ranges, so the
 * tiers depend on the declaration order of ReelAttrib.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ReelAttrib
{
	Reel_Lucky = 0,
	Reel_Special,
	Reel_NineBell,
	Reel_Bell,
	Reel_Bar,
	Reel_DoubleBar,
	Reel_Seven,
	Reel_DoubleSeven,
	Reel_TripleCherry,
	Reel_SingleCherry,
	Reel_Dragon,
	Reel_Let,
	Reel_Twins
}

public class ReelInfo
{
	private static ReelInfo _instance;
	ReelInfo() {}
	public static ReelInfo Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new ReelInfo();
			}
			return _instance;
		}
	}

	/// <summary>
	/// One entry per ReelAttrib value in declaration order, 13 in all; for example index 8,
	/// Reel_TripleCherry, holds 2.
	/// </summary>
	public int[] correctCount = new int[]{ 3, 3, 3, 3, 3, 3, 3, 3, 2, 2, 10, 10, 2 };

	/// <summary>
	/// Each tier is a contiguous enum range, so reordering the enum moves symbols between tiers.
	/// Reel_Let, Reel_Twins and unlisted counts return 0; for example Reel_Bell with 4 gives 30,
	/// and Reel_Lucky with 2 gives 0.
	/// </summary>
	public int GetScore(ReelAttrib reela, int correct)
	{
		int fin = 0;

		if(reela <= ReelAttrib.Reel_Special)
		{
			if(correct == 3) fin = 10;
			if(correct == 4) fin = 20;
			if(correct == 5) fin = 200;
		}
		
		if(reela >= ReelAttrib.Reel_NineBell && reela <= ReelAttrib.Reel_Bell)
		{
			if(correct == 3) fin = 10;
			if(correct == 4) fin = 30;
			if(correct == 5) fin = 200;
		}

		if(reela >= ReelAttrib.Reel_Bar && reela <= ReelAttrib.Reel_DoubleBar)
		{
			if(correct == 3) fin = 20;
			if(correct == 4) fin = 50;
			if(correct == 5) fin = 400;
		}
		
		if(reela >= ReelAttrib.Reel_Seven && reela <= ReelAttrib.Reel_DoubleSeven)
		{
			if(correct == 3) fin = 20;
			if(correct == 4) fin = 100;
			if(correct == 5) fin = 400;
		}
		
		if(reela >= ReelAttrib.Reel_TripleCherry && reela <= ReelAttrib.Reel_SingleCherry)
		{
			if(correct == 2) fin = 4;
			if(correct == 3) fin = 40;
			if(correct == 4) fin = 150;
			if(correct == 5) fin = 500;
		}
		
		if(reela == ReelAttrib.Reel_Dragon)
		{
			if(correct == 2) fin = 10;
			if(correct == 3) fin = 40;
			if(correct == 4) fin = 200;
			if(correct == 5) fin = 1000;
		}
		
		return fin;
	}
}
