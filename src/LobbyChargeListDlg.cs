/*
 * Shows the user's charge history as rows built from a prefab, each with a delete button, using
 * data fetched over HTTP. ReadList starts IReadList, which parses the response into chargeItem and
 * calls MakeList to rebuild the rows under root. A row's delete button stores that row's record
 * number in delName and opens the shared alert. The alert's confirm callback, CallExe, sends the
 * delete through IDelete, which then reloads the list through ReadList.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LobbyChargeListDlg : BaseWinDialog
{
	public class ChargeListItem
	{
		public int number = 0;
		public string date = string.Empty;
		public string money = string.Empty;
		public string name = string.Empty;
		public string status = string.Empty;
		public string result = string.Empty;
	}
	public GameObject itemPref;
	public Transform root;
	public LobbyAlertDlg alertDlg;

	/// <summary>
	/// Records from the last read; objList holds the row objects built from the first of them, and
	/// MakeList rebuilds both together.
	/// </summary>
	private List<ChargeListItem> chargeItem = new List<ChargeListItem>();
	private List<GameObject> objList = new List<GameObject>();
	/// <summary>
	/// Record number of the row waiting for confirmation; pressing another row's delete before
	/// confirming replaces it.
	/// </summary>
	private string delName = string.Empty;

	void Start() 
	{
	}

	void PressClose()
	{
		WindowClose();
	}

	private void SetContent(GameObject go, ChargeListItem item)
	{
		Transform t = go.transform.FindChild("Date");
		t.GetComponent<Text>().text = item.date;

		t = go.transform.FindChild("Money");
		t.GetComponent<Text>().text = item.money;

		t = go.transform.FindChild("Name");
		t.GetComponent<Text>().text = item.name;

		t = go.transform.FindChild("Status");
		t.GetComponent<Text>().text = item.status;

		t = go.transform.FindChild("Result");
		t.GetComponent<Text>().text = item.result;
	}

	private void MakeList()
	{
		for (int i = 0; i < objList.Count; i++) {
			// Old rows are destroyed at once, so none of them are still under root while the new
			// rows are added.
			Object.DestroyImmediate(objList[i]);
		}
		objList.Clear();

		float y = 0;
		for (int i = 0; i < chargeItem.Count; i++) {
			GameObject go = Instantiate(itemPref);
			// The row's name carries the record number, which PressDelete reads back as the value
			// to delete.
			go.name = chargeItem[i].number.ToString();
			go.transform.parent = root;
			go.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, y);
			SetContent(go, chargeItem[i]);
			objList.Add(go);

			Transform t = go.transform.FindChild("ButtonDel");
			Button button = t.GetComponent<Button>();
			// The lambda captures this iteration's go, so each button deletes its own row, and
			// fresh instances never collect old listeners.
			button.onClick.AddListener(()=> { PressDelete(go); } );

			// Rows step down 50 units. The break runs after the row with i == 7 is placed, so at
			// most eight rows are shown, at y 0 through -350.
			y -= 50f;
			if (i > 6)
				break;
		}
		Debug.Log("goL:" + chargeItem.Count);
	}

	public void ReadList()
	{
		StartCoroutine(IReadList());
	}

	public void PressDelete(GameObject go)
	{
		delName = go.name;
		alertDlg.contText.text = "충전 기록을 삭제할까요?";
		alertDlg.buttonType = 1;
		alertDlg.callFunc = CallExe;
		alertDlg.WindowOpen();
	}

	void CallExe()
	{
		StartCoroutine(IDelete(delName));
	}

	IEnumerator IDelete(string number)
	{
		string url = string.Format("{0}?user_id={1}&del={2}", 
			WWWLocated.Instance.chargeList,
			MyInfo.Instance.userID,
			number);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;

		ReadList();
	}

	IEnumerator IReadList()
	{
		string url = string.Format("{0}?user_id={1}", 
			WWWLocated.Instance.chargeList, 
			MyInfo.Instance.userID);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;

		// The list is cleared before the error check, and MakeList only runs on success, so after
		// a failed read the old rows stay on screen while chargeItem is empty.
		chargeItem.Clear();
		if (www.error == null) {
			string[] token = { "#" };
			// Each record ends with '#', so the loop skips the last split piece: "a|b|c|d|12#"
			// gives ["a|b|c|d|12", ""] and one record. Its '|' fields are date, money, status,
			// name and record number; fewer than five fields, or a non-numeric number, throws.
			string[] va = www.text.Split(token, System.StringSplitOptions.None);
			for (int i = 0; i < va.Length - 1; i++) {
				string[] token2 = { "|" };
				string[] va2 = va[i].Split(token2, System.StringSplitOptions.None);

				ChargeListItem c = new ChargeListItem();
				c.date = va2[0];
				c.money = va2[1];
				c.status = va2[2];
				c.name = va2[3];
				c.result = string.Empty;
				c.number = System.Convert.ToInt32(va2[4]);
				chargeItem.Add(c);
			}
			MakeList();
		}
	}
}
