/*
 * Keeps slot-reel layout tables and an item code list for a fruit machine, and picks the layout to
 * show for a spin result. Awake sets up three reel-type buckets and five random counters.
 * LoadResource then parses three text resources into groups of layouts keyed by score. GetReelData
 * finds the group for a type and score, picks a layout by score-specific rules or by matching
 * cherry, bell and bar counts, and stores it in currentReelData for CopyReelDataFromCurrent.
 * Separately, ReadCode fills codes from a download, and GetCodeAuto walks that list with the
 * shared position cursor.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpinData
{
	public int spin;
	public string itemKey;
}

public class ReelSpinData
{
	public int spin;
	public int score;
	public short[] eventCount = new short[4];
}

public class FruitsItemCodePack : MonoBehaviour
{
	/// <summary>
	/// ReadCode writes to this dialog when the download fails, so it needs a value before that path
	/// runs.
	/// </summary>
	public LobbyAlertDlg alertDlg;
	
	//0 , 로딩 중 , 1 로딩 완료 , 2 로딩 실패
	[System.NonSerialized]
	public int returnCode = 0;

	[System.NonSerialized]
	public List<CodeData> codes = new List<CodeData>();
	
	[System.NonSerialized]
	public ReelData currentReelData = null;

	/// <summary>
	/// Cursor into codes, shared by SetPos, SetCodeAuto, SetPosZero and GetCodeAuto.
	/// </summary>
	int position;
	
	public class ReelScore
	{
		public int score;
		public List<ReelData> reelData = new List<ReelData>();
	}
	
	public class ReelType
	{
		public List<ReelScore> reelScore = new List<ReelScore>();
	}
	
	/// <summary>
	/// Indexed by (int)GameReelType. Entry k holds the layouts parsed from the k-th resource file
	/// in ILoadResource, and Awake fills all three slots.
	/// </summary>
	ReelType[] reelType = new ReelType[3];
	
	public void ReadItemCode()
	{
		
	}
	
	static FruitsItemCodePack m_instance = null;

	/// <summary>
	/// Lazily finds a component already in the scene, or else creates a new GameObject carrying
	/// one, so callers always get an instance.
	/// </summary>
	public static FruitsItemCodePack Instance {
		get {
			if(m_instance == null) {
				m_instance = FindObjectOfType(typeof(FruitsItemCodePack)) as FruitsItemCodePack;
				if(m_instance == null) {
					m_instance = new GameObject("FruitsImgPack",typeof(FruitsItemCodePack)).GetComponent<FruitsItemCodePack>();	
				}
			}
			return m_instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Maps '1'..'9' to 1..9. '0' and any other character give 0, which the ReadCode loops treat as
	/// "skip this character".
	/// </summary>
	short charToShort(char d)
	{
		if(d == '1')
			return 1;
		if(d == '2')
			return 2;
		if(d == '3')
			return 3;
		if(d == '4')
			return 4;
		if(d == '5')
			return 5;
		if(d == '6')
			return 6;
		if(d == '7')
			return 7;
		if(d == '8')
			return 8;
		if(d == '9')
			return 9;
		return 0;
	}


	/// <summary>
	/// The reelType slots must exist before ILoadResource indexes reelType[k]. Each of the five
	/// random counters gets its first threshold here.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);

		for(int i=0;i<3;i++)
		{
			reelType[i] = new ReelType();
		}

		for(int i=0;i<5;i++)
			SetRandomRate(i);
	}

	/// <summary>
	/// Records are separated by '#' and fields by '^'. The piece after the final '#' is skipped.
	/// Example: "A^x^12^y^3^^10^^^1#" gives located1 {1,2}, located2 {3}, an empty except, jumsoo
	/// 10, gubun 0, eventCt 0 and eventGubun 1.
	/// </summary>
	IEnumerator ReadCode()
	{
		WWW www = new WWW(WWWLocated.Instance.itemList );
		yield return www;
		if(www.error == null)
		{
			string[] temp = new string[]{"#"};
			string[] records = www.text.Split(temp , StringSplitOptions.None);

			for(int i=0; i < records.Length - 1;i++)
			{
				temp = new string[]{"^"};
				string[] fields = records[i].Split(temp , StringSplitOptions.None);
				CodeData cd = new CodeData();
				cd.itemId = fields[0];
				cd.item1 = fields[1];
				foreach(char c in fields[2])
				{
					short digit = charToShort(c);
					if(digit > 0)
						cd.located1.Add(digit);
				}
				cd.item2 = fields[3];
				
				foreach(char c in fields[4])
				{
					short digit = charToShort(c);
					if(digit > 0)
						cd.located2.Add(digit);
				}
				
				foreach(char c in fields[5])
				{
					short digit = charToShort(c);
					if(digit > 0)
						cd.except.Add(digit);
				}
				
				cd.jumsoo = System.Convert.ToInt32(fields[6]);
				
				// Only fields 7 and 8 fall back to 0 when empty. Fields 6 and 9 go straight to
				// Convert.
				if(fields[7].Length == 0)
					cd.gubun = 0;
				else
					cd.gubun = System.Convert.ToInt16(fields[7]);
				
				if(fields[8].Length == 0)
					cd.eventCt = 0;
				else
					cd.eventCt = System.Convert.ToInt16(fields[8]);
				
				cd.eventGubun = System.Convert.ToInt16(fields[9]);

				codes.Add(cd);
				// Set inside the loop, so returnCode becomes 1 once a record parses and stays 0 if
				// the download has no records.
				returnCode = 1;
			}
		}
		else
		{
			alertDlg.contText.text = "아이템을 로드하지 못했습니다\n다시 시작해 주세요";
			alertDlg.callFunc = GoExit;
			alertDlg.WindowOpen();
			returnCode = 2;
		}
	}

	void GoExit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Moves the cursor to the first code with this id. If no code matches, position keeps its old
	/// value. SetCodeAuto below does the same.
	/// </summary>
	void SetPos(string itemkey)
	{
		for(int i=0;i<codes.Count;i++)
		{
			if(codes[i].itemId == itemkey)
			{
				position = i;
				break;
			}
		}
	}
	
	public void SetPosZero()
	{
		position = 0;
	}
	
	public CodeData FindCode(string itemkey)
	{
		for(int i=0;i<codes.Count;i++)
		{
			if(codes[i].itemId == itemkey)
				return codes[i];
		}
		return null;
	}
	
	/// <summary>
	/// No bounds check, so an index outside codes throws from the List indexer.
	/// </summary>
	public CodeData GetCode(int index)
	{
		return codes[index];
	}
	
	void SetCodeAuto(string id)
	{
		for(int i=0;i<codes.Count;i++)
		{
			if(codes[i].itemId == id)
			{
				position = i;
				break;
			}	
		}
	}
	
	/// <summary>
	/// Returns the code at the cursor and then advances it. Past the end it returns null, but the
	/// cursor still keeps growing.
	/// </summary>
	public CodeData GetCodeAuto()
	{
		int a = position;
		position ++;
		if(a >= codes.Count)
		{
			return null;
		}
		return codes[a];
	}
	
	/// <summary>
	/// Linear search of the groups for this reel type. Returns null when no group has this score.
	/// </summary>
	ReelScore FindReelScore(GameReelType type , int score)
	{
		int rindex = (int)type;
		for(int i=0;i<reelType[rindex].reelScore.Count;i++)
		{
			if(reelType[rindex].reelScore[i].score == score)
			{
				return reelType[rindex].reelScore[i];
			}
		}
		return null;
	}

	public void LoadResource()
	{
		StartCoroutine(ILoadResource());
	}

	/// <summary>
	/// All three files are parsed in one pass without yielding. Each line holds nine symbol codes
	/// (fields 0-8), a score (field 9), then cherry2, cherry3, bell and bar (fields 10-13).
	/// </summary>
	IEnumerator ILoadResource()
	{
		string[] name = {"LogPark1" , "LogPark2" , "LogPark3"};
		for(int k=0;k<3;k++)
		{
			TextAsset _txtFile = Resources.Load(name[k]) as TextAsset;
			string text = _txtFile.text;
			string[] lineStr = text.Split(new char[] {'\n'});
			Debug.Log("resource :" + lineStr.Length);
			for(int i=0;i<lineStr.Length;i++)
			{
				string[] hstr = lineStr[i].Split(new char[]{','});
				
				// A line shorter than 5 characters ends that file's parsing (break, not continue),
				// so a trailing blank line stops the loop.
				if(lineStr[i].Length < 5)
					break;
				ReelData rdata = new ReelData();
				
				for(int j=0;j<9;j++)
				{
					rdata.number[j] = (short)System.Convert.ToInt32(hstr[j]);
				}
				
				int score = System.Convert.ToInt32(hstr[9]);
				
				ReelScore rscore = FindReelScore((GameReelType)k,score);
				
				// Groups are created in the order their scores first appear in the file.
				if(rscore == null)
				{
					rscore = new ReelScore();
					rscore.score = score;
					reelType[k].reelScore.Add(rscore);
				}
				
				rdata.cherry2 = System.Convert.ToInt16(hstr[10]);
				rdata.cherry3 = System.Convert.ToInt16(hstr[11]);
				rdata.bell = System.Convert.ToInt16(hstr[12]);
				rdata.bar = System.Convert.ToInt16(hstr[13]);
				// 1-based line number within its own file, so the same line value can appear under
				// each reel type but is unique within one.
				rdata.line = (i+1);
				
				rscore.reelData.Add(rdata);
			}
		}

		returnCode = 1;
		yield break;
	}

	/// <summary>
	/// Counts cells among all nine that equal attr, in any position. Layouts with three or more
	/// qualify, and one is chosen at random. Returns null when none qualify.
	/// </summary>
	ReelData GetReelDataWithLine(ReelScore rscore , FruitsAttr attr)
	{
		List<int> indexs = new List<int>();
		for(int i=0;i<rscore.reelData.Count;i++)
		{
			int eq = 0;
			ReelData d = rscore.reelData[i];

			for(int j=0;j<9;j++)
			{
				if(d.number[j] == (short)attr)
					eq++;	
			}
			if(eq >= 3)
			{
				indexs.Add(i);
			}
		}
		if(indexs.Count == 0)
			return null;
		
		int index = UnityEngine.Random.Range(0,indexs.Count);
		int ind = indexs[index];
		return rscore.reelData[ind];
	}
	
	/// <summary>
	/// The complement of GetReelDataWithLine: picks a layout with fewer than three cells equal to
	/// attr.
	/// </summary>
	ReelData GetReelDataWithOutLine(ReelScore rscore , FruitsAttr attr)
	{
		List<int> indexs = new List<int>();
		for(int i=0;i<rscore.reelData.Count;i++)
		{
			int eq = 0;
			ReelData d = rscore.reelData[i];
			for(int j=0;j<9;j++)
			{
				if(d.number[j] == (short)attr)
					eq++;	
			}
			if(eq < 3)
			{
				indexs.Add(i);
			}
		}
		
		if(indexs.Count == 0)
			return null;

		int index = UnityEngine.Random.Range(0,indexs.Count);
		int ind = indexs[index];
		return rscore.reelData[ind];
	}
	
	/// <summary>
	/// Slots 0-4 serve scores 10, 14, 20, 50 and 100 in GetReelData. SetRandomRate draws a new
	/// threshold from 2 to 4 (Range's upper bound is exclusive) and resets the count.
	/// </summary>
	int[] randomRate = new int[5]{2,2,2,2,2};
	int[] randomCount = new int[5];
	void SetRandomRate(int offset)
	{
		randomRate[offset] = 2 + UnityEngine.Random.Range(0,3);
		randomCount[offset] = 0;
	}
	
	ReelData GetReelDataWithWMelon(ReelScore rscore)
	{
		return GetReelDataWithLine(rscore , FruitsAttr.F_WMELON);
	}
	
	ReelData GetReelDataWithOutWMelon(ReelScore rscore)
	{
		return GetReelDataWithOutLine(rscore , FruitsAttr.F_WMELON);
	}
	
	ReelData GetReelDataWithGaji(ReelScore rscore)
	{
		return GetReelDataWithLine(rscore , FruitsAttr.F_GAJI);
	}
	
	ReelData GetReelDataWithOutGaji(ReelScore rscore)
	{
		return GetReelDataWithOutLine(rscore , FruitsAttr.F_GAJI);
	}
	
	ReelData GetReelDataWith2Bar(ReelScore rscore)
	{
		return GetReelDataWithLine(rscore , FruitsAttr.F_BAR2);
	}
	
	ReelData GetReelDataWithOut2Bar(ReelScore rscore)
	{
		return GetReelDataWithOutLine(rscore , FruitsAttr.F_BAR2);
	}
	
	ReelData GetReelDataWith3Bar(ReelScore rscore)
	{
		return GetReelDataWithLine(rscore , FruitsAttr.F_BAR3);
	}
	
	ReelData GetReelDataWithOut3Bar(ReelScore rscore)
	{
		return GetReelDataWithOutLine(rscore , FruitsAttr.F_BAR3);
	}
	
	
	/// <summary>
	/// Keeps only layouts with no cell equal to 0, 5, 6 or 7.
	/// </summary>
	ReelData GetReelDataWithoutJabBar(ReelScore rscore)
	{
		List<int> indexs = new List<int>();
		for(int i=0;i<rscore.reelData.Count;i++)
		{
			int eq = 0;
			ReelData d = rscore.reelData[i];
			for(int j=0;j<9;j++)
			{
				if(d.number[j] == 5 ||
				   d.number[j] == 6 ||
				   d.number[j] == 7 ||
				   d.number[j] == 0)
					eq++;	
			}
			if(eq == 0)
			{
				indexs.Add(i);
			}
		}
		
		if(indexs.Count == 0)
			return null;
		
		int index = UnityEngine.Random.Range(0,indexs.Count);
		int ind = indexs[index];
		return rscore.reelData[ind];
	}
	
	/// <summary>
	/// Keeps only layouts with no cell equal to 0.
	/// </summary>
	ReelData GetReelDataWithoutCherry(ReelScore rscore)
	{
		List<int> indexs = new List<int>();
		for(int i=0;i<rscore.reelData.Count;i++)
		{
			int eq = 0;
			ReelData d = rscore.reelData[i];
			for(int j=0;j<9;j++)
			{
				if(d.number[j] == 0)
					eq++;	
			}
			if(eq == 0)
			{
				indexs.Add(i);
			}
		}
		
		if(indexs.Count == 0)
			return null;
		
		int index = UnityEngine.Random.Range(0,indexs.Count);
		int ind = indexs[index];
		return rscore.reelData[ind];
	}
	
	/// <summary>
	/// Keeps only layouts whose nine cells all lie between 0 and 3.
	/// </summary>
	ReelData GetReelDataWithAllFruits(ReelScore rscore)
	{
		List<int> indexs = new List<int>();
		for(int i=0;i<rscore.reelData.Count;i++)
		{
			int eq = 0;
			ReelData d = rscore.reelData[i];
			for(int j=0;j<9;j++)
			{
				if(d.number[j] >= 0 && d.number[j] <= 3)
					eq++;	
			}
			if(eq == 9)
			{
				indexs.Add(i);
			}
		}
		
		if(indexs.Count == 0)
			return null;
		
		int index = UnityEngine.Random.Range(0,indexs.Count);
		int ind = indexs[index];
		return rscore.reelData[ind];
	}

	/// <summary>
	/// The score-specific rules below run only when all four counts are zero. Otherwise, or when
	/// they produce nothing, the fallback picks a layout whose counts equal the arguments. When no
	/// layout matches, it returns null and currentReelData is left unchanged.
	/// </summary>
	public  ReelData GetReelData(GameReelType type, int score , int cherry2 , int cherry3 , int bell , int bar)
	{
		ReelScore rscore = FindReelScore(type , score);
		
		if(rscore == null)
		{
			Debug.LogError("Not Found ReelData:" + type + "," + score);
			return null;
		}
		
		ReelData rdata = null;
		
		if(cherry2 == 0 && cherry3 == 0 && bell == 0 && bar == 0)
		{
			// Drawn once per call as 0-99. Only the score 10 and score 120 branches use it.
			int tenFind = UnityEngine.Random.Range(0,100);
			
			if(score == 10)
			{
				int _enableRate = 0;
				// Example with threshold 3: calls 1 and 2 use the "with" variant, and call 3
				// reaches the threshold, takes the "without" variant and draws a new threshold.
				randomCount[0] ++;
				if(randomCount[0] >= randomRate[0])
				{
					_enableRate = 1;
					SetRandomRate(0);
				}
				
				if(_enableRate == 0)
				{
					// When not forced, 60 of 100 draws want three or more orange cells, and the
					// rest want a layout with no 0 cell.
					if(tenFind < 60)
						rdata = GetReelDataWithLine(rscore , FruitsAttr.F_ORANGE);
					else
						rdata = GetReelDataWithoutCherry(rscore);
				}
				else
				{
					rdata = GetReelDataWithOutLine(rscore , FruitsAttr.F_ORANGE);
				}
			}
			if(score == 14)
			{
				
				int _enableRate = 0;
				randomCount[1] ++;
				if(randomCount[1] >= randomRate[1])
				{
					_enableRate = 1;
					SetRandomRate(1);
				}
				
				if(_enableRate == 0)
					rdata = GetReelDataWithGaji(rscore);
				else
					rdata = GetReelDataWithOutGaji(rscore);
			}
			if(score == 20)
			{
				
				int _enableRate = 0;
				randomCount[2] ++;
				if(randomCount[2] >= randomRate[2])
				{
					_enableRate = 1;
					SetRandomRate(2);
				}
				
				if(_enableRate == 0)
					rdata = GetReelDataWithWMelon(rscore);
				else
					rdata = GetReelDataWithOutWMelon(rscore);
			}
			if(score == 50)
			{
				
				int _enableRate = 0;
				randomCount[3] ++;
				if(randomCount[3] >= randomRate[3])
				{
					_enableRate = 1;
					SetRandomRate(3);
				}
				
				if(_enableRate == 0)
					rdata = GetReelDataWith2Bar(rscore);
				else
					rdata = GetReelDataWithOut2Bar(rscore);
			}
			if(score == 100)
			{
				int _enableRate = 0;
				randomCount[4] ++;
				if(randomCount[4] >= randomRate[4])
				{
					_enableRate = 1;
					SetRandomRate(4);
				}
				
				if(_enableRate == 0)
					rdata = GetReelDataWith3Bar(rscore);
				else
					rdata = GetReelDataWithOut3Bar(rscore);
			}

			if(score == 120)
			{
				// 65 of 100 draws try an all-fruit layout. Otherwise rdata stays null and the
				// count-matching fallback decides.
				if(tenFind < 65)
					rdata = GetReelDataWithAllFruits(rscore);
				
			}
			
		}
		
		if(rdata == null)
		{
			List<int> indexs2 = new List<int>();
			for(int i=0;i<rscore.reelData.Count;i++)
			{
				ReelData d = rscore.reelData[i];
				
				if(d.cherry2 == cherry2 &&
				   d.cherry3 == cherry3 &&
				   d.bell == bell &&
				   d.bar == bar
				   )
				{
					indexs2.Add(i);
				}
			}
			
			if(indexs2.Count == 0)
			{
				return null;
			}
			
			int index = UnityEngine.Random.Range(0,indexs2.Count);
			int ind = indexs2[index];
			rdata = rscore.reelData[ind];
		}
		
		currentReelData = rdata;
		return currentReelData;
	}
	
	public  ReelData GetReelDataFromLine(GameReelType type, int line , out int jumsoo)
	{
		jumsoo = 0;

		// Groups are searched in order, and the first layout whose line equals the argument wins.
		int dataIndex = -1;
		ReelScore score = null;
		for(int i=0;i<reelType[(int)type].reelScore.Count;i++)
		{
			ReelScore rscore = reelType[(int)type].reelScore[i];
			for(int j=0;j<rscore.reelData.Count;j++)
			{
				if(line == rscore.reelData[j].line)
				{
					dataIndex = j;
					score = rscore;
					break;
				}
					
			}
			if(dataIndex >= 0)
				break;
		}

			// dataIndex is the index within the matched score's layout list. jumsoo reports that
			// group's score.
			currentReelData = score.reelData[dataIndex];
		jumsoo = score.score;
			return currentReelData;
	}

	///<summary>
	///릴 번호로 릴 데이터 얻기
	///</summary>
	public  ReelData GetReelDataFromScoreNum(GameReelType type, int score , int offset)
	{
		// An offset past the end is clamped to the last layout: with 5 layouts, offset 7 gives
		// index 4. The stored object is returned, not a copy.
		ReelScore rscore = FindReelScore(type , score);
		
		if(rscore == null)
		{
			Debug.LogError("Not Found ReelData:" + type + "," + score);
			return null;
		}
		
		int reelScoreCount = rscore.reelData.Count;
		if(offset >= reelScoreCount)
			offset = reelScoreCount-1;
		
		ReelData rdata = rscore.reelData[offset];

		return rdata;
	}
	
	public ReelData CopyReelDataFromCurrent()
	{
		return CopyReelData(currentReelData);
	}
	
	/// <summary>
	/// Builds a new ReelData and copies the nine symbols and the other fields value by value.
	/// </summary>
	public ReelData CopyReelData(ReelData source)
	{
		ReelData d = new ReelData();
		for(int i=0;i<9;i++)
		{
			d.number[i] = source.number[i];
		}
		d.line = source.line;
		d.cherry2 = source.cherry2;
		d.cherry3 = source.cherry3;
		d.bar = source.bar;
		d.bell = source.bell;
		return d;
	}
	
	void Update()
	{
		// On Android, in any scene whose name contains "Lobby", holding Escape quits the
		// application.
		if(Application.platform==RuntimePlatform.Android && Application.loadedLevelName.Contains("Lobby"))
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
	}


}
