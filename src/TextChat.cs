/*
 * Shows a scrolling chat log whose lines are copies of a text prefab parented under a content
 * transform. Sending happens through an immediate-mode text field and button drawn over a UI
 * Image's screen area. Update adds fixed sample lines on the A and S keys and removes the oldest
 * line on D. Each added line starts SetScroll, which trims the oldest line and then resets the
 * scrollbar. OnGUI sends non-empty field text through AddString with newlines turned into spaces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TextChat : MonoBehaviour
{
    public GUISkin chatSkin;

    string chatText = string.Empty;

    public GameObject textPref;
    public Transform contents;
    public Scrollbar scrollBar;
    public Image chatBox;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While the chat field holds the keyboard, the letters typed are the field's, not these keys.
        if (GUIUtility.keyboardControl != 0) return;

        if (Input.GetKeyDown(KeyCode.A))
        {
            GameObject text = Instantiate(textPref);
            text.transform.parent = contents;
            text.GetComponent<Text>().text = "테스터A : 조선·해운업 구조조정 지원과 일자리 창출 등을 위한 11조 원 규모의 2016년 추가경정예산안이 1일 국회 예산결산특별위원회 전체회의를 통과했다. 추경안은 이날 오후 본회의에서 최종 의결될 예정이었으나 본회의 파행으로 국회 통과가 불투명해졌다.";

            StartCoroutine(SetScroll());
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            GameObject text = Instantiate(textPref);
            text.transform.parent = contents;
            text.GetComponent<Text>().text = "테스터B : 예결위를 통과한 추경안은 정부안에서 4,654억 원이 감액되고 3,600억 원이 증액되며 전체 규모는 1,054억 원이 순감됐다. 정부는 감액된 예산으로 국채를 상환할 계획이다.";

            StartCoroutine(SetScroll());
        }

        if (Input.GetKeyDown(KeyCode.D) && contents.childCount > 0)
        {
            // With no line left there is nothing to remove (GetChild(0) would throw).
            Transform child = contents.GetChild(0);
            DestroyImmediate(child.gameObject);
        }
    }

    /// <summary>
    /// The check runs synchronously before the first yield, right after the caller adds a line, so
    /// each add removes at most one: 40 lines plus a new one makes 41, then the oldest goes and 40
    /// remain.
    /// </summary>
    IEnumerator SetScroll()
    {
        //상단 시작이 child=0이라 디비쿡

        if (contents.childCount > 40)
        {
            Transform child = contents.GetChild(0);
            // DestroyImmediate takes the child out at once, so childCount drops before the next
            // line arrives; a deferred Destroy would leave it counted until frame end.
            DestroyImmediate(child.gameObject);
        }

        yield return new WaitForSeconds(0.1f);
        scrollBar.value = 0;
    }


    void AddString(Color col, string id, string str)
    {
        GameObject text = Instantiate(textPref);
        text.transform.parent = contents;
        // The sender id and the message are joined by a colon, e.g. "테스터:hello".
        text.GetComponent<Text>().text = string.Format("{0}:{1}", id, str);
        text.GetComponent<Text>().color = col;

        StartCoroutine(SetScroll());
    }

    void AddString(Color col, string str)
    {
        GameObject text = Instantiate(textPref);
        text.transform.parent = contents;
        text.GetComponent<Text>().text = str;
        text.GetComponent<Text>().color = col;

        StartCoroutine(SetScroll());
    }

    void OnGUI()
    {
        GUIStyle style = chatSkin.FindStyle("ChatTextField");

        GUI.skin.settings.cursorColor = Color.black;
        Rect box = RectTransformToScreenSpace(chatBox.GetComponent<RectTransform>());
        // The field accepts at most 100 characters.
        chatText = GUI.TextField(box, chatText, 100, style);

        Rect sendbtn = new Rect(box.x + box.width + 5f , box.y , 40 , box.height);

        // A released Return key sends just like the button; the length check below keeps empty
        // presses from adding blank lines.
        if (GUI.Button(sendbtn, "보냄")
         || Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return
            )
        {
            if (chatText.Length > 0)
            {
                string _str = chatText.Replace("\n", " ");

                //채팅창에 스트링을 넣어준다.
                AddString(Color.black, "테스터", _str);
                chatText = string.Empty;
            }
        }
    }

    /// <summary>
    /// GUI coordinates start at the top-left, so y is flipped against Screen.height, and the rect
    /// is enlarged by lossyScale around its centre. Example: width 100 at scale 2 gives size 200
    /// and x = pos.x − 50 − 50 = pos.x − 100, the scaled left edge.
    /// </summary>
    Rect RectTransformToScreenSpace(RectTransform transform)
    {
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        Vector2 smallsize = transform.rect.size;

        float x = transform.position.x - (size.x-smallsize.x)/2;
        float y = transform.position.y + (size.y - smallsize.y) / 2;

        //좌측 위를 0,0으로 할려면
        return new Rect(x-(transform.rect.width/2), Screen.height - y - (transform.rect.height/2), size.x, size.y);
    }
}
