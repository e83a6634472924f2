/*
 * Steps through the scoreSpr images on this panel's Image with previous and next buttons, and
 * leaves for the lobby scene after the last image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyScorePanel : MonoBehaviour {
	public Sprite[] scoreSpr;
	public Button PreButton;
	public Button nextButton;

	private int state = 0;
	private int tot = 0;
	void Start () {
		tot = scoreSpr.Length;
		GetComponent<Image>().sprite = scoreSpr[0];
		PreButton.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void PressPrev()
	{
		state--;
		if (state < 0)
			state = 0;
		GetComponent<Image> ().sprite = scoreSpr [state];
	}

	public void PressNext()
	{
		state++;
		// Stepping past the last image loads TLobbyMain when gameType is 1, otherwise LobbyMain.
		// The Prev button is hidden at start and stays visible once shown.
		if ( state >= tot) {
			if (WWWLocated.Instance.gameType == 1) {
				StartCoroutine (NextStep ("TLobbyMain"));
			} else {
				StartCoroutine (NextStep ("LobbyMain"));
			}
			return;
		}

		GetComponent<Image> ().sprite = scoreSpr [state];

		if (state >= 1)
			PreButton.gameObject.SetActive (true);
	}

    IEnumerator NextStep(string levname)
    {
        yield return Application.LoadLevelAsync(levname);
    }
}
