/*
 * Charge screen. Start fills the bonus, coin and money labels from MyInfo and fetches the deposit
 * name. OnGUI draws IMGUI text fields over the amount and change InputFields, and the preset
 * buttons build the charge amount. PressCharge validates the amount and GoCharge sends it.
 * PressChange checks the gift flag, and PointChange sends the change amount and applies the
 * returned balances. Every outcome is reported through alertDlg, and only a successful charge sets
 * a callback, which returns to the lobby.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LobbyCharge : MonoBehaviour 
{
	public GUISkin guiStyle;
	public LobbyChargeListDlg chargeListDlg;
	public InputField MoneyField;
	public InputField nameField;
	public InputField changeField;
	public LobbyAlertDlg alertDlg;

	public Text[] bonusText;
	public Text creditText;
	public Text mText;
	public Text bankName;
	public Text convertCoinText;
	public Text depositName;
	/// <summary>
	/// Running total of the preset buttons. Typed text doesn't update it, so a preset press after
	/// typing replaces the typed amount: type 30000, then Press1Man with money at 0 gives 10000.
	/// </summary>
	int money = 0;
	string moneyText = "";
	/// <summary>
	/// Deposit name filled by ReadBank and sent as the name parameter of the charge request.
	/// </summary>
	string nameText = "";
	string changeText = "";

	void Start()
	{
        UUIRootWindow.Instance.InitRootUICanvas("Canvas");
        UUIRootWindow.Instance.ResetPanel();

		for (int i = 0; i < bonusText.Length; i++)
			bonusText[i].text = GameInfo.GetMoneyString(MyInfo.Instance.GetBonus());
		
		creditText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());
		mText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetMoney());

        StartCoroutine(ReadBank());
	}

	public void PressGoLobby()
	{
		if (WWWLocated.Instance.gameType == 1)
		{
			StartCoroutine(NextLevel("TLobbyMain"));
		}
		else
		{
			StartCoroutine(NextLevel("LobbyMain"));
		}
	}

	public void OpenChargeList()
	{
		chargeListDlg.WindowOpen();
		chargeListDlg.ReadList();
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}

	public void PressCharge()
	{
		if (moneyText.Length == 0)
		{
			alertDlg.contText.text = "금액을 입력해 주세요";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}

		int m = 0;

		// Non-numeric or out-of-int-range text throws and gets the numbers-only message. After
		// parsing, only an exact zero is rejected. Validation uses m, but GoCharge sends the
		// moneyText string.
		try
		{
			m = System.Convert.ToInt32(moneyText);
			if (m == 0)
			{
				alertDlg.contText.text = "금액을 입력해 주세요";
				alertDlg.callFunc = null;
				alertDlg.WindowOpen();
				return;
			}
		}
		catch (System.Exception)
		{
			alertDlg.contText.text = "금액은 숫자만 입력 가능합니다";
			alertDlg.callFunc = null;
			alertDlg.WindowOpen();
			return;
		}

		StartCoroutine(GoCharge());
	}

	public void PressChange()
	{
		if (MyInfo.Instance.giftChangeEnable == false)
		{
			alertDlg.contText.text = "기프트 전환이 불가합니다.";
			alertDlg.callFunc = null; alertDlg.WindowOpen();
			return;
		}

		StartCoroutine(PointChange());
	}

	public void Press1Man()
	{
		if(money < 10000000) money += 10000;
		moneyText = money.ToString();
	}

	public void Press5Man()
	{
		if (money < 10000000) money += 50000;
		moneyText = money.ToString();
	}

	public void Press10Man()
	{
		// The cap is checked before adding, so the total can pass it: 9,990,000 plus a 100,000
		// press gives 10,090,000.
		if (money < 10000000) money += 100000;
		moneyText = money.ToString();
	}

	void OnGUI()
	{
		// While either dialog is open the IMGUI fields are not drawn, so they don't cover it.
		if (UUIRootWindow.Instance.IsWindowOpen(chargeListDlg.GetComponent<UUIWindowDepth>().windowID)) return;
		if (UUIRootWindow.Instance.IsWindowOpen(alertDlg.GetComponent<UUIWindowDepth>().windowID)) return;

		GUIStyle inputStyle = guiStyle.FindStyle("InputText");
		GUI.skin.settings.cursorColor = Color.white;

		Rect scrRect = RectTransformToScreenSpace(MoneyField.GetComponent<RectTransform>());
		moneyText = GUI.TextField(scrRect, moneyText, inputStyle);
		int conv = 0;
		try
		{
			// The coin preview is a tenth of the amount, using integer division: 55555 shows 5555.
			// Empty, non-numeric or overflowing text shows 0.
			conv = System.Convert.ToInt32(moneyText) / 10;
		}
		catch (System.Exception)
		{
		}
		convertCoinText.text = "Coin " + GameInfo.GetMoneyString(conv);

		scrRect = RectTransformToScreenSpace(changeField.GetComponent<RectTransform>());
		changeText = GUI.TextField(scrRect, changeText, inputStyle);
	}

	/// <summary>
	/// Maps a RectTransform to an IMGUI rect. It treats position as pixel coordinates with a
	/// bottom-left origin and flips y for IMGUI's top-left origin. The result is the scaled size
	/// centred on position: size 200x50 at lossyScale 2 gives a 400x100 rect at x = pos.x - 200, y
	/// = Screen.height - pos.y - 50.
	/// </summary>
	Rect RectTransformToScreenSpace(RectTransform transform)
	{
		Vector2 size = transform.rect.size;
		Vector2 scale = Vector2.Scale(transform.rect.size, transform.lossyScale);
		float xPos = transform.position.x - (scale.x - size.x) / 2;
		float yPos = transform.position.y + (scale.y - size.y) / 2;
		return new Rect(xPos - transform.rect.width / 2, Screen.height - yPos - transform.rect.height / 2, scale.x, scale.y);
	}


    IEnumerator GoCharge()
    {
        string url = "";
        url = string.Format("{0}?user_id={1}&point={2}&name={3}",
            WWWLocated.Instance.charge, MyInfo.Instance.userID, WWW.EscapeURL(moneyText), WWW.EscapeURL(nameText));
        Debug.Log(url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // Only the exact reply "1" counts as success. Its alert gets CallExit as the callback,
            // so pressing OK leaves for the lobby.
            if (www.text == "1")
            {
                alertDlg.contText.text = "충전 신청이 완료됐습니다.";
                alertDlg.callFunc = CallExit;
                alertDlg.WindowOpen();
            }
            else
            {
                alertDlg.contText.text = "충전 신청중 에러가 발생했습니다.\n다시 시도해 주세요";
                alertDlg.callFunc = null;
                alertDlg.WindowOpen();
            }
        }
        else
        {
            alertDlg.contText.text = "충전 신청중 에러가 발생했습니다.\n다시 시도해 주세요[0x00]";
            alertDlg.callFunc = null;
            alertDlg.WindowOpen();
        }
    }

    IEnumerator PointChange()
    {
        string url = "";
		url = string.Format("{0}?user_id={1}&point={2}", WWWLocated.Instance.requestChange, MyInfo.Instance.userID, WWW.EscapeURL(changeText));
		Debug.Log(url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
			Debug.Log(www.text);
            if (www.text == "1")
            {
                alertDlg.contText.text = "회원정보가 없습니다.\n다시 시도해 주세요";
				alertDlg.callFunc = null; alertDlg.WindowOpen();
            }
            else if (www.text == "2")
            {
                alertDlg.contText.text = "전환 금액이 부족합니다.\n다시 시도해 주세요";
				alertDlg.callFunc = null; alertDlg.WindowOpen();
            }
            else if (www.text == "3")
            {
                alertDlg.contText.text = "전환 포인트가 없습니다.\n다시 시도해 주세요";
				alertDlg.callFunc = null; alertDlg.WindowOpen();
            }
            else
            {
				// Any other reply is treated as success and split on '^', with field 2 as the new
				// coin and field 3 as the new bonus. A reply with fewer than four fields, or with
				// non-numeric values, throws and ends the coroutine before any balance changes.
				string[] temp2 = new string[] { "^" };
				string[] va = www.text.Split(temp2, System.StringSplitOptions.None);

				int coin = System.Convert.ToInt32(va[2]);
				int bonus = System.Convert.ToInt32(va[3]);

				MyInfo.Instance.SetCoin(coin);
				MyInfo.Instance.SetBonus(bonus);

				for (int i = 0; i < bonusText.Length; i++)
					bonusText[i].text = GameInfo.GetMoneyString(MyInfo.Instance.GetBonus());

				creditText.text = GameInfo.GetMoneyString(MyInfo.Instance.GetCoin());

				alertDlg.contText.text = "포인트 전환 완료";
				alertDlg.callFunc = null; alertDlg.WindowOpen();


				changeText = "";
            }
        }
        else
        {
            alertDlg.contText.text = "포인트 전환중 에러가 발생했습니다.\n다시 시도해 주세요";
			alertDlg.callFunc = null; alertDlg.WindowOpen();
        }
    }

    void CallExit()
    {
        if (WWWLocated.Instance.gameType == 1)
        {
            StartCoroutine(NextLevel("TLobbyMain"));
        }
        else
        {
            StartCoroutine(NextLevel("LobbyMain"));
        }
    }

	IEnumerator ReadBank()
	{
		string url = string.Format("{0}?user_id={1}", WWWLocated.Instance.requestBank, MyInfo.Instance.userID);
		WWW www = new WWW(url);
		yield return www;

		Debug.Log("Login:" + www.text);
		if (www.error == null)
		{
			char[] temp = new char[] { '^' };
			string[] va = www.text.Split(temp, System.StringSplitOptions.None);

			// Field 2 of the '^'-separated reply is the deposit name. An empty field keeps the
			// label's current text, and a reply with fewer than three fields throws.
			if (va[2].Length > 0)
			{
                depositName.text = va[2];
                nameText = depositName.text;
            }
		}
	}
}
