/*
 * Runs in the NetError scene: Escape quits at once; otherwise, after 3 seconds, ClientSession is
 * disconnected and the application quits.
 */
using System.Collections;
using UnityEngine;


public class TcpNetError : MonoBehaviour
{
	public TcpNetError()
	{
	}

	private void Start()
	{
		base.StartCoroutine(this.WaitQuit());
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	private IEnumerator WaitQuit()
	{
		yield return new WaitForSeconds(3f);
		ClientSession.Instance.DisConnect();
		Application.Quit();
	}
}
