/*
 * Runs the login screen: it prepares a device ID and a client address, sends the login over the
 * TCP session, and turns the server's answer into user and game settings before loading the lobby
 * scene. Start restores saved values and starts ReadGameInfo, which then chains into IGetInfoIP to
 * build myIP. PressLogin sends the ID, password and myIP. ReadPacket receives the answer and
 * either shows an alert for a one-value status code or parses the '^'-separated profile into
 * MyInfo and GameInfo. ReadLoginInfo parses the same format from an HTTP response.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyLogin : TCPPacket 
{
	public InputField inputId;
	public InputField inputPass;
	public Text version;
	public Text catokIDText;
	public LobbyAlertDlg alertDlg;
	private string versionCode = "1.7.1";
	
	/// <summary>
	/// Created in Awake, so it exists before any successful login answer calls setAlarm on it.
	/// </summary>
	public static DeviceHelper helperScript = null;
	ReadPackets rPackets = new ReadPackets();
	private string deviceID = string.Empty;
	/// <summary>
	/// Sent with the login request; it keeps this default unless IGetInfoIP gets a response without
	/// error.
	/// </summary>
	private string myIP = "127.0.0.1";

	void Awake()
	{
		helperScript = new DeviceHelper();
	}

	void Start () 
	{
		catokIDText.text = string.Empty;
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");
		version.text = "Version " + versionCode;

		// The device ID is generated once and kept in PlayerPrefs, so later runs reuse the same
		// value.
		if (PlayerPrefs.HasKey("deviceID")) {
			MyInfo.Instance.deviceID = PlayerPrefs.GetString("deviceID");
		} else {
			// Random.Range with int bounds excludes the upper bound, so each of the eight places
			// is a digit 0 to 9, for example "40718253".
			string dID = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
				                    Random.Range(0,10),
				                    Random.Range(0,10),
				                    Random.Range(0,10),
				                    Random.Range(0,10),
				                    Random.Range(0,10),
				                    Random.Range(0,10),
				                    Random.Range(0,10),
				                    Random.Range(0,10));		
			MyInfo.Instance.deviceID = dID;
			PlayerPrefs.SetString("deviceID", dID);
		}

		// Both fields are filled when an ID was saved. PressLogin deletes the UserPass key, so
		// GetString normally returns an empty string for the password.
		if (PlayerPrefs.HasKey("UserID")) {
			inputId.text = PlayerPrefs.GetString("UserID");
			inputPass.text = PlayerPrefs.GetString("UserPass");
		}

		// Expects a "Global" object with an "Audio" child in the scene. Playing only when idle
		// keeps a track that is already running from restarting.
		GameObject global = GameObject.Find("Global");
		Transform t = global.transform.FindChild("Audio");
		AudioSource audio = t.GetComponent<AudioSource>();
		if (!audio.isPlaying) {
			audio.Play();
		}

		// The address lookup starts only after the settings request finishes, so myIP is built
		// after the settings text arrives.
		StartCoroutine(ReadGameInfo());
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

	private IEnumerator IGetInfoIP()
	{
		string url = string.Format("{0}", 
			                   WWWLocated.Instance.getIP);
		
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("IP:" + url);
		if (www.error == null) {
			// On error myIP keeps its earlier value.
			myIP = www.text;
			int type = 0;
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				type = 1;
			}
			// The suffix marks the platform: "_1" on iPhone and "_0" elsewhere, added after the
			// server's text.
			myIP += "_" + type.ToString();
			Debug.Log("IP:" + myIP);
		}
	}

	void Update () 
	{
	}

	public void PressRegisterUser()
	{
		// A gameType of 1 picks the "T"-prefixed variant of a scene; the lobby jumps use the same
		// switch.
		if (WWWLocated.Instance.gameType == 1) {
			StartCoroutine(NextLevel("TLobbyRegisterUser"));
		} else {
			StartCoroutine(NextLevel("LobbyRegisterUser"));
		}
	}

	public void PressLogin()
	{
		// An empty ID or password opens an alert with no callback and sends nothing.
		if (inputId.text.Length == 0) {
			alertDlg.contText.text = "아이디를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (inputPass.text.Length == 0) {
			alertDlg.contText.text = "비밀번호를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		// Only the ID is kept for the next start; the stored password key is removed.
		PlayerPrefs.SetString("UserID", inputId.text);
		PlayerPrefs.DeleteKey("UserPass");

		// myIP may still hold its default if the address lookup has not finished or has failed.
		// The answer arrives later in ReadPacket.
		NStream ns = WritePackets.WRITE_MSG_USERLOGIN_REQ(inputId.text, inputPass.text, myIP);
		ClientSession.Instance.WritePacket((uint)Protocol.MSG_USERLOGIN_REQ, ns.Packets, ns.PacketSize);
	}

	IEnumerator NextLevel(string name)
	{
		yield return SceneManager.LoadSceneAsync(name);
	}

	IEnumerator ReadLoginInfo(string id, string pass)
	{
		int type = 0;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			type = 1;
		}
		deviceID = MyInfo.Instance.deviceID;
		// The platform type, the device ID and versionCode go into the query, so the server can
		// answer with the update code.
		string url = string.Format("{0}?user_id={1}&user_pwd={2}&type_gu={3}&device_key={4}&version_code={5}", WWWLocated.Instance.login, id, pass, type, deviceID, versionCode);
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("Login:" + www.text);
		// 0 : 아이디 ,1 : 패스워드 불량
		if (www.error == null) {
			char[] word = new char[]{ '^' };
			string[] va = www.text.Split(word);
			// A response with no '^' is a status code: "0" and "1" report a wrong ID or password,
			// "2" a duplicate login, "3" a required update and "4" an unapproved member. The last
			// three quit the app when the alert's callback runs; any other single value shows
			// nothing.
			if (va.Length == 1) {
				int error = 0;
				if (www.text == "0") error = 1;
				if (www.text == "1") error = 2;
				if (error > 0) {
					alertDlg.contText.text = "아이디 패스워드가 일치하지 않습니다";
					alertDlg.callFunc = null;
					alertDlg.WindowOpen();
				} 
				if (www.text == "3") {
					alertDlg.contText.text = "새로운 업데이트가 있습니다\n새버젼을 설치해 주세요";
					alertDlg.callFunc = CallExit;
					alertDlg.WindowOpen();
				} 
				if (www.text == "2") {
					alertDlg.contText.text = "중복 접속자가 접속중입니다.\n잠시후 다시 접속해 주세요.";
					alertDlg.callFunc = CallExit;
					alertDlg.WindowOpen();
				} 
				if (www.text == "4") {
					alertDlg.contText.text = "미승인 회원입니다.\n문의하세요.";
					alertDlg.callFunc = CallExit;
					alertDlg.WindowOpen();
				}
			} else {
				// A profile response needs at least ten '^' fields, and field 0 is not read.
				// Missing fields throw an index error, and non-numeric values where numbers are
				// read throw a format error.
				AndroidJNI.AttachCurrentThread();
				helperScript.setAlarm(1, "http://service.example/ajax_jquery/adv.php", inputId.text);
				
				MyInfo.Instance.userID = inputId.text;
				MyInfo.Instance.nickName = va[1];
				// An empty coin or bonus field counts as zero, because Convert.ToInt32 throws on
				// an empty string.
				if (va[2].Length == 0) {
					MyInfo.Instance.SetCoin(0);
				} else {
					MyInfo.Instance.SetCoin(System.Convert.ToInt32(va[2]));
				}
				if (va[3].Length == 0) {
					MyInfo.Instance.SetBonus(0);
				} else {
					MyInfo.Instance.SetBonus(System.Convert.ToInt32(va[3]));
				}
				GameInfo.Instance.bankName = va[4];
				GameInfo.Instance.outComeRate = System.Convert.ToInt32(va[5]);

				char[] word2 = new char[]{ '_' };
				// Field 6 is split on '_' into user type, hold flag, double flag and then five
				// double rates, so it needs at least eight parts.
				string[] va2 = va[6].Split(word2);

				MyInfo.Instance.userType = System.Convert.ToInt32(va2[0]);
				GameInfo.Instance.holdEnable = false;
				if (System.Convert.ToInt32(va2[1]) == 1)
					GameInfo.Instance.holdEnable = true;
				
				GameInfo.Instance.doubleEnable = false;
				if (System.Convert.ToInt32(va2[2]) == 1)
					GameInfo.Instance.doubleEnable = true;
				for (int i = 0; i < 5; i++) {
					GameInfo.Instance.doubleRate[i] = System.Convert.ToInt32(va2[3+i]);
				}
				// Stored as two less than the value sent; for example "5" gives 3.
				GameInfo.Instance.roomPagerTot = System.Convert.ToInt32(va[7]) - 2;
				MyInfo.Instance.SetMoney(System.Convert.ToInt32(va[8]));
				MyInfo.Instance.VIP = System.Convert.ToInt32(va[9]);
				if (WWWLocated.Instance.gameType == 1) {
					StartCoroutine(NextLevel("TLobbyMain"));
				} else {
					StartCoroutine(NextLevel("LobbyMain"));
				}
			}
		} else {
			alertDlg.contText.text = "로그인 중 에러가 발생했습니다.";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			Debug.Log(www.error);
		}
	}

	void CallExit()
	{
		Application.Quit();
	}

	IEnumerator ReadGameInfo()
	{
		string url = string.Format("{0}", 
		                                 WWWLocated.Instance.getSetting);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			catokIDText.text = www.text;
		}
		StartCoroutine(IGetInfoIP());
	}


	/// <summary>
	/// Only the login answer is handled, and a result other than 1 is ignored. The answer text uses
	/// the same status-code and profile format as ReadLoginInfo, plus field 10.
	/// </summary>
	public override void ReadPacket(uint protocol, byte[] packet, uint length)
	{
		switch (protocol) 
		{
		//Receive USER LOGIN ACK
		case (uint)Protocol.MSG_USERLOGIN_ANS:
			S_MSG_USERLOGIN_ANS s_login_ans = rPackets.READ_MSG_USERLOGIN_ANS(packet);
			Debug.Log("login:" + s_login_ans.result);
			if (s_login_ans.result == 1)
			{
				char[] word = new char[]{ '^' };
				string[] va = s_login_ans.answer.Split(word);
				if (va.Length == 1) {
					int error = 0;
					if (s_login_ans.answer == "0") error = 1;
					if (s_login_ans.answer == "1") error = 2;
					if (error > 0) {
						alertDlg.contText.text = "아이디 패스워드가 일치하지 않습니다";
						alertDlg.callFunc = null;
						alertDlg.WindowOpen();
					} 
					if (s_login_ans.answer == "3") {
						alertDlg.contText.text = "새로운 업데이트가 있습니다\n새버젼을 설치해 주세요";
						alertDlg.callFunc = CallExit;
						alertDlg.WindowOpen();
					} 
					if (s_login_ans.answer == "2") {
						alertDlg.contText.text = "중복 접속자가 접속중입니다.\n잠시후 다시 접속해 주세요.";
						alertDlg.callFunc = CallExit;
						alertDlg.WindowOpen();
					} 
					if (s_login_ans.answer == "4") {
						alertDlg.contText.text = "미승인 회원입니다.\n문의하세요.";
						alertDlg.callFunc = CallExit;
						alertDlg.WindowOpen();
					}
				} else {
					AndroidJNI.AttachCurrentThread();
					helperScript.setAlarm(1, "http://service.example/ajax_jquery/adv.php", inputId.text);
					
					MyInfo.Instance.userID = inputId.text;
					MyInfo.Instance.nickName = va[1];
					if (va[2].Length == 0) {
						MyInfo.Instance.SetCoin(0);
					} else {
						MyInfo.Instance.SetCoin(System.Convert.ToInt32(va[2]));
					}
					if (va[3].Length == 0) {
						MyInfo.Instance.SetBonus(0);
					} else {
						MyInfo.Instance.SetBonus(System.Convert.ToInt32(va[3]));
					}
					GameInfo.Instance.bankName = va[4];
					GameInfo.Instance.outComeRate = System.Convert.ToInt32(va[5]);
					
					char[] word2 = new char[]{ '_' };
					string[] va2 = va[6].Split(word2);
					
					MyInfo.Instance.userType = System.Convert.ToInt32(va2[0]);
					GameInfo.Instance.holdEnable = false;
					if (System.Convert.ToInt32(va2[1]) == 1)
						GameInfo.Instance.holdEnable = true;
					
					GameInfo.Instance.doubleEnable = false;
					if (System.Convert.ToInt32(va2[2]) == 1)
						GameInfo.Instance.doubleEnable = true;
					for (int i = 0; i < 5; i++) {
						GameInfo.Instance.doubleRate[i] = System.Convert.ToInt32(va2[3+i]);
					}
					GameInfo.Instance.roomPagerTot = System.Convert.ToInt32(va[7]) - 2;
					MyInfo.Instance.SetMoney(System.Convert.ToInt32(va[8]));
					MyInfo.Instance.VIP = System.Convert.ToInt32(va[9]);
					// Field 10 is read only on this path, so a profile here needs at least eleven
					// fields. Any value other than 1 turns gift change off.
					int gift = System.Convert.ToInt32(va[10]);
					if (gift == 1)
						MyInfo.Instance.giftChangeEnable = true;
					else 
						MyInfo.Instance.giftChangeEnable = false;
					if (WWWLocated.Instance.gameType == 1) {
						StartCoroutine(NextLevel("TLobbyMain"));
					} else {
						StartCoroutine(NextLevel("LobbyMain"));
					}
				}
			}
			break;
		}
	}


}
