/*
 * Fetches a notice list from the server when the scene starts, turns each entry into a NoticeList
 * and builds one row per entry under root. ReadNotice fills noticeList, and MakeList then lays the
 * rows out through SetContent. Each row's button calls PressRead, which runs ReadNoticeText to
 * fetch that notice's body. ReadNoticeText passes the body and an optional image address to
 * LobbyNotice2 through its static fields, sets LobbyCombine.combineAttr to NoticeCont and loads
 * the combine scene, picking the T-prefixed scene when gameType is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

	public class LobbyNotice : MonoBehaviour {
		
	
	public GameObject		itemPref;
	public Transform		root;

	public class NoticeList
	{
		public string		date;
		public string		cont;
		public string		str;
		public string		code;
	}
	
	List<NoticeList>	noticeList = new List<NoticeList>();
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(ReadNotice());
	}

	void Test()
	{
		NoticeList not = new NoticeList();
		not.date = "2016-5-23";
		not.cont = "공지 사항입니다 필독 하싯시요";
		noticeList.Add(not);
		
		not = new NoticeList();
		not.date = "2016-5-23";
		not.cont = "바보들은 나가 주세요 재수 없으니까";
		noticeList.Add(not);
		
		not = new NoticeList();
		not.date = "2016-5-23";
		not.cont = "날씨가 춥습니다 모두 건강 조심하시기 바랍니다";
		noticeList.Add(not);
		
	}
	
	void MakeList()
	{
		float y = 0.0f;
		for (int i = 0; i < noticeList.Count; i++)
		{
			GameObject go = Instantiate(itemPref);
			go.transform.parent = root;
			go.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,y);
					
			SetContent(go, noticeList[i]);
			// Rows stack downward 60 units apart, so the third row sits at y = -120.
			y -= 60.0f;
		}	
	}
	
	void SetContent(GameObject go, NoticeList not)
	{
		Transform trans = go.transform.FindChild("Date");
		trans.GetComponent<Text>().text = not.date;
		
		trans = go.transform.FindChild("Button");
		Transform trans2 = trans.GetChild(0);
		trans2.GetComponent<Text>().text = not.cont;
		
		Button but = trans.GetComponent<Button>();
        // The lambda captures this row's own NoticeList, so each button requests its own notice
        // code.
        but.onClick.AddListener(() => {
			PressRead(not);
		});
		but.interactable = true;

		
	}
	
	void PressRead(NoticeList not)
	{
		StartCoroutine(ReadNoticeText(not.code));
	}
	
	public void PressGoLobby()
	{
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyMain"));
		else
			StartCoroutine(NextLevel("LobbyMain"));
	}

	IEnumerator NextLevel(string name)
	{
		
		yield return Application.LoadLevelAsync(name);
	}

	IEnumerator ReadNotice()
	{
		string url = string.Format("{0}",WWWLocated.Instance.noticeList);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
			
		if (www.error == null)
		{
			string[] temp = { "@#" };
			// The reply is split on "@#" and the loop skips the first and last pieces, so
			// "x@#A^^B^^C@#y" yields exactly one notice with code A, cont B and date C.
			string[] va = www.text.Split(temp, System.StringSplitOptions.None);
				
			for (int i = 1; i < va.Length-1; i++)
			{
				Debug.Log("va:"+va[i]);
				string[] temp2 = { "^^" };
				string[] va2 = va[i].Split(temp2, System.StringSplitOptions.None);
				NoticeList not = new NoticeList();

				not.code = va2[0];
				not.cont = va2[1];
				not.date = va2[2];
				noticeList.Add(not);
			}
				
			MakeList();
			
		}
		else
		{
			Debug.Log(www.error);

		}
		
	}
	
	IEnumerator ReadNoticeText(string code)
	{
		// The notice code goes into the seqn query value without escaping.
		string url = string.Format("{0}?seqn={1}",WWWLocated.Instance.noticeText,code);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
			
		if (www.error == null)
		{
			string[] temp = { "@#" };
			string[] va = www.text.Split(temp, System.StringSplitOptions.None);
			
		    // The first "@#" piece is the body. A second piece, if present, is the image address;
		    // otherwise imgURL is emptied so LobbyNotice2 skips the download.
		    LobbyNotice2.content = va[0];
			
			LobbyNotice2.imgURL = va.Length >= 2 ? va[1] : string.Empty;
			
		}LobbyCombine.combineAttr = CombineAttr.NoticeCont;
				
		if(WWWLocated.Instance.gameType==1)
			yield return Application.LoadLevelAsync("TLobbyCombine");
		else
			yield return Application.LoadLevelAsync("LobbyCombine");
	}


	

}
