/*
 * Confirm-exit dialog for a game room. Exit and reserved-exit close the dialog and start
 * NextLevel, which sends a room-out packet over the client session and calls a room-out URL up to
 * five times. On success or after all attempts, it clears room IDs, stops SpinCodePack and loads a
 * lobby scene.
 */
using UnityEngine;
using System.Collections;

public class UIExitPanel : MonoBehaviour {
	
	public GameObject mainPanel;
	
	public GameObject networkErrorPanel;
	
    public GameObject moneyLeakPanel;

	// Use this for initialization
	void Start () {
	
	}
	
	public void WindowOpen(){
		mainPanel.SetActive(true);
	}
	
	public void WindowClose(){
		mainPanel.SetActive(false);
	}
	
	public void NetworkErrorWindowOpen()
	{
		networkErrorPanel.SetActive(true);
	}
	
    public void MoneyLeakWindowOpen()
    {
        moneyLeakPanel.SetActive(true);
    }
	// Update is called once per frame
	void Update () {
	
	}

	public void PressExit(){
		WindowClose();
		Debug.Log("Exit Press Exit");
		// Scene choice uses WWWLocated's gameType: 1 picks TLobbyMain, anything else LobbyMain.
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyMain", 0));
		else
			StartCoroutine(NextLevel("LobbyMain", 0));
	}
	
	/// <summary>
	/// Same as PressExit but passes reserve 1, which is sent as the yeyak query value.
	/// </summary>
	public void PressReservedExit(){
		WindowClose();
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyMain", 1));
		else
			StartCoroutine(NextLevel("LobbyMain", 1));
	}
	
	public void PressCancel(){
		WindowClose();
	}
	
	IEnumerator NextStage(string levname){
    	yield return StartCoroutine(SpinCodePack.Instance.SetLog(null,0,0,0,string.Empty));
		yield return Application.LoadLevelAsync(levname);
	}
	
	/// <summary>
	/// If LobbyRoomLotteryDlg.gameType is neither 0 nor 1, no packet is sent and roomOutUrl stays
	/// empty.
	/// </summary>
	IEnumerator NextLevel(string name, int reserve){		
		if(LobbyRoomLotteryDlg.gameType == 1)
		{
			NStream ns = WritePackets.WRITE_ROOMOUT_37ST_REQ(GameInfo.Instance.roomID);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_ROOMOUT_37ST_REQ, ns.Packets, ns.PacketSize);
		}
		
		if(LobbyRoomLotteryDlg.gameType == 0)
		{
			NStream ns = WritePackets.WRITE_MSG_ROOMOUT_REQ(GameInfo.Instance.roomID);
			ClientSession.Instance.WritePacket((uint)Protocol.MSG_ROOMOUT_REQ, ns.Packets, ns.PacketSize);
		}
		
		string roomOutUrl=string.Empty;
		if(LobbyRoomLotteryDlg.gameType==0)
		{
			roomOutUrl = string.Format("{0}?user_id={1}&room_id={2}&yeyak={3}",WWWLocated.Instance.roomOut,MyInfo.Instance.userID,GameInfo.Instance.roomID,reserve);			
		}
		if(LobbyRoomLotteryDlg.gameType==1)
		{
			roomOutUrl = string.Format("{0}?user_id={1}&room_id={2}&yeyak={3}",WWWLocated.Instance.roomOut37,MyInfo.Instance.userID,GameInfo.Instance.roomID,reserve);
		}
		
		Debug.Log(roomOutUrl);
		
		// Success needs no error and a body of exactly "1", which resets state and loads early; an
		// error or any other body tries again, up to five requests.
		for(int i=0 ; i < 5 ; ++i)
		{
			WWW www = new WWW(roomOutUrl);
			yield return www;
			if ( null == www.error )
            {	
                if ( www.text == "1" )
                {
					GameInfo.Instance.roomID = -1;
					GameInfo.Instance.roomNum = -1;
					SpinCodePack.Instance.running=false;
					UUIRootWindow.Instance.ResetPanel();
					yield return Application.LoadLevelAsync(name);
					yield break;
				}
			}
		}
		
		// Reached after five unsuccessful requests; the same reset and load run, so the player
		// reaches the lobby whatever the server replied.
		GameInfo.Instance.roomID = -1;
		GameInfo.Instance.roomNum = -1;
		SpinCodePack.Instance.running=false;
		UUIRootWindow.Instance.ResetPanel();
			yield return Application.LoadLevelAsync(name);
	}
}
