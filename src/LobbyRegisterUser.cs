/*
 * Collects sign-up details, checks them on the client, and sends them to a registration URL. Start
 * reads the device phone number through LobbyLogin's helper, normalizes it into the phone field,
 * and starts fetching the client IP. OnGUI draws IMGUI text fields over the screen areas of the
 * InputField objects and keeps their text in private strings. PressOK validates those strings in a
 * fixed order and stops at the first failure with an alert. Otherwise RegisterUser sends the
 * request and maps each numeric reply code to an alert. Success sets the alert callback that
 * returns to the login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class LobbyRegisterUser : MonoBehaviour {
	public InputField inputId;
	public InputField inputNick;
	public InputField inputPass;
	public InputField inputPass2;
	public InputField inputPhone;
	public InputField inputHPass;
	public InputField inputDepositName;
	public InputField inputAccountInfo;
	public InputField inputBankName;
	public InputField inputCode;
	public GUISkin guiStyle;
	public LobbyAlertDlg alertDlg;

	/// <summary>
	/// These strings, not the InputField components, hold the entered values; the InputFields only
	/// supply positions.
	/// </summary>
	string nickStr = string.Empty;
	string idStr = string.Empty;
	string passStr = string.Empty;
	string pass2Str = string.Empty;
	string phoneStr = string.Empty;
	string hPassStr = string.Empty;
	string codeStr = string.Empty;
	/// <summary>
	/// Filled by IGetInfoIP; it is sent to the server and used in the ck2 hash.
	/// </summary>
	string myIP = string.Empty;
	string recommendID = string.Empty;
	string depositStr = string.Empty;
	string bankStr = string.Empty;
	string accountStr = string.Empty;
	/// <summary>
	/// Raw device phone number before SplitPhoneNumber normalizes it.
	/// </summary>
	string phoneOrigin = string.Empty;

	// Use this for initialization
	void Awake () {
	}

	void Start()
	{
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");
		AndroidJNI.AttachCurrentThread();
		if (LobbyLogin.helperScript != null)
			phoneOrigin = LobbyLogin.helperScript.GetDevicePhoneNumber("LogPanel");

		if (recommendID.Length > 0)
		{
			codeStr = recommendID;
		}
		StartCoroutine(IGetInfoIP());
		SplitPhoneNumber();
	}

	/// <summary>
	/// Repeats the phone lookup from Start so the field can be filled after the number becomes
	/// readable.
	/// </summary>
	void OnPermit()
	{
		if (LobbyLogin.helperScript != null)
			phoneOrigin = LobbyLogin.helperScript.GetDevicePhoneNumber("LogPanel");
		SplitPhoneNumber();
	}
	/// <summary>
	/// Replaces each "+82" with "0" and keeps at most 11 characters; e.g. "+821012345678" becomes
	/// "01012345678", and shorter results are kept whole.
	/// </summary>
	void SplitPhoneNumber()
	{
		if (phoneOrigin.Length == 0)
			return;

		string s = phoneOrigin;
		if (phoneOrigin.Contains("+82"))
		{	
			s = phoneOrigin.Replace("+82", "0");
		}
		// The three substrings rejoin characters 0-10, so an 11-character or longer string is cut
		// to its first 11 characters.
		phoneStr = s.Length < 11 ? s : s.Substring(0, 3) + s.Substring(3, 4) + s.Substring(7, 4);
	}

	// Update is called once per frame
	void Update () {
	}

	public void PressRegister()
	{
		PressOK();
	}

	public void PressCancel()
	{
		if (WWWLocated.Instance.gameType == 1)
		{
			StartCoroutine(NextLevel("TLobbyLogin"));
		}
		else
		{
			StartCoroutine(NextLevel("LobbyLogin"));
		}
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}

	/// <summary>
	/// Redrawn on every GUI event, with each field's returned text stored back into its string.
	/// </summary>
	void OnGUI()
	{
		// While the alert window is open, no fields are drawn, so they neither cover the dialog
		// nor take input.
		if (UUIRootWindow.Instance.IsWindowOpen(alertDlg.gameObject.GetComponent<UUIWindowDepth>().windowID))
		{
			return;
		}

		GUIStyle inputStyle = guiStyle.FindStyle("InputConsole");
		GUI.skin.settings.cursorColor = Color.black;
		
		Rect rect = RectTransformToScreenSpace(inputId.GetComponent<RectTransform>());
		idStr = GUI.TextField(rect, idStr, inputStyle);
		
		rect = RectTransformToScreenSpace(inputNick.GetComponent<RectTransform>());
		nickStr = GUI.TextField(rect, nickStr, inputStyle);
		
		rect = RectTransformToScreenSpace(inputPass.GetComponent<RectTransform>());
		passStr = GUI.TextField(rect, passStr, inputStyle);
		rect = RectTransformToScreenSpace(inputPass2.GetComponent<RectTransform>());
		pass2Str = GUI.TextField(rect, pass2Str, inputStyle);
		rect = RectTransformToScreenSpace(inputPhone.GetComponent<RectTransform>());
		phoneStr = GUI.TextField(rect, phoneStr, inputStyle);
		rect = RectTransformToScreenSpace(inputHPass.GetComponent<RectTransform>());
		hPassStr = GUI.TextField(rect, hPassStr, inputStyle);
		rect = RectTransformToScreenSpace(inputDepositName.GetComponent<RectTransform>());
		depositStr = GUI.TextField(rect, depositStr, inputStyle);
		rect = RectTransformToScreenSpace(inputBankName.GetComponent<RectTransform>());
		bankStr = GUI.TextField(rect, bankStr, inputStyle);
		rect = RectTransformToScreenSpace(inputAccountInfo.GetComponent<RectTransform>());
		accountStr = GUI.TextField(rect, accountStr, inputStyle);
		rect = RectTransformToScreenSpace(inputCode.GetComponent<RectTransform>());
		if (recommendID.Length > 0)
		{
			codeStr = recommendID;
		}
		codeStr = GUI.TextField(rect, codeStr, inputStyle);
	}
	
	/// <summary>
	/// Same conversion as the other lobby screens: scale by lossyScale, then flip y for IMGUI's
	/// top-left origin.
	/// </summary>
	Rect RectTransformToScreenSpace(RectTransform transform)
	{
		Vector2 size = transform.rect.size;
		Vector2 sizes = Vector2.Scale(transform.rect.size, transform.lossyScale);
		float x = transform.position.x - (sizes.x-size.x)/2;
		float y = transform.position.y + (sizes.y-size.y)/2;
		return new Rect(x-transform.rect.width/2, Screen.height - y - (transform.rect.height/2), sizes.x, sizes.y);
	}

	/// <summary>
	/// The IP stays empty if the request fails, and it is only read when RegisterUser builds its
	/// URL.
	/// </summary>
	IEnumerator IGetInfoIP()
	{
		string url = string.Format("{0}", WWWLocated.Instance.getIP);
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("IP:" + url);
		if(www.error == null){
			myIP = www.text;
			Debug.Log("IP:" + myIP);
		}
	}

	/// <summary>
	/// Checks run in order: nickname, ID of six or more characters, ID characters, password,
	/// password characters, confirmation present and equal, phone, depositor, bank, account,
	/// exchange password and code. Each check clears callFunc so closing the alert does nothing.
	/// </summary>
	public void PressOK()
	{
		if (nickStr.Length < 1)
		{
			alertDlg.contText.text = "닉네임을 입력해 주세요.";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (idStr.Length < 6)
		{
			alertDlg.contText.text = "아이디를 입력해 주세요 6자 이상입니다";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		for (int i = 0; i < idStr.Length; i++)
		{
			char cc = idStr[i];
			// Rejecting anything above 'z' limits IsLetterOrDigit to ASCII, so only A-Z, a-z and
			// 0-9 pass; Hangul letters fail here.
			if (cc > 'z' || !char.IsLetterOrDigit(cc))
			{
				alertDlg.contText.text = "아이디는 영문과 숫자 조합입니다";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
				return;
			}
		}
		if (passStr.Length < 2)
		{
			alertDlg.contText.text = "패스워드를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		for (int i = 0; i < passStr.Length; i++)
		{
			char cc = passStr[i];
			if (cc > 'z' || !char.IsLetterOrDigit(cc))
			{
				alertDlg.contText.text = "패스워드는 영문과 숫자 조합입니다";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
				return;
			}
		}
		if (pass2Str.Length < 2)
		{
			alertDlg.contText.text = "패스워드 확인을 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		// The confirmation is compared exactly, so it must match the password in case and length.
		if (pass2Str != passStr)
		{
			alertDlg.contText.text = "패스워드가 일치하지 않습니다";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (phoneStr.Length < 2)
		{
			alertDlg.contText.text = "폰번호를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (depositStr.Length < 2)
		{
			alertDlg.contText.text = "예금주를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (bankStr.Length < 2)
		{
			alertDlg.contText.text = "은행명을 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (accountStr.Length < 2)
		{
			alertDlg.contText.text = "환전계좌를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		if (hPassStr.Length < 2)
		{
			alertDlg.contText.text = "환전 비밀번호를 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}
		// Every remaining field needs at least two characters, so a single character is refused.
		if (codeStr.Length < 2)
		{
			alertDlg.contText.text = "추천인을 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}

		StartCoroutine(RegisterUser());
	}

	/// <summary>
	/// The nickname is sent as both device_name and nickname, the ID as device_id, and the exchange
	/// password as password2. ck2 is the MD5 of the raw IP plus a fixed suffix.
	/// </summary>
	IEnumerator RegisterUser()
	{
		string nick = WWW.EscapeURL(nickStr);
		string bankname = WWW.EscapeURL(bankStr);
		string bname = WWW.EscapeURL(depositStr);

		string url = string.Format("{0}?REMOTE_ADDR={1}&device_name={2}&nickname={3}&device_id={4}&password1={5}&ck2={6}&phone={7}&code={8}&password2={9}&bname={10}&bank={11}&account={12}",
			WWWLocated.Instance.registerUser, WWW.EscapeURL(myIP), nick, nick, WWW.EscapeURL(idStr), WWW.EscapeURL(passStr), MD5HashFunc(myIP+"SALT_PLACEHOLDER"), WWW.EscapeURL(phoneStr),
			WWW.EscapeURL(codeStr), WWW.EscapeURL(hPassStr), bname, bankname, WWW.EscapeURL(accountStr));
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null){
			Debug.Log(www.text);
			// Each code is tested by its own if: 5 ID taken, 2 bad input, 3 hash mismatch, 4
			// nickname taken, 9 unknown code, 1 success. Any other reply or a network error shows
			// nothing.
			if (www.text == "5")
			{
				alertDlg.contText.text = "이미 사용되는 아이디 입니다.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
			if (www.text == "2")
			{
				alertDlg.contText.text = "입력값에 오류가있습니다 다시 확인해 주세요.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
			if (www.text == "3")
			{
				alertDlg.contText.text = "암호화 값이 다릅니다.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
			if (www.text == "4")
			{
				alertDlg.contText.text = "이미 사용되는 닉네임 입니다.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
			if (www.text == "9")
			{
				alertDlg.contText.text = "추천인 코드를 인식할수없습니다.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
			if (www.text == "1")
			{
				alertDlg.contText.text = "회원 가입이 완료됐습니다.";
				alertDlg.WindowOpen();
				// Success is the only case that leaves a callback, PressCancel, which goes back to
				// the login scene.
				alertDlg.callFunc = PressCancel;
			}
		}
	}

	void PressOkFunc()
	{
		if (WWWLocated.Instance.gameType == 1)
		{
			StartCoroutine(NextLevel("TLobbyLogin"));
		}
		else
		{
			StartCoroutine(NextLevel("LobbyLogin"));
		}
	}

	/// <summary>
	/// Hashes the ASCII bytes with MD5 and writes each of the 16 bytes as two hex digits, giving a
	/// 32-character lowercase string.
	/// </summary>
	public string MD5HashFunc(string str)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();  
		MD5CryptoServiceProvider md5provider = new MD5CryptoServiceProvider();

		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(str);  
		byte[] hash = md5provider.ComputeHash(bytes);  

		for (int i = 0; i < hash.Length; i++)  
		{  
			sb.Append(hash[i].ToString("X2"));  
		}

		return sb.ToString().ToLower();
	}

}
