/*
 * Drives a withdrawal screen. It shows the player's bonus and money, loads the saved bank details
 * from the server, and draws IMGUI text fields for the amount and password on top of the uGUI
 * input boxes. PressOutcome checks the typed amount, then GoOutcome sends the request; on a "1"
 * reply it deducts the money locally and posts the new totals with SaveMoney. GiftToCoin asks for
 * confirmation through alertDlg, and CallCoinExe then moves the whole bonus into money. OnGUI
 * draws nothing while the list dialog or the alert is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Security.Cryptography;

public class LobbyOutcome : MonoBehaviour {
	
	public GUISkin		guiStyle;
	
	public LobbyOutcomeListDlg		outcomeListDlg;
	public LobbyAlertDlg	alertDlg;
	public InputField	outcomeMoney2;
	public InputField	outcomeMoney3;
	public InputField	outcomeBank;
	public InputField	outcomeNumber;	
	public InputField	outcomeName;
	public InputField	outcomePhone;
	
	public InputField	outcomePass;
	
	public Text		bonusText;
	public Text		creditText;
	public Text		outMoneyText;
	public Text		outMoneyText2;
	
	public Text		rateText;

	public Text		bankText;
	public Text		accountText;
	public Text		depositText;
	public Text		phoneText;
	
	
	/// <summary>
	/// moneyStr and passStr are edited by the IMGUI fields in OnGUI. bankStr, numberStr and nameStr
	/// are filled by ReadBank and sent by GoOutcome.
	/// </summary>
	string		moneyStr = string.Empty;
	string		moneyStr2 = string.Empty;
	string		bankStr = string.Empty;
	string		numberStr = string.Empty;
	string 		nameStr = string.Empty;
	string		phoneStr = string.Empty;
	string		passStr = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");
		UUIRootWindow.Instance.ResetPanel();
		
		bankText.text = string.Empty;
		accountText.text = string.Empty;
		depositText.text = string.Empty;
		phoneText.text = string.Empty;
				
		bonusText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetBonus());
		creditText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
		
		outMoneyText.text = string.Empty;
		rateText.text = "(" + GameInfo.Instance.outComeRate.ToString() + "% 공제)";
		
		StartCoroutine(ReadBank());
	}
	
	public void PressGoLobby()
	{
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyMain"));
		else
			StartCoroutine(NextLevel("LobbyMain"));
	}
	
	public void OpenChargeList()
	{
		outcomeListDlg.WindowOpen();
		outcomeListDlg.ReadList();
	}
	
	IEnumerator NextLevel(string name)
	{
		
		yield return Application.LoadLevelAsync(name);
	}
	
	 public void PressOutcome()
	{
		
		int outcomeMoney = 0;

		try
		{
			// Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and every one of
			// these cases ends in the same alert, so an empty field never sends zero.
			outcomeMoney = System.Convert.ToInt32(moneyStr);
		}
		catch (System.Exception e)
		{
						alertDlg.contText.text = "출금은 숫자만 가능합니다";
						alertDlg.callFunc = null;
						alertDlg.WindowOpen();
						return;		
		}	
		// Amounts below 1000 and amounts above the current money are refused before any request is
		// made.
		if(outcomeMoney < 1000)
		{
								alertDlg.contText.text = "최소 출금액은 천머니 이상입니다";
						alertDlg.callFunc = null;
						alertDlg.WindowOpen();
						return;	
		}
		if(outcomeMoney > MyInfo.Instance.GetMoney())
		{
								alertDlg.contText.text = "보유 머니보다 많은 머니를 신청하셨습니다.";
						alertDlg.callFunc = null;
						alertDlg.WindowOpen();
						return;	
		}
		
		StartCoroutine(GoOutcome(outcomeMoney));
	}
	
	IEnumerator GoOutcome(int point)
	{
		string url = string.Empty;
		
		// Bank, name and password are URL-escaped; the account number and the point are inserted
		// as they are.
		url = string.Format("{0}?user_id={1}&point={2}&bank={3}&account={4}&name={5}&pass={6}",WWWLocated.Instance.outcome, 
			WWW.EscapeURL(MyInfo.Instance.userID),point, 
			WWW.EscapeURL(bankStr),numberStr, 
			WWW.EscapeURL(nameStr),WWW.EscapeURL(passStr));
			
		
		Debug.Log(WWWLocated.Instance.outcome);
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null)
		{
			// Reply "1" means success, "2" a wrong password, and "3" or "4" a data error. Any
			// other text shows no alert.
			if(www.text == "1")
			{
				// The deduction is made only on the local copy; SaveMoney then posts the new
				// totals. CallExit returns to the lobby when the alert runs its callback.
				MyInfo.Instance.AddMoney(-point);
				alertDlg.contText.text = "출금 신청이 완료됐습니다.";
				alertDlg.callFunc = CallExit;
				alertDlg.WindowOpen();

				yield return StartCoroutine(SaveMoney());
			}	
			if(www.text == "2")
			{
				alertDlg.contText.text = "환전 비밀번호 오류입니다.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
			if(www.text == "3" || www.text == "4")
			{
				alertDlg.contText.text = "환전 데이터 오류입니다.";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
			}
					
		}
		else
		{
			alertDlg.contText.text = "출금 신청중 에러가 발생했습니다.\n다시 시도해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
					
		}
		
	}
	
	IEnumerator SaveMoney()
	{		
		// armho is the lowercase hex MD5 of money + bonus + 1234 written in decimal. For example,
		// money 5000 and bonus 200 hash the string "6434".
		int nstr = MyInfo.Instance.GetMoney()+MyInfo.Instance.GetBonus()+1234;
		string wstr = MD5HashFunc(nstr.ToString());
			
		string url=string.Empty;
		
		url = string.Format("{0}?save=true&user_id={1}&money={2}&gift={3}&armho={4}",WWWLocated.Instance.saveGift, MyInfo.Instance.userID,MyInfo.Instance.GetMoney(),MyInfo.Instance.GetBonus(),wstr);
	    Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		
	}
	
	/// <summary>
	/// Expects four '^'-separated fields in this order: bank, account, name, phone. An empty field
	/// leaves the matching string at its previous value.
	/// </summary>
	IEnumerator ReadBank()
		{
			
			string url=string.Format("{0}?user_id={1}",WWWLocated.Instance.requestBank, MyInfo.Instance.userID);
			WWW www = new WWW(url);
			yield return www;
			Debug.Log("Login:"+www.text);
			
				if (www.error == null)
				{
					char[] temp = { '^' };
					string[] va = www.text.Split(temp, System.StringSplitOptions.None);
					
					if(va[0].Length > 0)
						bankStr = va[0];
					if(va[1].Length > 0)
						numberStr = va[1];
					if(va[2].Length > 0)
						nameStr = va[2];
					if(va[3].Length > 0)
						phoneStr = va[3];
					
					bankText.text = bankStr;
					accountText.text = numberStr;
			
					depositText.text = nameStr;
					phoneText.text = phoneStr;
				}
				
				
		}
		
		
		/// <summary>
		/// Hashes the ASCII bytes of str with MD5 and returns 32 lowercase hex characters, two for
		/// each byte of the 16-byte digest.
		/// </summary>
		public string  MD5HashFunc(string str) {
        System.Text.StringBuilder rtnStr = new System.Text.StringBuilder();
        // string을 byte[]로 변환한다. 
        byte[] strByte = System.Text.Encoding.ASCII.GetBytes(str);
        // MD5 해쉬함수 객체를 생성하여 암호화 한다.
        byte[] hashValue = new MD5CryptoServiceProvider().ComputeHash(strByte);
        // byte[] 값이기 때문에 문자열로 변환한다. 
        for (int i = 0; i < hashValue.Length; i++)
        {
            rtnStr.Append(hashValue[i].ToString("X2"));
        }

        // 문자열을 반환한다. 
        return rtnStr.ToString().ToLower();
    }
	
	void CallExit()
	{
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyMain"));
		else
			StartCoroutine(NextLevel("LobbyMain"));
	}
	
	public void GiftToCoin()
	{
		// With no bonus there is nothing to convert, so no dialog opens.
		if(MyInfo.Instance.GetBonus() == 0)
			return;
			
		alertDlg.contText.text = "기프트머니를 머니로 변환합니다.\n 변환할까요?";
		alertDlg.buttonType = 1;
		// The conversion happens only in CallCoinExe, reached through the alert's callback.
		alertDlg.callFunc = this.CallCoinExe;
		alertDlg.WindowOpen();
	}
	
	void CallCoinExe()
	{
		int gift = MyInfo.Instance.GetBonus();
		// The bonus is zeroed before it is added to money. The labels refresh at once, without
		// waiting for SaveMoney's request to finish.
		MyInfo.Instance.SetBonus(0);
		MyInfo.Instance.AddMoney(gift);
		
		StartCoroutine(SaveMoney());
		
		bonusText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetBonus());
		creditText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());
	}

	void OnGUI()
	{
		// While either dialog is open, no IMGUI fields are drawn, so moneyStr and passStr cannot
		// change.
		if(UUIRootWindow.Instance.IsWindowOpen(outcomeListDlg.GetComponent<UUIWindowDepth>().windowID))
			return;
			
		if(UUIRootWindow.Instance.IsWindowOpen(alertDlg.GetComponent<UUIWindowDepth>().windowID))
			return;
			
		GUIStyle strStyle = guiStyle.FindStyle("InputText");
		
		GUI.skin.settings.cursorColor = Color.white;
		Rect rt = RectTransformToScreenSpace(outcomeMoney2.GetComponent<RectTransform>());
		
		moneyStr = GUI.TextField(rt, moneyStr, strStyle);
			rt = RectTransformToScreenSpace(outcomePass.GetComponent<RectTransform>());
		passStr = GUI.TextField(rt, passStr, strStyle);
		
		try
		{
			// Previews the amount as the typed value times 10, so 1500 shows as the formatted
			// 15000. Invalid text clears the label instead.
			int iMoney = System.Convert.ToInt32(moneyStr);
			double iMoneyn = iMoney * 10d;
			outMoneyText.text = "실제금액 " + GameInfo.GetMoneyString(iMoneyn);
		}
		catch (System.Exception e)
		{
			outMoneyText.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Maps a RectTransform to a GUI Rect. The size is scaled by lossyScale, and position is
	/// treated as the rect's centre, so half the width and height are subtracted. y is flipped with
	/// Screen.height because GUI y grows downward from the top.
	/// </summary>
	Rect RectTransformToScreenSpace(RectTransform transform)
	{
    Vector2 size = transform.rect.size;
    Vector2 sizeO = Vector2.Scale(transform.rect.size, transform.lossyScale);

    float x = transform.position.x - (sizeO.x - size.x) / 2f;
    float y = transform.position.y + (sizeO.y - size.y) / 2f;

    return new Rect(x - (transform.rect.width / 2), (Screen.height - y) - (transform.rect.height / 2), sizeO.x, sizeO.y);
	}


	

}
