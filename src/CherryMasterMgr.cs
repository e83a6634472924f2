/*
 * Polls shared game state each frame for the machine screen. Every half second it copies the
 * Cherry2 and Bell abandon counters from SpinCodePack into their texts, starts a blink once an
 * eventOn flag is raised, and shows a pending notice from MyInfo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CherryMasterMgr : MonoBehaviour 
{
	public Text cherryEventCountText;
	public Text bellEventCountText;

	public UIExitPanel exitPanel;

	public GameObject noticeMsgPanel;
	public Text noticeMsgText;

	/// <summary>
	/// Starts above the 0.5 s threshold so the counters are drawn on the first frame.
	/// </summary>
	float timer = 3.0f;

	void Start () 
	{
	
	}

	void Update () 
	{
		timer += Time.deltaTime;
		if(timer > 0.5f)
		{
			timer = 0.0f;

			int c2 = SpinCodePack.Instance.abandonEvent[ (int)SpinIndex.Spin_Cherry2 ];
			int bell = SpinCodePack.Instance.abandonEvent[ (int)SpinIndex.Spin_Bell ];

			// A zero counter is shown as that event's maximum count instead.
			if(c2 == 0) c2 = SpinCodePack.Instance.eventAbandonMaxCount[ (int)SpinIndex.Spin_Cherry2 ];
			if(bell == 0) bell = SpinCodePack.Instance.eventAbandonMaxCount[ (int)SpinIndex.Spin_Bell ];

			cherryEventCountText.text = c2.ToString();
			bellEventCountText.text = bell.ToString();
		}

		if( SpinCodePack.Instance.eventOn[ (int)SpinIndex.Spin_Cherry2 ] == true)
		{
			cherryEventCountText.GetComponent<CrBaseOnOff2>().SetAction(true);
			// Clearing the flag makes each raised flag start the blink once.
			SpinCodePack.Instance.eventOn[ (int)SpinIndex.Spin_Cherry2 ] = false;
		}
		if( SpinCodePack.Instance.eventOn[ (int)SpinIndex.Spin_Bell ] == true)
		{
			bellEventCountText.GetComponent<CrBaseOnOff2>().SetAction(true);
			SpinCodePack.Instance.eventOn[ (int)SpinIndex.Spin_Bell ] = false;
		}

		if(MyInfo.Instance.noticeMsg.Length > 1)
		{
			noticeMsgPanel.SetActive(true);
			noticeMsgText.text = MyInfo.Instance.noticeMsg;
			// Clearing the message stops the panel from being refilled every frame; messages of
			// one character or fewer are never shown.
			MyInfo.Instance.noticeMsg = string.Empty;
		}
	}

	public void PressGoLobby()
	{
		exitPanel.WindowOpen();
	}

	IEnumerator NextLevel(string name)
	{
		yield return Application.LoadLevelAsync(name);
	}
}
