/*
 * Keeps a fixed panel of chat lines and draws it with Unity's immediate-mode GUI over the area of
 * a UI Image. AddChatString wraps a message by measured text width, using the panel width that the
 * last OnGUI pass stored in chatSizeX. It then hands the pieces to AddData, which scrolls the
 * panel up. OnGUI scales drawing to a 1280x768 reference space, draws each line with older lines
 * fainter, and adds an input field and a button. Start must run before any message is added,
 * because AddData writes into the slots Start creates.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

namespace MonstersReel {
	public class ColorUIChatBox : TCPPacket {
		/// <summary>
		/// One panel line: divHead colors the name, div colors the text, and tx is the x offset
		/// where the text starts after the name column.
		/// </summary>
		public class ChatData {
			public short divHead;
			public string name=string.Empty;
			public string str=string.Empty;
			public short div;
			public int tx;
		};
		
		public GUISkin GUISkin;
		public Transform topLeft;
		public Transform rightBottom;
		public Image rectWindow;
		int selection;
		int chatSizeX;
		
		protected ReadPackets readPacket = new ReadPackets();
		
		/// <summary>
		/// After Start this holds lineTot slot objects; new lines are copied into their fields
		/// rather than replacing the objects.
		/// </summary>
		List<ChatData> chatMsg = new List<ChatData>();
		List<ChatData> logMsg = new List<ChatData>();
		
		Vector2 scrollPos=Vector2.zero;
		Vector2 scrollPos2=Vector2.zero;
		string chatLine=string.Empty;
		
		int fsize=26;
		int stringLen=24;
		int lineTot=7;
		/// <summary>
		/// Static, so turning it off hides the panel of every instance, since OnGUI checks it
		/// first.
		/// </summary>
		public static bool chatOn=true;
		
		// Use this for initialization
		void Start () {
			for(int i=0;i<lineTot;i++){
				ChatData cData=new ChatData();
				chatMsg.Add(cData);	
			}
		}
		
		/// <summary>
		/// Shifts the older lines up by the number of new lines, then writes the new ones into the
		/// bottom slots. With 7 slots and 2 new lines, slots 2-6 move to 0-4 and the new lines fill
		/// 5 and 6. Start must have filled chatMsg. Of a list longer than lineTot only its last lineTot
		/// entries are shown. An empty list leaves the panel unchanged.
		/// </summary>
		public void AddData(short div,List<ChatData> instr){
			int tot=lineTot;
			int divTot=instr.Count;
			// Slot index for the first new line. With 9 new lines and 7 slots it is -2, so the
			// second loop starts at i=2 and writes instr[2..8] into slots 0..6.
			int startid=chatMsg.Count-divTot;
			for(int i=divTot;i<tot;i++){
				chatMsg[i-divTot].divHead=chatMsg[i].divHead;
				chatMsg[i-divTot].name=chatMsg[i].name;
				chatMsg[i-divTot].str=chatMsg[i].str;
				chatMsg[i-divTot].div=chatMsg[i].div;	
				chatMsg[i-divTot].tx=chatMsg[i].tx;
			}
			
			for(int i=Math.Max(0,-startid);i<divTot;i++){
				chatMsg[startid+i].divHead=instr[i].divHead;
				chatMsg[startid+i].name=instr[i].name;
				chatMsg[startid+i].str=instr[i].str;
				chatMsg[startid+i].div=instr[i].div;	
				chatMsg[startid+i].tx=instr[i].tx;
			}	
		}
		
			
		public void AddChatString(short div,string name,string str){
			string sendStr= str;
			if(name.Length==0){
				sendStr= str;
			}
			
			GUIStyle fontStyle = GUISkin.FindStyle("ChatText");
			// The text column begins tx from the left edge, the same on every line: the width of
			// this fixed string in the ChatText style, plus fsize.
			Vector2 wordSize=fontStyle.CalcSize(new GUIContent("멍청한녀석"));
			int tx=(int)wordSize.x+fsize;
			
			short div2=div;
			// A division of 0 colors the name through GetColor's last branch, while the text keeps
			// div 0 and draws white.
			if(div==0)div2=5;
			
			List<ChatData> chatDiv=new List<ChatData>();
			//cut off name
			string fName=name;
			if(name.Length>8)fName=name.Substring(0,8);
			
			ChatData chatData=new ChatData();
			chatData.divHead=div2;
			chatData.name=fName;
			chatData.tx=tx;
			int startPos=0;
			int preCut=0;
			
			
			// Grows a piece one character at a time from startPos. Once its trimmed width reaches
			// chatSizeX minus fsize and tx, the piece (up to character i-1) becomes a line and the
			// next piece starts at i. With a 400-wide panel and tx of 100, pieces are cut at 274
			// units. Only the first piece carries the name and divHead; later ones have an empty
			// name and divHead 0.
			for(int i=0;i<sendStr.Length;i++){
				string divStr=sendStr.Substring(startPos,i-preCut);			
				string fstr=divStr.Trim();
				
				Vector2 trueSize=fontStyle.CalcSize(new GUIContent(fstr));
				
				if((trueSize.x )>=chatSizeX-(fsize+tx)){
					startPos=i;
					preCut=i;
					chatData.str=fstr;
					chatData.div=div;
					chatDiv.Add(chatData);	
					
					chatData=new ChatData();
					chatData.name=string.Empty;
					chatData.tx=tx;
				}
			}
			
			// The remainder is added only if any is left, so an empty message adds no lines.
			if(preCut<sendStr.Length){
				string divStr2=sendStr.Substring(startPos);
				string fstr=divStr2.Trim();
				chatData.str= fstr;
				chatData.div=div;
				chatDiv.Add(chatData);	
			}
				
			AddData(div,chatDiv);
		}
		
		public void ClearLog(){
			scrollPos2=Vector2.zero;
			logMsg.Clear();
		}
		
		string FixString(string str){
			int len=str.Length;
			string cutStr=str.Substring(0,len);
			Debug.Log("nstr:"+cutStr+","+str);
			return cutStr;
		}
		
		// Update is called once per frame
		void Update () {
			// While the chat field holds the keyboard, the letters typed are the field's, not these keys.
			if(GUIUtility.keyboardControl!=0) return;
			// Keys A and B each add a fixed message under a fixed name with division 0.
			if(Input.GetKeyDown(KeyCode.A)){
				string str="그는 먼저 행사가 열리기 전, 기자들 앞에 섰다. 검은 정장을 차려입고 숙연한 표정으로 기자들을 맞은 윤제문은 이렇게 기자분들 앞에 서서 몸둘 바를 모르겠다.";
				AddChatString(0,"똘이녀석",str);				
			}
			if(Input.GetKeyDown(KeyCode.B)){
				string str="레이커스가 미치 컵첵의 후임으로 랍 펠린카를 앉혔네요.이 사람은 오랫동안 코비의 에이전트를 맡았던 사람입니다. 현재는 제임스 하든, 안드레 이궈달라의 에이전트이기도 하구요.";
				AddChatString(0,"멍청한바람잡이",str);				
			}
		}
		
		public override void ReadPacket(uint protocol,byte[] packet,uint length){
		}
		
		void SetGUIFont(ref GUIStyle style, int fontSize, TextAnchor ta, FontStyle fstyle) {
			style.fontSize = fontSize;
			style.alignment = ta;
			style.fontStyle = fstyle;
		}
	
		/// <summary>
		/// 0 gives white, 1 yellow, 2 red, 3 green, 4 blue (0, 0.5, 1), and any other value (1,
		/// 0.2, 0.3); alpha passes through.
		/// </summary>
		Color GetColor(int div,float alpha){
			if(div==0)
				return new Color(1f,1f,1f,alpha); //흰색
			else if(div==1)
				return new Color(1f,1f,0f,alpha); //노랑 
			else if(div==2)
				return new Color(1f,0f,0f,alpha); //빨강 
			else if(div==3)
				return new Color(0f,1f,0f,alpha); //녹색 
			else if(div==4)
				return new Color(0f,0.5f,1f,alpha); //파랑 
			else
				return new Color(1f,0.2f,0.3f,alpha); //적색 
		}
		
		void OnGUI () {
			if(!chatOn)return;
			
			GUI.skin=GUISkin;
			Matrix4x4 guimatrix = GUI.matrix; 
			// Drawing below is in a 1280x768 reference space that this matrix stretches to the
			// screen.
			GUI.matrix=Matrix4x4.TRS( Vector3.zero, Quaternion.identity, new Vector3( Screen.width / 1280f, Screen.height / 768f, 1) );

			Rect rt=RectTransformToScreenSpace(rectWindow.GetComponent<RectTransform>());
			
			// The window rect is divided back into reference units; on a 2560-wide screen an x of
			// 880 becomes 440.
			rt.x=rt.x*1280/Screen.width;
			rt.y=rt.y*768/Screen.height;
			rt.width=rt.width*1280/Screen.width;
			rt.height=rt.height*768/Screen.height;
			Vector2 pos=new Vector2(rt.x,rt.y);
			
			int sx=0;
			int sy=0;
			
			int width=(int)rt.width;
			int height=(int)rt.height;
			chatSizeX=width;
			
			
			// The group is larger than the window by 200 and 120, so the input field below and the
			// button to the right still fall inside it.
			GUI.BeginGroup(new Rect(pos.x, pos.y, width+200, height+120));
			//content
			GUIStyle chatstyle = GUI.skin.GetStyle("ChatText");
			// GUIStyle is a class, so this changes the skin's ChatText style itself to 20 point.
			SetGUIFont(ref chatstyle,20,TextAnchor.MiddleLeft,FontStyle.Normal);
			
			// Alpha starts at 0.3 for the top, oldest line and rises 0.25 per line, capped at 1:
			// 0.3, 0.55, 0.8, then 1 for the remaining lines.
			float tpos=0.3f;
			int i=0;
			int lineY=0;
			foreach(ChatData cChatData in chatMsg){
				//표기 
				GUI.color=Color.white;
				if(cChatData.name.Length>0){
					GUI.color=GetColor(cChatData.divHead,tpos);
					GUI.Label(new Rect(sx+2,lineY+2,width,fsize),cChatData.name,chatstyle);
					i^=1;
				}
				if(cChatData.str.Length>0){
					GUI.color=GetColor(cChatData.div,tpos);
					GUI.Label(new Rect(sx+cChatData.tx+2,lineY+2,width,fsize),cChatData.str,chatstyle);
					
				}
				
				lineY+=fsize;
				tpos+=0.25f;
				if(tpos>=1)tpos=1;
			}
			//draw textfield
			GUI.color=Color.white; 
			GUI.skin.settings.cursorColor=Color.white;			
			chatLine=GUI.TextField(new Rect(sx+2,sy+height+22,width,40),chatLine,50);
			
			chatstyle = GUI.skin.GetStyle("ChatButton");
			// Clicking the button or releasing Return clears the typed line and selection.
			if(GUI.Button(new Rect(sx + width+6, sy+height+20,100,50),string.Empty, chatstyle) ||  Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return ) {
				chatLine=string.Empty;
				selection=0;
			}
			
			GUI.EndGroup();
			// Restores the matrix saved before drawing, so other OnGUI code is not scaled.
			GUI.matrix = guimatrix; 
		}
		
		/// <summary>
		/// Treats the pivot's world position as screen pixels with the origin at the bottom left.
		/// It returns the rect's top-left in GUI coordinates, whose y runs downward, which is the
		/// true edge when the pivot is centered. A pivot at (640,100) with a 400x200 rect and scale
		/// 1 gives (440, Screen.height-200, 400, 200).
		/// </summary>
		Rect RectTransformToScreenSpace(RectTransform transform) {
			
			Vector2 size = transform.rect.size;
			
			Vector2 scaledSize = Vector2.Scale(transform.rect.size, transform.lossyScale);
			float posx = transform.position.x - ((scaledSize.x - size.x) / 2);
			float posy = transform.position.y + ((scaledSize.y - size.y) / 2);

			return new Rect(posx - (transform.rect.width / 2), Screen.height - posy - (transform.rect.height / 2), scaledSize.x, scaledSize.y);
		}	
		
		public void WriteMsg(string str){
		}
	}
}
