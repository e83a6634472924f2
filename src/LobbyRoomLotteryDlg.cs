/*
 * Shows a list of date and money rows for one room and enters that room. LobbyRoom writes the
 * static gameType, roomID and roomNum, then opens the window and starts IReadRoomLotteryInfo,
 * which fetches the list over HTTP and rebuilds one row per record. PressGame sends the room-in
 * request that matches gameType. Once the answer is accepted, NextLevel fades the screen,
 * announces the user to the room, records the room in GameInfo and loads the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyRoomLotteryDlg : BaseWinDialog {
	public GameObject itemPref;
	public Transform root;
	public Text roomNumText;
	public GameObject roomInMsgPanel;
	public GameObject fadePanel;
	public Text notSupportText;

	public LobbyAlertDlg alertDlg;

	/// <summary>
	/// Shared with LobbyRoom: 0 selects the Cherry path and 1 the 37 path. roomNum is 0-based and
	/// shown as roomNum + 1.
	/// </summary>
	public static int gameType = 0;
	public static int roomID;
	public static int roomNum;

	/// <summary>
	/// Set by PressGame so the request goes out once; it is cleared only at the end of NextLevel,
	/// after the scene load.
	/// </summary>
	private bool press = false;

	private List<GameObject> objList = new List<GameObject>();

	void Start () {
	
	}

	private void SetListData(GameObject go, string date, double m, string card)
	{
		Text c = go.transform.FindChild ("Date").GetComponent<Text> ();
		c.text = date;

		c = go.transform.FindChild ("Money").GetComponent<Text> ();
        c.text = GameInfo.GetMoneyString ( m);

		c = go.transform.FindChild ("Card").GetComponent<Text> ();
		c.text = card;

	}

	public void PressGame()
	{
		if (press)
			return;

		press = true;

		if (gameType == 0) {
			NStream ns = WritePackets.WRITE_MSG_ROOMIN_REQ (roomID);
			ClientSession.Instance.WritePacket ((uint)Protocol.MSG_ROOMIN_REQ, ns.Packets, ns.PacketSize);
			Debug.Log ("GameType 0");
			WWWLocated.Instance.gameName = GameName.Game_Cherry;
		}

		if (gameType == 1) {
			NStream ns = WritePackets.WRITE_MSG_ROOMIN_37ST_REQ (roomID);
			ClientSession.Instance.WritePacket ((uint)Protocol.MSG_ROOMIN_37ST_REQ, ns.Packets, ns.PacketSize);
			Debug.Log ("GameType 1");
			WWWLocated.Instance.gameName = GameName.Game_37;
		}
	}

	public void PressLobby()
	{
		WindowClose ();
	}

	public IEnumerator NextLevel(string name)
	{
		Transform global = GameObject.Find ("Global").transform;
		Transform audio = global.FindChild ("Audio");
		audio.GetComponent<AudioSource> ().Stop ();

		Transform c = fadePanel.transform.FindChild("Panel");
		c.GetComponent<Image> ().color = new Vector4 (0, 0, 0, 0);
		Transform c2 = fadePanel.transform.FindChild("Text");
		c2.gameObject.SetActive (false);
		fadePanel.SetActive (true);

		// timer advances at twice real time, so the panel goes from transparent to opaque black in
		// about 0.5 seconds.
		float timer = 0;
		while (true) {
			timer += Time.deltaTime*2.0f;
			float f = Mathf.Lerp (0, 1, timer);
			c.GetComponent<Image> ().color = new Vector4 (0, 0, 0, f);
			if (timer >= 1.0f)
				break;
			yield return null;
		}
		c2.gameObject.SetActive (true);
		gameObject.SetActive (true);

		short flag = 0;

		if (gameType == 0)
			flag = 10;
		if (gameType == 1)
			flag = 11;

		NStream ns = WritePackets.WRITE_MSG_PT_ROOM_IN_USER (0, (short)roomNum, MyInfo.Instance.userID, MyInfo.Instance.nickName, flag);
		ClientSession.Instance.WritePacket ((uint)Protocol.MSG_PT_ROOM_IN_USER, ns.Packets, ns.PacketSize);

		GameInfo.Instance.roomID = roomID;
		GameInfo.Instance.roomNum = roomNum;

        Debug.Log("Room In:" + GameInfo.Instance.roomNum);

		yield return Application.LoadLevelAsync(name);

		WindowClose ();
		press = false;
	}

	public IEnumerator IReadRoomLotteryInfo()
	{
		notSupportText.gameObject.SetActive (false);
		// Users with userType 0 get the room label and a not-supported notice, and no fetch is
		// made. The notice is hidden first so other users never see it left over from an earlier
		// open.
		if (MyInfo.Instance.userType == 0) {
			roomNumText.text = (roomNum + 1).ToString () + "번방";
			notSupportText.gameObject.SetActive (true);
			yield break;
		}
			
		string url = string.Empty;
		if (gameType == 0)
			url = string.Format ("{0}?room_id={1}", WWWLocated.Instance.roomLotteryInfo, roomID);
		if (gameType == 1)
			url = string.Format ("{0}?room_id={1}", WWWLocated.Instance.roomLotteryInfo37, roomID);

		Debug.Log (url);

		WWW www = new WWW (url);
		yield return www;

		// Old rows are destroyed only when the new fetch succeeds, so a failed request leaves the
		// previous room's rows on screen.
		if (www.error == null) {
			for (int i = 0; i < objList.Count; ++i) {
				GameObject.DestroyImmediate (objList [i]);
			}
			objList.Clear ();

			roomNumText.text = (roomNum + 1).ToString () + "번방";

			float ty = 0;
			string[] temp = { "#" };
			string[] va = www.text.Split (temp, System.StringSplitOptions.None);
			// Records are split by '#' and the last piece is skipped. Each record splits by '|':
			// the text of field 1 before its first space fills Date, and field 2 is shown
			// unformatted as Money. Rows stack downward 30 units apart, so the third row sits at y
			// -60.
			for (int i = 0; i < va.Length - 1; ++i) {
				string[] temp2 = { "|" };
				string[] va2 = va [i].Split (temp2, System.StringSplitOptions.None);

				GameObject go = GameObject.Instantiate (itemPref);
				go.transform.parent = root;
				RectTransform rt = go.GetComponent<RectTransform> ();
				rt.anchoredPosition = new Vector2 (0, ty);

				string[] temp3 = { " " };
				string[] va3 = va2 [1].Split (temp3, System.StringSplitOptions.None);

				Transform c = go.transform.FindChild("Date");
				c.GetComponent<Text>().text = va3[0];

				c = go.transform.FindChild ("Money");
				c.GetComponent<Text>().text = va2[2];


				objList.Add (go);
				ty -= 30.0f;
			}
		}
	}
}
