/*
 * Watches the shared ClientSession from OnGUI and, the first time it reports an error, loads the
 * NetError scene asynchronously. While windowOpen2 is set, it also dims the whole screen and draws
 * a centred modal window with a fixed message and a confirm button that quits the application.
 */
using System.Collections;
using UnityEngine;


public class DisConnectUI : MonoBehaviour
{
	public GUISkin skin;

	private bool windowOpen2;

	private Rect windowRect2;

	/// <summary>
	/// Shared by OnGUI and CreateErrorWindow: whichever sets it first stops the other from starting
	/// its coroutine.
	/// </summary>
	private bool start;

	public DisConnectUI()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (ClientSession.Instance.GetError() && !this.start)
		{
			base.StartCoroutine(this.NextStage());
			this.start = true;
		}
		if (this.windowOpen2)
		{
			GUI.Box(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty);
			int width = 500;
			int height = 400;
			// Centres the 500x400 window; on a 1280x768 screen its corner is (390, 184). The rect
			// is rebuilt every frame, so whatever GUI.Window returns is replaced on the next call.
			this.windowRect2 = new Rect((float)(Screen.width / 2 - width / 2), (float)(Screen.height / 2 - height / 2), (float)width, (float)height);
			this.windowRect2 = GUI.Window(1, this.windowRect2, new GUI.WindowFunction(this.CreateErrorWindow), string.Empty);
		}
	}

	private IEnumerator NextStage()
	{
		yield return Application.LoadLevelAsync("NetError");
	}

	private void CreateErrorWindow(int windowID)
	{
		int depth = GUI.depth;
		GUI.depth = -100;
		GUIStyle gUIStyle = this.skin.FindStyle("MidText");
		string str = "네트웍 상태가 좋지않아\n서버와의 접속이 끊겼습니다..\n재접속 해주십시요..";
		float top = 40f;
		GUI.Label(new Rect(20f, top + 40f, this.windowRect2.width - 20f, 80f), str, gUIStyle);
		gUIStyle = this.skin.FindStyle("BigButton");
		int centerX = (int)this.windowRect2.width / 2;
		int buttonY = (int)this.windowRect2.height - 100;
		// centerX - 70 with a width of 140 centres the button horizontally, 100 pixels above the
		// window's bottom edge.
		if (GUI.Button(new Rect((float)(centerX - 70), (float)buttonY, 140f, 60f), "확인", gUIStyle))
		{
			Application.Quit();
		}
		GUI.depth = depth;
		if (!this.start)
		{
			base.StartCoroutine(this.QuitMsg());
			this.start = true;
		}
	}

	private IEnumerator QuitMsg()
	{
		yield return new WaitForSeconds(3f);
		Application.Quit();
	}
}
