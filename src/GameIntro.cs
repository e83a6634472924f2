/*
 * Intro scene controller. Start keeps the screen awake and opens the TCP connection, raising
 * session error 1 when the connect call returns false. Update then chooses a login scene from
 * WWWLocated's gameType and gameServerType and loads it asynchronously, once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameIntro : MonoBehaviour
{
    public TCPMainSimple tcpMain;
    public GameObject errorPanel;
    public AudioClip effectClip;
    public TCPIpGet tcpIpGet;
    public Sprite backOnSpr;
    public AudioClip turnOnWav;
    float timer = 0;
    /// <summary>
    /// Set once the scene load has been started, so later frames don't start another load.
    /// </summary>
    bool on = false;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        bool connected = tcpMain.ConnectToServer();
        if (connected == false)
        {
            // 접속실패 표시
            ClientSession.Instance.SetError(1);
        }
    }

	void CheckCRC1234()
	{
		int c = 0;
		for (int i = 0; i < 100; i++)
		{
			c = i;
			if (i == 10) break;
		}
	}


	void Update()
    {
        // 서버에 접속하기 위한 코드
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0 && on == false)
        {
            // For gameType 1 the scene depends on the server type. If it matches neither Open nor
            // Secret, no scene loads, but on is still set, so the intro stays where it is.
            if (WWWLocated.Instance.gameType == 1)
            {
                if (WWWLocated.Instance.gameServerType == (int)TCPIpGet.GameServerType.Open) StartCoroutine(NextLevel("TLobbyLogin"));
                if (WWWLocated.Instance.gameServerType == (int)TCPIpGet.GameServerType.Secret) StartCoroutine(NextLevel("TLobbyLogin2"));
            }
            else
            {
                StartCoroutine(NextLevel("LobbyLogin"));
            }
            on = true;
        }
    }

    IEnumerator StepWait()
    {
        yield return new WaitForSeconds(0.5f);
        transform.FindChild("Panel").GetComponent<Image>().sprite = backOnSpr;
        GetComponent<AudioSource>().PlayOneShot(turnOnWav);
        yield return new WaitForSeconds(1);
        GetComponent<AudioSource>().PlayOneShot(effectClip);
    }

    IEnumerator NextLevel(string name)
    {
        yield return Application.LoadLevelAsync(name);
    }
}
