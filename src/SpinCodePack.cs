/*
 * Persistent singleton holding the slot game's spin schedules and event state, in five-slot arrays
 * indexed by the int value of eventMode. ReadReelSpinDataCode downloads one schedule per slot,
 * decodes each into ReelSpinData with cumulative spin numbers, and restores saved counters.
 * GetCurrentReelData then finds the entry for the current spin, and AddSpin advances the counter.
 * OutputEventData turns a spin's cherry, bell and bar hits into pending event spins, CheckEventSeq
 * picks the next mode from them, and SubEventCount consumes one. Status polls server flags into
 * MyInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;		// StringBuilder
using System.Security.Cryptography;

public class SpinCodePack : MonoBehaviour
{
	private static SpinCodePack m_instance;
	public ReelData callReelData = null;
	/// <summary>
	/// Result of the last ReadReelSpinDataCode: 0 when parsed, 1 on a network failure or the reply
	/// "3", and 5 on the reply "5". It isn't cleared at the start, so a parse exception leaves the
	/// previous value.
	/// </summary>
	[System.NonSerialized] public int error = 0;
	public SpinIndex eventMode = SpinIndex.Spin_Normal;
	public bool eventModeStart = false;
	public int spinLock = 0;

	// 이벤트모드 설정관련
	public int[] eventAbandonMaxCount = new int[] { 0, 3, 1, 2, 1 };
	public int[] eventMaxCount = new int[] { 0, 1, 1, 2, 7 };
	public int[] eventCount = new int[5];
	public string[] runningStr = new string[] { "", "", "" };

	public List<SpinData>[] spinCode = new List<SpinData>[5];

	public delegate void ChargeCoinMoney(int coin, int money);
	public ChargeCoinMoney chargeCoinMoneyCall = null;
	public bool running = false;
	public int runTextState = 0;
	
	public bool reading = false;

	int[] reelStep = new int[] { 0, 0, 0, 0, 0 };
	public List<ReelSpinData>[] reelSpinData = new List<ReelSpinData>[5];

	public int[] currentSpin = new int[] { 1, 1, 1, 1, 1 };
	public int[] abandonEvent = new int[] { 0 /*일반*/, 6/*1바*/, 1/*체리2*/, 3/*벨*/,1/*체3*/ };
	public int[] playerPos = new int[5];
	public bool[] eventOn = new bool[5];

	public string shotKey = "";
	public string runningKey = "";
	/// <summary>
	/// Spin number of each slot's last schedule entry, set on every successful read. AddSpin wraps
	/// the event counters once they pass it.
	/// </summary>
	int[] finalSpin = new int[] { 50001, 0, 0, 0, 0 };	// 서버에서 받아온다
	public int reLoading = 0;
	public bool stopTheReel = false;
	public int startSpin = -1;
	public bool startSpinOn = false;
	int statusError = 0;
	string readText = "";

	public SpinCodePack()
	{
	}

	/// <summary>
	/// Finds an existing component, or creates one on a new GameObject. Awake then keeps it across
	/// scene loads.
	/// </summary>
	public static SpinCodePack Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(SpinCodePack)) as SpinCodePack;
				if (m_instance == null)
				{
					m_instance = new GameObject("SpinCodePack", typeof(SpinCodePack)).GetComponent<SpinCodePack>();
				}
			}
			return m_instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		// These assignments override the field initializer and any serialized values, and the loop
		// copies them into abandonEvent. The countdowns therefore start at 0, 3, 1, 2, 1 rather
		// than at abandonEvent's initializer.
		eventAbandonMaxCount[0] = 0;
		eventAbandonMaxCount[1] = 3;
		eventAbandonMaxCount[2] = 1;
		eventAbandonMaxCount[3] = 2;
		eventAbandonMaxCount[4] = 1;

		for (int i = 0; i < 5; i++)
		{
			spinCode[i] = new List<SpinData>();
			reelSpinData[i] = new List<ReelSpinData>();
			currentSpin[i] = 1;
			abandonEvent[i] = eventAbandonMaxCount[i];
		}
	}

	void Update()
	{
	}

    public void OutputEventData(int cherry2, int cherry3, int bell, int bar1)
    {
		// Events are granted only at a bet multiplier of 16 or more, unless in debug mode, and
		// never while an event mode is already active.
		if (GameInfo.Instance.debugMode == false && BetSlotsCtrl.Instance.GetBetMulti() < 16) return;

		if ((int)eventMode > 0) return;

		int index = 0;
		index = 2;	// 체리3
        // Cherry3 and bar hits grant spins directly and overwrite any pending count. With the
        // initializer's eventMaxCount, two bar hits set eventCount[4] to 14.
        eventCount[index] = eventMaxCount[index] * cherry3;

        index = 4;	// 1바
        eventCount[index] = eventMaxCount[index] * bar1;

        index = 1;	// 체리2
        int cherry2hit = 0;
        // Cherry2 and bell use a countdown. Each hit decrements abandonEvent, a value below zero
        // wraps to max minus one, and reaching exactly 0 is a trigger. With cherry2's max of 3,
        // hits take it to 2, 1 and 0 (a trigger), then -1 wraps to 2, so after the first trigger
        // every third hit triggers.
        for (int j = 0; j < cherry2; j++)
        {
            abandonEvent[index] -= 1;
            if (abandonEvent[index] < 0) abandonEvent[index] = eventAbandonMaxCount[index] - 1;
            if (abandonEvent[index] == 0)
            {
                cherry2hit++;
                eventOn[index] = true;
            }
        }
        eventCount[index] = eventMaxCount[index] * cherry2hit;

        index = 3;	// 벨
        int bellhit = 0;
        for (int j = 0; j < bell; j++)
        {
            abandonEvent[index] -= 1;
			if (abandonEvent[index] < 0) abandonEvent[index] = eventAbandonMaxCount[index] - 1;
			if (abandonEvent[index] == 0)
            {
                bellhit++;
                eventOn[index] = true;
            }
        }
        // The bell max is 2, so triggers come on every second hit, each worth eventMaxCount[3]
        // spins.
        eventCount[index] = eventMaxCount[index] * bellhit;
    }

    /// <summary>
    /// Slots are checked in order from 1 to 4, so a pending cherry2 count runs before cherry3, bell
    /// and bar.
    /// </summary>
    public SpinIndex CheckEventSeq()
    {
        if (eventCount[1] > 0)
        {
            eventMode = SpinIndex.Spin_Cherry2;
            return eventMode;
        }

        if (eventCount[2] > 0)
        {
            eventMode = SpinIndex.Spin_Cherry3;
            return eventMode;
        }

        if (eventCount[3] > 0)
        {
            eventMode = SpinIndex.Spin_Bell;
            return eventMode;
        }

        if (eventCount[4] > 0)
        {
            eventMode = SpinIndex.Spin_Bar;
            return eventMode;
        }

        eventMode = SpinIndex.Spin_Normal;
        return eventMode;
    }

    public void SubEventCount()
    {
        if (eventCount[(int)eventMode] > 0) eventCount[(int)eventMode]--;
    }

    public bool IsEventMode()
    {
        if (eventMode > SpinIndex.Spin_Normal) return true;
        else return false;
    }

    public REventAttr ConvertEventMode()
	{
		if (eventMode == SpinIndex.Spin_Cherry2) return REventAttr.체리;
		if (eventMode == SpinIndex.Spin_Cherry3) return REventAttr.체리;
		if (eventMode == SpinIndex.Spin_Bell) return REventAttr.벨;
		if (eventMode == SpinIndex.Spin_Bar) return REventAttr._1바;
		// 그외 일반
		return REventAttr.노말;
    }

    public int GetEventCount()
    {
        return eventCount[(int)eventMode];
    }

    public void AddSpin()
    {
		if (spinLock != 0) return;

        if (eventMode == SpinIndex.Spin_Normal)
        {
            // 일반
            currentSpin[(int)eventMode]++;
        }
        else
        {
            // spin holds the value from before the increment, so the counter wraps one call after
            // passing finalSpin. With finalSpin at 40, a counter at 40 becomes 41, and the next
            // call resets it to 1 along with reelStep.
            int spin = currentSpin[(int)eventMode]++;
            if (spin > finalSpin[(int)eventMode])
            {
                currentSpin[(int)eventMode] = 1;
                reelStep[(int)eventMode] = 0;
            }
        }
    }


	public bool EnableReadLotterySpin()
	{
		if (currentSpin[0] > 20002 && eventMode == SpinIndex.Spin_Normal) return true;

		return false;
	}

	// ************ 현재 릴 정보를 가져온다 ************
	public ReelSpinData GetCurrentReelData()
	{
		int spin = currentSpin[(int)eventMode];

		// The search resumes at the saved reelStep and relies on entries being in ascending spin
		// order. A spin that falls between scheduled entries finds nothing and returns null.
		for (int j = reelStep[(int)eventMode]; j < reelSpinData[(int)eventMode].Count; j++)
		{
			if (spin == reelSpinData[(int)eventMode][j].spin)
			{
				reelStep[(int)eventMode] = j;
				return reelSpinData[(int)eventMode][j];
			}
		}

		return null;
	}

	public void WriteRecordLog()
	{
		WWWLocated.Instance.Log(" ");

		string str = string.Format("================ EventMode:{0}  Spin:{1} ================", eventMode, currentSpin[(int)eventMode]);
		WWWLocated.Instance.Log(str);

		str = string.Format("   c2:{0}  c3:{1}  bell:{2}  bar:{3}  c2:{4}  c3:{5}  bell:{6}  bar:{7}", 
			abandonEvent[1], abandonEvent[2], abandonEvent[3], abandonEvent[4], 
			eventCount[1], eventCount[2], eventCount[3], eventCount[4]
			);
		WWWLocated.Instance.Log(str);

		str = string.Format("   bet:{0}  coin:{1}  bonus:{2}", BetSlotsCtrl.Instance.GetBetMulti(), MyInfo.Instance.GetCoin(), MyInfo.Instance.GetBonus());
		WWWLocated.Instance.Log(str);
	}

	// READ BC CODE
	short CharToShort(char d)
	{
		if (d == '1') return 1;
		if (d == '2') return 2;
		if (d == '3') return 3;
		if (d == '4') return 4;
		if (d == '5') return 5;
		if (d == '6') return 6;
		if (d == '7') return 7;
		if (d == '8') return 8;
		if (d == '9') return 9;

		return 0;
	}


	public IEnumerator ReadReelSpinDataCode(int roomID, bool reload)
    {
		string userid = MyInfo.Instance.userID;
		string url = "";
		startSpinOn = false;
		// Reload asks lotterySpin for a fresh schedule. Otherwise roomIn is called for room entry,
		// which also restores saved counters further down and marks startSpinOn.
		if (reload)
		{
			url = string.Format("{0}?room_id={1}&free={2}", WWWLocated.Instance.lotterySpin, roomID, MyInfo.Instance.userType);
		}
		else
		{
			url = string.Format("{0}?room_id={1}&user_id={2}", WWWLocated.Instance.roomIn, roomID, userid);
			startSpinOn = true;
			startSpin = 0;
		}

		Debug.Log(url);

		WWW www = new WWW(url);
		yield return www;

		// The counters are reset after the request whether or not it succeeded. Room entry also
		// resets the countdowns and the pool.
		if (reload)
		{
			for (int i = 0; i < 5; i++)
			{
				currentSpin[i] = 1;
			}
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				abandonEvent[i] = eventAbandonMaxCount[i];
				currentSpin[i] = 1;
			}

			MyInfo.Instance.SetPool(0);
		}

		if (www.error == null)
        {
			Debug.Log(www.text);
			readText = www.text; // save backup

			// These replies stop before the lists are cleared, so the old schedules remain while
			// the counters have already been reset.
			if (readText == "3")
			{
				error = 1; // error
				yield break; // error out
			}
			if (readText == "5")
			{
				error = 5; // 다른 곳에서 로그인
				yield break; // error out
			}

			string[] temp2 = new string[] { "|" };
			// Fields 0 to 4 are the per-slot schedules. Fields 5 to 8 hold saved state and are
			// used only on room entry.
			string[] va = readText.Split(temp2, System.StringSplitOptions.None);

			for (int i = 0; i < spinCode.Length; i++)
			{
				spinCode[i].Clear();
				reelSpinData[i].Clear();
				reelStep[i] = 0;
			}

			// 캔슬게임 횟수 추출
			int[] ecount = new int[] { 0, 0, 0, 0, 0 };
			int[] spintot = new int[] { 20000, 100000, 100000, 100000, 100000 };	// 강제적으로 10만(비상시)

			for (int i = 0; i < 5; i++)
			{
				string[] temp3 = new string[] { "^" };
				string[] va2 = va[i].Split(temp3, System.StringSplitOptions.None);

				int score = 0;
				int offset = 0;
				int saveoff = 0;

				for (int j = 0; j < va2.Length; j++)
				{
					string[] temp4 = new string[] { "," };
					string[] va3 = va2[j].Split(temp4, System.StringSplitOptions.None);

					ReelSpinData sdata = new ReelSpinData();

					int pos = System.Convert.ToInt32(va3[0]);
					int money = System.Convert.ToInt32(va3[1]);

					int rot1 = 5000;
					int rot2 = 5800;
					// Each '^'-separated entry has the form "pos,money[,flags]", and both numbers
					// are XORed with rot1 and rot2 to get their values.
					int pos2 = pos ^ rot1 ^ rot2;
					int money2 = money ^ rot1 ^ rot2;

					// pos is an increment added to the running offset, which becomes the entry's
					// spin number: decoded increments of 3, 5 and 2 give spins 3, 8 and 10.
					offset += pos2;
					sdata.spin = offset;
					sdata.score = money2;

					// The flags are four characters read through CharToShort into
					// eventCount[0..3], where '1' to '9' give their values and anything else gives
					// 0. A "-" or a missing third part leaves them unset, and fewer than four
					// characters throws.
					if (va3.Length >= 3 && va3[2] != "-")
					{
						sdata.eventCount[0] = CharToShort(va3[2][0]);
						sdata.eventCount[1] = CharToShort(va3[2][1]);
						sdata.eventCount[2] = CharToShort(va3[2][2]);
						sdata.eventCount[3] = CharToShort(va3[2][3]);
					}
					reelSpinData[i].Add(sdata);

					// Only entries before spintot feed the score and the ecount event totals. For
					// slot 0 that limit is spin 20000.
					if (offset < spintot[i])
					{
						score += sdata.score;
						saveoff = offset;

						ecount[1] += sdata.eventCount[0];
						ecount[2] += sdata.eventCount[1];
						ecount[3] += sdata.eventCount[2];
						ecount[4] += sdata.eventCount[3];
					}
				}

				finalSpin[i] = offset;

				if (i == 0)
				{
					// 캔슬게임
					int[] eaba = new int[] { 0, 6, 1, 3, 1 };
					int[] etot = new int[] { 0, 1, 1, 2, 7 };

					// Once slot 0 is parsed, the limits for slots 1 to 4 become whole triggers
					// times spins per trigger. For example, ecount[1] = 13 gives 13 / 6 * 1 = 2,
					// and ecount[4] = 5 gives 5 / 1 * 7 = 35. The loop starts at 1 because eaba[0]
					// is zero.
					for (int j = 1; j < 5; j++)
					{
						spintot[j] = ecount[j] / eaba[j] * etot[j];
					}
				}
			}

			if (GameInfo.Instance.debugMode == false && reload == false)
			{
				if (va[5] != "0")
				{
					// The saved normal-slot spin is decoded with the same XOR and becomes both the
					// current spin and the start spin.
					int sp = System.Convert.ToInt32(va[5]);
					int rot1 = 5000;
					int rot2 = 5800;
					int sp2 = sp ^ rot1 ^ rot2;

					currentSpin[0] = sp2;
					startSpin = sp2;
				}

				if (va[6] != "0")
				{
					string[] temp5 = new string[] { "_" };
					// Six '_'-separated values: the cherry2 and bell countdowns, then the counters
					// for slots 1 to 4.
					string[] va10 = va[6].Split(temp5, System.StringSplitOptions.None);

					abandonEvent[1] = System.Convert.ToInt32(va10[0]);
					abandonEvent[3] = System.Convert.ToInt32(va10[1]);
					currentSpin[1] = System.Convert.ToInt32(va10[2]);
					currentSpin[2] = System.Convert.ToInt32(va10[3]);
					currentSpin[3] = System.Convert.ToInt32(va10[4]);
					currentSpin[4] = System.Convert.ToInt32(va10[5]);
				}

				if (va[7] != "0")
				{
					int pool = System.Convert.ToInt32(va[7]);
					MyInfo.Instance.SetPool(pool);

					Debug.Log("POOL:" + pool);
				}

				MyInfo.Instance.SetPigMoney(System.Convert.ToInt32(va[8]));
			}

            error = 0;
        }
        else
        {
            error = 1;
        }

		yield break;
	}


	public void ReadCallSpinData()
    {
    }

    /// <summary>
    /// Parses 13 comma-separated shorts: nine reel numbers, then cherry2, cherry3, bell and bar.
    /// Fewer fields, or a non-numeric value, throws before callReelData is set.
    /// </summary>
    IEnumerator IReadCallSpinData(string wstr)
    {
        ReelData reelData = new ReelData();
		string[] temp2 = new string[] { "," };
		string[] va = wstr.Split(temp2, System.StringSplitOptions.None);

        for (int i = 0; i < 9; i++)
            reelData.number[i] = System.Convert.ToInt16(va[i]);

        reelData.cherry2 = System.Convert.ToInt16(va[9]);
        reelData.cherry3 = System.Convert.ToInt16(va[10]);
        reelData.bell = System.Convert.ToInt16(va[11]);
        reelData.bar = System.Convert.ToInt16(va[12]);

        callReelData = reelData;
        yield break;
    }

    public IEnumerator SetLog(int[] itemkey, int itemscore, int multibet, int call, string resultName)
    {
        yield break;
    }

    /// <summary>
    /// Hashes the ASCII bytes of str and returns 32 lowercase hex digits. Non-ASCII characters are
    /// encoded as '?' before hashing.
    /// </summary>
    public string MD5HashFunc(string str)
    {
        StringBuilder sbHash = new StringBuilder();
        byte[] abyteValue = new MD5CryptoServiceProvider().ComputeHash(Encoding.ASCII.GetBytes(str));
        for (int i = 0; i < abyteValue.Length; i++)
            sbHash.Append(abyteValue[i].ToString("X2"));
        return sbHash.ToString().ToLower();
    }

	public IEnumerator Status()
	{
		if (GameInfo.Instance.roomID < 0) yield break;
		string statusUrl = string.Format("{0}?room_id={1}&user_id={2}", WWWLocated.Instance.status, GameInfo.Instance.roomID, MyInfo.Instance.userID);
		Debug.Log(statusUrl);
		WWW www = new WWW(statusUrl);
		yield return www;
		if (www.error == null)
		{
			Debug.Log(www.text);
			string[] temp2 = new string[] { "^" };
			string[] va = www.text.Split(temp2, System.StringSplitOptions.None);

			// Flags 0 to 2 change only on exactly "0" or "1", and any other value keeps the
			// previous setting. giftChangeEnable is the flag that LobbyCharge.PressChange checks.
			if (va[0] == "0") MyInfo.Instance.forceUserExit = false;
			if (va[0] == "1") MyInfo.Instance.forceUserExit = true;
			
			if (va[1] == "0") MyInfo.Instance.chatEnable = false;
			if (va[1] == "1") MyInfo.Instance.chatEnable = true;

			if (va[2] == "0") MyInfo.Instance.giftChangeEnable = false;
			if (va[2] == "1") MyInfo.Instance.giftChangeEnable = true;

			if (va[3] != "0") MyInfo.Instance.noticeMsg = va[3];

			if (va[4] == "1") ClientSession.Instance.SetError(1);
		}
		else
		{
			// statusError is never reset on success, so the tenth failure in total, not in a row,
			// raises session error 1. Each failure is also reported to errorLog, and the reply to
			// that report is ignored.
			statusError++;
			if (statusError >= 10)
			{
				ClientSession.Instance.SetError(1);
			}

			string url = string.Format("{0}?func={1}&str={2}", WWWLocated.Instance.errorLog, "Status", WWW.EscapeURL(www.error));
			www = new WWW(url);
			yield return www;
		}
	}
}
