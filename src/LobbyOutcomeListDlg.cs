/*
 * Dialog that lists the player's withdrawal records. ReadList starts IReadList, which parses the
 * reply into chargeItem, and MakeList then replaces the row objects. Each row's delete button
 * stores the row's name, which is the record number, and asks for confirmation; CallExe then sends
 * the delete through IDelete, which reloads the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
	
public class LobbyOutcomeListDlg : BaseWinDialog {
	
	public GameObject	itemPref;
	public Transform 	root;
	public LobbyAlertDlg	alertDlg;
	
	public class ChargeListItem
	{
		public int				number = 0;
		public string			date = string.Empty;
		public string			money = string.Empty;
		public string			name = string.Empty;
		public string			status = string.Empty;
		public string			result = string.Empty;
		
	}
	
	private List<ChargeListItem>		chargeItem = new List<ChargeListItem>();
	
	List< GameObject> objList = new List<GameObject>();
	
	/// <summary>
	/// Holds the record number of the row waiting for deletion, carried from PressDelete to CallExe
	/// across the alert.
	/// </summary>
	string			delName = string.Empty;
	
	void Start()
	{
	}
	
	void PressClose()
	{
		
		WindowClose();
	}
	
	void SetContent(GameObject go, ChargeListItem item)
	{
		Transform trans = go.transform.FindChild("Date");
		trans.GetComponent<Text>().text = item.date;
		trans = go.transform.FindChild("Money");
		trans.GetComponent<Text>().text = item.money;
		trans = go.transform.FindChild("Name");
		trans.GetComponent<Text>().text = item.name;
		trans = go.transform.FindChild("Status");
		trans.GetComponent<Text>().text = item.status;
		trans = go.transform.FindChild("Result");
		trans.GetComponent<Text>().text = item.result;
		
	}
	
	void MakeList()
	{		
		// The earlier rows are destroyed before rebuilding, so repeated reads do not stack rows.
		for(int i = 0; i<objList.Count;i++)
		{
			DestroyImmediate(objList[i]);
		}
		
		objList.Clear();
		float y = 0.0f;
		for (int i = 0; i < chargeItem.Count; i++)
		{
			GameObject go = Instantiate(itemPref);
			// The object name carries the record number that IDelete sends as del.
			go.name = chargeItem[i].number.ToString();
			go.transform.parent = root;
			go.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,y);
					
			SetContent(go, chargeItem[i]);
			
			objList.Add(go);
			Transform trans = go.transform.FindChild("ButtonDel");
			Button but = trans.GetComponent<Button>();
        	but.onClick.AddListener(() => {
				PressDelete(go);
			});

			y -= 50.0f;
			// The check runs after a row is added, so at most eight rows (indices 0 to 7) are
			// built. With ten records, the last two get no row.
			if(i>6)
				break;
		}
		
		Debug.Log("goL:"+chargeItem.Count);
		
	}
	
	public void ReadList()
	{
		StartCoroutine(IReadList());
	}
	
	public void PressDelete(GameObject go)
	{
		delName = go.name;
		alertDlg.contText.text = "출금 기록을 삭제할까요?";
		alertDlg.buttonType = 1;
		alertDlg.callFunc = this.CallExe;
		alertDlg.WindowOpen();
	}
	
	void CallExe()
	{
		StartCoroutine(IDelete(delName));
	}
	
	IEnumerator IDelete(string number)
	{
		string url=string.Format("{0}?user_id={1}&del={2}",WWWLocated.Instance.outcomeList, 
			MyInfo.Instance.userID,number);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		
		ReadList();
		
	}
	IEnumerator IReadList()
	{
		
		string url=string.Format("{0}?user_id={1}",WWWLocated.Instance.outcomeList, MyInfo.Instance.userID);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		
		// The list is cleared before the error check. On a failed request MakeList is not called,
		// so the old rows stay on screen.
		chargeItem.Clear();
		if (www.error == null)
		{
					string[] temp = { "#" };
					string[] va = www.text.Split(temp, System.StringSplitOptions.None);
					
					// Records end with '#', so the empty piece after the last '#' is skipped. Each
					// record is '|'-separated: date, amount and status at 0 to 2, name at 5 and
					// the number at 6; fields 3 and 4 are not read.
					for (int i = 0; i < va.Length-1; i++)
					{
						string[] temp2 = { "|" };
						string[] va2 = va[i].Split(temp2, System.StringSplitOptions.None);
						ChargeListItem item = new ChargeListItem();
						
						item.date = va2[0];
						item.money  = va2[1];
						item.status  = va2[2];
						item.name  = va2[5];
						item.result  = string.Empty;
						item.number = System.Convert.ToInt32(va2[6]);
						
						chargeItem.Add(item);
					}


				MakeList();
		}
	}
}
