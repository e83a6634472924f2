/*
 * Holds session-wide settings and counters in a lazily created GameInfo singleton reached through
 * Instance, plus a small EventInfo record pairing an event flag with a count. Besides plain fields
 * it offers money formatting and the per-reel money lookup used by the double-up payout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EventInfo
{
	public EventFlagAttr flag;
	public int count;
}

public class GameInfo
{
	private static GameInfo _instance;
	
	public int roomDiv;
	public bool nowEvent;
	
	public string[] runLowTexts = { string.Empty, string.Empty, string.Empty };

	public int[] fixBonus = new int[5];
	public int[] realBonus = new int[5];

	public double totalBet;

	public int bonusGame;
	public int bonusGameRemains;
	public int bonusGameCount;

	public bool autoPress;
	
	public int betPerLineNum;
	
	public int eventCount;
	public int isVIPRoom;

	public int roomPagerTot = 1;

	public int preCherry2EventCount;
	public int preBellEventCount;
	public int feverLast = 0;

	public int saveCherry2EventCount;
	public int saveBellEventCount;

	public List<EventInfo> eventBuffer = new List<EventInfo>();
	
	public float runTextTimer = 0.0f;
	public int runTextState = 0;
	public bool holdEnable = true;
	public bool doubleEnable = true;

	public bool debugMode = false;

	public int[] doubleRate = new int[]{50, 40, 30, 20, 10};

	public int selectRPM;
	/// <summary>
	/// Row 0 is used when isVIPRoom is 0 and row 1 when it is 1; selectRPM picks one of 10 columns.
	/// </summary>
	public int[,] RPM = new int[,] {{1, 2, 3, 4, 5, 6, 7, 8, 9, 10},{100, 200, 300, 400, 500, 600, 700, 800, 900, 1000}};

	public int holdType = 1;

	/// <summary>
	/// Parallel arrays of six entries each.
	/// </summary>
	public int[] multiBetRate = {0, 8, 16, 24, 32, 64};
	public int[] multiBetDigit = {0, 1, 2, 3, 4, 8};

	public string bankName = string.Empty;
	public int outComeRate = 4;

	public int roomID = -1;
	public int roomNum = -1;

	public int[] roomDivCoin = new int[]{ 100, 300, 500, 600, 700 };

	//----------------------------------------------------------------------
	public string roomStr = string.Empty;
	public int cherry2EventTot = 3;
	public int bellEventTot = 3;

	public bool heartBeatOn = true;

	//Player Control Value
	public int lines = 25;
	public int betPerLine = 1;
	
	public double[] betPerLineValue = new double[]{ 1.0, 2.0, 3.0, 5.0, 10.0 };
	
	//Method Function
	
	//static Method
	public static string GetMoneyString(double m)
	{
		// The pattern #,0 groups thousands and rounds away decimals, e.g. 1234567.6 gives
		// 1,234,568 with a comma separator under the current culture.
		return string.Format("{0:#,0}", m);
	}
	public static string GetMoneyString(int m)
	{
		return string.Format("{0:#,0}", m);
	}
	
	public int GetReelPerMoney()
	{
		// isVIPRoom must be 0 or 1 and selectRPM 0 to 9, or the array access throws; for example 1
		// and 2 give 300.
		return RPM [isVIPRoom, selectRPM];
	}

	public double GetBetPerLine()
	{
		// Returns the betPerLine integer widened to double, not an entry of betPerLineValue.
		return betPerLine;
	}
	public void SetBetPerLine(int m)
	{
		betPerLine = m;
	}
	
	public void SetTotalBet(double m)
	{
		totalBet = m;
	}
	public double GetTotalBet()
	{
		return totalBet;
	}
	
	GameInfo()
	{
		
	}
	
	public static GameInfo Instance 
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameInfo();
			}
			
			return _instance;
		}
	}
}
