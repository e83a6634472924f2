/*
 * Lets the user write a question with a title and body and posts it to the server. OnGUI draws
 * IMGUI text areas over the screen area of two RectTransforms and keeps their text in private
 * strings. PressWrite checks those strings and starts the upload coroutine. On reply "1" the scene
 * goes back to the list; on another reply an alert is shown. Any failure text, from the alert or
 * the network, is then sent to an error-log URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LobbyQnAWrite : MonoBehaviour {
	public GUISkin guiSkin;
	public RectTransform titleInput;
	public RectTransform contInput;
	public LobbyAlertDlg alertDlg;

	private string titleStr = string.Empty;
	private string contStr = string.Empty;
	private Vector2 scrollPos = Vector2.zero;

	// Use this for initialization
	void Start () {
		UUIRootWindow.Instance.InitRootUICanvas("Canvas");
	}

	public void SetTitleStr(string s)
	{
		titleStr = s;
	}
	public void SetContentStr(string s)
	{
		contStr = s;
	}

	/// <summary>
	/// Runs on every GUI event; each TextArea returns the edited text, which is stored back so
	/// edits persist between frames.
	/// </summary>
	void OnGUI()
	{
		GUIStyle inputStyle = guiSkin.FindStyle("InputConsole");
		GUI.skin.settings.cursorColor = Color.black;

		GUI.skin = guiSkin;
		GUI.skin.settings.cursorColor = Color.black;
		Rect rect = RectTransformToScreenSpace(titleInput);
		titleStr = GUI.TextArea(rect, titleStr);
		rect = RectTransformToScreenSpace(contInput);
		GUI.skin = guiSkin;
		GUI.skin.settings.cursorColor = Color.black;
		contStr = GUI.TextArea(rect, contStr);
	}

	/// <summary>
	/// Scales the rect by lossyScale and flips y for IMGUI; e.g. a 100x40 rect, scale 2, position
	/// (300,200), screen height 800 gives sizes (200,80), x=250, y=220, and Rect(200, 560, 200,
	/// 80).
	/// </summary>
	Rect RectTransformToScreenSpace(RectTransform transform)
	{
		Vector2 size = transform.rect.size;
		Vector2 sizes = Vector2.Scale(transform.rect.size, transform.lossyScale);
		float x = transform.position.x - (sizes.x-size.x)/2;
		float y = transform.position.y + (sizes.y-size.y)/2;
		return new Rect(x-transform.rect.width/2, Screen.height - y - (transform.rect.height/2), sizes.x, sizes.y);
	}

	public void PressGoPrev()
	{
		LobbyCombine.combineAttr = CombineAttr.QnAList;
		if (WWWLocated.Instance.gameType == 1)
		{
			StartCoroutine(NextLevel("TLobbyCombine"));
		}
		else
		{
			StartCoroutine(NextLevel("LobbyCombine"));
		}
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}

	public void PressWrite()
	{
		// An empty title or body returns without any alert, so nothing is sent.
		if (titleStr.Length == 0)
			return;
		if (contStr.Length == 0)
			return;

		StartCoroutine(QnAWrite());
	}

	IEnumerator QnAWrite()
	{
		string writeUrl = string.Empty;
		// Title and body are URL-escaped so spaces and non-ASCII text survive in the query string.
		writeUrl = string.Format("{0}?user_id={1}&subject={2}&contents={3}",
			WWWLocated.Instance.qnaWrite, MyInfo.Instance.userID, WWW.EscapeURL(titleStr), WWW.EscapeURL(contStr));
		Debug.Log(writeUrl);
		WWW www = new WWW(writeUrl);
		yield return www;
		string errorStr = string.Empty;
		if(www.error == null){
			// Only the exact reply "1" counts as success.
			if (www.text == "1")
			{
				PressGoPrev();
			}
			else
			{
				alertDlg.contText.text = "글 작성에 실패하셨습니다. 다시 시도해 주세요";
				alertDlg.WindowOpen();
				errorStr = alertDlg.contText.text;
			}
		}else {
			errorStr = www.error;
		}

		// errorStr is set both for a network error and for a reply other than "1", so both cases
		// reach the error log.
		if (errorStr.Length > 0)
		{
			string url = string.Format("{0}?func={1}&str={2}", WWWLocated.Instance.errorLog, "LobbyWriteMsg", WWW.EscapeURL(errorStr));
			www = new WWW(url);
			yield return www;
		}
	}
}
