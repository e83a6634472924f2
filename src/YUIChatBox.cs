/*
 * Receives chat packets, wraps each message to the measured box width and scrolls it into a fixed
 * window of rows, then draws those rows with IMGUI over a uGUI Image and sends typed lines to the
 * server. ReadPacket and WriteSelf feed AddChatString, which splits text into pieces for AddData;
 * OnGUI sets chatSizeX each frame, which the wrapping depends on. PressChatOpen slides the Image
 * with MovePanel, and chatAction locks the toggle until the slide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class YUIChatBox : TCPPacket {

	public GUISkin GUISkin;

	public Transform topLeft,rightBottom;
	public UnityEngine.UI.Image rectWindow;

	public Sprite[] chatOpenButSpr;
	public UnityEngine.UI.Image chatOpenButImg;

	/// <summary>
	/// div picks the draw colour in OnGUI (1 yellow, 2 red, 3 green, 4 cyan, others white); line is
	/// set only by the two-argument AddChatString and is otherwise 0.
	/// </summary>
	public class ChatData {
		public short div;
		public string str;
		public int	line;
	}
	List<ChatData> chatMsg = new List<ChatData>();
	List<ChatData> logMsg  = new List<ChatData>();
	Vector2 scrollPos  = Vector2.zero;
	Vector2 scrollPos2 = Vector2.zero;
	string chatLine = string.Empty;
	int selection = 0;
	/// <summary>
	/// fsize is the row height in the 1280x800 GUI space; lineTot is the number of rows Start
	/// creates and the row window AddData(div, list) scrolls.
	/// </summary>
	int	fsize         = 24;
	int stringLen = 24;
	int lineTot   = 9;
	int chatSizeX;

	bool chatOpen = false,chatAction=false;

	void Start ()
	{
		// Pre-filling lineTot empty rows lets AddData overwrite fixed indices without growing the
		// list.
		for (int i=0;i<lineTot;i++)
		{
			var dat = new ChatData();
			dat.div = 0;
			dat.str = string.Empty;
			chatMsg.Add(dat);
		}
		MyInfo.Instance.p2pid = 0;
	}

	IEnumerator MovePanel(int what)
	{
		chatAction = true;
		Vector2 spos = Vector2.zero;
		Vector2 epos = Vector2.zero;
		
		// Open slides the panel left to its shown x and close reverses it; for any other game name
		// both ends stay at zero.
		if (what == 1)		// open
		{
			if (WWWLocated.Instance.gameName == GameName.Game_Cherry)
			{
				spos = new Vector2(777f,-80f);	epos = new Vector2(495f,-80f);
			}
			if (WWWLocated.Instance.gameName == GameName.Game_37)
			{
				spos = new Vector2(746,-80f);	epos = new Vector2(456,-80f);
			}
		}
		if (what == 2)		// close
		{
            if (WWWLocated.Instance.gameName == GameName.Game_Cherry)
            {
				spos = new Vector2(495f,-80f);	epos = new Vector2(777f,-80f);
			}
			if (WWWLocated.Instance.gameName == GameName.Game_37)
			{
				spos = new Vector2(456,-80f);	epos = new Vector2(746,-80f);
			}
		}
		
		float timer  = 0f;
		for(;;)
		{
			timer += Time.deltaTime;
			// Lerp clamps t at 1, so the slide takes about one second and ends exactly on epos;
			// the break comes after that final placement.
			Vector2 p = Vector2.Lerp(spos,epos,timer);
			
			rectWindow.GetComponent<RectTransform>().anchoredPosition = p;
			
			if (timer > 1f) break;
			yield return null;
		}
		
		chatAction = false;
	}

	public void PressChatOpen()
	{
		if (chatAction) return;
		// XOR with true flips the flag; sprite 1 shows the open state and sprite 0 the closed
		// state.
		chatOpen = chatOpen ^ true;

		int what = 1;
		
		if (chatOpen) chatOpenButImg.sprite = chatOpenButSpr[1];
		if (!chatOpen) {chatOpenButImg.sprite = chatOpenButSpr[0]; what = 2;}

		StartCoroutine(MovePanel(what));
	}		

	void Update ()
	{
	}

	public void AddLogString(short div,string str)
	{
		ChatData cd = new ChatData();
		cd.div = div;	cd.str = str;
		logMsg.Add(cd);

		// Scroll target is the top of the newest row, e.g. 3 entries at 24 give 72 - 24 = 48.
		int siz = logMsg.Count * fsize;
		
		scrollPos2 = new Vector2(0, siz-fsize);
	}
	public void AddChatString(string str)
	{
		ChatData cd = new ChatData();
		cd.div = 0;
		cd.str = str;
		chatMsg.Add(cd);
	}
	public void AddChatString(short div,string str)
	{
		ChatData cd = new ChatData();
		cd.div = div;
		cd.str = str;

		GUIStyle style = GUISkin.FindStyle("ChatText");
		
		Vector2 vs = style.CalcSize(new GUIContent(str));
		
		int l = 1;
		// Text as wide as the box or wider is counted as two rows.
		if (vs.x >= chatSizeX) l = 2;
		
		cd.line = l;
		chatMsg.Add(cd);

		int siz = 0;
		for (int i = 0;i < chatMsg.Count;i++)
			siz += fsize * chatMsg[i].line;
		
		scrollPos = new Vector2(0, siz - (fsize * l));
	}

	public void AddData(short div,int tot,string str1,string str2)
	{
		int i;
		// Once eight rows exist, scrolls by tot rows inside the first eight; e.g. tot 2 moves rows
		// 2-7 to 0-5 and writes str1 and str2 to rows 6 and 7.
		int ttot = 8;

		if (chatMsg.Count >= ttot)
		{
			for (i = tot;i < ttot;i++)
			{
				chatMsg[i - tot].str 	= chatMsg[i].str;
				chatMsg[i - tot].div = chatMsg[i].div;
			}
			int ii = ttot - tot;
			chatMsg[ii].str 	= str1;
			chatMsg[ii].div = div;
			if (tot == 2)
			{
				chatMsg[ii+1].str 	= str2;
				chatMsg[ii+1].div = div;
			}
		}
		else
		{
			ChatData cd = new ChatData();
			cd.div = div;
			cd.str = str1;
			chatMsg.Add(cd);
			if (tot == 2)
			{
				if (chatMsg.Count >= ttot)
				{
					for (i = tot;i < ttot;i++)
					{
						chatMsg[i - 1].str = chatMsg[i].str;
						chatMsg[i - 1].div = chatMsg[i].div;
					}
					chatMsg[ttot-1].str = str2;
					chatMsg[ttot-1].div = div;
				}
				else
				{
					cd = new ChatData();
					cd.div = div;
					cd.str = str2;
					chatMsg.Add(cd);
				}
			}
		}
	}

	public void AddData(short div,List<string> instr)
	{
		int ttot = lineTot;
		int stot = instr.Count;
		// Example with 9 rows and two pieces: m is 7, rows 2-8 move to 0-6, and the pieces fill
		// rows 7 and 8 at the bottom.
		int m = chatMsg.Count - stot;
		int i;
		
		for (i = stot;i < ttot;i++)
		{
			chatMsg[i - stot].str = chatMsg[i].str;
			chatMsg[i - stot].div = chatMsg[i].div;
		}
		
		for (i = 0;i < stot;i++)
		{
			chatMsg[m + i].str = instr[i];
			chatMsg[m + i].div = div;
        }

    }

    /// <summary>
    /// Wraps by measured width. A piece grows until it renders at chatSizeX - fsize or wider, for
    /// example 376 px when the box is 400 px wide. The character at i then starts the next piece.
    /// Before the first OnGUI measures the box (chatSizeX 0) the text stays one piece.
    /// </summary>
    public void AddChatString(short div, string name, string str)
    {
        string line = name + " : " + str;
        // An empty name leaves the text without the " : " separator, as WriteSelf uses.
        if (name.Length == 0)
            line = str;

		GUIStyle style = GUISkin.FindStyle("ChatText");

        Debug.Log(name + ":" + str);

        List<string> pieces = new List<string>();
        
        int len = 0;
        int istr = 0;
        for (int i = 0; i < line.Length; i++)
        {
            string s = line.Substring(len, i - istr);
            
            Vector2 vs = style.CalcSize(new GUIContent(s));

            if (chatSizeX > 0 && vs.x >= (chatSizeX - fsize))
            {
                len = i; istr = i;
                pieces.Add(s);
            }
        }

        // The tail after the last cut becomes the final piece; an empty line yields no pieces and
        // leaves the rows unchanged.
        if (istr < line.Length)
        {
            string s = line.Substring(len);
            pieces.Add(s);
        }
        

        AddData(div, pieces);
        
    }

	public void ClearLog()
	{
		scrollPos2 = Vector2.zero;
		logMsg.Clear();
	}

	string FixString(string str)
	{
		int siz = str.Length;
		string nstr = str.Substring(0, siz);
		Debug.Log("nstr:" + nstr + "," + str);
		return nstr;
	}
	

	public override void ReadPacket(uint protocol,byte[] packet,uint length)
	{
		switch (protocol)
		{
		case (uint)Protocol.MSG_PT_GAME_CHATALL  :
			S_MSG_PT_GAME_CHATALL rpsa = rpacket.READ_MSG_PT_GAME_CHATALL(packet);
			string names = FixString(rpsa.who);
			string dams = FixString(rpsa.str);
			int set = 0;
			// A sender name containing the fixed marker gets div 1 (yellow); a notice overrides it
			// with div 3 (green).
			if (rpsa.who.Contains("운영자")) set = 1;
			if (rpsa.notice > 0) set = 3;
			AddChatString((short)set,names, dams);
			break;
		case (uint)Protocol.MSG_PT_GAME_CHAT_USER  :
			S_MSG_PT_GAME_CHAT_USER rpsu = rpacket.READ_MSG_PT_GAME_CHAT_USER(packet);
			string names1 = FixString(rpsu.who);
			string dams1 = FixString(rpsu.str);
			int set1 = 0;
			AddChatString((short)set1,names1, dams1);
			break;
		case (uint)Protocol.MSG_PT_GAME_CHAT2 :
			S_MSG_PT_GAME_CHAT2 rpsa2 = rpacket.READ_MSG_PT_GAME_CHAT2(packet);
			// This variant is shown only when flag is positive and the local manager level is
			// below 2.
			if (rpsa2.flag > 0 && MyInfo.Instance.manager < 2)
			{
				string names2 = FixString(rpsa2.who);
				string dams2 = FixString(rpsa2.str);
				int set2 = 0;
				if (rpsa2.who.Contains("운영자")) set2 = 1;
				if (rpsa2.notice > 0) set2 = 3;
				AddChatString((short)set2,names2, dams2);
			}
			break;
		case (uint)Protocol.MSG_PT_GAME_CHAT_P2PID :
			S_MSG_PT_GAME_CHAT_P2PID rpsap = rpacket.READ_MSG_PT_GAME_CHAT_P2PID(packet);
			// The stored id is sent with each outgoing chat line in OnGUI.
			MyInfo.Instance.p2pid = rpsap.p2pid;
			break;
		}
	}

	void SetGUIFont(ref GUIStyle style,int fontSize,TextAnchor ta,FontStyle fstyle)
	{
		style.fontSize = fontSize;
		style.alignment = ta;
		style.fontStyle = fstyle;
	}

	void OnGUI()
	{

        // 화면이 변경되어도 UI를 맞추기 위해 그 사이즈(여기서는 1280x800)를 기준으로 화면을 재설정한다
        GUI.skin = GUISkin;
        var defaultMatrix = GUI.matrix;

        // The scale maps the 1280x800 layout to the real screen; the box rect is then divided back
        // into that layout, e.g. x 960 on a 1920-wide screen becomes 640.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1280f, Screen.height / 800f, 1)); 
        Rect cv = RectTransformToScreenSpace(rectWindow.GetComponent<RectTransform>());

        cv.x = (cv.x * 1280) / Screen.width;
        cv.y = (cv.y * 800) / Screen.height;
        cv.width = (cv.width * 1280) / Screen.width;
        cv.height = (cv.height * 800) / Screen.height;
        

        Vector2 pos = new Vector2(cv.x, cv.y);

		int x = 0;
		int y = 0;
		int width  = (int)cv.width;
		int height =  (int)cv.height;

		// Refreshed every frame so line wrapping tracks the current box width.
		chatSizeX = width;

        // The extra 120 below the box holds the input field and send button.
        GUI.BeginGroup(new Rect(pos.x, pos.y, width, height + 120));

        GUI.Box (new Rect (x, y, width, height), string.Empty);

 		var style = GUI.skin.GetStyle("ChatText");

		SetGUIFont(ref style,20,TextAnchor.MiddleLeft,FontStyle.Normal);

		int siz = 0;
		for (int i = 0;i < chatMsg.Count;i++)
			siz += chatMsg[i].line * fsize;
		
		
		if (siz < height) siz = height;
		
		if (selection == 0)		// 채팅
		{
			int ypos = 0;
			foreach (ChatData value in chatMsg)
			{
				GUI.color = Color.white;
				if (value.div == 1) GUI.color = Color.yellow;
				if (value.div == 2) GUI.color = Color.red;
				if (value.div == 3) GUI.color = Color.green;
				if (value.div == 4) GUI.color = Color.cyan;

				int _x = 2;
				GUI.Label(new Rect(_x,ypos+2,width,fsize),value.str,style);
				ypos+=fsize;
			}
		}
		else				// 로그
		{
			int ypos = 0;
			foreach (ChatData value in logMsg)
			{
				GUI.color = Color.white;
				if (value.div == 1) GUI.color = Color.yellow;
				if (value.div == 2) GUI.color = Color.red;
				if (value.div == 3) GUI.color = Color.green;
				if (value.div == 4) GUI.color = Color.cyan;

				int _x = 2;
				// Log labels get two rows of height while advancing one row.
				GUI.Label(new Rect(_x,ypos+2,width,fsize*2),value.str,style);
				ypos+=fsize;
			}
		}

		GUI.color = Color.white;
		GUI.skin.settings.cursorColor = Color.white;
		chatLine = GUI.TextField(new Rect(x+2, y + height + 6, width - 60, 32), chatLine, 50);
		style = GUI.skin.GetStyle("ChatButton");
		
		// Sends on the button or on a Return key-up; empty text is not sent, and with chat
		// disabled a local notice is posted instead.
		if (GUI.Button(new Rect( x + width - 58, y + height + 3, 60, 40), string.Empty,style)|| (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return))
		{
			if (chatLine.Length > 0)
			{
				if (MyInfo.Instance.chatEnable)
				{
					NStream res =  WritePackets.WRITE_MSG_PT_GAME_CHAT_USER(MyInfo.Instance.nickName,chatLine,(short)MyInfo.Instance.manager,(short)MyInfo.Instance.channel,(short)GameInfo.Instance.roomNum,(short)MyInfo.Instance.p2pid);
					ClientSession.Instance.WritePacket ((uint)Protocol.MSG_PT_GAME_CHAT_USER, res.Packets, res.PacketSize);
				}
				else AddChatString(0,MyInfo.Instance.nickName,"본 회원은 채팅불가 합니다.");
			}
			chatLine = string.Empty;
			selection = 0;
		}

        GUI.EndGroup();

        GUI.matrix = defaultMatrix;

    }
	
	Rect RectTransformToScreenSpace(RectTransform transform)
	{
		Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
		
		// Position is shifted by half the growth from lossyScale, then by half the unscaled rect,
		// and y is flipped with Screen.height because IMGUI y runs downward.
		float x = transform.position.x - (size.x - transform.rect.size.x) * 0.5f;
		float y = transform.position.y + (size.y - transform.rect.size.y) * 0.5f;
		
		var newrc  = new Rect(x - transform.rect.width/2f, Screen.height - y - transform.rect.height/2f, size.x, size.y);
		
		return newrc;
	}
	

	public void WriteMsg(string str)
	{
	}

	public void WriteSelf(short div,string str)
	{
		// Posts a local line with no name prefix; it is not sent to the server.
		AddChatString(div,string.Empty,str);
	}
}
