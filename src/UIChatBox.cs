/*
 * Shows the latest server chat entries in a three-row ticker, and pops up a three-second notice
 * for flagged entries from other players. Entries come from point-chat packets through ReadPacket,
 * or from the HTTP polling coroutine GetMessenger. Both feed the two-string AddChat, which shifts
 * rows in the shared chatMsg list. OnGUI draws that list every frame over the screen area of a UI
 * RectTransform. Start must fill chatMsg before anything indexes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Inherits from TCPPacket, so ReadPacket is the entry point for protocol packets.
/// </summary>
public class UIChatBox : TCPPacket {
  /// <summary>
  /// One ticker row: str1 is the green label and str2 the cyan text. A leading '@' in str2 selects
  /// the second game-type icon.
  /// </summary>
  public class ChatData
  {
    public string str1;
    public string str2;
  }
  /// <summary>
  /// Cursor sent with each poll. It is replaced by the first '|' field of any non-empty response.
  /// </summary>
  string lastId = string.Empty;
  public RectTransform rectTransform;
  public GUISkin guiSkin;
  Vector2 scrollView = Vector2.zero;
  List<string> messages = new List<string>();
  List<ChatData> chatMsg = new List<ChatData>();
  /// <summary>
  /// Row count: Start creates this many rows, AddChat shifts across them, and OnGUI draws them 22
  /// px apart.
  /// </summary>
  int lineTot = 3;

  public YUIChatBox chatBox;

  public FruitsImgPack fruitsImgPack;
  public GameObject popupPanel;
  public Text[] popupText;
  public Image popupImg;
  public Texture[] gameTypeImg;
  
  private float timer = 0;
  /// <summary>
  /// Kept so that a new popup can stop the previous hide timer, which would otherwise close the
  /// newer popup early.
  /// </summary>
  Coroutine popupRout;

  ReadPackets rPackets = new ReadPackets();

  /// <summary>
  /// Rows start with an empty str1, and OnGUI skips such rows, so the ticker begins blank.
  /// </summary>
  void Start()
  {
    for (int i = 0; i < lineTot; i++)
    {
      ChatData data = new ChatData();
      data.str1 = string.Empty;
      data.str2 = string.Empty;
      chatMsg.Add(data);
    }
  }

  /// <summary>
  /// Returns the part before the first '\0', for example "Kim\0\0" becomes "Kim". A string with no
  /// '\0' comes back whole.
  /// </summary>
  string FixString(string istr)
  {
    string rstr = string.Empty;
    int length = 0;
    for (int i = 0; i < istr.Length; i++)
    {
      if (istr[i] == '\0')
      {
        break;
      }
      else
      {
        length++;
      }
    }

    rstr = istr.Substring(0, length);
    return rstr;
  }

  /// <summary>
  /// Only MSG_POINT_CHAT_NTF is handled; any other protocol is only logged.
  /// </summary>
  public override void ReadPacket(uint protocol, byte[] packet, uint length)
  {
    Debug.Log("chat protocol:" + protocol);
    switch (protocol)
    {
      case (int)Protocol.MSG_POINT_CHAT_NTF:
        S_MSG_POINT_CHAT_NTF chat;
        chat = rPackets.READ_MSG_POINT_CHAT_NTF(packet);
        string rNickName, mNickName;
        rNickName = FixString(chat.nickName);
        mNickName = FixString(MyInfo.Instance.nickName);
        // For a popup entry, a sender nickname equal to ours (after trimming) adds nothing at all,
        // neither a popup nor a ticker row.
        if ((chat.isPopup == 1) && (popupPanel != null))
        {
          if (rNickName != mNickName)
          {
            popupPanel.SetActive(true);
            popupText[0].text = chat.roomNo + " " + rNickName + "님 ";
            popupText[1].text = chat.pointInfo;

            // Segments of 20 and above reuse the same sprites, for example 23 maps to index 3.
            int inum = chat.popupImageSeg;
            if (inum >= 20)
            {
              inum = inum - 20;
            }

            popupImg.sprite = fruitsImgPack.fruitsImgs[inum];
            if (popupRout != null)
              StopCoroutine(popupRout);
            popupRout = StartCoroutine(StepPopupWait());

            AddChat(chat.roomNo + "번방", chat.pointInfo);
          }
        }
        else
        {
          AddChat(chat.roomNo + "번방", chat.pointInfo);
        }
        break;
    }
  }

  void Update()
  {
  }
  /// <summary>
  /// Expects "lastId|row|row…", each row being "label$text$popupFlag$nickname$imageIndex".
  /// "42|7$500$1$Kim$3" stores "42", adds row ("7","500") and, unless Kim is our nickname, pops up
  /// with sprite 3.
  /// </summary>
  IEnumerator GetMessenger()
  {
    string url = string.Format("{0}?lastId={1}", WWWLocated.Instance.chatting, WWW.EscapeURL(lastId));
    Debug.Log(url);
    WWW www = new WWW(url);
    // Suspends until the request completes; a non-null error skips all processing.
    yield return (www);
    if (www.error == null)
    {
      if (www.text.Length > 0)
      {
        string[] del1 = { "|" }; // 1개면 char형 배열로 해도 됨
        string[] rValarr = www.text.Split(del1, System.StringSplitOptions.None);
        Debug.Log("Chat:" + www.text);
        lastId = rValarr[0];

        for (int i = 1; i < rValarr.Length; i++)
        {
          string[] del2 = { "$" }; // 1개면 char형 배열로 해도 됨
          string[] rValarr1 = rValarr[i].Split(del2, System.StringSplitOptions.None);

          AddChat(rValarr1[0], rValarr1[1]);
          if (rValarr1[2] == "1" && rValarr1[3] != MyInfo.Instance.nickName)
          {
            popupPanel.SetActive(true);
            popupText[0].text = rValarr1[0] + " " + rValarr1[3] + "님 ";
            popupText[1].text = rValarr1[1];

            int inum = System.Convert.ToInt32(rValarr1[4]);
            popupImg.sprite = fruitsImgPack.fruitsImgs[inum];
            if (popupRout != null)
              StopCoroutine(popupRout);
            popupRout = StartCoroutine(StepPopupWait());
          }
        }
      }
    }
  }

  /// <summary>
  /// Hides the popup after three seconds unless popupRout is stopped first.
  /// </summary>
  IEnumerator StepPopupWait()
  {
    yield return new WaitForSeconds(3.0f);
    popupPanel.SetActive(false);
  }

  /// <summary>
  /// Splits on "/" and needs at least two parts, or three for ^charge and ^return. Codes are tested
  /// in order by substring, so the first match wins. The row itself receives val[0] and val[1]
  /// unchanged.
  /// </summary>
  void AddChat(string msg)
  {
    string rstr = string.Empty;
    string[] ds = { "/" };
    string[] val = msg.Split(ds, System.StringSplitOptions.None);

    if (val[1].IndexOf("^1") > -1)
    {
      rstr = "힘내세요";
    }
    else if (val[1].IndexOf("^2") > -1)
    {
      rstr = "최고예요";
    }
    else if (val[1].IndexOf("^3") > -1)
    {
      rstr = "슬퍼요";
    }
    else if (val[1].IndexOf("^4") > -1)
    {
      rstr = "메롱";
    }
    else if (val[1].IndexOf("^5") > -1)
    {
      rstr = "화가난다";
    }
    else if (val[1].IndexOf("^6") > -1)
    {
      rstr = "휴~~";
    }
    else if (val[1].IndexOf("^7") > -1)
    {
      rstr = "쿨쿨";
    }
    else if (val[1].IndexOf("^8") > -1)
    {
      rstr = "하하";
    }
    else if (val[1].IndexOf("^in") > -1)
    {
      rstr = "게임시작!";
    }
    else if (val[1].IndexOf("^charge") > -1)
    {
      rstr = val[2] + "점 충전!";
    }
    else if (val[1].IndexOf("^return") > -1)
    {
      rstr = val[2] + "점 반환!";
    }
    else
    {
      rstr = val[1] + "점 당첨 축하합니다.";
    }

    rstr = val[0] + " : " + rstr;
    AddChat(val[0], val[1]);
  }

  /// <summary>
  /// Drops row 0 and writes the new entry into the last row: [A,B,C] plus D gives [B,C,D]. It
  /// copies strings, so the row objects stay in place.
  /// </summary>
  void AddChat(string str1, string str2)
  {
    for (int i = 1; i < lineTot; i++)
    {
      chatMsg[i - 1].str1 = chatMsg[i].str1;
      chatMsg[i - 1].str2 = chatMsg[i].str2;
    }

    chatMsg[lineTot - 1].str1 = str1;
    chatMsg[lineTot - 1].str2 = str2;
  }

  /// <summary>
  /// Empty rows still advance yPos, so each row keeps a fixed slot.
  /// </summary>
  void OnGUI()
  {
    Rect rect = RectTransformToScreenSpace(rectTransform);
    GUIStyle gs = guiSkin.FindStyle("ChatText2");

    GUI.Box(rect, string.Empty);
    int yPos = (int)rect.y;
    for (int i = 0; i < lineTot; i++)
    {
      ChatData row = chatMsg[i];
      if (row.str1.Length > 0)
      {
        string text = row.str2;
        // A row with a label must have non-empty text, because its first character is read.
        if (row.str2[0] == '@')
        {
          text = row.str2.Substring(1);

          GUI.color = Color.white;
          GUI.DrawTexture(new Rect(rect.x, yPos + 10, 20, 20), gameTypeImg[1]);
        }
        else
        {
          GUI.color = Color.white;
          GUI.DrawTexture(new Rect(rect.x, yPos + 10, 20, 20), gameTypeImg[0]);
        }

        GUI.color = Color.green;
        GUI.Label(new Rect(rect.x + 10, yPos, 65, 30), row.str1, gs);
        GUI.color = Color.cyan;
        GUI.Label(new Rect(rect.x + 65, yPos, 200, 30), text, gs);
      }

      yPos = yPos + 22;
    }
  }

  /// <summary>
  /// Converts to GUI coordinates, which have a top-left origin, treating position as the rect
  /// centre. For a 200x60 rect at scale 1, x = pos.x − 100 and y = Screen.height − pos.y − 30.
  /// </summary>
  Rect RectTransformToScreenSpace(RectTransform transform)
  {
    Vector2 size = transform.rect.size;
    Vector2 size2 = Vector2.Scale(transform.rect.size, transform.lossyScale);
    float x = transform.position.x - (size2.x - size.x) / 2f;
    float y = transform.position.y + (size2.y - size.y) / 2f;
    return new Rect(x - transform.rect.width / 2, Screen.height - y - transform.rect.height / 2, size2.x, size2.y);
  }
}
