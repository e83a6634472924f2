/*
 * Runs a lobby screen of 30 room slots per page. It builds the slot grid once, then a coroutine
 * fetches the room list over HTTP and repaints the slots for the chosen page. Update repeats that
 * fetch every 3 seconds while polling is enabled, and blinks each slot's sprite once a second.
 * Clicking an open slot hands its room to the lottery dialog. If the server reports a reserved
 * room, a room-in request is sent directly instead, and ReadPacket moves into the game scene when
 * the answer succeeds. The readCoroutine flag lets only one fetch run at a time and blocks room
 * clicks while one is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyRoom : TCPPacket {
	public GameObject roomPref;
	public Sprite[] roomSprite;
	public Sprite[] roomSprite2;

	public LobbyRoomLotteryDlg roomLotteryDlg;
	public GameObject roomInMsgPanel;
	public Sprite[] pageButtonSpr;
	public GameObject[] pager;
	public int VIP;

	/// <summary>
	/// The 30 slot objects in creation order, row by row; index n shows room page * 30 + n.
	/// </summary>
	private List<GameObject> roomList = new List<GameObject>();
	private object g_critSec = new object();
	/// <summary>
	/// Gates the 3-second poll; it is cleared when a room is chosen and set again by Update once
	/// the lottery dialog is inactive.
	/// </summary>
	private bool readEnable = true;

	/// <summary>
	/// Highest page index the pager allows, and also the index of the pager object that is shown; a
	/// negative value means no pager.
	/// </summary>
	private int activePage = 1;
    /// <summary>
    /// The page currently shown; it changes only after a fetch for the new page succeeds.
    /// </summary>
    private int page;
	private bool readCoroutine;

    private ReadPackets rPackets = new ReadPackets();

	private float timer;
	private float sprTimer;
	private int sprState;

	void Start() {
        UUIRootWindow.Instance.InitRootUICanvas("Canvas");
		CreateRoom ();
		page = 0;
		StartCoroutine(IReadRoomInfo(page));
		activePage = GameInfo.Instance.roomPagerTot;
		// With VIP set to 1 the pager index is 0, so PageNext can never go past page 0.
		if(VIP == 1)
			activePage = 0;
		if (activePage >= 0) {
			pager [activePage].SetActive (true);
		}
		// Highlights Button1 to match the initial page 0.
		SetPageImage (0);
		MyInfo.Instance.SetPool (0);
	}

    void CheckCRC1234()
    {
        int i = 0;
        for (i = 0; i < 100; i++)
        {
            if (i == 10)
                return;
        }
    }

    void Update()
    {
		timer += Time.deltaTime;
		// Polls room status every 3 seconds; PressRoomIN clears readEnable while the dialog is open.
		if (!roomLotteryDlg.gameObject.activeSelf) readEnable = true;
		if ( timer >= 3.0f && readEnable) {
			StartCoroutine(IReadRoomInfo(page));
			timer = 0;
		}


		sprTimer += Time.deltaTime;
		if (sprTimer > 1.0f) {
			sprTimer = 0;

			// Swaps each slot between its roomSprite and roomSprite2 variant by matching sprite
			// names, with sprState choosing the direction on this tick; a sprite in neither set is
			// left alone.
			for (int i = 0; i < roomList.Count; ++i) {
				GameObject go = roomList [i];
				Transform c = go.transform.FindChild ("Button");

				if (sprState == 0) {
					Sprite spr = c.GetComponent<Image> ().sprite;
					if (spr.name == roomSprite [0].name) {
						c.GetComponent<Image> ().sprite = roomSprite2 [0];
					}
					if (spr.name == roomSprite [1].name) {
						c.GetComponent<Image> ().sprite = roomSprite2 [1];
					}
					if (spr.name == roomSprite [2].name) {
						c.GetComponent<Image> ().sprite = roomSprite2 [2];
					}
				} else {
					Sprite spr = c.GetComponent<Image> ().sprite;
					if (spr.name == roomSprite2 [0].name) {
						c.GetComponent<Image> ().sprite = roomSprite [0];
					}
					if (spr.name == roomSprite2 [1].name) {
						c.GetComponent<Image> ().sprite = roomSprite [1];
					}
					if (spr.name == roomSprite2 [2].name) {
						c.GetComponent<Image> ().sprite = roomSprite [2];
					}

				}
			}
			sprState ^= 1;
		}

    }

	private void  CreateRoom()
	{
		// Lays out 3 rows of 10 slots: x runs from -468 to 477 in steps of 105, and the rows sit
		// at y 110, -30 and -170.
		float x = -468;
		float y = 110;

		for (int i = 0; i < 3; ++i) {
			for (int j = 0; j < 10; ++j) {
				GameObject go = GameObject.Instantiate (roomPref);
				go.transform.parent = transform;
				RectTransform rt = go.GetComponent<RectTransform> ();
				rt.anchoredPosition = new Vector2 (x, y);
				x += 105.0f;

				Transform c = go.transform.FindChild ("Button");
				c.GetComponent<Image> ().sprite = roomSprite[0];

				roomList.Add (go);
			}
			x = -468;
			y -= 140.0f;
		}

	}

	// 버튼기능함수
	public void PagePrev()
	{
		// Requests the neighbouring page, but page itself moves only when that fetch succeeds; a
		// press made while a fetch is running is dropped by IReadRoomInfo.
		lock( g_critSec ) {
			if (page > 0)
				StartCoroutine(IReadRoomInfo(page - 1));
		}
	}

	public void PageNext()
	{
		lock( g_critSec ) {
			if (page < activePage)
				StartCoroutine(IReadRoomInfo(page + 1));
		}
	}

	private void SetPageImage(int page)
	{
		// Resets up to ten buttons named Button1 to Button10 on the active pager to the normal
		// sprite, stopping at the first missing one, then marks Button(page + 1) with the selected
		// sprite.
		if (activePage < 0)
			return;

		for (int i = 0; i < 10; ++i) {
			Transform c = pager[activePage].transform.FindChild ("Button" + (i + 1));
			if (c == null)
				break;
			
			c.GetComponent<Image> ().sprite = pageButtonSpr [0];
		}
		Transform c2 = pager[activePage].transform.FindChild ("Button" + (page + 1));
		c2.GetComponent<Image> ().sprite = pageButtonSpr [1];
	}

	public void PressPage1()
	{
		lock( g_critSec ) {
			// Each PressPageN jumps straight to page N - 1 without checking it against activePage.
			StartCoroutine(IReadRoomInfo(0));
		}
	}

	public void PressPage2()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(1));
		}
	}

	public void PressPage3()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(2));
		}
	}

	public void PressPage4()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(3));
		}
	}

	public void PressPage5()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(4));
		}
	}

	public void PressPage6()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(5));
		}
	}

	public void PressPage7()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(6));
		}
	}

	public void PressPage8()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(7));
		}
	}

	public void PressPage9()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(8));
		}
	}

	public void PressPage10()
	{
		lock( g_critSec ) {
			StartCoroutine(IReadRoomInfo(9));
		}
	}

	private void SetRoomNumPage()
	{
		// Resets all 30 slots to rooms page * 30 through page * 30 + 29 before statuses are
		// applied; for page 2 that is rooms 60 to 89, labelled 61 to 90.
		lock( g_critSec ) {
			int k = 0;
			int i = page * 30;
			int iend = i + 30;
			for (; i < iend; ++i) {
				SetRoomNum(k, i);
				k++;
			}
		}
	}

	private void SetRoomNum(int n, int roomnum)
	{
		lock( g_critSec ) {
			GameObject go = roomList[n];

			LobbyRoomInfo lri = go.GetComponent<LobbyRoomInfo> ();
			// Only roomNum is reset here; roomID keeps whatever the last status record for this
			// slot wrote.
			lri.roomNum = roomnum;

			Transform c = go.transform.FindChild ("Text");
			Text txt = c.GetComponent<Text> ();
			txt.text = string.Format ("{0}", roomnum+1);

			c = go.transform.FindChild ("Image");
			Image iimg = c.GetComponent<Image> ();
			iimg.color = Color.black;

			c = go.transform.FindChild ("Button");
			Button b = c.GetComponent<Button> ();
			c.GetComponent<Image> ().sprite = roomSprite [0];

			// Listeners are cleared first so each refresh leaves a single handler. The lambda
			// reads LobbyRoomInfo at click time, so it sees the roomID written later by
			// SetRoomStatus.
			b.onClick.RemoveAllListeners();
			b.onClick.AddListener( () => { 
				PressRoomIN (go.GetComponent<LobbyRoomInfo>());} );

			b.interactable = true;
		}
	}

	private void SetRoomStatus(int roomnum, int roomid, int status)
	{
		lock( g_critSec ) {
			// Converts the absolute room index to a slot index, so room 44 on page 1 is slot 14;
			// the caller must keep roomnum inside the current page. Status indexes roomSprite
			// directly and also picks the tint.
			int rnum = roomnum - page * 30;
			GameObject go = roomList[rnum];

			LobbyRoomInfo lri = go.GetComponent<LobbyRoomInfo> ();
			lri.roomID = roomid;

			Transform c = go.transform.FindChild ("Button");
			c.GetComponent<Image>().sprite = roomSprite[status];

			Image img = go.transform.FindChild ("Image").GetComponent<Image> ();

			if (status == 0) {
				img.color = Color.black;
			}
			if (status == 1) {
				img.color = Color.red;
			}
			if (status == 2) {
				img.color = new Color(0.2f, 0.6f, 0.4f);
			}


			if(status == 0) {
				c.GetComponent<Button> ().interactable = true;
			}
			else {
				c.GetComponent<Button> ().interactable = false;
			}
		}
	}

	public void PressRoomIN(LobbyRoomInfo roominfo)
	{
		// Ignored while a room fetch is in flight, since that fetch may rewrite the slots and the
		// page.
		if (readCoroutine)
			return;


		GameInfo.Instance.isVIPRoom = VIP;

		// Stops polling while the dialog is open. The static fields must be set before WindowOpen
		// and the info fetch, because both read them.
		readEnable = false;
		LobbyRoomLotteryDlg.gameType = 0;
		LobbyRoomLotteryDlg.roomID = roominfo.roomID;
		LobbyRoomLotteryDlg.roomNum = roominfo.roomNum;
		roomLotteryDlg.WindowOpen ();
		StartCoroutine (roomLotteryDlg.IReadRoomLotteryInfo());
	}

	public void PressGoLobby()
	{
		// gameType 1 returns to TLobbyMain; any other value returns to LobbyMain.
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine (NextLevel ("TLobbyMain"));
		} else {
			StartCoroutine (NextLevel ("LobbyMain"));
		}
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync (name);
	}

	IEnumerator IReadRoomInfo(int pageaction)
	{
		if (readCoroutine)
			yield break;

		if (MyInfo.Instance.userID.Length == 0)
			MyInfo.Instance.userID = "testuser01";

		readCoroutine = true;

		string url = string.Format ("{0}?user_id={1}&vip={2}", WWWLocated.Instance.roomInfo, MyInfo.Instance.userID, VIP);

		Debug.Log (url);

		WWW www = new WWW (url);
		yield return www;
		Debug.Log (www.text);

		// The body is records separated by '#'. The first record holds the reservation fields
		// split by '^', at indexes 1 to 3: a reserved flag, the reserved room id and a 1-based
		// room number.
		if (www.error == null) {
			string[] temp = { "#" };
			string[] va = www.text.Split (temp, System.StringSplitOptions.None);
			// page is committed only on success, so a failed fetch keeps the old page and slots.
			page = pageaction;
			SetPageImage (page);
			SetRoomNumPage ();

			int s = page * 30;
			int e = s + 30;


			string[] temp2 = { "^" };
			string[] va2 = va [0].Split (temp2, System.StringSplitOptions.None);
			Debug.Log ("reserve:" + va [0]);

			int reserved = System.Convert.ToInt32 (va2 [1]);
			int reserveRoom = System.Convert.ToInt32 (va2 [2]);
			int roomNum = System.Convert.ToInt32 (va2 [3]) - 1;
			// With a reservation, the room-in request is sent at once and the room statuses are
			// not applied; the answer arrives in ReadPacket.
			if (reserved > 0) {
				readEnable = false;
				LobbyRoomLotteryDlg.roomID = reserveRoom;
				LobbyRoomLotteryDlg.roomNum = roomNum;
				LobbyRoomLotteryDlg.gameType = 0;

				NStream ns = WritePackets.WRITE_MSG_ROOMIN_REQ (reserveRoom);
				ClientSession.Instance.WritePacket ((uint)Protocol.MSG_ROOMIN_REQ, ns.Packets, ns.PacketSize);
				yield break;
			}


			// Room records run from index 1 to the one before last, each as room id ^ 1-based room
			// number ^ status, and rooms outside this page are skipped. On page 1 (rooms 30 to
			// 59), a record numbered 45 becomes room 44 and is shown.
			for (int i = 1; i < va.Length - 1; ++i) {
				va2 = va [i].Split (temp2, System.StringSplitOptions.None);
				int roomid = System.Convert.ToInt32 (va2 [0]);
				int roomnum = System.Convert.ToInt32 (va2 [1]) - 1;
				int status = System.Convert.ToInt32 (va2 [2]);

				if (roomnum >= s && roomnum < e) {
					SetRoomStatus (roomnum, roomid, status);
				}
			}
		}

		// Also reached when the request fails, so an error does not block later polls.
		readCoroutine = false;
	}

	/// <summary>
	/// Handles only the room-in answer. Result 0 stores the pool and the two abandon-event counts,
	/// then the dialog fades out and loads CherryGame; any other result reports error 1 to the
	/// session.
	/// </summary>
	public override void ReadPacket (uint protocol, byte[] packet, uint length)
	{
		switch( protocol ) {
		case (uint)Protocol.MSG_ROOMIN_ANS: {
				S_MSG_ROOMIN_ANS msg = rPackets.READ_MSG_ROOMIN_ANS( packet );
				if( msg.result == 0 ) {
					MyInfo.Instance.SetPool( msg.pool );
					SpinCodePack.Instance.abandonEvent[1] = msg.cherry2_ct;
					SpinCodePack.Instance.abandonEvent[3] = msg.bell_ct;

					StartCoroutine( roomLotteryDlg.NextLevel("CherryGame") );
				}
				else {
					ClientSession.Instance.SetError(1);
				}
				break;
			}
		}
	}
}
