/*
 * Owns the game-server TCP session once TCPIpGet has resolved the endpoint. ConnectToServer tries
 * each enabled IPList component in turn and falls back to the NetError scene. FixedUpdate then
 * pumps ClientSession, hands each complete packet to every TCPPacket in the scene, and sends a
 * connection check about every 3 seconds. Quitting is held back until IRoomExit has left the
 * current room and logged out over HTTP.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using UnityEngine;


public class TCPMainSimple : MonoBehaviour
{
	public int connectPass = 9162;

	private bool connected;

	private bool connectError;

	/// <summary>
	/// Starts above the 3-second threshold, so the first connected FixedUpdate sends a heartbeat at
	/// once.
	/// </summary>
	private float heartBeatTime = 10f;

	private byte[] lbuffer = new byte[2];

	private int receiveCount;

	private bool timeCheck;

	/// <summary>
	/// Stamped on every connected FixedUpdate; OnApplicationFocus measures the gap since the last
	/// stamp.
	/// </summary>
	private DateTime startDate;

	/// <summary>
	/// Stays false until IRoomExit finishes, so OnApplicationQuit cancels every quit request before
	/// then.
	/// </summary>
	private bool allowQuit;

	public bool Connected
	{
		get
		{
			return this.connected;
		}
	}

	public TCPMainSimple()
	{
	}

	private void CheckCRC1234()
	{
		int num = 0;
		for (int i = 0; i < 100; i++)
		{
			num = i;
			if (i == 10)
			{
				return;
			}
		}
	}

	public bool ConnectToServer()
	{
		GameObject gameObject = GameObject.Find("Global");
		// Keeps the object named Global alive across the scene loads that follow.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		this.connected = false;
		this.connectError = false;
		IPList[] ipListArray = base.GetComponents<IPList>();
		for (int i = 0; i < ipListArray.Length; i++)
		{
			IPList component = ipListArray[i];
			if (component.use)
			{
				// Every enabled entry gets the same fetched endpoint, so extra entries only add
				// further 5-second attempts. Exceptions other than timeout and socket errors
				// propagate out of this method.
				component.ip = TCPIpGet.ajaxIP;
				component.port = TCPIpGet.ajaxPort;
				UnityEngine.Debug.Log(string.Concat("Connect attempt:", component.ip, ":", component.port));
				try
				{
					if (ClientSession.Instance.ConnectWithTimeout(component.ip, component.port, 5000, false))
					{
						GameInfo.Instance.heartBeatOn = false;
						this.connected = true;
						break;
					}
				}
				catch (TimeoutException)
				{
					UnityEngine.Debug.Log("Coonection Timeout Error");
				}
				catch (SocketException)
				{
					UnityEngine.Debug.Log("Coonection Socket Exception Error");
				}
			}
		}
		// On success heartBeatOn ends true, because the false set inside the loop is overwritten
		// here.
		if (this.connected)
		{
			GameInfo.Instance.heartBeatOn = true;
			UnityEngine.Debug.Log("Connect Success!");
			return true;
		}
		this.connectError = true;
		base.StartCoroutine(this.NextLevel("NetError"));
		return false;
	}

	public void DisConnect()
	{
		this.connected = false;
		ClientSession.Instance.DisConnect();
	}

	private void FixedUpdate()
	{
		if (!this.connected)
		{
			return;
		}
		ClientSession.Instance.OnRead();
		// When a whole packet has been read, every TCPPacket in the scene receives its protocol,
		// data and length.
		if (ClientSession.Instance.ReadPacketProtocol())
		{
			UnityEngine.Debug.Log(string.Concat("proto:", ClientSession.Instance.outProtocol));
			TCPPacket[] tCPPacketArray = (TCPPacket[])UnityEngine.Object.FindObjectsOfType(typeof(TCPPacket));
			for (int i = 0; i < tCPPacketArray.Length; i++)
			{
				TCPPacket tCPPacket = tCPPacketArray[i];
				tCPPacket.ReadPacket(ClientSession.Instance.outProtocol, ClientSession.Instance.outData, ClientSession.Instance.outPacketLength);
			}
		}
		this.startDate = System.DateTime.Now;
		this.timeCheck = true;
		if (this.connected)
		{
			this.heartBeatTime += Time.deltaTime;
			if (this.heartBeatTime > 3f)
			{
				NStream nStream = WritePackets.WRITE_MSG_CON_CHECK_REQ(0);
				ClientSession.Instance.WritePacket((uint)Protocol.MSG_CON_CHECK_REQ, nStream.Packets, nStream.PacketSize);
				this.heartBeatTime = 0f;
				// receiveCount counts heartbeats sent while heartBeatOn is true, and drops back to
				// zero whenever it is false.
				if (!GameInfo.Instance.heartBeatOn)
				{
					this.receiveCount = 0;
				}
				else
				{
					this.receiveCount++;
				}
			}
		}
	}

	private IEnumerator NextLevel(string levname)
	{
		yield return Application.LoadLevelAsync(levname);
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if (this.timeCheck)
		{
			TimeSpan timeSpan = System.DateTime.Now - this.startDate;
			// A gap of more than 50 seconds since the last connected FixedUpdate calls
			// ClientSession.SetError(0).
			if (timeSpan.TotalSeconds > 50)
			{
				ClientSession.Instance.SetError(0);
			}
			UnityEngine.Debug.Log("TimeSpna:" + timeSpan.Seconds);
		}
	}

	private void OnApplicationQuit()
	{
		// The first quit request is cancelled while IRoomExit runs. Its final Application.Quit
		// calls this method again with allowQuit set, so that second quit goes through.
		base.StartCoroutine(this.IRoomExit());
		if (!this.allowQuit)
		{
			Application.CancelQuit();
		}
	}

	private void OnGUI()
	{
	}

	public IEnumerator IRoomExit()
	{
		yield return new WaitForSeconds(0.5f);
		// A negative roomID means no room is held, so only the logout runs.
		if (GameInfo.Instance.roomID >= 0)
		{
			// Makes up to five SetLog attempts, stopping at the first one that leaves SpinCodePack
			// error at 0.
			for (int i = 0; i < 5; i++)
			{
				yield return base.StartCoroutine(SpinCodePack.Instance.SetLog(null, 0, 0, 0, string.Empty));
				if (SpinCodePack.Instance.error == 0)
				{
					break;
				}
			}
			string roomOutUrl = string.Empty;
			// gameType 0 and 1 select different room-out endpoints, and any other value leaves the
			// URL empty. Example: "<roomOut>?user_id=u1&room_id=3&yeyak=0".
			if (LobbyRoomLotteryDlg.gameType == 0)
			{
				roomOutUrl = string.Format("{0}?user_id={1}&room_id={2}&yeyak={3}", new object[] { WWWLocated.Instance.roomOut, MyInfo.Instance.userID, GameInfo.Instance.roomID, 0 });
			}
			if (LobbyRoomLotteryDlg.gameType == 1)
			{
				roomOutUrl = string.Format("{0}?user_id={1}&room_id={2}&yeyak={3}", new object[] { WWWLocated.Instance.roomOut37, MyInfo.Instance.userID, GameInfo.Instance.roomID, 0 });
			}
			UnityEngine.Debug.Log(roomOutUrl);
			for (int j = 0; j < 5; j++)
			{
				WWW wWW = new WWW(roomOutUrl);
				yield return wWW;
				// The room counts as left only when a reply has no error and is exactly "1"; both
				// room fields then reset to -1. After five failures they keep their values.
				if ((wWW.error == null) && wWW.text == "1")
				{
					GameInfo.Instance.roomID = -1;
					GameInfo.Instance.roomNum = -1;
					break;
				}
			}
		}
		UnityEngine.Debug.Log("CancelQuit");
		// Logout and disconnect run whether or not the room exit succeeded.
		string logoutUrl = string.Format("{0}?user_id={1}", WWWLocated.Instance.logout, MyInfo.Instance.userID);
		UnityEngine.Debug.Log(logoutUrl);
		WWW wWW1 = new WWW(logoutUrl);
		yield return wWW1;
		ClientSession.Instance.DisConnect();
		this.allowQuit = true;
		Application.Quit();
	}
}
