/*
 * Shows a page of 30 room buttons and keeps it in step with an HTTP room list. Start builds the
 * grid and fetches page 0, and Update refetches every 3 seconds and blinks the button sprites each
 * second. IReadRoomInfo alone commits page, relabels slots through SetRoomNumPage and colours them
 * through SetRoomStatus, while readCoroutine keeps fetches from overlapping. A room click opens
 * the lottery dialog and pauses polling, and a reserved room in the response is entered by a TCP
 * request answered in ReadPacket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class STLobbyRoom : TCPPacket 
{
	public GameObject roomPref;
	public Sprite[] roomSprite;
	public Sprite[] roomSprite2;
	public GameObject[] pager;
	public Sprite[] pageButtonSpr;
	public LobbyRoomLotteryDlg roomLotteryDlg;
	public Text[] roomDivText;
	public Toggle[] toggleBut;

	/// <summary>
	/// The 30 cloned rooms in row-major order, so index n is the slot within the shown page.
	/// </summary>
	List<GameObject> roomList = new List<GameObject>();
	/// <summary>
	/// Zero-based page now shown; it changes only after a successful fetch, so PagePrev and
	/// PageNext step from the last page loaded.
	/// </summary>
	int page;
	object g_critSec = new object();
	/// <summary>
	/// True while a fetch is in flight; it is set before the request yields, so polls, page presses
	/// and room clicks arriving meanwhile are dropped.
	/// </summary>
	bool readCoroutine = false;

	bool readEnable = true;
	int activePage = 1;
	string currentRoomDiv = string.Empty;
	int[] pagerTot = new int[5];
	int roomDiv;
	float timer;
	float sprTimer;

	int sprState;

	ReadPackets rPackets = new ReadPackets();	

	void Start() 
	{
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");

		for(int i = 0; i < roomDivText.Length; i++)
		{
			roomDivText[i].text = string.Empty;
		}
		CreateRoom();
		GameInfo.Instance.roomDiv = 0;
		page = 0;
		StartCoroutine(IReadRoomInfo(page));

		activePage = 0;
		if(activePage >= 0)
		{
			pager[activePage].SetActive(true);
		}
		SetPageImage(0);
	}
	void SetPager(int n)
	{
		for(int i = 0; i < pager.Length; i++)
		{
			pager[i].SetActive(false);
		}

		if(n >= 0)
		{
			activePage = n;
			pager[activePage].SetActive(true);
		}
	}

	/// <summary>
	/// Builds 3 rows of 10: x runs from -468 in steps of 105 to 477, and the rows sit at y 110, -30
	/// and -170.
	/// </summary>
	void CreateRoom()
	{
		float x = -468f;
		float y = 110f;

		for(int j = 0; j < 3; j++ )
		{
			for( int i = 0; i < 10; i++ )
			{
				GameObject cloned = Instantiate(roomPref);
				cloned.transform.parent = transform;

				RectTransform pos = cloned.GetComponent<RectTransform>();
				pos.anchoredPosition = new Vector2(x, y);

				x += 105f;

				Transform childImage = cloned.transform.FindChild("Button");
				childImage.GetComponent<Image>().sprite = roomSprite[0];

				roomList.Add(cloned);
			}
			x = -468f;
			y -= 140f;
		}
	}

	void Update()
	{
		timer += Time.deltaTime;	
		// Polls every 3 seconds; PressRoomIN clears readEnable while the room dialog is open.
		if(!roomLotteryDlg.gameObject.activeSelf) readEnable = true;
		// The timer resets only when a poll starts, so while polling is paused it keeps growing
		// and a poll fires on the first frame after the dialog closes.
		if(timer >= 3f && readEnable)
		{		
			StartCoroutine(IReadRoomInfo(page));	
			timer = 0f;
		}

		sprTimer += Time.deltaTime;

		// Each second, swaps every button between roomSprite[k] and roomSprite2[k] for k 0 to 2,
		// matching by sprite name; buttons showing any other sprite are left alone.
		if(sprTimer > 1f)
		{
			sprTimer = 0;
			for(int i = 0 ; i < roomList.Count; i++)
			{
				Transform childImage = roomList[i].transform.FindChild("Button");

				if(sprState == 0)
				{
					Sprite current = childImage.GetComponent<Image>().sprite;
					if(current.name == roomSprite[0].name)
					{
						childImage.GetComponent<Image>().sprite = roomSprite2[0];
					}
					if(current.name == roomSprite[1].name)
					{
						childImage.GetComponent<Image>().sprite = roomSprite2[1];
					}
					if(current.name == roomSprite[2].name)
					{
						childImage.GetComponent<Image>().sprite = roomSprite2[2];
					}
				}
				else
				{
					Sprite current = childImage.GetComponent<Image>().sprite;
					if(current.name == roomSprite2[0].name)
					{
						childImage.GetComponent<Image>().sprite = roomSprite[0];
					}
					if(current.name == roomSprite2[1].name)
					{
						childImage.GetComponent<Image>().sprite = roomSprite[1];
					}
					if(current.name == roomSprite2[2].name)
					{
						childImage.GetComponent<Image>().sprite = roomSprite[2];
					}
				}
			}
			sprState ^= 1;
		}
	}
 
	public void PagePrev()
	{
		lock (g_critSec)
		{   
			if(page > 0)
				StartCoroutine(IReadRoomInfo(page - 1));
		}
	}

	public void PageNext()
	{
		lock (g_critSec)
		{
			if(page < activePage)
				StartCoroutine(IReadRoomInfo(page + 1));
		}
	}
 
	/// <summary>
	/// Resets Button1 to Button10 of the active pager, stopping at the first missing one, then
	/// marks Button(page+1); the parameter shadows the page field.
	/// </summary>
	void SetPageImage(int page)
	{
		if(activePage < 0)
		{
			return ;
		}
		for(int i = 0; i < 10; i++)
		{
			Transform button = pager[activePage].transform.FindChild("Button"+ (i + 1));
			if(button == null)
			{
				break;
			}
			button.GetComponent<Image>().sprite = pageButtonSpr[0];
		}
		Transform trButton = pager[activePage].transform.FindChild("Button"+ (page + 1));
		trButton.GetComponent<Image>().sprite = pageButtonSpr[1];
	}
 
	/// <summary>
	/// PressPage1 to PressPage10 each request a fixed zero-based page, 0 to 9, without checking it
	/// against the pager.
	/// </summary>
	public void PressPage1()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(0));
		}
	}

	public void PressPage2()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(1));
		}
	}

	public void PressPage3()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(2));
		}
	}

	public void PressPage4()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(3));
		}
	}

	public void PressPage5()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(4));
		}
	}
	public void PressPage6()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(5));
		}
	}
	public void PressPage7()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(6));
		}
	}
	public void PressPage8()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(7));
		}
	}
	public void PressPage9()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(8));
		}
	}
	public void PressPage10()
	{
		lock (g_critSec)
		{
			StartCoroutine(IReadRoomInfo(9));
		}
	}

	/// <summary>
	/// Takes the first toggle that is on, or division 0 if none is, saves it as the room division
	/// and reloads page 0 for it.
	/// </summary>
	public void PressRoomDiv1()
	{
		lock (g_critSec)
		{
			int n = 0;
			for(int i = 0; i < toggleBut.Length; i++)
			{
				if(toggleBut[i].isOn)
				{
					n = i;
					break;
				}
			}
			GameInfo.Instance.roomDiv = n;
			currentRoomDiv = roomDivText[n].text;
			SetPageImage(0);
			StartCoroutine(IReadRoomInfo(0));
		}
	}

	/// <summary>
	/// Relabels all 30 slots for the current page; for page 2 the slots get rooms 60 to 89, shown
	/// as 61 to 90.
	/// </summary>
	void SetRoomNumPage()
	{
		lock (g_critSec)
		{
			int n = 0;
			int firstnum = page * 30;
			int lastnum = firstnum + 30;

			for( int i = firstnum; i < lastnum; i ++ )
			{
				SetRoomNum(n, i);
				++n;
			}
		}
	}

	void SetRoomNum( int n, int roomnum )
	{
		lock (g_critSec)
		{
			GameObject nextobj = roomList[n];
			nextobj.GetComponent<LobbyRoomInfo>().roomNum = roomnum;

			Text text = nextobj.transform.FindChild("Text").GetComponent<Text>();

			text.text = string.Format("{0}", (roomnum + 1));
			Image image = nextobj.transform.FindChild("Image").GetComponent<Image>();
			image.color = Color.black;

			Transform childImage = nextobj.transform.FindChild("Button");
			Button button = childImage.GetComponent<Button>();

			childImage.GetComponent<Image>().sprite = roomSprite[0];
			// Listeners are cleared first so repeated polls don't stack handlers; the lambda reads
			// LobbyRoomInfo at click time, picking up the roomID set later by SetRoomStatus.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener( ()=>{PressRoomIN(nextobj.GetComponent<LobbyRoomInfo>());} );
			button.interactable = true;
		}
	}

	void SetRoomStatus( int roomnum, int roomid, int status )
	{
		lock (g_critSec)
		{
			// For example, page 1 and room 42 give slot 12; the caller keeps roomnum within the
			// page, as roomList has only 30 entries.
			int n = roomnum - (page * 30);

			GameObject nextobj = roomList[n];
			nextobj.GetComponent<LobbyRoomInfo>().roomID = roomid;

			Transform childImage = nextobj.transform.FindChild("Button");
			Image image = nextobj.transform.FindChild("Image").GetComponent<Image>();

			// Status 0 is black and clickable, 1 red, 2 green; any other value keeps the black
			// from SetRoomNum but disables the button like 1 and 2.
			if( status == 0 )
			{
				image.color = Color.black;
			}
			if( status == 1 )
			{
				image.color = Color.red;
			}
			if( status == 2 )
			{
				image.color = new Color( 0.2f, 0.6f, 0.4f );
			}
			if( status == 0 )
			{
				childImage.GetComponent<Button>().interactable = true;
			}
			else
			{
				childImage.GetComponent<Button>().interactable = false;
			}
		}
	}

	/// <summary>
	/// Ignored while a fetch runs; otherwise prices the entry by the current division's coin value,
	/// pauses polling and hands room id and number to the dialog through its static fields.
	/// </summary>
	public void PressRoomIN(LobbyRoomInfo roominfo)
	{
		if(readCoroutine)
		{
			return ;
		}
		GameInfo.Instance.isVIPRoom = 0;
		int n = GameInfo.Instance.roomDiv;
		GameInfo.Instance.roomStr = GameInfo.Instance.roomDivCoin[n].ToString();
		readEnable = false;
		LobbyRoomLotteryDlg.gameType = 1;
		LobbyRoomLotteryDlg.roomID = roominfo.roomID;
		LobbyRoomLotteryDlg.roomNum = roominfo.roomNum;
		roomLotteryDlg.WindowOpen();		
		StartCoroutine(roomLotteryDlg.IReadRoomLotteryInfo());
	}

	public void PressGoLobby()
	{
		if(WWWLocated.Instance.gameType == 1)
		{
			StartCoroutine ( NextLevel("TLobbyMain") );
		}
		else
		{
			StartCoroutine ( NextLevel("LobbyMain") );
		}
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync( name );
	}

	/// <summary>
	/// The response is '#'-separated records of '^'-separated fields. Record 0 holds the reserved
	/// flag, reserved room id and 1-based number in fields 1 to 3, division coin values in 4 to 8,
	/// pager totals in 9 to 13 and a room string in 14; later records are id^number^status.
	/// </summary>
	IEnumerator IReadRoomInfo(int pageaction)
	{
		if(readCoroutine)
		{
			yield break;
		}
		
		if(MyInfo.Instance.userID.Length == 0)
		{
			MyInfo.Instance.userID = "guest01";
		}

		readCoroutine = true;
		// The query carries only user and division, so paging is done here by filtering room
		// numbers.
		string url = string.Format("{0}?user_id={1}&room_div={2}", WWWLocated.Instance.roomInfo37, MyInfo.Instance.userID, GameInfo.Instance.roomDiv);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		
		Debug.Log(www.text);
		// On a failed request the screen and page stay as they were, and the flag is still cleared
		// at the end.
		if( www.error == null)
		{	
			string[] delimiter = { "#" };
			string[] va = www.text.Split(delimiter, System.StringSplitOptions.None);

			page = pageaction;
			// 방 개수 입력.
			SetPageImage(page);
			SetRoomNumPage();

			int firstnum = page * 30;
			int lastnum = firstnum + 30;

			string[] delimiter2 =  { "^" };
			string[] va2 = va[0].Split(delimiter2, System.StringSplitOptions.None);

			Debug.Log("reserve:" + va[0]);

			int reserved = System.Convert.ToInt32(va2[1]);
			int reserveRoom = System.Convert.ToInt32(va2[2]);
			int roomNum = System.Convert.ToInt32(va2[3]) - 1;
			roomDivText[0].text = va2[4] + " coin";
			roomDivText[1].text = va2[5] + " coin";
			roomDivText[2].text = va2[6] + " coin";
			roomDivText[3].text = va2[7] + " coin";
			roomDivText[4].text = va2[8] + " coin";

			GameInfo.Instance.roomDivCoin[0] = System.Convert.ToInt32(va2[4]);
			GameInfo.Instance.roomDivCoin[1] = System.Convert.ToInt32(va2[5]);
			GameInfo.Instance.roomDivCoin[2] = System.Convert.ToInt32(va2[6]);
			GameInfo.Instance.roomDivCoin[3] = System.Convert.ToInt32(va2[7]);
			GameInfo.Instance.roomDivCoin[4] = System.Convert.ToInt32(va2[8]);

			pagerTot[0] = System.Convert.ToInt32(va2[9]);
			pagerTot[1] = System.Convert.ToInt32(va2[10]);
			pagerTot[2] = System.Convert.ToInt32(va2[11]);
			pagerTot[3] = System.Convert.ToInt32(va2[12]);
			pagerTot[4] = System.Convert.ToInt32(va2[13]);

			// Integer division: a total of 96 gives 96 / 32 - 2 = 1, pager index 1; totals below
			// 64 give a negative index, which hides every pager.
			int ptot = (pagerTot[GameInfo.Instance.roomDiv] / 32) - 2; // index

			SetPager(ptot);
			if(va2[14] != "0")
			{
				GameInfo.Instance.roomStr = va2[14];
			}
			if(reserved > 0)
			{
				// 예약방 - 바로 들어가기
				readEnable = false;
				LobbyRoomLotteryDlg.roomID = reserveRoom;
				LobbyRoomLotteryDlg.roomNum = roomNum;
				LobbyRoomLotteryDlg.gameType = 1;

				// The answer arrives in ReadPacket. This branch exits without clearing
				// readCoroutine, so later polls and room clicks are skipped.
				NStream stream = WritePackets.WRITE_MSG_ROOMIN_37ST_REQ(reserveRoom);
				ClientSession.Instance.WritePacket((uint)Protocol.MSG_ROOMIN_37ST_REQ, stream.Packets, stream.PacketSize);
				yield break;
			}

			// Skips the header and the last element, the text after the final '#'.
			for(int i = 1; i < va.Length - 1; i++)
			{
				va2 = va[i].Split(delimiter2, System.StringSplitOptions.None);			
				int roomid = System.Convert.ToInt32(va2[0]);
				int roomnum = System.Convert.ToInt32(va2[1]) - 1;
				int status = System.Convert.ToInt32(va2[2]);

				if(( roomnum >= firstnum ) && ( roomnum < lastnum ))
				{
					SetRoomStatus( roomnum, roomid, status );
				}
			}
		}
		readCoroutine = false;
	}

	/// <summary>
	/// Handles only the room-in answer: result 0 stores ans.fev in feverLast and loads Game37
	/// through the dialog, any other result passes error 1 to the session.
	/// </summary>
	public override void ReadPacket(uint protocol, byte[] packet, uint length)
	{	
		switch(protocol)
		{
		case (uint)Protocol.MSG_ROOMIN_37ST_ANS:
		{
			S_MSG_ROOMIN_37ST_ANS ans = rPackets.READ_MSG_ROOMIN_37ST_ANS(packet);
			if(ans.result == 0)
			{
				GameInfo.Instance.feverLast = ans.fev;
				StartCoroutine(roomLotteryDlg.NextLevel("Game37"));
			}
			else
			{
				ClientSession.Instance.SetError(1);
			}
		}
			break;
		}
	}

}
