/*
 * Base component whose virtual StartOpening returns 0 unless a subclass overrides it.
 */
using UnityEngine;


public class TCPOpening : MonoBehaviour
{
	public TCPOpening()
	{
	}

	private void Start()
	{
	}

	public virtual float StartOpening()
	{
		return 0f;
	}
}
