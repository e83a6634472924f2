/*
 * Shows a paged list of the player's support questions and lets the player open, write or delete
 * one. It also polls the server every ten seconds for whether an unanswered question is pending.
 * ReadQnA fetches a page into contents, and CreateList turns it into rows whose object names
 * encode the list position and the server id; ViewOpen and DeleteQnA read those names back.
 * writeEnable, set by ReadQnAStatus, gates PressWrite and PressAccount. Opening and writing go
 * through LobbyCombine with a combineAttr value, and gameType 1 selects the T-prefixed scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One question as parsed by ReadQnA. number is its 1-based position in the page reply, iNumber is
/// the server id used for deletion, reple is the answer text, and state depends on whether reple is
/// empty.
/// </summary>
public class QnAContent
{
	public int number;
	public string title;
	public string state;
	public string date;
	public string content;
	public string reple;
	public int iNumber;
}

public class LobbyQnAList : MonoBehaviour {
		
	public GameObject	itemPref;
	public Transform	root;
	public Text			pageText;
	public LobbyAlertDlg	alertDlg;
	
	/// <summary>
	/// press blocks a second ViewOpen while one is waiting; timer adds up seconds toward the next
	/// status poll.
	/// </summary>
	bool press = false;
	float	timer = 0.0f;
	
	int		page = 1;
	
	string		delName = string.Empty;
	bool writeEnable = true;
	
	List<QnAContent>	contents = new List<QnAContent>();
	List<GameObject>	lists = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");
		page = 1;
		contents.Clear();
		StartCoroutine(ReadQnA());

	}

	void Test()
	{
		{		QnAContent qq = new QnAContent();
		qq.number = 11;
		qq.title = "꺼저랴 병신아";
		qq.state = "N";
		qq.date = "2016-01-01 12:00:00";
		contents.Add(qq);
		}
		{
		QnAContent qq = new QnAContent();
		qq.number = 12;
		qq.title = "어설픈놈아";
		qq.state = "N";
		qq.date = "2016-01-01 12:00:00";
		contents.Add(qq);
		}
		{
		QnAContent qq = new QnAContent();
		qq.number = 12;
		qq.title = "지랄도 색깔있다";
		qq.state = "N";
		qq.date = "2016-01-01 12:00:00";
		contents.Add(qq);
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Polls every 10 seconds of frame time and resets the timer after each poll. ReadQnA also
		// polls after each page load.
		timer += Time.deltaTime;
		if(timer > 10.0f)
		{
			StartCoroutine(ReadQnAStatus());
			timer = 0.0f;
		}
	}
	
	public void PagePre()
	{
		// page never drops below 1, yet PagePre still reloads when already on page 1. PageNext has
		// no upper bound.
		if(page > 1)
			page--;
		contents.Clear();
		
		for(int i= 0; i<lists.Count;i++)
		{
			DestroyImmediate(lists[i]);
		}
		lists.Clear();
		
		StartCoroutine(ReadQnA());
		
		// The label updates at once, before ReadQnA's reply arrives.
		pageText.text = page.ToString();
	}
	
	public void PageNext()
	{
		page++;
		contents.Clear();
		
		for(int i= 0; i<lists.Count;i++)
		{
			DestroyImmediate(lists[i]);
		}
		lists.Clear();
		
		StartCoroutine(ReadQnA());
		
		pageText.text = page.ToString();
	}
	
	void CreateList()
	{
		float x = 42.0f;
		float y = 76.0f;
		for (int i = 0; i < contents.Count; i++)
		{
			GameObject go = Instantiate(itemPref);
			// Names take the form position_serverId, so "3_57" is the third item with id 57.
			// ViewOpen uses the part before '_' and DeleteQnA the part after it.
			go.name = contents[i].number.ToString() + "_" + contents[i].iNumber;
			RectTransform trans = go.GetComponent<RectTransform>();
			trans.parent = root;
			
			trans.anchoredPosition = new Vector2(x,y);
			trans.localScale = new Vector3(1f,1f,1f);
			
			SetContent(contents[i], go);
			
			Transform trans2 = go.transform.FindChild("Button");
			
			Button but = trans2.GetComponent<Button>();
			but.onClick.AddListener(() => {
				PressViewOpen(go);
			});
			trans2 = go.transform.FindChild("ButtonDel");
			but = trans2.GetComponent<Button>();
			but.onClick.AddListener(() => {
				PressDelete(go);
			});
			
			lists.Add(go);
			
			y -= 60.0f;
			
			// The loop breaks after index 9, so at most ten rows are built per page.
			if(i>8)
				break;
		}
	}
	
	void SetContent(QnAContent cont, GameObject go)
	{
		Transform trans = go.transform.FindChild("Rep");
		trans.GetComponent<Text>().text = cont.state;
		trans = go.transform.FindChild("Date");
		trans.GetComponent<Text>().text = cont.date;
		trans = go.transform.FindChild("Button");
		trans = trans.FindChild("Text");
		
		// Titles store spaces as "%^", which are turned back into spaces for display.
		trans.GetComponent<Text>().text = cont.title.Replace("%^", " ");
		
		
	}
	
	void PressViewOpen(GameObject go)
	{
		StartCoroutine(ViewOpen(go));
	}
	
	public void PressWrite()
	{
		if(!writeEnable)
		{
			alertDlg.contText.text = "미답변 글이 있습니다. 답변이 완료될 동안 글 작성이 제한됩니다.";
			alertDlg.WindowOpen();
			return;
		}
		LobbyCombine.combineAttr = CombineAttr.QnAWrite;
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyCombine"));
		else
			StartCoroutine(NextLevel("LobbyCombine"));
	}
	
	public void PressGoLobby()
	{
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyMain"));
		else
			StartCoroutine(NextLevel("LobbyMain"));
	}
	
	
	public void PressAccount()
	{
		if(!writeEnable)
		{
			alertDlg.contText.text = "미답변 글이 있습니다. 답변이 완료될 동안 글 작성이 제한됩니다.";
			alertDlg.WindowOpen();
			return;
		}
		// Posts a fixed subject and body without leaving the scene; on success QnAWrite reloads
		// page 1.
		StartCoroutine(QnAWrite("계좌문의합니다.","계좌문의"));
		
	}
	
	public void PressDelete(GameObject go)
	{
		delName = go.name;
		alertDlg.contText.text = "문의 기록을 삭제할까요?";
		alertDlg.buttonType = 1;
		alertDlg.callFunc = this.CallExe;
		alertDlg.WindowOpen();
	}
	
	void CallExe()
	{
		StartCoroutine(DeleteQnA(delName));
	}
	
	IEnumerator QnAWrite(string tstr, string nstr)
	{
		string url = string.Empty;
		
		url = string.Format("{0}?user_id={1}&subject={2}&contents={3}",WWWLocated.Instance.qnaWrite, 
			MyInfo.Instance.userID,
			WWW.EscapeURL(tstr), 
			WWW.EscapeURL(nstr));
			
		
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null)
		{
			for(int i= 0; i<lists.Count;i++)
			{
				DestroyImmediate(lists[i]);
			}
			lists.Clear();
			page = 1;
			contents.Clear();
			StartCoroutine(ReadQnA());
		}
		
	}
	
	IEnumerator NextLevel(string name)
	{

		yield return Application.LoadLevelAsync(name);
	}
	
	IEnumerator ViewOpen(GameObject go)
	{
		// press is set before the 0.6 s wait, so taps during the wait are ignored.
		if(press)
			yield break;
		press = true;
		
		string[] temp2 = { "_" };
		string[] va2 = go.name.Split(temp2, System.StringSplitOptions.None);
		
		yield return new WaitForSeconds(0.6f);
		
		// The position in the name is 1-based, so subtracting 1 gives the contents index: "3_57"
		// reads contents[2].
		int number = System.Convert.ToInt32(va2[0]) - 1;
		Debug.Log("list Num:"+number);
		LobbyQnAView.titleStr = contents[number].title;
		
		LobbyQnAView.contStr = contents[number].content;
		
		LobbyQnAView.repStr = contents[number].reple;
		
		LobbyCombine.combineAttr = CombineAttr.QnAView;
		if(WWWLocated.Instance.gameType==1)
			StartCoroutine(NextLevel("TLobbyCombine"));
		else
			StartCoroutine(NextLevel("LobbyCombine"));
		
		press = false;
	}
	
	IEnumerator ReadQnA()
	{
		string url = string.Format("{0}?user_id={1}&page={2}",WWWLocated.Instance.qnaList,MyInfo.Instance.userID, page);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
			
		if (www.error == null)
		{
			string[] temp = { "@#" };
			string[] va = www.text.Split(temp, System.StringSplitOptions.None);
				
			// Pieces are split on "@#" and the first and last are skipped. Each item is
			// "^^"-separated as title, content, answer, date and id, and number takes the loop
			// index, so the first item is 1.
			for (int i = 1; i < va.Length-1; i++)
			{
				Debug.Log("va:"+va[i]);
				string[] temp2 = { "^^" };
				string[] va2 = va[i].Split(temp2, System.StringSplitOptions.None);
				QnAContent cont = new QnAContent();
				cont.number = i;
				cont.title = va2[0];
				cont.content = va2[1];
				cont.reple = va2[2];
				cont.date = va2[3];
				cont.state = "대기중";
				// An item counts as answered when its answer text is non-empty.
				if(cont.reple.Length > 0)
				cont.state = "완료";
				cont.iNumber = System.Convert.ToInt32(va2[4]);
				contents.Add(cont);
			}
				
			CreateList();
			StartCoroutine(ReadQnAStatus());
		}

	}
	
	IEnumerator ReadQnAStatus()
	{
		//status진행중 or 완료
		string url = string.Format("{0}?user_id={1}",WWWLocated.Instance.qnaListStatus,MyInfo.Instance.userID);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
			
		if (www.error == null)
		{
			Debug.Log(www.text);
			// Only a reply of exactly "0" allows writing, and any other successful reply blocks
			// it. A failed request leaves writeEnable unchanged.
			if(www.text == "0")
				writeEnable = true;
			else
				writeEnable = false;
		}else
		{
			Debug.Log(www.error);
		}
		
	}
	
	IEnumerator DeleteQnA(string name)
	{
		string[] temp2 = { "_" };
		string[] va2 = name.Split(temp2, System.StringSplitOptions.None);
		// Deletion uses the server id after '_', not the list position.
		int inum = System.Convert.ToInt32(va2[1]);
		
		string url = string.Format("{0}?user_id={1}&page={2}&del={3}",WWWLocated.Instance.qnaList,MyInfo.Instance.userID, page,inum);
		Debug.Log(url);
		WWW www = new WWW(url);
		yield return www;
		
		// PagePre steps back one page when above 1 before reloading, so deleting on page 3 reloads
		// page 2.
		PagePre();
	}
}
