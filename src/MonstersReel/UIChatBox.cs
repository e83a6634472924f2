/*
 * Draws a three-line chat box with immediate-mode GUI over the screen area of a RectTransform.
 * Each line shows two strings side by side, in green and cyan. AddChat scrolls the lines up and
 * writes the new pair at the bottom, and ReadPacket ignores packets.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MonstersReel
{
	public class UIChatBox : TCPPacket{

		public RectTransform rectTransform;
		public GUISkin guiSkin;

		private List<ChatData> chatMsg = new List<ChatData>();
		/// <summary>
		/// Start must create lineTot entries before OnGUI or AddChat index them.
		/// </summary>
		private int lineTot = 3;
		private ReadPackets rPackets = new ReadPackets ();

		public class ChatData
		{
			public string str1;
			public string str2;
		};


		void Start ()
		{
			for (int i=0; i<lineTot; i++) {
				var chat1 = new ChatData();
				chat1.str1 = string.Empty;
				chat1.str2 = string.Empty;
				chatMsg.Add(chat1);
			}
		}

		/// <summary>
		/// Cuts the string at the first NUL character. For example, "ab\0\0" gives "ab", and a
		/// string without NUL comes back whole.
		/// </summary>
		string FixString(string istr)
		{
			string convertstr = string.Empty;
			int len = 0;
			for (int i=0; i < istr.Length; ++i) 
			{
				if (istr[i]==0)
				{
					break;
				}
				++len;
			}
			
			convertstr = istr.Substring(0,len);
			
			return convertstr;
		}

		public override void ReadPacket (uint protocol, byte[] packet, uint length)
		{}

		// Update is called once per frame
		void Update () {

		}

		void AddChat(string str1, string str2)
		{
			for (int j=1; j<lineTot; ++j) 
			{
				chatMsg[j-1].str1 = chatMsg[j].str1;
				chatMsg[j-1].str2 = chatMsg[j].str2;
			}

			chatMsg [lineTot - 1].str1 = str1;
			chatMsg [lineTot - 1].str2 = str2;
		}

		void OnGUI()
		{
			var userlocationRect = RectTransformToScreenSpace(rectTransform);

			GUIStyle fontStyle = guiSkin.FindStyle ("ChatText");


			GUI.Box (userlocationRect, string.Empty);

			// The first line sits 15 pixels below the box top, and each later line is 22 pixels
			// lower.
			int lineY = (int)userlocationRect.y;

			for(int i=0; i<lineTot; ++i)
			{
				ChatData chat1 =  chatMsg[i];

				GUI.color = Color.green;
				GUI.Label (new Rect (20+userlocationRect.x, lineY+15, 155, 30), chat1.str1, fontStyle);

				GUI.color = Color.cyan;
				GUI.Label (new Rect (20+userlocationRect.x+155, lineY+15, 100, 30), chat1.str2, fontStyle);

				lineY+=22;
			}
		}

		/// <summary>
		/// Converts world position to a GUI rect with a top-left origin, hence Screen.height minus
		/// y. For example, at scale 1, a 200×100 rect at (400,300) on a 600-high screen gives x
		/// 300, y 250 and size 200×100.
		/// </summary>
		Rect RectTransformToScreenSpace(RectTransform transform)
		{
			Vector2 size = transform.rect.size;
			var scaledSize = Vector2.Scale (transform.rect.size, transform.lossyScale);
			float posX = transform.position.x - (scaledSize.x - size.x) / 2;
			float posY = transform.position.y + (scaledSize.y - size.y) / 2;  
			return new Rect (posX - transform.rect.width/2, Screen.height-posY - transform.rect.height/2, scaledSize.x, scaledSize.y);
		}
	};
}
