/*
 * Runs the main lobby: it shows the nickname and both balances, refreshes them over HTTP at start
 * and through charge packets, and routes menu buttons to other scenes. Start fills the labels from
 * MyInfo and starts ReadChargeMoneyStatus, which also sets the user type and the outcome and gift
 * flags that PressOutcome checks. Buttons that lead to the shared LobbyCombine scene set
 * LobbyCombine.combineAttr before loading it. NextCheckLevel first asks the server whether the
 * user may enter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LobbyMain : TCPPacket
{
	public Text userNickText;
	public Text moneyText;
	public Text moneyText2;
	public Transform work;
	public GameObject reel;
	public Sprite[] reelSpr;
	public LobbyAlertDlg alertDlg;
	public Sprite[] backSpr;
	public LobbyMyPage myPage;
	public Button vipButton;
	public Sprite[] vipButtonSpr;

	float timer = 0f;
	float tm = 0f;
	float tm2 = 0f;
	int	backNum = 0;
	float bTimer = 0f;

	ReadPackets rPackets = new ReadPackets();

	// Use this for initialization
	void Start()
	{
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");

		userNickText.text = MyInfo.Instance.nickName;
		moneyText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
		moneyText2.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());

		// The lookup is checked first, so the scene still starts when no Global object exists.
		if (GameObject.Find("Global") != null) {
			GameObject global = GameObject.Find("Global");
			Transform t = global.transform.FindChild("Audio");
			AudioSource audio = t.GetComponent<AudioSource>();
			if (!audio.isPlaying) {
				audio.Play();
			}
		}

		// A VIP value of 0 hides the VIP room button; nothing in this scene shows it again.
		if (MyInfo.Instance.VIP == 0) {
			vipButton.gameObject.SetActive(false);
		}
		StartCoroutine(ReadChargeMoneyStatus());
	}


	private void CheckCRC1234()
	{
		int a = 0;
		for (int i = 0; i < 100; i++) {
			a = i;
			if (i == 10)
				return;
		}
	}

	/// <summary>
	/// A charge notice with result 1 makes the client ask for current balances. The answer packet
	/// then sets money, coin and bonus and refreshes both labels.
	/// </summary>
	public override void ReadPacket(uint protocol, byte[] packet, uint length)
	{
		switch (protocol) 
		{
		//Receive USER CHARGE NTF
		case (uint)Protocol.MSG_REQUESTCHARGE_NTF:
			Debug.Log("Lobby Charge NTF:");
			S_MSG_REQUESTCHARGE_NTF charge_ntf = rPackets.READ_MSG_REQUESTCHARGE_NTF(packet);
			if (charge_ntf.result == 1)
			{
				NStream ns = WritePackets.WRITE_REQUESTCHARGE_REQ(MyInfo.Instance.userID);
				ClientSession.Instance.WritePacket((uint)Protocol.MSG_REQUESTCHARGE_REQ, ns.Packets, ns.PacketSize);
			}
			break;

		//Receive USER CHARGE ACK
		case (uint)Protocol.MSG_REQUESTCHARGE_ANS:
			S_MSG_REQUESTCHARGE_ANS charge_ans = rPackets.READ_MSG_REQUESTCHARGE_ANS(packet);
			MyInfo.Instance.SetMoney(charge_ans.money);
			MyInfo.Instance.SetCoin(charge_ans.coin);
			MyInfo.Instance.SetBonus(charge_ans.gift);
			Debug.Log("Lobby Charge ANS:" + charge_ans.money + "," + charge_ans.coin);
			moneyText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
			moneyText2.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
			break;
		}
	}


	// Update is called once per frame
	void Update()
	{
		timer += Time.deltaTime;
	}

	public void PressGameRoom()
	{
		StartCoroutine(NextCheckLevel("LobbyRoom"));
	}

	public void PressGameRoomVIP()
	{
		StartCoroutine(NextCheckLevel("LobbyRoomVIP"));
	}

	public void Press37GameRoom()
	{
		StartCoroutine(NextCheckLevel("37Room"));
	}

	public void Press3x5GameRoom()
	{
		alertDlg.contText.text = "준비중입니다";
		alertDlg.WindowOpen();
	}

	public void PressCharge()
	{
		// Set before the load because LobbyCombine reads it in its Start. With gameType 1 the load
		// goes through NextCheckLevel; otherwise the scene loads at once.
		LobbyCombine.combineAttr = CombineAttr.Charge;
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextCheckLevel("TLobbyCombine"));
		} else {
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	public void PressOutcome()
	{
		// Refused for user type 0 or when outcomeEnable is false; both values come from
		// ReadChargeMoneyStatus or the login answer.
		if (MyInfo.Instance.userType == 0) {
			alertDlg.contText.text = "무료 회원은 이용하실 수 없습니다.";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (!MyInfo.Instance.outcomeEnable) {
			alertDlg.contText.text = "출금 신청이 불가합니다.";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		LobbyCombine.combineAttr = CombineAttr.Outcome;
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextCheckLevel("TLobbyCombine"));
		} else {
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	public void PressNotice()
	{
		LobbyCombine.combineAttr = CombineAttr.Notice;
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextCheckLevel("TLobbyCombine"));
		} else {
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	public void PressQnA()
	{
		LobbyCombine.combineAttr = CombineAttr.QnAList;
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextCheckLevel("TLobbyCombine"));
		} else {
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	public void PressRealTimeOut()
	{
		StartCoroutine(NextLevel("LobbyRealTimeOutList"));
	}
	
	public void PressMyPage()
	{
		myPage.WindowOpen();
	}

	IEnumerator NextLevel(string name)
	{
		yield return SceneManager.LoadSceneAsync(name);
	}

	IEnumerator NextCheckLevel(string name)
	{
		string url = string.Format("{0}?user_id={1}", 
			WWWLocated.Instance.roomPre,
			MyInfo.Instance.userID);

		WWW www = new WWW(url);
		yield return www;
		// Only the reply "5" blocks the load and shows a waiting-for-approval alert; a failed
		// request or any other reply still loads the scene.
		if (www.error == null && www.text == "5") {
			alertDlg.WindowOpen();
			alertDlg.contText.text = "승인 대기 중입니다";
			alertDlg.callFunc = null;
			yield break;
		}
		yield return SceneManager.LoadSceneAsync(name);
	}

	IEnumerator ReadChargeMoneyStatus()
	{
		// No request is made without a user ID.
		if (MyInfo.Instance.userID.Length == 0) yield break;
		string url = string.Format("{0}?user_id={1}", 
			WWWLocated.Instance.requestCharge,
			MyInfo.Instance.userID);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			Debug.Log("Charge:" + www.text);
			char[] token = { '^' };
			// The fields, split on '^', are coin, user type, outcome flag, gift flag, money and
			// bonus. Fewer than six fields, or non-numbers where numbers are read, throw.
			string[] va = www.text.Split(token, System.StringSplitOptions.None);
			// 캐쉬
			int m = System.Convert.ToInt32(va[0]);
			MyInfo.Instance.SetCoin(m);
			moneyText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());

			int u = System.Convert.ToInt32(va[1]);
			// Any nonzero user type is stored as 1.
			if (u == 0) {
				MyInfo.Instance.userType = 0;
			} else {
				MyInfo.Instance.userType = 1;
			}
			// Only "0" or "1" change the flags; any other value leaves the previous setting.
			if (va[2] == "0") {
				MyInfo.Instance.outcomeEnable = false;
			}
			if (va[2] == "1") {
				MyInfo.Instance.outcomeEnable = true;
			}
			if (va[3] == "0") {
				MyInfo.Instance.giftChangeEnable = false;
			}
			if (va[3] == "1") {
				MyInfo.Instance.giftChangeEnable = true;
			}
			MyInfo.Instance.SetMoney(System.Convert.ToInt32(va[4]));
			moneyText2.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
			// The bonus is stored but no label shows it.
			MyInfo.Instance.SetBonus(System.Convert.ToInt32(va[5]));
		}
	}

	public void PressScore()
	{
		LobbyCombine.combineAttr = CombineAttr.ScorePanel;
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextCheckLevel("TLobbyCombine"));
		} else {
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	public void PressSTScore()
	{
		LobbyCombine.combineAttr = CombineAttr.STScorePanel;
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextCheckLevel("TLobbyCombine"));
		} else {
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	public void PressExit()
	{
		Application.Quit();
	}
}
